// The start: `dotnet run --project host [-- --data DIR] [--offline] [--screen WxH]`, then one command a line.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Path.GetTempPath(), "jumper-game-data");
			bool offline = false;
			int width = 640, height = 960;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					// A value option reads the next argument and skips it with ++i; a missing
					// value throws IndexOutOfRangeException, and a --screen size that is not two
					// numbers around an x throws from int.Parse or the indexing.
					case "--data": data = args[++i]; break;
					case "--offline": offline = true; break;
					case "--screen":
						string[] wh = args[++i].Split('x');
						width = int.Parse(wh[0]); height = int.Parse(wh[1]);
						break;
					default:
						Console.Error.WriteLine("usage: host [--data DIR] [--offline] [--screen WxH]");
						return 2;
				}
			}
			using (var host = new GameHost(data, offline, width, height))
			{
				string line;
				// Runs commands until the host sets quit or input ends; Quit is called in both
				// cases before the host is disposed.
				while (!host.quit && (line = Console.ReadLine()) != null)
					host.Execute(line);
				host.Quit();
			}
			return 0;
		}
	}
}
