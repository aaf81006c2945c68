/*
 * Part of RGame that runs the front-end menus and holds small text-formatting helpers. Each frame
 * Update copies next_game_state into game_state, caps the frame time, updates input and music,
 * then calls the update method for the current state. The menu methods here share one pattern:
 * sub_state 0 builds UI elements and resets the cursor, sub_state 1 reads input, and later
 * sub_states wait or finish. Leaving a menu sets next_game_state, resets sub_state to 0 and
 * usually destroys all UI, so the next menu starts cleanly on the following frame. Cursor fields
 * (menu_selection, menu_selection2) and scoreboard fields (sb_page, sb_state) are shared by
 * several menus.
 */
using UnityEngine;

namespace Ralvelia {
	public partial class RGame {
		/// <summary>
		/// Clamps each axis on its own to the arena inset by buffer; y is bounded below by
		/// arena_top and above by arena_bottom. For example, with arena_left 0 and buffer 10, x =
		/// -5 becomes 10 while y is left alone if already inside.
		/// </summary>
		public Vector2 CapToArena(Vector2 pos, float buffer) {
			Vector2 return_pos = pos;
			if (return_pos.x < arena_left + buffer) {
				return_pos.x = arena_left + buffer;
			} else if (return_pos.x > arena_right - buffer) {
				return_pos.x = arena_right - buffer;
			}
			if (return_pos.y < arena_top + buffer) {
				return_pos.y = arena_top + buffer;
			} else if (return_pos.y > arena_bottom - buffer) {
				return_pos.y = arena_bottom - buffer;
			}
			return return_pos;
		}

		/// <summary>
		/// Truncates rather than rounds. For t = 3725.4: hour = 1, min = (int)(62.09 - 60) = 2, s =
		/// (int)(3725.4 - 3720) = 5, giving "1:02:05". Hours are never padded.
		/// </summary>
		public string FloatToStringTimeHours(float t) {
			int hour = (int) (t / 3600f);
			int min = (int) (t / 60f - 60f * hour);
			int s = (int) (t - (60*min + 3600*hour));
			return hour + ":" + ((min < 10) ? "0" : "") + min + ":" + ((s < 10) ? "0" : "") + s;
		}

		/// <summary>
		/// Minutes are not wrapped into hours. For t = 125.9: m = 2, s = 5, giving "2:05"; t = 3700
		/// gives "61:40".
		/// </summary>
		public string FloatToStringTime(float t) {
			int m = (int) (t / 60f);
			int s = (int) (t - (60*m));
			return m + ":" + ((s < 10) ? "0" : "") + s;
		}

		/// <summary>
		/// Keeps the fractional seconds and pads them to two integer digits. For t = 65.37: m = 1,
		/// sub_t = 5.37, which is below 10 so gets "0", then "5.3", giving "1:05.3".
		/// </summary>
		public string FloatToStringTimeTenths(float t) {
			int m = (int) (t / 60f);
			float sub_t = t - (60*m);
			return m + ":" + ((sub_t < 10f) ? "0" : "") + FloatToString1Decimal(sub_t);
		}

		/// <summary>
		/// Truncates to tenths for non-negative input: 5.37 becomes 53, then "5" + "." + "3".
		/// </summary>
		public string FloatToString1Decimal(float t) {
			int t_int = (int) (t * 10);
			return (t_int / 10) + "." + (t_int % 10);
		}

		/// <summary>
		/// Truncates to hundredths and pads the fraction to two digits. For t = 4.0625: t_int =
		/// 406, sub_t_int = 6, giving "4.06".
		/// </summary>
		public string FloatToString2Decimal(float t) {
			int t_int = (int) (t*100);
			int sub_t_int = t_int % 100;
			return (t_int / 100) + "." + ((sub_t_int < 10) ? "0" : "") + sub_t_int;
		}

		/// <summary>
		/// Inserts a comma every three digits. The leading group is unpadded and each lower group
		/// goes through PadThousandString. For 1005003: millions = 1, (5003 - 3) / 1000 = 5 becomes
		/// "005", and 3 becomes "003", giving "1,005,003". Values below 1000, including negatives,
		/// use plain ToString.
		/// </summary>
		public string ConvertToScore(long i) {
			string return_s = string.Empty;
			if (i >= 1000000000) {
				// Billions
				return_s += ((i-(i%1000000000))/1000000000).ToString();
				return_s += ",";
				return_s += PadThousandString(((i%1000000000)-(i%1000000))/1000000);
				return_s += ",";
				return_s += PadThousandString(((i%1000000)-(i%1000))/1000);
				return_s += ",";
				return_s += PadThousandString(i%1000);
				return return_s;
			} else if (i >= 1000000) {
				// Millions
				return_s += ((i-(i%1000000))/1000000).ToString();
				return_s += ",";
				return_s += PadThousandString(((i%1000000)-(i%1000))/1000);
				return_s += ",";
				return_s += PadThousandString(i%1000);
				return return_s;
			} else if (i >= 1000) {
				// Thousands
				return_s += ((i-(i%1000))/1000).ToString();
				return_s += ",";
				return_s += PadThousandString(i%1000);
				return return_s;
			} else {
				return i.ToString();
			}
		}

