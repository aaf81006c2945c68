/*
 * Keeps lifetime totals and ranked local scoreboards. All scoreboards share flat parallel arrays
 * of score, extra and name, each scoreboard sb taking MAX_LOCALS slots from sb * MAX_LOCALS,
 * sorted by score from highest to lowest. A score of 0 marks an empty slot, and the lookup methods
 * stop at the first one.
 */
namespace Ralvelia
{
	public class Stats
	{
		public const int MAX_LOCALS = 100; // 100 per scoreboard

		public long lifetime_playtime;
		public long lifetime_kills;
		public long defeated_waves;
		public long defeated_challenges;
		public int ui_brightness;
		public int high_wave_unlocked;
		public int high_challenge_unlocked;

		public long lifetime_score;

		public long[] local_scores;
		public string[] local_extras;
		public string[] local_names;


		public Stats()
		{
			// Every local slot starts at score 0 with empty strings, which the lookups treat as
			// the end of a board.
			high_wave_unlocked = -1;
			high_challenge_unlocked = 4;
            
			lifetime_score = 0;
			lifetime_kills = 0;
			lifetime_playtime = 0;
			defeated_waves = 0;
			defeated_challenges = 0;
			ui_brightness = 0;

			local_scores = new long[RGame.SCOREBOARDS * MAX_LOCALS];
			local_extras = new string[RGame.SCOREBOARDS * MAX_LOCALS];
			local_names = new string[RGame.SCOREBOARDS * MAX_LOCALS];

			for (int i = 0; i < RGame.SCOREBOARDS * MAX_LOCALS; i++)
			{
				local_scores[i] = 0;
				local_extras[i] = string.Empty;
				local_names[i] = string.Empty;
			}
		}

		public void AddToLifetimeStats(long score, int kills, int playtime, int ui)
		{
			lifetime_score += score;
			lifetime_kills += kills;
			lifetime_playtime += playtime;
			// Scores, kills and playtime are added to the totals, but brightness is replaced by
			// the newest value.
			ui_brightness = ui;
		}

		public int AddLocalScore(long score, string extra, string name, int sb)
		{
			int numoffset = sb * MAX_LOCALS;

			for (int i = 0; i < MAX_LOCALS; i++)
			{
				if (score > local_scores[i + numoffset])
				{
					// Inserts ahead of the first slot whose score is strictly lower, so ties rank
					// below existing entries, and shifts the rest down, dropping the last one (99
					// is MAX_LOCALS - 1). Example: with [500, 300, 0, ...], adding 300 lands at
					// rank 2. The return value is the rank, or -1 when the score beats no slot,
					// which includes any score of 0 or less.
					for (int j = 99; j > i; j--)
					{
						local_scores[j + numoffset] = local_scores[j + numoffset - 1];
						local_extras[j + numoffset] = local_extras[j + numoffset - 1];
						local_names[j + numoffset] = local_names[j + numoffset - 1];
					}

					local_scores[i + numoffset] = score;
					local_extras[i + numoffset] = extra;
					local_names[i + numoffset] = name;
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// The board is sorted, so the first name match is that player's best; the search stops at
		/// the first empty slot and returns 0.
		/// </summary>
		public long GetPlayerBestScore(string name, int sb)
		{
			int numoffset = sb * MAX_LOCALS;

			for (int i = 0; i < MAX_LOCALS; i++)
			{
				if (name == local_names[i + numoffset])
				{
					return local_scores[i + numoffset];
				}

				if (local_scores[i + numoffset] == 0)
				{
					return 0;
				}
			}

			return 0;
		}

		public string GetPlayerBestExtra(string name, int sb)
		{
			int numoffset = sb * MAX_LOCALS;

			for (int i = 0; i < MAX_LOCALS; i++)
			{
				if (name == local_names[i + numoffset])
				{
					return local_extras[i + numoffset] ;
				}

				// Stops on an extra of "0", not on an empty slot; empty slots hold empty strings,
				// so after the filled entries the search goes to the end of the board and then
				// returns "0".
				if (local_extras[i + numoffset] == "0")
				{
					return "0";
				}
			}

			return "0";
		}

		/// <summary>
		/// Gives the index of the first empty slot, which equals the number of filled entries, or
		/// MAX_LOCALS when the board is full.
		/// </summary>
		public int GetWorstScoreRank(int sb)
		{
			int numoffset = sb * MAX_LOCALS;

			for (int i = 0; i < MAX_LOCALS; i++)
			{
				if (local_scores[i + numoffset] == 0)
				{
					return i;
				}
			}

			return MAX_LOCALS;
		}
	}
}
