/*
 * Runs the game from a fresh PlayerPrefs file through scripted frames. It checks the title screen
 * and menu music, and how typed text becomes the first profile name. It also checks that quitting
 * from the main menu writes the last profile name, which a second start on the same file reads
 * back to go straight to the main menu.
 */
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Scans UI manager k in slot order and returns the text of the first live element of the
		/// type that is not fading out, or null if none matches.
		/// </summary>
		static string Text(RGame game, int k, UIElementType type)
		{
			for (int i = 0; i < UIManager.MAX_ELEMENTS; i++)
			{
				UIElement e = game.ui_manager[k].ui_element[i];
				if (e.alive && !e.fade_die && e.type == type)
					return e.display_string;
			}
			return null;
		}

		[Fact]
		public void StartShowsTitleAndNamePromptWithMenuMusic()
		{
			var g = TestGame.Start();
			g.Run("1");
			Assert.Equal(GameState.GS_START, g.game.game_state);
			Assert.True(g.game.ui_manager[1].TypeExists(UIElementType.RALVELIA));
			Assert.True(g.game.ui_manager[1].TypeExists(UIElementType.FIREBALL));
			Assert.Equal("PRESS START", Text(g.game, 1, UIElementType.JUST_TEXT));
			Assert.Equal("ENTER A NAME", Text(g.game, 1, UIElementType.JUST_TEXT_MINOR));
			g.Run("1");
			Assert.True(g.manager.audio_layer_script.music_source.isPlaying);
			Assert.Equal("MUSIC 0", g.manager.audio_layer_script.music_source.clip.name);
		}

		[Fact]
		public void FirstProfileNameIsTypedInUpperCase()
		{
			var g = TestGame.Start();
			g.Run("2\n1 \"\\n\"\n30");
			Assert.Equal(GameState.GS_START, g.game.game_state);	// an empty name stays
			// Traced: "ab-c!d" is upper-cased with the "!" dropped, giving "AB-CD"; the backspace
			// removes the D; the digits then fill the name until it is capped at 15 characters,
			// "AB-C" plus "0123456789A".
			g.Run("1 \"ab-c!d\"\n1 \"\\b\"\n1 \"0123456789ABCDEFG\"");
			Assert.Equal("AB-C0123456789A", g.game.player_profiles[0]);
			Assert.Equal("AB-C0123456789A", Text(g.game, 1, UIElementType.JUST_TEXT));
			g.Run("1 \"\\n\"\n40");
			Assert.Equal("AB-C0123456789A", g.game.player_name);
			Assert.Equal(GameState.GS_MAIN_MENU, g.game.game_state);
		}

		[Fact]
		public void QuitSavesAndTheNextStartLoadsTheProfile()
		{
			string prefs = TestGame.PrefsFile();
			var g = TestGame.Start(prefs);
			// Four DownArrow presses, each followed by a free frame, bring the cursor to the entry
			// that Return quits on; Run is expected to return false once the game has quit.
			Assert.False(g.Run("2\n1 \"ace\\n\"\n40\n1 DownArrow\n1\n1 DownArrow\n1\n1 DownArrow\n1\n1 DownArrow\n1\n1 Return\n120"));
			Assert.True(Application.quit);
			Assert.Contains("LAST_PROFILE_NAME\tACE", System.IO.File.ReadAllText(prefs));

			// Reusing the same prefs path is what lets this start find the saved profile.
			g = TestGame.Start(prefs);
			g.Run("2");
			Assert.Equal("ACE", g.game.player_name);
			Assert.Equal(GameState.GS_MAIN_MENU, g.game.game_state);
		}
	}
}
