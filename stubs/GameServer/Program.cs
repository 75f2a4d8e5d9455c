// Stand-in for the TingGame game server host: runs the server stand-in standalone on the port in args[0] and logs requests.
namespace GameServer;

public static class Program
{
	public static void Main(string[] args)
	{
		var s = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		s.Log = true;
		Console.WriteLine("TingGame server stand-in on " + s.Url + " (Ctrl+C stops)");
		Thread.Sleep(Timeout.Infinite);
	}
}
