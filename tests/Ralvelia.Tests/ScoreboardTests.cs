/*
 * Plays short runs from wave select and from challenge select, quits them, and finds the run's
 * score under the player's name on each of the three boards, with Space stepping sb_state from 0
 * to 2. Global boards are also filled directly through manager.LeaderboardSend to check paging,
 * and the status a global board shows when it holds no scores.
 */
using Xunit;

namespace Ralvelia.Tests
{
	// Wave select and challenge select: LOCAL, GLOBAL - ALL TIME and GLOBAL - LAST 7 DAYS, cycled with Space.
	public class ScoreboardTests
	{
		// Plays from the select screen into the run, scores and quits from the pause menu: the run's score is sent.
		static long PlayAndQuit(Host.HostScene g)
		{
			g.Run(TestGame.Press("Return") + "3\n" + TestGame.Press("Return"));	// start, difficulty NORMAL
			// Waits up to 600 frames for the upgrade menu, then walks its nine rows, buying each
			// upgrade the player lacks and can take.
			for (int i = 0; i < 600 && !g.game.upgrading; i++)
				g.Run("1");
			for (int i = 0; i < 9; i++)
			{
				if (g.game.GetPlayerUpgrades(0) < g.game.total_upgrades && g.game.UpgradeAvailable(0, g.game.player_select[0]))
					g.Run(TestGame.Press("Return"));
				g.Run(TestGame.Press("DownArrow"));
			}
			g.Run(TestGame.Press("Space", "Space") + "60");
			string[] keys = { "UpArrow", "RightArrow", "DownArrow", "LeftArrow" };
			for (int i = 0; i < 400 && g.game.score_total == 0; i++)
			{
				// inv_timer is set to 3 before each step. The ship is steered in a loop, each
				// direction for three steps of 10 frames (i 0 to 2 up, 3 to 5 right), until some
				// score is made, for up to 400 steps.
				g.game.player_manager.player[0].inv_timer = 3f;
				g.Run("10 " + keys[(i / 3) % 4]);
			}
			g.Run(TestGame.Press("Escape") + "10");
			long score = g.game.score_total;
			Assert.True(g.game.paused && score > 0);
			g.Run(TestGame.Press("DownArrow", "Return", "DownArrow", "Return") + "5");
			return score;
		}

		static void AssertOnAllThreeBoards(Host.HostScene g, long score)
		{
			// Expects the boards in order 0, 1 and 2, finding the row named SCORER on each, with
			// Space moving to the next.
			for (int board = 0; board < 3; board++)
			{
				Assert.Equal(board, g.game.sb_state);
				int row = System.Array.IndexOf(g.game.sb_names, "SCORER");
				Assert.True(row > -1);
				Assert.Equal(score, g.game.sb_scores[row]);
				g.Run(TestGame.Press("Space"));
			}
		}

		[Fact]
		public void ScoresOfAWaveRunAndAChallengeRunShowOnEveryBoard()
		{
			var g = TestGame.Start();
			// After two frames the name scorer is typed as on first start, stored as SCORER;
			// Return then opens wave select.
			g.Run("2\n1 \"scorer\\n\"\n40\n" + TestGame.Press("Return") + "3");
			long score = PlayAndQuit(g);
			Assert.Equal(GameState.GS_WAVES_SELECT, g.game.game_state);
			AssertOnAllThreeBoards(g, score);
			// Escape goes back to the main menu, and DownArrow with Return opens challenge select.
			g.Run(TestGame.Press("Escape") + "3\n" + TestGame.Press("DownArrow", "Return") + "3");
			score = PlayAndQuit(g);
			Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game.game_state);
			AssertOnAllThreeBoards(g, score);
		}

		[Fact]
		public void AGlobalBoardWithNoScoresShowsItsStatus()
		{
			var g = TestGame.Start();
			g.Run("2\n1 \"ace\\n\"\n40\n" + TestGame.Press("DownArrow", "Return") + "3\n" + TestGame.Press("UpArrow"));	// challenge select, FOCUS
			Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game.game_state);
			// The local board shows no status; each global board with no scores shows some status
			// and a zero in its first row. A third Space returns to local with the status cleared.
			Assert.Equal(string.Empty, g.game.sb_status);
			g.Run(TestGame.Press("Space"));
			Assert.Equal("GLOBAL SCOREBOARD - ALL TIME", g.game.GetScoreboardName(g.game.sb_state));
			Assert.NotEqual(string.Empty, g.game.sb_status);
			Assert.Equal(0L, g.game.sb_scores[0]);
			g.Run(TestGame.Press("Space"));
			Assert.Equal("GLOBAL SCOREBOARD - LAST 7 DAYS", g.game.GetScoreboardName(g.game.sb_state));
			Assert.NotEqual(string.Empty, g.game.sb_status);
			g.Run(TestGame.Press("Space"));
			Assert.Equal(string.Empty, g.game.sb_status);
		}

		[Fact]
		public void PagingPastTheLastGlobalPageWraps()
		{
			var g = TestGame.Start();
			// Twenty-five players post scores 1000000 to 1000024 to board 3.
			for (int i = 0; i < 25; i++)
				g.manager.LeaderboardSend("PAGER" + i, 3, 1000000 + i, "1:00.0");
			g.manager.LeaderboardSend("PAGER24", 3, 5, "1:00.0");	// a lower score keeps the player's best
			g.Run("2\n1 \"ace\\n\"\n40\n" + TestGame.Press("DownArrow", "Return") + "3\n" + TestGame.Press("DownArrow", "DownArrow", "Space"));	// ENTROPY, GLOBAL - ALL TIME
			int last = g.game.sb_last_page;
			// LeftArrow from page 0 lands on sb_last_page minus 1, so sb_last_page counts the
			// pages; PAGER24 heads page 0 with its best, 1000024.
			Assert.True(last >= 3);
			Assert.Equal("PAGER24", g.game.sb_names[0]);
			Assert.Equal(1000024L, g.game.sb_scores[0]);
			g.Run(TestGame.Press("LeftArrow"));	// before the first page: the last
			Assert.Equal(last - 1, g.game.sb_page);
			g.Run(TestGame.Press("RightArrow"));	// past the last page: the first
			Assert.Equal(0, g.game.sb_page);
			Assert.Equal("PAGER24", g.game.sb_names[0]);
			// Scores run highest first, ten to a page: page 0 holds PAGER24 down to PAGER15, so
			// page 1 opens with PAGER14.
			g.Run(TestGame.Press("RightArrow"));
			Assert.Equal("PAGER14", g.game.sb_names[0]);
		}
	}
}
