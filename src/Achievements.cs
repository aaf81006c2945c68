/*
 * Tracks twenty achievement slots by index, each with a name, a progress value and a goal, all
 * filled by Set in the constructor. Callers raise progress through AchieveAdd, AchieveAddValue,
 * AchieveMax or AchieveVariety. Each of these goes through Check, or for a one-off through
 * Complete directly. Check completes a slot once its value reaches its goal. Complete marks the
 * slot and tells the game. GetAchievementCount counts the marked slots.
 */
using UnityEngine;
namespace Ralvelia
{
	public class Achievements
	{
		// slots named by the wave code (6, 9, 10, 11 are in Achievement)
		public const int ACHIEVE_TWENTY_WAVES = 12;
		public const int ACHIEVE_CHALLENGE_COMPLETE = 13;
		public const int ACHIEVE_WAVE_STREAK = 14;
		public const int ACHIEVE_HUNDRED_WAVES = 15;

		public string[] achieve_names;
		public long[] achieve_value;		// -1 for a one-off
		public bool[] achieve_complete;
		public bool[] variety_challenge_score;	// one per challenge
		public RGame game;
		/// <summary>
		/// Target per slot. A negative goal marks a one-off, which Check completes at once because
		/// the value -1 is already &gt;= -1.
		/// </summary>
		long[] achieve_goal;

		public Achievements(RGame g)
		{
			game = g;

			achieve_names = new string[20];
			achieve_value = new long[20];
			achieve_goal = new long[20];
			achieve_complete = new bool[20];
			variety_challenge_score = new bool[RGame.CHALLENGES];

			Set(0, "PLAY FOR 1 HOUR", 3600L);		// seconds
			Set(1, "DESTROY 1,000 ENEMIES", 1000L);
			Set(2, "500 KILLS IN ONE GAME", 500L);
			Set(3, "30 KILLS WITH ONE BOMB", 30L);
			Set(4, "10 BOMBS IN ONE GAME", 10L);
			Set(5, "DETONATE 100 BOMBS", 100L);
			Set((int)Achievement.HOURGLASS, "LOSE A LIFE", -1L);
			Set(7, "COLLECT 50 MULTIPLIERS", 50L);
			Set(8, "EARN 10 EXTRA LIVES", 10L);
			Set((int)Achievement.BOOM_RANGER, "REMOTE DETONATE A BOMB", -1L);
			Set((int)Achievement.BLAZING_ATTACK, "OVERHEAT BALLISTICS", -1L);
			Set((int)Achievement.WEAPON_SWITCHER, "SWITCH WEAPONS", -1L);
			Set(ACHIEVE_TWENTY_WAVES, "REACH WAVE 20", 20L);
			Set(ACHIEVE_CHALLENGE_COMPLETE, "COMPLETE A CHALLENGE", -1L);
			Set(ACHIEVE_WAVE_STREAK, "10 WAVES WITHOUT DYING", 10L);
			Set(ACHIEVE_HUNDRED_WAVES, "COMPLETE 100 WAVES", 100L);
			Set(16, "500,000 IN ALL CHALLENGES", RGame.CHALLENGES);	// counts the challenges marked
			Set(17, "1,000,000 IN A CHALLENGE", 1000000L);
			Set(18, "1,000,000 IN WAVE MODE", 1000000L);
			Set(19, "10,000,000 TOTAL SCORE", 10000000L);
		}

		void Set(int id, string name, long goal)
		{
			achieve_names[id] = name;
			achieve_goal[id] = goal;
			// One-offs start at -1, which AchieveAdd reads to complete them directly instead of
			// counting.
			achieve_value[id] = (goal < 0L) ? -1L : 0L;
			achieve_complete[id] = false;
		}

		// +1 to a counter, a one-off completes
		public void AchieveAdd(int id)
		{
			if (achieve_value[id] < 0L)
				Complete(id);
			else
				AchieveAddValue(id, 1L);
		}

		public void AchieveAddValue(int id, long v)
		{
			// The value keeps growing past the goal. Check runs on every add, and Complete ignores
			// slots already done.
			achieve_value[id] += v;
			Check(id);
		}

		// keeps the larger
		public void AchieveMax(int id, long v)
		{
			// On a one-off any v of 0 or more passes, and Check then completes it because its goal
			// is negative.
			if (v > achieve_value[id])
			{
				achieve_value[id] = v;
				Check(id);
			}
		}

		// marks the challenge, complete when all are marked
		public void AchieveVariety(int id, int challenge)
		{
			// A challenge already marked changes nothing, so repeating one never raises the count.
			if (variety_challenge_score[challenge])
				return;
			variety_challenge_score[challenge] = true;
			// Recounts from zero on each new mark, so the value equals the number of marked
			// challenges. For example, 3 marked gives 3, and the last mark reaches the goal
			// RGame.CHALLENGES.
			achieve_value[id] = 0L;
			for (int i = 0; i < variety_challenge_score.Length; i++)
			{
				if (variety_challenge_score[i])
					achieve_value[id]++;
			}
			Check(id);
		}

		public int GetAchievementCount()
		{
			int n = 0;
			for (int i = 0; i < achieve_complete.Length; i++)
			{
				if (achieve_complete[i])
					n++;
			}
			return n;
		}

		void Check(int id)
		{
			if (achieve_value[id] >= achieve_goal[id])
				Complete(id);
		}

		// only the first reach shows the popup
		void Complete(int id)
		{
			if (achieve_complete[id])
				return;
			achieve_complete[id] = true;
			game.NewAchievement(achieve_names[id], id);
		}
	}
}
