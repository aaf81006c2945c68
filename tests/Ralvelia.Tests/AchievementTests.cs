/*
 * Drives an RGame through a Host.HostScene and checks the Achievements arrays achieve_complete and
 * achieve_value, the screen header, and the ACHIEVEMENT_ADD popups in ui_manager[2]. Some tests
 * reach the screen or play by scripted key presses; others call the counter methods straight after
 * start. Each completion adds one popup, so a count that stays put shows a goal was awarded only
 * once. Progress is shown to be kept by giving two games in turn the same prefs file, the first
 * saving as it quits play.
 */
using Xunit;

namespace Ralvelia.Tests
{
	// The achievements screen, earning one in play, and the rules of the counters.
	public class AchievementTests
	{
		// what the screen's header shows
		static string CompleteText(RGame game)
		{
			// Earned count over the array length; with nothing earned out of 20 it reads "0/20".
			return game.ConvertToScore(game.achievements.GetAchievementCount()) + "/" + game.achievements.achieve_complete.Length;
		}

		/// <summary>
		/// Counts live popups in UI manager 2; the tests rely on them staying alive over the frames
		/// they run, so one completion is one count.
		/// </summary>
		static int Popups(RGame game)
		{
			int n = 0;
			for (int i = 0; i < UIManager.MAX_ELEMENTS; i++)
			{
				UIElement e = game.ui_manager[2].ui_element[i];
				if (e.alive && e.type == UIElementType.ACHIEVEMENT_ADD)
					n++;
			}
			return n;
		}

		[Fact]
		public void ScreenListsTwentyAndEscapeReturns()
		{
			// Two DownArrows from the first main menu row land on the achievements row.
			var g = TestGame.AtMainMenu();
			g.Run(TestGame.Press("DownArrow", "DownArrow", "Return") + "5");
			Assert.Equal(GameState.GS_ACHIEVEMENTS, g.game.game_state);
			Assert.True(g.game.ui_manager[1].TypeExists(UIElementType.ACHIEVEMENT_MENU));
			Assert.Equal("0/20", CompleteText(g.game));
			for (int i = 0; i < 20; i++)
				Assert.Equal(g.game.achievements.achieve_names[i].ToUpper(), g.game.achievements.achieve_names[i]);
			Assert.Equal(-1L, g.game.achievements.achieve_value[(int)Achievement.WEAPON_SWITCHER]);	// shown as "-"
			// Achievement 0 holds seconds of play and formats as hours, minutes and seconds, so
			// zero reads "0:00:00".
			Assert.Equal("0:00:00", g.game.FloatToStringTimeHours(g.game.achievements.achieve_value[0]));
			g.Run(TestGame.Press("Escape") + "5");
			Assert.Equal(GameState.GS_MAIN_MENU, g.game.game_state);
		}

		[Fact]
		public void WeaponSwitchEarnsOnceAndIsKeptAfterQuit()
		{
			string prefs = TestGame.PrefsFile();
			var g = TestGame.AtMainMenu(prefs);
			g.Run(TestGame.Press("Return", "Return", "Return") + "10\n" + TestGame.Press("Return") + "5");	// WAVES, wave 1, NORMAL: into play
			Assert.Equal(GameState.GS_GAMEPLAY, g.game.game_state);
			// Space switches weapon; once in the interlude is enough for WEAPON_SWITCHER.
			g.Run(TestGame.Press("Space") + "30");
			Assert.True(g.game.achievements.achieve_complete[(int)Achievement.WEAPON_SWITCHER]);
			Assert.Equal(1, Popups(g.game));
			g.Run(TestGame.Press("Space") + "30");
			Assert.Equal(1, Popups(g.game));	// no second popup
			g.Run("400\n" + TestGame.Press("Return", "Space", "Space") + "60");	// past the upgrade menu into the wave
			Assert.Equal(5, g.game.sub_state);
			g.Run(TestGame.Press("Escape") + "10\n" + TestGame.Press("DownArrow", "Return", "DownArrow", "Return") + "30");	// QUIT, YES: saves
			Assert.Equal(GameState.GS_WAVES_SELECT, g.game.game_state);

			// A new game on the same prefs file must read back the award that quitting saved.
			g = TestGame.AtMainMenu(prefs);
			g.Run(TestGame.Press("DownArrow", "DownArrow", "Return") + "5");
			Assert.Equal(GameState.GS_ACHIEVEMENTS, g.game.game_state);
			Assert.True(g.game.achievements.achieve_complete[(int)Achievement.WEAPON_SWITCHER]);
			Assert.Equal("1/20", CompleteText(g.game));
		}

