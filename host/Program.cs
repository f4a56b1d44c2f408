// The start: loads the first scene, runs frames until it settles, then reads one command a line.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameHost host = new GameHost();
			host.Start(args.Length > 0 ? args[0] : null);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!host.Execute(line)) break;
			}
			host.Quit();
			return 0;
		}
	}
}
