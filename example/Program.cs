// The host program: starts the game and reads one command a line from standard input until EOF or
// "quit"; the screen goes to standard output, the game's Debug.Log to standard error.
using System;
using System.IO;

namespace Example
{
	public static class Program
	{
		public static int Main()
		{
			var host = Host.Start(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH") ?? "playerprefs.json");
			Console.Error.WriteLine("commands: click PATH | wait SECONDS | show [PATH] | network on|off | gui LABEL | type LABEL TEXT | quit");
			Run(host, Console.In, Console.Out);
			return 0;
		}

		public static void Run(Host host, TextReader input, TextWriter output)
		{
			string line;
			while ((line = input.ReadLine()) != null && line.Trim() != "quit")
			{
				output.Write(host.Execute(line));
				output.Flush();
			}
		}
	}
}