		[Fact]
		public void MaxNeverLowersAndGoalsCompleteOnce()
		{
			var g = TestGame.Start();
			// From here the counters are called directly, with no play in between.
			g.Run("2");
			Achievements a = g.game.achievements;
			// AchieveMax keeps the larger of the stored and given values: 50 then 10 leaves 50.
			a.AchieveMax(2, 50);
			a.AchieveMax(2, 10);
			Assert.Equal(50L, a.achieve_value[2]);

			// The goal completes when the value reaches 20: 19 does not, 20 does, and 21
			// afterwards gives no second popup.
			a.AchieveMax(Achievements.ACHIEVE_TWENTY_WAVES, 19);
			Assert.False(a.achieve_complete[Achievements.ACHIEVE_TWENTY_WAVES]);
			a.AchieveMax(Achievements.ACHIEVE_TWENTY_WAVES, 20);
			a.AchieveMax(Achievements.ACHIEVE_TWENTY_WAVES, 21);
			Assert.True(a.achieve_complete[Achievements.ACHIEVE_TWENTY_WAVES]);
			Assert.Equal(1, Popups(g.game));

			// AchieveAddValue accumulates: 3000 + 600 + 600 = 4200, and the play-time goal adds
			// just the second popup.
			a.AchieveAddValue(0, 3000);
			a.AchieveAddValue(0, 600);	// an hour of play
			a.AchieveAddValue(0, 600);
			Assert.Equal(4200L, a.achieve_value[0]);
			Assert.True(a.achieve_complete[0]);
			Assert.Equal(2, Popups(g.game));

			// A one-shot achievement keeps value -1; a second AchieveAdd gives no new popup,
			// leaving three earned.
			a.AchieveAdd((int)Achievement.BOOM_RANGER);
			a.AchieveAdd((int)Achievement.BOOM_RANGER);
			Assert.Equal(-1L, a.achieve_value[(int)Achievement.BOOM_RANGER]);
			Assert.Equal(3, Popups(g.game));
			Assert.Equal(3, a.GetAchievementCount());
		}

		[Fact]
		public void VarietyCompletesOnlyWithAllFiveChallenges()
		{
			var g = TestGame.Start();
			g.Run("2");
			Achievements a = g.game.achievements;
			// AchieveVariety counts distinct challenge types: SWARM, SINE, SINE again, REFLECT and
			// BACK make 4, short of the five needed, so no popup.
			a.AchieveVariety(16, ChallengeType.C_SWARM);
			a.AchieveVariety(16, ChallengeType.C_SINE);
			a.AchieveVariety(16, ChallengeType.C_SINE);
			a.AchieveVariety(16, ChallengeType.C_REFLECT);
			a.AchieveVariety(16, ChallengeType.C_BACK);
			Assert.False(a.achieve_complete[16]);
			Assert.Equal(4L, a.achieve_value[16]);
			Assert.Equal(0, Popups(g.game));
			// CREEP is the fifth distinct type and completes it.
			a.AchieveVariety(16, ChallengeType.C_CREEP);
			Assert.True(a.achieve_complete[16]);
			Assert.Equal(1, Popups(g.game));
		}
	}
}