		/// <summary>
		/// Left-pads a group value in 0..999 to three digits: 7 gives "007", 45 gives "045".
		/// </summary>
		public string PadThousandString(long i) {
			if (i >= 100) {
				return i.ToString();
			} else if (i >= 10) {
				return "0" + i.ToString();
			} else {
				return "00" + i.ToString();
			}
		}

		public void Initialize() {
			timer1 = 0f;
			timer2 = 0f;
			// Both fields are set so that Update's first copy of next_game_state into game_state
			// keeps GS_START.
			next_game_state = game_state = GameState.GS_START;
			state_timer = 0f;
			sub_state = 0;

			wave_num = 1;
			save_scoreboard = false;
		}

		public void Update() {
			// A state change requested during the previous frame takes effect only here, so the
			// old state's method always finishes its frame.
			game_state = next_game_state;
			// Caps deltaTime at FRAMETIME_MINIMUM, so after a long stall every timer that adds
			// FRAMETIME advances by at most that amount.
			FRAMETIME = Mathf.Min(FRAMETIME_MINIMUM, Time.deltaTime);
			if (FRAMETIME > FRAMETIME_TOO_SLOW) {
				slow_frametime = true;
			} else {
				slow_frametime = false;
			}
			// Scale of this frame against the ideal frame length; a frame exactly FRAMETIME_IDEAL
			// long gives 1.
			FRAMETIME_RATIO = FRAMETIME / FRAMETIME_IDEAL;
			achieve_timer = Mathf.Max(0f, achieve_timer - FRAMETIME);
			input.Update();
			UpdateMusicTrack();

			switch (game_state) {
				// Entire program
				case GameState.GS_START: StartUpdate(); break;
				case GameState.GS_MAIN_MENU: MainMenuUpdate(); break;
				case GameState.GS_CHALLENGE_SELECT: ChallengeSelectUpdate(); break;
				case GameState.GS_WAVES_SELECT: WaveSelectUpdate(); break;
				case GameState.GS_ACHIEVEMENTS: AchievementsUpdate(); break;
				case GameState.GS_OPTIONS: OptionsUpdate(); break;
				case GameState.GS_PROFILES: ProfilesUpdate(); break;
				case GameState.GS_CONTROLS: ControlsUpdate(); break;
				case GameState.GS_CONTROLS_GAMEPAD: ControlsGamepadUpdate(); break;
				case GameState.GS_DIFFICULTY_SELECT: DifficultySelectUpdate(); break;
				case GameState.GS_GAMEPLAY: GameplayUpdate(); break;

				case GameState.GS_ENDING: EndingUpdate(); break;
			}

			// While the game is paused or in sub_state 10, music fades down by 2.5 per second to a
			// floor of 0.5 and the cursor is freed. In all other states the cursor is always
			// unlocked.
			if (game_state == GameState.GS_GAMEPLAY) {
				if (paused || sub_state == 10) {
					music_volume = Mathf.Max(0.5f, music_volume - FRAMETIME*2.5f);
					mouse_locked = false;
				} else {
					mouse_locked = true;
				}
			} else {
				mouse_locked = false;
			}
			Screen.lockCursor = mouse_locked;
			// The hover index is cleared after dispatch. It only counts if it is set again before
			// the next frame's menu update reads it through MouseSelectUpdate.
			mouse_menu_selection = -1;
		}

