using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game server stand-in once on a loopback port and points the program at it.
public class ServerFixture : IDisposable
{
	public static GameServer.Server Server;

	public ServerFixture()
	{
		if (Server == null) {
			Server = GameServer.Server.Start(0);
			Environment.SetEnvironmentVariable("TINGGAME_SERVER", Server.Url);
		}
	}

	public void Dispose() { }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

// Each test begins as a fresh start of the app: the engine world emptied and the program's singletons dropped.
[Collection("game")]
public abstract class GameTest
{
	protected GameServer.Server Server => ServerFixture.Server;

	protected GameTest(ServerFixture fixture)
	{
		Engine.Reset();
		foreach (var type in typeof(GlobalMgr).Assembly.GetTypes()) {
			if (type.ContainsGenericParameters || type.Namespace != null) continue;
			var field = type.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (field != null && !field.IsInitOnly && field.FieldType == type) field.SetValue(null, null);
		}
	}

	protected static T Find<T>(string name) where T : Component
	{
		var go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	protected static bool Until(Func<bool> cond, float seconds = 30) => Engine.RunUntil(cond, seconds);
}
