// Stand-in of the Playtomic analytics service: records each call and prints it (there is no server here).
using System;
using System.Collections.Generic;

namespace Playtomic
{
	public static class Log
	{
		public static List<string> events = new List<string>();

		public static void Play()
		{
			Record("PLAY");
		}

		public static void CustomMetric(string name, string group)
		{
			Record("METRIC " + group + ": " + name);
		}

		static void Record(string e)
		{
			events.Add(e);
			Console.WriteLine("[Playtomic] " + e);
		}
	}
}
