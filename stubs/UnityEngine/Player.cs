// Stand-in for the Unity player executable: starts the game server stand-in, loads "Logo" and runs the frame loop.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Player
	{
		public static void Main(string[] args)
		{
			GameServer.Server server = null;
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TINGGAME_SERVER")))
			{
				server = GameServer.Server.Start(0);
				Environment.SetEnvironmentVariable("TINGGAME_SERVER", server.Url);
			}
			Debug.Log("[player] server " + Environment.GetEnvironmentVariable("TINGGAME_SERVER"));
			float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20;
			Engine.LoadScene("Logo");
			Engine.Run(seconds);
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (go.transform.parent == null && go.activeSelf)
				{
					var shown = new System.Collections.Generic.List<string>();
					foreach (Transform child in go.transform) if (child.gameObject.activeSelf) shown.Add(child.name);
					Debug.Log("[player] shown: " + go.name + (shown.Count > 0 ? " > " + string.Join(", ", shown) : ""));
				}
			Debug.Log("[player] stopped at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s in scene " + Application.loadedLevelName);
			server?.Stop();
		}
	}
}
