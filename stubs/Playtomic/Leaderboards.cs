// Stand-in of the Playtomic leaderboard server (a game's server is not rebuilt): keeps the scores sent
// during this run in memory with their time, one entry per player and table (the best), and lists them
// best first, a page at a time, of all time or of the last days.
using System;
using System.Collections.Generic;

namespace Playtomic
{
	public class PlayerScore
	{
		public string Name;
		public long Points;
		public string Extra;
		public DateTime Date;
	}

	public static class Leaderboards
	{
		static Dictionary<string, List<PlayerScore>> tables = new Dictionary<string, List<PlayerScore>>();

		public static void Save(string table, PlayerScore score)
		{
			List<PlayerScore> list;
			if (!tables.TryGetValue(table, out list))
				tables[table] = list = new List<PlayerScore>();
			score.Date = DateTime.UtcNow;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == score.Name)
				{
					if (list[i].Points < score.Points)
						list[i] = score;
					return;
				}
			}
			list.Add(score);
		}

		// A page of the table, best first; days > 0 keeps only the scores of the last days. total: all that match.
		public static PlayerScore[] List(string table, int days, int page, int per_page, out int total)
		{
			List<PlayerScore> list;
			List<PlayerScore> found = new List<PlayerScore>();
			if (tables.TryGetValue(table, out list))
			{
				foreach (PlayerScore s in list)
				{
					if (days <= 0 || s.Date > DateTime.UtcNow.AddDays(-days))
						found.Add(s);
				}
			}
			found.Sort((a, b) => b.Points.CompareTo(a.Points));
			total = found.Count;
			int start = Math.Min(page * per_page, total);
			return found.GetRange(start, Math.Min(per_page, total - start)).ToArray();
		}
	}
}
