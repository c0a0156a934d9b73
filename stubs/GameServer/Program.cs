// Stand-in for the game's server on this machine (see README).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string port = Environment.GetEnvironmentVariable("SOCCER_SERVER_PORT");
			using (Instance server = Server.Start(string.IsNullOrEmpty(port) ? 5080 : int.Parse(port)))
			{
				Console.WriteLine("GameServer listening on " + server.Url);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
