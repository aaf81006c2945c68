using Xunit;

namespace Ralvelia.Tests
{
	// Wave select and challenge select: LOCAL, GLOBAL - ALL TIME and GLOBAL - LAST 7 DAYS, cycled with Space.
	public class ScoreboardTests
	{
		static string Press(params string[] keys)
		{
			string s = string.Empty;
			foreach (string k in keys)
				s += "1 " + k + "\n1\n";
			return s;
		}

		[Fact]
		public void AGlobalBoardWithNoScoresShowsItsStatus()
		{
			var g = TestGame.Start();
			g.Run("2\n1 \"ace\\n\"\n40\n" + Press("DownArrow", "Return") + "3\n" + Press("UpArrow"));	// challenge select, FOCUS
			Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game.game_state);
			Assert.Equal(string.Empty, g.game.sb_status);
			g.Run(Press("Space"));
			Assert.Equal("GLOBAL SCOREBOARD - ALL TIME", g.game.GetScoreboardName(g.game.sb_state));
			Assert.NotEqual(string.Empty, g.game.sb_status);
			Assert.Equal(0L, g.game.sb_scores[0]);
			g.Run(Press("Space"));
			Assert.Equal("GLOBAL SCOREBOARD - LAST 7 DAYS", g.game.GetScoreboardName(g.game.sb_state));
			Assert.NotEqual(string.Empty, g.game.sb_status);
			g.Run(Press("Space"));
			Assert.Equal(string.Empty, g.game.sb_status);
		}

		[Fact]
		public void PagingPastTheLastGlobalPageWraps()
		{
			var g = TestGame.Start();
			for (int i = 0; i < 25; i++)
				g.manager.LeaderboardSend("PAGER" + i, 0, 1000 + i, "1");
			g.manager.LeaderboardSend("PAGER24", 0, 5, "1");	// a lower score keeps the player's best
			g.Run("2\n1 \"ace\\n\"\n40\n" + Press("Return") + "3\n" + Press("Space"));	// wave select, GLOBAL - ALL TIME
			Assert.Equal(3, g.game.sb_last_page);
			Assert.Equal("PAGER24", g.game.sb_names[0]);
			Assert.Equal(1024L, g.game.sb_scores[0]);
			g.Run(Press("LeftArrow"));	// before the first page: the last
			Assert.Equal(2, g.game.sb_page);
			Assert.Equal("PAGER4", g.game.sb_names[0]);
			Assert.Equal(string.Empty, g.game.sb_names[5]);
			g.Run(Press("RightArrow"));	// past the last page: the first
			Assert.Equal(0, g.game.sb_page);
			Assert.Equal("PAGER24", g.game.sb_names[0]);
		}
	}
}