		/// <summary>
		/// Applies the mouse hover index to menu_selection only when the mouse moved. It plays cue
		/// 32 and returns true only if the selection actually changed.
		/// </summary>
		public bool MouseSelectUpdate() {
			// If the user has moved a mouse, and is pointing over an area that can be selected, select it instead
			if (mouse_moved && mouse_menu_selection != -1) {
				int temp_select = menu_selection;
				menu_selection = mouse_menu_selection;
				if (temp_select != menu_selection) {
					audio.PlayCue(32);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same as MouseSelectUpdate, but drives menu_selection2, which the options, wave and
		/// challenge menus use.
		/// </summary>
		public bool MouseSelectUpdate2() {
			// If the user has moved a mouse, and is pointing over an area that can be selected, select it instead
			if (mouse_moved && mouse_menu_selection != -1) {
				int temp_select = menu_selection2;
				menu_selection2 = mouse_menu_selection;
				if (temp_select != menu_selection2) {
					audio.PlayCue(32);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same as MouseSelectUpdate, but drives player_select[0].
		/// </summary>
		public bool MouseSelectUpdate3() {
			// If the user has moved a mouse, and is pointing over an area that can be selected, select it instead
			if (mouse_moved && mouse_menu_selection != -1) {
				int temp_select = player_select[0];
				player_select[0] = mouse_menu_selection;
				if (temp_select != player_select[0]) {
					audio.PlayCue(32);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Title flow. Sub_state 0 skips straight to the main menu if a name already exists.
		/// Otherwise it builds the logo, fireball and prompt and moves to name entry in profile
		/// slot 0. Sub_state 2 waits half a second, then opens the main menu.
		/// </summary>
		public void StartUpdate() {
			Vector2 pos = SCREEN_CENTER;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					// We don't have a name for player, create new profile
					if (player_name != string.Empty) {
						next_game_state = GameState.GS_MAIN_MENU;
						PlayMusicTrack(0);
						MenuUpdate();
						return;
					}
					pos = SCREEN_CENTER - (Vector2.up * 260);
					// The logo and fireball are created only if absent. They survive the later
					// DestroyType calls, and MainMenuUpdate reuses them through the same
					// TypeExists check.
					if (!ui_manager[1].TypeExists(UIElementType.RALVELIA)) {
						ui_manager[1].CreateUIElement(pos, 4000, UIElementType.RALVELIA);
					}
					pos = SCREEN_CENTER - (Vector2.up * 0);
					if (!ui_manager[1].TypeExists(UIElementType.FIREBALL)) {
						ui_manager[1].CreateUIElement(pos, 2000, UIElementType.FIREBALL);
					}
					pos = SCREEN_CENTER + (Vector2.up * 92);
					// start_ui keeps the prompt element's index; that element later displays the
					// typed name.
					start_ui = ui_manager[1].CreateUIElement(pos, 7000, UIElementType.JUST_TEXT, "PRESS START");
					pos.y += 40;
					ui_manager[1].CreateUIElement(pos, 7000, UIElementType.JUST_TEXT_MINOR, "ENTER A NAME");
					PlayMusicTrack(0);
					sub_state = 1;
					menu_selection = 0;
					break;
				case 1:
					// Input.inputString holds the characters typed this frame. Backspace deletes
					// the last character, Enter or Return confirms a non-empty name, and any other
					// character is filtered.
					foreach (char c in Input.inputString) {
						if (c == "\b"[0]) {
							if (player_profiles[menu_selection].Length != 0) {
								player_profiles[menu_selection] = player_profiles[menu_selection].Substring(0, player_profiles[menu_selection].Length - 1);
								audio.PlayCue(32);
							}
						} else if ((c == "\n"[0]) || (c == "\r"[0])) {
							Debug.Log("User entered his name: " + player_profiles[menu_selection]);
							if (player_profiles[menu_selection].Length > 0) {
								sub_state = 2;
								state_timer = 0f;
								player_name = player_profiles[menu_selection];
								audio.PlayCue(Cues.CUE_UI_CONFIRM);
								// Only the text elements are removed; the logo and fireball stay
								// on screen into the main menu.
								ui_manager[1].DestroyType(UIElementType.JUST_TEXT);
								ui_manager[1].DestroyType(UIElementType.JUST_TEXT_MINOR);
							}
						} else {
							// Names are capped at 15 characters. Only digits, letters, '-', '_'
							// and '.' are accepted, and lowercase letters become uppercase by
							// subtracting 32 ('a' = 97 becomes 'A' = 65).
							if (player_profiles[menu_selection].Length < 15) {
								if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || ( c == '-' || c == '_' || c == '.')) {
									char added;
									if (c >= 'a' && c <= 'z') {
										added = (char) (c - 32);
									} else {
										added = c;
									}
									player_profiles[menu_selection] += added;
									audio.PlayCue(Cues.CUE_UI_DESELECT);
								}
							}
						}
					}
					// Refreshed every frame, so the prompt element shows the profile string as it
					// is typed.
					ui_manager[1].ui_element[start_ui].display_string = player_profiles[menu_selection];
					break;
				case 2:
					if (state_timer > 0.5f) {
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
						state_timer = 0f;
						menu_selection = 0;
					}
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Sub_state 0 opens the achievement screen and sub_state 1 waits for Back. In sub_state 2,
		/// state_timer becomes positive on the first frame with a positive FRAMETIME, so the return
		/// to the main menu happens one frame after Back.
		/// </summary>
		public void AchievementsUpdate() {
			Vector2 pos = SCREEN_CENTER;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					PlayMusicTrack(0);
					start_ui = ui_manager[1].CreateUIElement(pos, 7000, UIElementType.ACHIEVEMENT_MENU);
					sub_state = 1;
					break;
				case 1:
					if (input.PushedBack()) {
						ui_manager[1].DestroyAll();
						sub_state = 2;
						state_timer = 0f;
						audio.PlayCue(Cues.CUE_UI_BACK);
					}
					break;
				case 2:
					if (state_timer > 0.0f) {
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
						state_timer = 0f;
						menu_selection = 0;
					}
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Mouse hover is applied before keyboard or gamepad input, so a pad press in the same
		/// frame acts on the hovered item. Only menu_state 0 is handled.
		/// </summary>
		public void MainMenuUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate();
			}
			Vector2 pos = Vector2.zero;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					// Initialize any UI elements for menu
					pos = SCREEN_CENTER - (Vector2.up * 260);
					if (!ui_manager[1].TypeExists(UIElementType.RALVELIA)) {
						ui_manager[1].CreateUIElement(pos, 4000, UIElementType.RALVELIA);
					}
					pos = SCREEN_CENTER - (Vector2.up * 0);
					if (!ui_manager[1].TypeExists(UIElementType.FIREBALL)) {
						ui_manager[1].CreateUIElement(pos, 2000, UIElementType.FIREBALL);
					}
					pos = SCREEN_CENTER - (Vector2.up * 10);
					menu_ui = ui_manager[1].CreateUIElement(pos, 4000, UIElementType.MAIN_MENU);
					// Returning to the main menu always resets the player count to one.
					player_manager.num_players = 1;
					sub_state = 1;
					menu_state = 0;
					menu_selection = 0;
					PlayMusicTrack(0);
					break;
				case 1:
					switch (menu_state) {
						case 0: // In-Level Menu
							if (input.PushedUp()) {
								// Wraps over five items: adding 4 mod 5 steps up, so 0 goes to 4.
								menu_selection = (menu_selection + 4) % 5;
								audio.PlayCue(Cues.CUE_UI_MOVE);
							} else if (input.PushedDown()) {
								menu_selection = (menu_selection + 1) % 5;
								audio.PlayCue(Cues.CUE_UI_MOVE);
							} else if (input.PushedSelect()) {
								switch (menu_selection) {
									case 0: // New Game (Waves)
										// Resetting wave_num to 1 makes the wave menu open on the
										// entry containing wave 1, through GetClosestWaveStart.
										wave_num = 1;
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_WAVES_SELECT;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 1: // Challenges
										// Resetting to 0 makes the challenge menu open on the
										// first challenge.
										challenge = 0;
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_CHALLENGE_SELECT;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 2: // Achievements
										challenge = 0;
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_ACHIEVEMENTS;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 3: // Options
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_OPTIONS;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 4: // Quit
										ui_manager[1].DestroyAll();
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										sub_state = 2;
										state_timer = 0f;
										// Data is saved before the one-second wait in sub_state 2
										// that ends with Application.Quit.
										SaveToDevice();
										break;
								}
							}
							break;
						}
					break;
				case 2:
					if (state_timer > 1.0f) {
						Application.Quit();
					}
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Returns the slot whose string equals player_name. When names are duplicated the first
		/// match wins, and 0 is returned when none match.
		/// </summary>
		public int FindFirstName() {
			for (int i=0; i<player_profiles.Length; i++) {
				if (player_name == player_profiles[i]) {
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Profile screen with five wrapping slots. Select makes a non-empty slot the active
		/// player, Weapon starts editing the slot, and Back returns to options. Sub_state 2 does
		/// nothing.
		/// </summary>
		public void ProfilesUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate();
			}
			Vector2 pos = Vector2.zero;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					// Initialize any UI elements for menu
					pos = SCREEN_CENTER;
					menu_ui = ui_manager[1].CreateUIElement(pos, 4000, UIElementType.PROFILE_MENU);
					sub_state = 1;
					menu_state = 0;
					// The cursor opens on the active player's slot.
					menu_selection = FindFirstName();
					PlayMusicTrack(0);
					break;
				case 1:
					switch (menu_state) {
						case 0: // In-Profile Menu (scroll through selections)
							if (input.PushedUp()) {
								menu_selection = (menu_selection + 4) % 5;
								audio.PlayCue(Cues.CUE_UI_MOVE);
							} else if (input.PushedDown()) {
								menu_selection = (menu_selection + 1) % 5;
								audio.PlayCue(Cues.CUE_UI_MOVE);
							} else if (input.PushedBack()) {
								sub_state = 0;
								state_timer = 0.0f;
								ui_manager[1].DestroyAll();
								next_game_state = GameState.GS_OPTIONS;
								audio.PlayCue(Cues.CUE_UI_BACK);
							} else if (input.PushedSelect()) {
								if (player_profiles[menu_selection] != string.Empty) {
									player_name = player_profiles[menu_selection];
									audio.PlayCue(Cues.CUE_UI_CONFIRM);
								}
							} else if (input.PushedWeapon()) {
								// The slot's text is saved so that Back while editing can restore
								// it.
								old_name = player_profiles[menu_selection];
								menu_state = 1;
								audio.PlayCue(Cues.CUE_UI_DESELECT);
							}
							break;
						case 1: // Typing in a profile
							if (input.PushedBack()) {
								menu_state = 0;
								player_profiles[menu_selection] = old_name;
								audio.PlayCue(Cues.CUE_UI_BACK);
							} else {
								// Uses the same character rules as name entry in StartUpdate.
								// Enter ends editing and makes the slot active only if the name is
								// non-empty.
								foreach (char c in Input.inputString) {
									if (c == "\b"[0]) {
										if (player_profiles[menu_selection].Length != 0) {
											player_profiles[menu_selection] = player_profiles[menu_selection].Substring(0, player_profiles[menu_selection].Length - 1);
											audio.PlayCue(32);
										}
									} else if ((c == "\n"[0]) || (c == "\r"[0])) {
										Debug.Log("User entered his name: " + player_profiles[menu_selection]);
										if (player_profiles[menu_selection].Length > 0) {
											menu_state = 0;
											player_name = player_profiles[menu_selection];
											audio.PlayCue(Cues.CUE_UI_CONFIRM);
										}
									} else {
										if (player_profiles[menu_selection].Length < 15) {
											if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || ( c == '-' || c == '_' || c == '.')) {
												char added;
												if (c >= 'a' && c <= 'z') {
													added = (char) (c - 32);
												} else {
													added = c;
												}
												player_profiles[menu_selection] += added;
												audio.PlayCue(Cues.CUE_UI_DESELECT);
											}
										}
									}
								}
							}
							break;
						}
					break;
				case 2:
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Options list of ten entries, driven by menu_selection2 and MouseSelectUpdate2. Toggles
		/// change their setting in place, and the submenu entries destroy the UI and switch state.
		/// </summary>
		public void OptionsUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate2();
			}
			Vector2 pos = Vector2.zero;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					// Initialize any UI elements for menu
					pos = SCREEN_CENTER;
					menu_ui = ui_manager[1].CreateUIElement(pos, 4000, UIElementType.OPTIONS_MENU);
					sub_state = 1;
					menu_state = 0;
					menu_selection2 = 0;
					PlayMusicTrack(0);
					break;
				case 1:
					switch (menu_state) {
						case 0: // In-Level Menu
							if (input.PushedUp()) {
								menu_selection2 = (menu_selection2 + 9) % 10;
								audio.PlayCue(Cues.CUE_UI_MOVE);
							} else if (input.PushedDown()) {
								menu_selection2 = (menu_selection2 + 1) % 10;
								audio.PlayCue(Cues.CUE_UI_MOVE);
							} else if (input.PushedBack()) {
								sub_state = 0;
								state_timer = 0f;
								ui_manager[1].DestroyAll();
								next_game_state = GameState.GS_MAIN_MENU;
								audio.PlayCue(Cues.CUE_UI_BACK);
							}
							else if (input.PushedSelect()) {
								switch (menu_selection2) {
									case 0: // SFX
										option_sfx = !option_sfx;
										// Sound effects are either fully on at volume 1 or muted
										// at 0.
										audio.volume_fx = (option_sfx == false) ? 0f : 1f;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 1: // MUSIC
										option_music = !option_music;
										audio.music_enabled = option_music;
										// The flag is set before PlayCurrentTrack, so the current
										// track is replayed under the new setting.
										audio.PlayCurrentTrack();
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 2: // TRACK
										// This toggle plays no confirm cue, unlike the others.
										audio.music_cycle = !audio.music_cycle;
										break;
									case 3: // GAMEPAD CONTROLS
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_CONTROLS_GAMEPAD;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 4: // CONTROLS
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_CONTROLS;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 5: // PROFILES
										sub_state = 0;
										state_timer = 0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_PROFILES;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 6: // RELATIVE MOUSE
										aim_relative = !aim_relative;
										// Relative aiming restarts from zero; absolute aiming
										// restarts at screen center.
										aim_pos = (aim_relative) ? Vector2.zero : SCREEN_CENTER;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 7: // SENSITIVITY
										// Cycles the sensitivity 1, 2, 3, then back to 1; for 3,
										// (3 % 3) + 1 gives 1.
										aim_sensitivity = (aim_sensitivity % 3) + 1;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 8: // VSYNC
										option_vsync = !option_vsync;
										QualitySettings.vSyncCount = (option_vsync) ? 1 : 0;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
									case 9: // ENDING (CREDITS)
										sub_state = 0;
										state_timer = 0.0f;
										ui_manager[1].DestroyAll();
										next_game_state = GameState.GS_ENDING;
										audio.PlayCue(Cues.CUE_UI_CONFIRM);
										break;
								}
							}
							break;
						}
					break;
				case 2:
					break;
			}
			MenuUpdate();
		}
		
		/// <summary>
		/// Only values 1 to 3 have labels; any other value shows "INVALID".
		/// </summary>
		public string GetSensitivity() {
			switch (aim_sensitivity) {
				case 1: return "LOW";
				case 2: return "MEDIUM";
				case 3: return "HIGH";
				default: return "INVALID";
			}
		}

		/// <summary>
		/// Mouse and keyboard binding screen with 14 rows. Sub_state 1 scrolls, sub_state 2
		/// captures a new binding, and sub_state 3 shows a conflict until any key is pressed.
		/// </summary>
		public void ControlsUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate();
			}
			Vector2 pos = Vector2.zero;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					// Initialize any UI elements for menu
					pos = SCREEN_CENTER;
					menu_ui = ui_manager[1].CreateUIElement(pos, 7000, UIElementType.CONTROLS_MOUSEKB_MENU);
					sub_state = 1;
					mouse_menu_selection = -1;
					menu_selection = 0;
					PlayMusicTrack(0);
					break;
				case 1: // In-Menu: Scroll through controls, change them
					if (input.PushedUp()) {
						menu_selection = (menu_selection + 13) % 14;
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedDown()) {
						menu_selection = (menu_selection + 1) % 14;
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedSelect()) {
						sub_state = 2;
						// Sets a flag on the menu element while it waits for a new key.
						ui_manager[1].ui_element[menu_ui].anim_state3 = 1.0f;
						audio.PlayCue(Cues.CUE_UI_CONFIRM);
					} else if (input.PushedBack()) {
						// The menu can be left only when no bindings conflict, and the settings
						// are saved on leaving.
						if (!input.MouseKBConflicts()) {
							next_game_state = GameState.GS_OPTIONS;
							sub_state = 0;
							menu_selection = 0;
							SaveToDevice();
							ui_manager[1].DestroyAll();
							audio.PlayCue(Cues.CUE_UI_CONFIRM);
						} else {
							sub_state = 3;
							audio.PlayCue(Cues.CUE_UI_INVALID);
						}
					}
					break;
				case 2: // In-Change control Menu
					// Escape is checked first, so it cancels the capture and can never be bound.
					if (Input.GetKeyDown(KeyCode.Escape)) {
						sub_state = 1;
						audio.PlayCue(Cues.CUE_UI_BACK);
					} else if (input.CaptureMouseKBInput(menu_selection < 11)) {
						input.AssignMouseKB(menu_selection);
						sub_state = 1;
						audio.PlayCue(Cues.CUE_UI_CONFIRM);
					}
					break;
				case 3:
					if (Input.anyKeyDown) {
						sub_state = 1;
						audio.PlayCue(Cues.CUE_UI_BACK);
					}
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Gamepad binding screen with 11 rows. Rows 0 to 5 capture buttons, row 6 toggles
		/// show_360_names, and rows 7 to 10 are axes 0 to 3: Select cycles an axis and Ballistic
		/// inverts it.
		/// </summary>
		public void ControlsGamepadUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate();
			}
			Vector2 pos = Vector2.zero;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					// Initialize any UI elements for menu
					pos = SCREEN_CENTER;
					menu_ui = ui_manager[1].CreateUIElement(pos, 7000, UIElementType.CONTROLS_GAMEPAD_MENU);
					sub_state = 1;
					menu_selection = 0;
					PlayMusicTrack(0);
					break;
				case 1: // In-Menu: Scroll through controls, change them
					if (input.PushedUp()) {
						// Wraps upward over 11 rows: row 0 goes to 10.
						menu_selection = (menu_selection + 11 - 1) % 11;
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedDown()) {
						menu_selection = (menu_selection + 1) % 11;
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedBallistic()) {
						if (menu_selection > 6 && menu_selection < 11) {
							input.InvertAxis(menu_selection - 7);
							audio.PlayCue(Cues.CUE_UI_DESELECT);
						}
					} else if (input.PushedSelect()) {
						if (menu_selection == 6) {
							input.show_360_names = !input.show_360_names;
							audio.PlayCue(Cues.CUE_UI_INVALID);
						} else if (menu_selection < 6) {
							sub_state = 2;
							audio.PlayCue(Cues.CUE_UI_CONFIRM);
						} else {
							input.CycleAxis(menu_selection - 7);
							audio.PlayCue(Cues.CUE_UI_CONFIRM);
						}
					} else if (input.PushedBack()) {
						if (!input.GamepadButtonConflicts()) {
							next_game_state = GameState.GS_OPTIONS;
							sub_state = 0;
							SaveToDevice();
							ui_manager[1].DestroyAll();
							audio.PlayCue(Cues.CUE_UI_CONFIRM);
						} else {
							sub_state = 3;
							audio.PlayCue(Cues.CUE_UI_INVALID);
						}
					}
					break;
				case 2: // In-Change control Menu
					if (Input.GetKeyDown(KeyCode.Escape)) {
						sub_state = 1;
						audio.PlayCue(Cues.CUE_UI_BACK);
					} else if (input.CaptureGamepadInput()) {
						input.AssignGamepad(menu_selection);
						// Stays in sub_state 4 for one frame before returning to 1, so menu input
						// is not read again until the frame after that.
						sub_state = 4;
						audio.PlayCue(Cues.CUE_UI_CONFIRM);
					}
					break;
				case 3:
					if (Input.anyKeyDown) {
						sub_state = 1;
						audio.PlayCue(Cues.CUE_UI_BACK);
					}
					break;
				case 4:
					sub_state = 1;
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Board sb uses 100 local slots as 10 pages of 10. For sb = 2 and page = 3, entries 230 to
		/// 239 are copied. When sb_state is 1 or 2, the board is requested from game_manager with
		/// sb_state - 1 and the field sb_page, which every caller here also passes as page.
		/// </summary>
		public void LoadSBData(int page, int sb) {
			if (sb_state == 0) {
				for (int j=0; j<10; j++) {
					sb_scores[j] = stats.local_scores[(sb*100)+(10*page)+j];
					sb_extras[j] = stats.local_extras[(sb*100)+(10*page)+j];
					sb_names[j] = stats.local_names[(sb*100)+(10*page)+j];
				}
				sb_status = string.Empty;
			} else {
				game_manager.LeaderboardRetrive(sb, sb_state - 1, sb_page);
			}
		}

		/// <summary>
		/// Wave picker for scoreboard 0. The cursor opens on the entry containing wave_num. Up and
		/// Down skip locked entries, Left and Right turn the scoreboard page, and Weapon cycles
		/// sb_state through 0, 1 and 2 and returns to the first page.
		/// </summary>
		public void WaveSelectUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate2();
			}
			Vector2 pos = SCREEN_CENTER;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					ui_manager[1].CreateUIElement(pos, 7000, UIElementType.WAVE_SELECT);
					sub_state = 1;
					PlayMusicTrack(0);
					// initial page
					sb_page = 0;
					// initial wave_num
					menu_selection2 = GetClosestWaveStart(wave_num);
					LoadSBData(sb_page, 0);
					break;
				case 1:
					if (input.PushedUp()) {
						SelectNextWave(true);
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedDown()) {
						SelectNextWave(false);
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedSelect()) {
						challenge = ChallengeType.NOT_CHALLENGE;
						// Copies the entry's starting wave before a one-frame wait in sub_state 2
						// leads to difficulty select.
						wave_num = start_wave[menu_selection2];
						sub_state = 2;
						audio.PlayCue(Cues.CUE_UI_CONFIRM);
					} else if (input.PushedBack()) {
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
						state_timer = 0f;
						audio.PlayCue(Cues.CUE_UI_BACK);
						ui_manager[1].DestroyAll();
					} else if (input.PushedLeft()) {
						NextScoreboardPage(true, 0);
						LoadSBData(sb_page, 0);
						scoreboard_change_fade = 1f;
						audio.PlayCue(32);
					} else if (input.PushedRight()) {
						NextScoreboardPage(false, 0);
						LoadSBData(sb_page, 0);
						scoreboard_change_fade = 1f;
						audio.PlayCue(32);
					} else if (input.PushedWeapon()) {
						sb_state = (sb_state + 1) % 3;
						sb_page = 0;
						audio.PlayCue(Cues.CUE_UI_DESELECT);
						LoadSBData(sb_page, 0);
						scoreboard_change_fade = 1f;
					}
					break;
				case 2:
					if (state_timer > 0f) {
						next_game_state = GameState.GS_DIFFICULTY_SELECT;
						sub_state = 0;
						state_timer = 0.0f;
						ui_manager[1].DestroyAll();
					}
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Counts the pages, then steps one page with wrap. For local boards, a worst rank of 23
		/// gives (23 + 9) / 10 = 3 pages, and a rank of 0 is raised to 1 page. For the other boards
		/// the count is sb_last_page, with at least 1.
		/// </summary>
		public void NextScoreboardPage(bool prev, int sb) {
			int start_num_pages = 1;
			switch (sb_state) {
				case 0:
					start_num_pages = Mathf.Max(1, (stats.GetWorstScoreRank(sb) + 9) / 10);
					break;
				case 1:
				case 2:
					start_num_pages = Mathf.Max(1, sb_last_page);
					break;
			}
			if (prev) {
				sb_page = (sb_page + (start_num_pages-1)) % start_num_pages;
			} else {
				sb_page = (sb_page + 1) % start_num_pages;
			}
		}

		/// <summary>
		/// Needs start_wave to hold at least 10 ascending entries. It returns the first i with wave
		/// below start_wave[i+1], so the entry whose start is at or below wave; waves at or beyond
		/// start_wave[9] give 9.
		/// </summary>
		public int GetClosestWaveStart(int wave) {
			for (int i=0; i<9; i++) {
				if (wave < start_wave[i+1]) {
					return i;
				}
			}
			return 9;
		}

		public int HighestWaveSelection() {
			return GetClosestWaveStart(stats.high_wave_unlocked);
		}

		/// <summary>
		/// Steps one of ten entries with wrap and recurses while past the highest unlocked entry.
		/// The recursion always ends, because entry 0 never exceeds HighestWaveSelection, which is
		/// at least 0. For example, with highest 3, stepping up from 0 visits 9, 8 ... 4 and stops
		/// at 3.
		/// </summary>
		public void SelectNextWave(bool prev) {
			if (prev) {
				menu_selection2 = (menu_selection2 + 9) % 10;
			} else {
				menu_selection2 = (menu_selection2 + 1) % 10;
			}
			if (menu_selection2 > HighestWaveSelection()) {
				SelectNextWave(prev);
			}
		}

		/// <summary>
		/// Challenge picker in which board challenge + 1 is used, because board 0 belongs to waves.
		/// Any change of selection, including by mouse hover, reloads page 0 of the new board.
		/// </summary>
		public void ChallengeSelectUpdate() {
			if (sub_state == 1 && MouseSelectUpdate2()) {
				sb_page = 0;
				LoadSBData(sb_page, menu_selection2+1);
			}
			Vector2 pos = SCREEN_CENTER;
			state_timer += FRAMETIME;
			switch (sub_state) {
				case 0:
					practice = false;
					// Sets every challenge as unlocked each time this menu opens.
					stats.high_challenge_unlocked = CHALLENGES - 1;
					// If we already chose a challenge, start there
					if (challenge < 0) {
						challenge = 0;
					}
					menu_selection2 = challenge;
					if (menu_selection2 < 0 || menu_selection2 > stats.high_challenge_unlocked) {
						menu_selection2 = 0;
					}
					ui_manager[1].CreateUIElement(pos, 7000, UIElementType.CHALLENGE_SELECT);
					sub_state = 1;
					PlayMusicTrack(0);
					sb_page = 0;
					LoadSBData(sb_page, menu_selection2+1);
					LoadChallengeScores();
					break;
				case 1:
					if (input.PushedUp()) {
						SelectNextChallenge(true);
						sb_page = 0;
						LoadSBData(sb_page, menu_selection2+1);
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedDown()) {
						SelectNextChallenge(false);
						sb_page = 0;
						LoadSBData(sb_page, menu_selection2+1);
						audio.PlayCue(Cues.CUE_UI_MOVE);
					} else if (input.PushedSelect()) {
						challenge = menu_selection2;
						sub_state = 2;
						audio.PlayCue(Cues.CUE_UI_CONFIRM);
					} else if (input.PushedBack()) {
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
						state_timer = 0f;
						audio.PlayCue(Cues.CUE_UI_BACK);
						ui_manager[1].DestroyAll();
					} else if (input.PushedLeft()) {
						NextScoreboardPage(true, menu_selection2+1);
						LoadSBData(sb_page, menu_selection2+1);
						scoreboard_change_fade = 1f;
						audio.PlayCue(32);
					} else if (input.PushedRight()) {
						NextScoreboardPage(false, menu_selection2+1);
						LoadSBData(sb_page, menu_selection2+1);
						scoreboard_change_fade = 1f;
						audio.PlayCue(32);
					} else if (input.PushedWeapon()) {
						sb_state = (sb_state + 1) % 3;
						sb_page = 0;
						audio.PlayCue(Cues.CUE_UI_DESELECT);
						LoadSBData(sb_page, menu_selection2+1);
						scoreboard_change_fade = 1f;
					}
					break;
				case 2:
					if (state_timer > 0f) {
						next_game_state = GameState.GS_DIFFICULTY_SELECT;
						sub_state = 0;
						state_timer = 0.0f;
						ui_manager[1].DestroyAll();
					}
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Wraps over CHALLENGES entries with no locked entries skipped; moving up from 0 gives
		/// CHALLENGES - 1.
		/// </summary>
		public void SelectNextChallenge(bool prev) {
			if (prev) {
				menu_selection2 = (menu_selection2 + CHALLENGES-1) % CHALLENGES;
			} else {
				menu_selection2 = (menu_selection2 + 1) % CHALLENGES;
			}
		}
	}
}
