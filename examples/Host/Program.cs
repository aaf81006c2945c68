// Runs the game from standard input, one line a step (README: the host input format), printing the screen after each.
using System;

namespace Ralvelia.Host
{
	public static class Program
	{
		public static void Main()
		{
			HostScene scene = new HostScene();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				bool running = scene.RunLine(line);
				if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
					Console.WriteLine(scene.Screen());
				if (!running)
					break;
			}
		}
	}
}
