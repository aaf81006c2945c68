/*
 * Plays the menus with keys and the mouse through the host and checks game fields, the audio
 * layer, QualitySettings and the prefs file. AtOptionsRow opens options and moves to a row. Going
 * by the rows these tests use, 0 to 2 are SFX, MUSIC and TRACK, 3 is gamepad, 4 controls and 5
 * profiles, and 6 onward are relative mouse, sensitivity, vsync and credits. Settings are shown to
 * be kept by saving on the way out and starting a second game on the same prefs file.
 */
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Menus, options, profiles and controls, driven as a player would from the host.
	public class MenuTests
	{
		/// <summary>
		/// Two UpArrows from the first main menu row wrap to row 4, then reach row 3, OPTIONS.
		/// </summary>
		static Host.HostScene AtOptionsRow(int row, string prefs = null)
		{
			var g = TestGame.AtMainMenu(prefs);
			g.Run(TestGame.Press("UpArrow", "UpArrow", "Return") + "2");
			Assert.Equal(GameState.GS_OPTIONS, g.game.game_state);
			for (int i = 0; i < row; i++)
				g.Run(TestGame.Press("DownArrow"));
			return g;
		}

		[Fact]
		public void MainMenuWrapsAndEscapeLeavesEachScreen()
		{
			var g = TestGame.AtMainMenu();
			// UpArrow from row 0 wraps to 4, and DownArrow from 4 wraps back to 0.
			g.Run(TestGame.Press("UpArrow"));
			Assert.Equal(4, g.game.menu_selection);
			g.Run(TestGame.Press("DownArrow"));
			Assert.Equal(0, g.game.menu_selection);
			GameState[] opens = { GameState.GS_WAVES_SELECT, GameState.GS_CHALLENGE_SELECT, GameState.GS_ACHIEVEMENTS, GameState.GS_OPTIONS };
			for (int i = 0; i < opens.Length; i++)
			{
				// i DownArrows reach row i, which relies on each Escape returning to the main menu
				// with row 0 selected.
				for (int j = 0; j < i; j++)
					g.Run(TestGame.Press("DownArrow"));
				g.Run(TestGame.Press("Return") + "5");
				Assert.Equal(opens[i], g.game.game_state);
				g.Run(TestGame.Press("Escape") + "5");
				Assert.Equal(GameState.GS_MAIN_MENU, g.game.game_state);
			}
		}

		[Fact]
		public void OptionsChangeTheGameAndAreKeptAfterQuit()
		{
			string prefs = TestGame.PrefsFile();
			var g = AtOptionsRow(0, prefs);
			UnityAudioLayer audio = g.manager.audio_layer_script;
			g.Run(TestGame.Press("Return"));	// SFX off
			Assert.Equal(0f, audio.volume_fx);
			// heard counts effect sounds played; with SFX off, moving to MUSIC and pressing it
			// adds none.
			int heard = audio.fx_source.heard;
			g.Run(TestGame.Press("DownArrow", "Return"));	// MUSIC off
			Assert.Equal(heard, audio.fx_source.heard);
			Assert.False(audio.music_source.isPlaying);
			g.Run(TestGame.Press("Return"));	// MUSIC on plays the current track
			Assert.True(audio.music_source.isPlaying);
			g.Run(TestGame.Press("DownArrow", "Return"));	// TRACK
			Assert.True(audio.music_cycle);
			// Four DownArrows from TRACK pass the gamepad, controls and profiles rows.
			g.Run(TestGame.Press("DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return"));	// RELATIVE MOUSE
			Assert.True(g.game.aim_relative);
			g.Run(TestGame.Press("DownArrow", "Return"));	// SENSITIVITY: MEDIUM, HIGH, LOW
			Assert.Equal("HIGH", g.game.GetSensitivity());
			g.Run(TestGame.Press("Return"));
			Assert.Equal("LOW", g.game.GetSensitivity());
			g.Run(TestGame.Press("DownArrow", "Return"));	// VSYNC
			Assert.Equal(0, QualitySettings.vSyncCount);
			// After 200 frames of credits, whose music is track 5, Enter skips them, and 80 frames
			// later the options screen is back.
			g.Run(TestGame.Press("DownArrow", "Return") + "5");	// CREDITS; Enter skips them
			Assert.Equal(GameState.GS_ENDING, g.game.game_state);
			Assert.Equal("MUSIC 5", audio.music_source.clip.name);
			g.Run("200\n" + TestGame.Press("Return") + "80");
			Assert.Equal(GameState.GS_OPTIONS, g.game.game_state);
			// After Escape, UpArrow from the first main menu row wraps to the last; Run is
			// expected to give false once the game has quit.
			Assert.False(g.Run(TestGame.Press("Escape") + "5\n" + TestGame.Press("UpArrow", "Return") + "90"));	// Quit saves

			// Start reads the prefs file back into a new game.
			g = TestGame.Start(prefs);
			g.Run("2");
			Assert.False(g.game.option_sfx);
			Assert.True(g.manager.audio_layer_script.music_cycle);
			Assert.True(g.game.aim_relative);
			// LOW, the last sensitivity chosen, comes back as 1.
			Assert.Equal(1, g.game.aim_sensitivity);
			Assert.False(g.game.option_vsync);
			Assert.Equal(0, QualitySettings.vSyncCount);
		}

		[Fact]
		public void ProfilesSelectEditAndRestore()
		{
			var g = AtOptionsRow(5);
			g.Run(TestGame.Press("Return") + "5");
			Assert.Equal(GameState.GS_PROFILES, g.game.game_state);
			// DownArrow and Space edit slot 2; the name is typed as on first start, ended by a
			// newline, and stored upper case. The edited slot becomes the player.
			g.Run(TestGame.Press("DownArrow", "Space") + "1 \"bo\\n\"\n1");	// edit slot 2: typing as on the first start
			Assert.Equal("BO", g.game.player_profiles[1]);
			Assert.Equal("BO", g.game.player_name);
			// Return on slot 1 makes it the player again.
			g.Run(TestGame.Press("UpArrow", "Return"));
			Assert.Equal("ACE", g.game.player_name);
			g.Run(TestGame.Press("Space") + "1 \"\\b\\bxyz\"\n1\n" + TestGame.Press("Escape"));	// Escape restores the old name
			Assert.Equal("ACE", g.game.player_profiles[0]);
			g.Run(TestGame.Press("DownArrow", "DownArrow", "Return"));	// an empty slot is not a player
			Assert.Equal("ACE", g.game.player_name);
			g.Run(TestGame.Press("Escape") + "3");
			Assert.Equal(GameState.GS_OPTIONS, g.game.game_state);
		}

		[Fact]
		public void KeyboardAndMouseRebindingWithConflicts()
		{
			string prefs = TestGame.PrefsFile();
			var g = AtOptionsRow(4, prefs);
			g.Run(TestGame.Press("Return") + "3");
			Assert.Equal(GameState.GS_CONTROLS, g.game.game_state);
			// Return starts rebinding the row and the next key becomes the binding; action 2's
			// prompt shows it in brackets.
			g.Run(TestGame.Press("Return", "Q"));	// SWITCH WEAPON -> Q
			Assert.Equal("[Q]", g.game.GetButtonPrompt(2));
			g.Run(TestGame.Press("Return", "Escape"));	// Escape cancels
			Assert.Equal(KeyCode.Q, g.game.input.kc_kb_weapon);
			// UpArrow reaches the mouse row; a bound mouse button is prompted beside the keyboard
			// key, as [Mouse 3/F].
			g.Run(TestGame.Press("UpArrow", "Return", "Mouse3"));	// MOUSE: REMOTE BOMB -> Mouse 3
			Assert.Equal("[Mouse 3/F]", g.game.GetButtonPrompt(4));
			g.Run(TestGame.Press("DownArrow", "Return", "W", "Escape"));	// SWITCH WEAPON -> W, the move up key
			Assert.Equal(3, g.game.sub_state);	// conflict shown
			g.Run("20");
			Assert.Equal(3, g.game.sub_state);	// until any key
			// Space clears the conflict notice, E is bound instead, and Escape leaves for options,
			// saving each binding as its KeyCode number.
			g.Run(TestGame.Press("Space") + TestGame.Press("Return", "E", "Escape") + "3");
			Assert.Equal(GameState.GS_OPTIONS, g.game.game_state);
			Assert.Contains("kc_kb_weapon\t" + (int)KeyCode.E, System.IO.File.ReadAllText(prefs));
			Assert.Contains("kc_ms_bomb\t" + (int)KeyCode.Mouse3, System.IO.File.ReadAllText(prefs));
		}

		[Fact]
		public void GamepadButtonsNamesAndAxes()
		{
			string prefs = TestGame.PrefsFile();
			var g = AtOptionsRow(3, prefs);
			g.Run(TestGame.Press("Return") + "3");
			Assert.Equal(GameState.GS_CONTROLS_GAMEPAD, g.game.game_state);
			// Layer 4 is searched for quads with atlas entry 12 flipped in y: corner 0 takes the
			// atlas_left_top x with the atlas_right_bottom y, and corner 2 the reverse pairing.
			// Exactly two match, both under half alpha just after the screen opens.
			UnityRenderLayer top = g.manager.render_layer_script[4];	// the two stick circles fade in with the screen
			int circles = 0;
			for (int q = 0; q < top.quads_used; q++)
			{
				if (top.MXUVs[q * 4] == new Vector2(g.game.atlas_left_top[12].x, g.game.atlas_right_bottom[12].y) && top.MXUVs[q * 4 + 2] == new Vector2(g.game.atlas_right_bottom[12].x, g.game.atlas_left_top[12].y))
				{
					Assert.True(top.MXcolors[q * 4].a < 0.5f);
					circles++;
				}
			}
			Assert.Equal(2, circles);
			// With 360 names on, button 3 reads Y; with them off it reads Btn 3.
			g.Run(TestGame.Press("Return", "JoystickButton3"));	// SELECT -> Y
			Assert.Equal("Y", g.game.input.GetGamepadButtonName(0));
			g.Run(TestGame.Press("UpArrow", "UpArrow", "UpArrow", "UpArrow", "UpArrow", "Return"));	// 360 names off
			Assert.Equal("Btn 3", g.game.input.GetGamepadButtonName(0));
			// On the left x row, LeftShift moves to the next axis and inverts it; this is saved as
			// left_x_axis_num 2 and left_x_dir -1.
			g.Run(TestGame.Press("DownArrow", "Return", "LeftShift"));	// left x: next axis, inverted
			Assert.Equal("Axis2 (Invert)", g.game.input.GetGamepadAxisName(0));
			// Seven UpArrows return to SELECT; after the conflict, Space clears it and button 0 is
			// bound instead.
			g.Run(TestGame.Press("UpArrow", "UpArrow", "UpArrow", "UpArrow", "UpArrow", "UpArrow", "UpArrow", "Return", "JoystickButton1", "Escape"));
			Assert.Equal(3, g.game.sub_state);	// SELECT on BACK's button: conflict
			g.Run(TestGame.Press("Space", "Return", "JoystickButton0", "Escape") + "3");
			Assert.Equal(GameState.GS_OPTIONS, g.game.game_state);
			string saved = System.IO.File.ReadAllText(prefs);
			Assert.Contains("left_x_axis_num\t2", saved);
			Assert.Contains("left_x_dir\t-1", saved);
			Assert.Contains("show_360_names\tFalse", saved);
		}

		[Fact]
		public void MousePointsAndClicksMenuRowsAndAimsInPlay()
		{
			var g = TestGame.AtMainMenu();
			// Two mouse moves in successive frames put the pointer over row 3; a Mouse0 click then
			// opens it.
			g.Run("60\n1 mouse 230 124\n1 mouse 240 124");	// moving over OPTIONS (game y 596)
			Assert.Equal(3, g.game.menu_selection);
			g.Run("1 Mouse0\n5");
			Assert.Equal(GameState.GS_OPTIONS, g.game.game_state);
			g.Run(TestGame.Press("Escape") + "5");
			g.Run(TestGame.Press("Return") + "3\n" + TestGame.Press("Return") + "3\n" + TestGame.Press("Return") + "10");	// WAVES, wave 1, NORMAL: into play
			Assert.Equal(GameState.GS_GAMEPLAY, g.game.game_state);
			g.Run("400\n" + TestGame.Press("Return", "Space", "Space") + "60");	// past the upgrade menu
			Assert.False(g.game.paused);
			Vector2 aim = g.game.aim_pos;
			// The 60 expected from 300 pixels is 300 * 0.1 * 2, so the default sensitivity works
			// as 2 here.
			g.Run("1 mouse 540 124");	// 300 pixels right: absolute aim moves 0.1 * sensitivity a pixel
			Assert.Equal(aim.x + 60f, g.game.aim_pos.x, 2);
		}
	}
}
