/*
 * Runs the per-frame state machines for the difficulty menu, the ending credits, the in-game flow,
 * the upgrade shop and the pause menu. Each machine is keyed on sub_state or pause_state and timed
 * by state_timer or pause_timer, which grow by FRAMETIME per call. GameplayUpdate is the hub: it
 * resets and spawns, runs interludes and upgrade checks, plays waves or a timed challenge, shows
 * completion and death explosions, then waits on PauseMenu to restart. While paused it passes the
 * frame to UpgradeMenu or PauseMenu instead of updating the world. Menu screens end with
 * MenuUpdate, whose BackgroundUpdate drives the shared fades, pulse and frame counters.
 */
using UnityEngine;

namespace Ralvelia {
	public partial class RGame {
		//===============================
		public	void	DifficultySelectUpdate() {
			// Mouse selection only runs once case 0 has built the panel on an earlier frame.
			if ( sub_state == 1 ) {
				MouseSelectUpdate();
			}

			Vector2 temp_vec = SCREEN_CENTER;

			state_timer += FRAMETIME;

			switch ( sub_state ) {
				case 0:
					// Select this:
					menu_selection = 0;
					// Case 0 runs for one frame: it builds the difficulty panel on UI layer 1 and
					// clears two_player before case 2 reads it.
					ui_manager[1].CreateUIElement( temp_vec, 7000, UIElementType.DIFFICULTY_SELECT );
					sub_state = 1;
					two_player = false;
					break;

				case 1:
					if ( input.PushedUp() ) {
						// Up and down both flip between the two entries (1 - 0 = 1, 1 - 1 = 0).
						// Flipping is only allowed in wave mode below wave 40, so challenges and
						// starts at wave 40 or later stay on entry 0, normal play.
						if ( challenge < 0 && wave_num < 40 ) {
							menu_selection = 1 - menu_selection;
							audio.PlayCue( Cues.CUE_UI_MOVE );
						}
					}
					else if ( input.PushedDown() ) {
						if ( challenge < 0 && wave_num < 40 ) {
							menu_selection = 1 - menu_selection;
							audio.PlayCue( Cues.CUE_UI_MOVE );
						}
					}
					else if ( input.PushedBack() ) {
						// Back returns to the select screen that led here: wave select when
						// challenge is negative (wave mode), otherwise challenge select.
						sub_state = 0;
						state_timer = 0;
						ui_manager[1].DestroyAll();
						if ( challenge < 0 ) {
							next_game_state = GameState.GS_WAVES_SELECT;
						}
						else {
							next_game_state = GameState.GS_CHALLENGE_SELECT;
						}
						audio.PlayCue( Cues.CUE_UI_BACK );
					}
					else if ( input.PushedSelect() ) {
						// Select and Weapon both confirm and differ only in invert_player_colors.
						// practice comes from the highlighted entry, so entry 1 means practice.
						invert_player_colors = false;
						practice = ( menu_selection == 1 );
						sub_state = 2;
						audio.PlayCue( Cues.CUE_UI_CONFIRM );
					}
					else if ( input.PushedWeapon() ) {
						invert_player_colors = true;
						practice = ( menu_selection == 1 );
						sub_state = 2;
						audio.PlayCue( Cues.CUE_UI_CONFIRM );
					}
					break;

				case 2:	// Start game
					// The state change itself goes through next_game_state. sub_state and
					// state_timer are reset so GameplayUpdate starts at its case 0, the full reset
					// with fade-in.
					next_game_state = GameState.GS_GAMEPLAY;
					sub_state = 0;
					state_timer = 0;

					paused = false;

					player_manager.num_players = two_player ? 2 : 1;
					ui_manager[1].DestroyAll();

					break;
			}

			// Runs after every branch so the UI, particles and background keep animating on each
			// menu frame.
			MenuUpdate();

		}
		
		//===========================================================================
		public	void	EndingUpdate() {
			Vector2 temp_vec = SCREEN_CENTER;

			state_timer += FRAMETIME;

			switch ( sub_state ) {
				case 0:
					ui_manager[1].DestroyAll();
					ui_manager[1].CreateUIElement( temp_vec, 1000, UIElementType.CREDIT_BG );
					// There is no case 1, so setup jumps straight to queuing the credits.
					sub_state = 2;
					state_timer = 0;
					PlayMusicTrack( 5 );
					ending_fade = 0;
					break;

				case 2:
					// All credit lines are queued in this one frame. credit_timer accumulates each
					// delay into an absolute start time: 0, 1.5, 6, 7.5, … and the last line
					// starts at 27 seconds.
					credit_timer = 0;

					AddCredit( "RALVELIA", 0.0f );
					AddCreditTitle( "BALLISTIC", 1.50f );
					AddCreditTitle( "DEVELOPED BY", 4.50f );
					AddCredit( "ALEX MORROW", 1.50f );
					AddCreditTitle( "SPECIAL THANKS", 4.50f );
					AddCredit( "JANE, ROSE, AND LILY", 1.50f );
					AddCreditTitle( "LOCAL PLAYTESTERS", 4.50f );
					AddCredit( "SAM PARKER", 1.50f );
					AddCredit( "CHRIS DALTON", 1.50f );
					AddCredit( "JANE MORROW", 1.50f );
					AddCreditTitle( "THANKS FOR PLAYING!", 4.50f );

					sub_state = 3;
					state_timer = 0;
					break;

				case 3:
					// The credits end 7 seconds after the last line's start time. With the list
					// above that is 27 + 7 = 34 seconds, and any credit still alive is destroyed
					// here.
					if ( state_timer > credit_timer + 7.0f ) {
						sub_state = 4;
						state_timer = 0;
						ui_manager[1].DestroyAll();
					}
					break;

				case 4:
					// During the one second after case 4 begins, ending_fade drops from 1 to 0
					// while fade_fill rises from 0 to 1. At one second the options screen is
					// requested.
					ending_fade = Mathf.Max( 0, 1.0f - state_timer );	// fade in
					fade_fill = state_timer;
					if ( state_timer >= 1 ) {

						next_game_state = GameState.GS_OPTIONS;
						sub_state = 0;
					}
					break;
			}

			// This check runs after the switch, and Select only skips while the credits scroll
			// (sub_state 3). Case 4 then starts its fade on the next frame.
			if ( input.PushedSelect() ) {
				if ( sub_state == 3 ) {
					state_timer = 0;
					sub_state = 4;
					ui_manager[1].DestroyAll();
				}
			}
			MenuUpdate();
		}

		//===========================================================================
		public	void	AddCreditTitle( string s, float delay ) {
			int i;
			// Adds the delay before creating the element, so anim_state4 holds this title's start
			// time counted from the reset of credit_timer. death_timer keeps the title 8 seconds
			// past that. The caller must zero credit_timer before the first call.
			credit_timer += delay;

			i = ui_manager[1].CreateUIElement( SCREEN_CENTER + Vector2.up * 200, 7500, UIElementType.CREDIT_TITLE, s );

			ui_manager[1].ui_element[i].anim_state4 = credit_timer;	// Timing
			ui_manager[1].ui_element[i].death_timer = credit_timer + 8.0f;
		}

		//===========================================================================
		public	void	AddCredit( string s, float delay ) {
			int i;

			// Same timing as AddCreditTitle, but creates a CREDIT element instead of a title.
			credit_timer += delay;

			i = ui_manager[1].CreateUIElement( SCREEN_CENTER + Vector2.up * 200, 7500, UIElementType.CREDIT, s );

			ui_manager[1].ui_element[i].anim_state4 = credit_timer;	// Timing
			ui_manager[1].ui_element[i].death_timer = credit_timer + 8.0f;
		}

		//===========================================================================
		public	void	MenuUpdate() {
			// Update manager - no physics
			ui_manager[0].Update( true );
			ui_manager[1].Update( true );
			ui_manager[2].Update( true );
			// Clears all six particle pools on every menu frame, so particles left over from
			// gameplay vanish as soon as a menu runs.
			for ( int i = 0; i < 6; i++ ) {
				particle_manager[i].DestroyAll();
			}
			BackgroundUpdate();
		}

		//===========================================================================
		public	void	ResetGameplay( bool all ) {
			// Clear all elements in all managers
			ui_manager[0].DestroyAll();
			ui_manager[1].DestroyAll();
			ui_manager[2].DestroyAll();

			player_manager.DestroyAll();
			enemy_manager.DestroyAll();
			projectile_manager.DestroyAll();
			item_manager.DestroyAll();

			// Clears every manager, including the cells, so a restart begins with an empty arena.
			cell_manager.ResetCells();

			for ( int i = 0; i < 6; i++ ) {
				particle_manager[i].DestroyAll();
			}

			player_manager.SetUpgradeNames();

			session_timer = 0;
			wave_timer = 0;
			total_enemies_killed = 0;
			enemies_killed = 0;
			// A two-player run starts with a score of 5 instead of 0.
			score_total = two_player ? 5 : 0;
			player_hit_count = 0;
			// score_multiplier is stored in tenths: 10 means ×1.0. The bonus texts show value *
			// score_multiplier / 10.
			score_multiplier = 10;
			// Lives: 1 in any challenge, otherwise 4 in practice and 2 in normal wave mode.
			num_lives = ( challenge >= 0 ? 1 : ( practice ? 4 : 2 ) );

			bombs_detonated = 0;
			bomb_kills = 0;
			combo_biggest = 0;
			total_bomb_kills = 0;

			// 30000 is 60 seconds × 500, the same rate GameplayUpdate uses to rebuild the bonus
			// from wave_speed_timer.
			wave_speed_bonus = 30000;
			wave_speed_timer = 60;

			no_death_wave_streak = 0;

			shots_fired = 0;
			shots_hit = 0;
			shots_blocked = 0;
		}

		//===========================================================================
		public	void	UnlockNextWave() {
			int old_high = stats.high_wave_unlocked;
			// Raises the saved record to the current wave. The announcement below appears only
			// when the record actually rose and now equals one of start_wave[1..9]; index 0 is
			// skipped. Reaching a wave between two start entries raises the record silently.
			stats.high_wave_unlocked = Mathf.Max( wave_num, stats.high_wave_unlocked );

			if ( old_high < stats.high_wave_unlocked ) {
				for ( int i = 1; i < 10; i++ ) {
					if ( stats.high_wave_unlocked == start_wave[i] ) {
						int id = ui_manager[0].CreateUIElement( SCREEN_CENTER + Vector2.up * 126, 7500, UIElementType.JUST_TEXT_MINOR, "WAVE " + stats.high_wave_unlocked.ToString() + " START UNLOCKED!" );
						ui_manager[0].ui_element[id].death_timer = 3.5f;
						break;
					}
				}
			}
		}

		//===========================================================================
		public	void	GameplayUpdate() {	// Normal update loop, but different GameplayUpdate routine depending on practice or challenge
			Vector2 temp_vec = SCREEN_CENTER;

			// While unpaused the state step runs and then every gameplay manager updates. While
			// paused only the shop or the pause menu runs.
			if ( !paused ) {	// Gameplay running
				state_timer += FRAMETIME;
				float d_push;

				switch ( sub_state ) {
					case 0:	// Fade in on gameplay
					case 1:	// Restart level but don't fade in
						Playtomic.Log.Play();
						ResetGameplay( true );
						// The last argument is true only for sub_state 0, so a restart through
						// sub_state 1 skips the fade-in.
						spawn_manager.PlayerStart( 0, 0, 4, ( sub_state == 0 ) );// Also spawns level
						fade_fill = 1.1f;
						finished = false;

						LoadGoalScores();

						if ( !ui_manager[0].TypeExists( UIElementType.LEVEL_PROGRESS ) ) {
							ui_manager[0].CreateUIElement( ARENA_CENTER, 1000, UIElementType.LEVEL_PROGRESS );
						}

						d_player_move = d_player_move_display = 0;
						d_enemy_move = d_enemy_move_display = 0;

						if ( challenge < 0 ) {	// Wave mode
							// In wave mode the multiplier grows by 2 (×0.2) for each wave past the
							// first: wave 1 gives 10 (×1.0), wave 11 gives 30 (×3.0).
							score_multiplier = 10 + ( wave_num - 1 ) * 2;
							next_life_score = 500000;
						}
						else {
							// Challenges clear extra_life so the midpoint extra-life item can
							// spawn once, and they schedule the first multiplier item 15 seconds
							// in.
							extra_life = false;
							score_multiplier = 10;
							multi_timer = 15;
						}
						sub_state = 2;
						interlude_shown = false;

						state_timer = 0;
						PlayGameplayMusicTrack();
						no_death_wave_streak = 0;

						break;

					case 2:	// Interlude, possibly player upgrade

						// Interludes happen only in wave mode on waves 1, 6, 11, … On those waves
						// the next level is spawned once, a 4-second speed panel shows, and the
						// machine moves on after 4 seconds. Other waves wait 1 second with
						// upgrade_now cleared.
						if ( InterludeWave( wave_num ) ) {
							if ( !interlude_shown ) {

								total_upgrades = GetTotalUpgrades( wave_num );

								old_d_player = d_player_move_display;
								old_d_enemy = d_enemy_move_display;

								spawn_manager.SpawnLevel();	// Next level!
								interlude_shown = true;

								audio.PlayCue( Cues.CUE_INTERLUDE_IN );

								int id = ui_manager[0].CreateUIElement( SCREEN_CENTER - Vector2.up * 171, 8000, UIElementType.INTERLUDE_SPEED );
								ui_manager[0].ui_element[id].death_timer = 4;

								// Both branches set upgrade_now, so every interlude wave opens the
								// shop in case 3. new_upgrades records whether any player is below
								// this wave's allowance.
								if ( ( total_upgrades > GetPlayerUpgrades( 0 ) ) || ( two_player && ( total_upgrades > GetPlayerUpgrades( 1 ) ) ) ) {
									upgrade_now = true;
									new_upgrades = true;
								}
								else {
									upgrade_now = true;
									new_upgrades = false;
								}
							}

							if ( state_timer > 4 ) {
								state_timer = 0;
								sub_state = 3;
							}



						}
						else {
							if ( state_timer > 1.0f ) {
								upgrade_now = false;

								state_timer = 0;
								sub_state = 3;
							}
						}
						break;

					case 3:
						// The shop also opens in every challenge, or when a player has fewer
						// upgrades than allowed. Setting paused and upgrading hands later frames
						// to UpgradeMenu through the paused branch at the bottom.
						total_upgrades = GetTotalUpgrades( wave_num );

						if ( ( challenge > ChallengeType.NOT_CHALLENGE ) || ( total_upgrades > GetPlayerUpgrades( 0 ) ) || ( two_player && ( total_upgrades > GetPlayerUpgrades( 1 ) ) ) ) {
							upgrade_now = true;
						}

						if ( upgrade_now ) {
							pause_state = 0;
							paused = true;
							upgrading = true;
						}
						sub_state = 4;
						break;

					case 4:	// Start level
						temp_wave = wave_num;

						if ( challenge < 0 ) {
							// Records the highest wave started, in wave mode only.
							achievements.AchieveMax( Achievements.ACHIEVE_TWENTY_WAVES, wave_num );
						}

						spawn_manager.SpawnLevel();
						sub_state = SubState.PLAYING;

						// The hold-fire reminder shows on waves 2–8 of wave mode only while
						// ballistics_timer is under 3. The wave 9 hint about shielded enemies
						// shows with no mode check.
						if ( ( challenge < 0 ) && ( wave_num > 1 ) && ( wave_num < 9 ) && ( ballistics_timer < 3 ) ) {
							int id  = ui_manager[0].CreateUIElement( SCREEN_CENTER + Vector2.up * ( arena_height * 0.5f - 64 ), 7000, UIElementType.JUST_TEXT, "HOLD " + GetButtonPrompt( 3 ) + " FIRE FASTER, MOVE SLOWER", "BALLISTICS MODE REMINDER" );
							ui_manager[0].ui_element[id].death_timer = 6;
						}

						if ( wave_num == 9 ) {
							int id = ui_manager[0].CreateUIElement( SCREEN_CENTER + Vector2.up * ( arena_height * 0.5f - 64 ), 7000, UIElementType.JUST_TEXT, "HOLD " + GetButtonPrompt( 3 ) + " ALSO DAMAGES SHIELDED ENEMIES", "BALLISTICS MODE" );
							ui_manager[0].ui_element[id].death_timer = 6;
						}

						if ( challenge < 0 ) {

							// The analytics metric is logged only on waves 1, 11, 21, … (wave % 10
							// == 1).
							if ( ( wave_num % 10 ) == 1 ) {
								Playtomic.Log.CustomMetric( "WAVE " + wave_num.ToString() + " START", "START" );
							}

							int id = ui_manager[0].CreateUIElement( SCREEN_CENTER + Vector2.up * 80, 7500, UIElementType.JUST_TEXT, "WAVE " + wave_num.ToString() + " START!" );
							ui_manager[0].ui_element[id].death_timer = 3;

							if ( wave_num == 1 ) {

								// Moves temp_vec near the top of the arena. The two first-wave
								// hints stack 40 and 80 units below that point.
								temp_vec.y += arena_height * 0.5f - 24;

								id = ui_manager[0].CreateUIElement( temp_vec - Vector2.up * 40, 4000, UIElementType.JUST_TEXT_MINOR, GetButtonPrompt( 2 ) + " - CHANGE WEAPON CONFIGURATION" );
								ui_manager[0].ui_element[id].death_timer = 3.5f;

								id = ui_manager[0].CreateUIElement( temp_vec - Vector2.up * 80, 4000, UIElementType.JUST_TEXT, "HOLD " + GetButtonPrompt( 3 ) + " - FIRE FASTER, MOVE SLOWER", "BALLISTICS MODE" );
								ui_manager[0].ui_element[id].death_timer = 5;
							}
						}
						else {
							// Challenge indices are reported 1-based in the metric.
							Playtomic.Log.CustomMetric( "CHALLENGE " + ( challenge + 1 ).ToString() + " START", "START" );

							int id = ui_manager[0].CreateUIElement( SCREEN_CENTER, 7500, UIElementType.JUST_TEXT, GetChallengeName( challenge ) + " START!" );
							ui_manager[0].ui_element[id].death_timer = 3;
						}
						break;

					case SubState.PLAYING:	// Normal gameplay
						wave_timer += FRAMETIME;
						session_timer += FRAMETIME;

						if ( challenge > ChallengeType.NOT_CHALLENGE ) {
							c_timer -= FRAMETIME;
							// c_speed rises from 0 toward 1 as c_timer counts down. With c_timer
							// at half of CHALLENGE_TIME it is 0.5, and spawning is scaled by that
							// value. It is clamped at 0 while c_timer exceeds CHALLENGE_TIME.
							c_speed = Mathf.Max( 0, 1 - ( c_timer / CHALLENGE_TIME ) );
							spawn_manager.ScaleChallenge( c_speed );

							multi_timer -= FRAMETIME;
							if ( multi_timer <= 0 ) {
								item_manager.CreateItem( RandomArenaPosition( 100, 300 ), ItemType.MULTIPLIER );
								// After the first item, multiplier items keep appearing every
								// 15.15 seconds for the rest of the challenge.
								multi_timer = 15.15f;
							}

							// Only one extra-life item is dropped per challenge, once less than
							// half of CHALLENGE_TIME remains.
							if ( !extra_life && ( c_timer < ( CHALLENGE_TIME * 0.5f ) ) ) {
								extra_life = true;
								item_manager.CreateItem( RandomArenaPosition( 100, 200 ), ItemType.EXTRA );
							}

							if ( c_timer <= 0 ) {
								achievements.AchieveAdd( Achievements.ACHIEVE_CHALLENGE_COMPLETE );	// WIN!
								audio.PlayCue( Cues.CUE_WAVE_FINISH );

								state_timer = 0;
								finished = true;
								sub_state = 9;

								int id = ui_manager[1].CreateUIElement( SCREEN_CENTER, 7500, UIElementType.JUST_TEXT, GetChallengeName( challenge ) + " COMPLETE!" );
								ui_manager[1].ui_element[id].death_timer = 4;

								// The bonus is 20000 (10000 in two-player) times (1 + lives left).
								// The text applies the multiplier in tenths, while AddScore gets
								// the raw value with true. For example, one player with 1 life and
								// multiplier 20: 20000 × 2 = 40000, shown as 80000.
								id = ui_manager[1].CreateUIElement( SCREEN_CENTER + Vector2.up * 40, 7500, UIElementType.JUST_TEXT_MINOR, "COMPLETION BONUS     " + ConvertToScore( ( two_player ? 10000 : 20000 ) * ( 1 + num_lives ) * score_multiplier / 10 ) );
								ui_manager[1].ui_element[id].death_timer = 4;
								AddScore( ( two_player ? 10000 : 20000 ) * ( 1 + num_lives ), true );
							}


						}
						else {

							// The timer drains 1.3× faster in two-player. The bonus is whole
							// seconds left × 500: 42.7 seconds gives 42 × 500 = 21000, and 0
							// seconds gives no bonus.
							wave_speed_timer = Mathf.Max( 0, wave_speed_timer - FRAMETIME * ( two_player ? 1.3f : 1 ) );
							wave_speed_bonus = ( int ) ( wave_speed_timer ) * 500;

							// Drops at most one multiplier item until multiplier_spawned is
							// cleared elsewhere. It never drops in practice.
							if ( !multiplier_spawned && !practice && ( enemies_killed >= multiplier_spawn ) ) {
								item_manager.CreateItem( RandomArenaPosition( 100, 300 ), ItemType.MULTIPLIER );
								multiplier_spawned = true;
							}

							// A wave is cleared when kills reach d_kill_goal. enemies_killed
							// restarts at zero for the next wave, while the streak and
							// achievements count up.
							if ( enemies_killed >= d_kill_goal ) {
								no_death_wave_streak++;
								achievements.AchieveMax( Achievements.ACHIEVE_WAVE_STREAK, no_death_wave_streak );
								achievements.AchieveAdd( Achievements.ACHIEVE_HUNDRED_WAVES );
								state_timer = 0;
								enemies_killed = 0;
								audio.PlayCue( Cues.CUE_WAVE_FINISH );

								int id = ui_manager[0].CreateUIElement( SCREEN_CENTER - Vector2.up * 40, 7500, UIElementType.JUST_TEXT, "WAVE " + wave_num.ToString() + " COMPLETE!" );
								ui_manager[0].ui_element[id].death_timer = 3;

								// Normal play always advances. Practice advances only below wave
								// 40, so clearing wave 40 or later in practice leads to the
								// practice victory, state 7.
								if ( ( !practice || ( wave_num < 40 ) ) ) {
									wave_num++;
									wave_change_fade = 1;
									sub_state = 6;
								}
								else {
									sub_state = 7;
									id = ui_manager[1].CreateUIElement( SCREEN_CENTER + Vector2.up * 120, 7500, UIElementType.JUST_TEXT, "PRACTICE COMPLETE!" );
								}

								// Bonuses are skipped in practice. The perfect-wave bonus needs
								// zero hits this wave, and player_hit_count is reset just after.
								if ( !practice ) {
									if ( player_hit_count == 0 ) {
										id = ui_manager[0].CreateUIElement( SCREEN_CENTER, 7500, UIElementType.JUST_TEXT_MINOR, "PERFECT WAVE BONUS     " + ConvertToScore( 10000 * score_multiplier / 10 ) );
										ui_manager[0].ui_element[id].death_timer = 3.5f;
										AddScore( 10000, true );
									}

									if ( wave_speed_bonus > 0 ) {
										id = ui_manager[0].CreateUIElement( SCREEN_CENTER + Vector2.up * 40, 7500, UIElementType.JUST_TEXT_MINOR, "WAVE SPEED BONUS     " + ConvertToScore( wave_speed_bonus * score_multiplier / 10 ) );
										ui_manager[0].ui_element[id].death_timer = 3.5f;
										AddScore( wave_speed_bonus, true );
									}
								}

								player_hit_count = 0;

							}
						}

						// Skipped once a challenge is finished, so a death cannot replace the
						// victory sequence.
						if ( !finished ) {
							if ( player_manager.Killed() ) {
								AddToLifetimeScore();
								state_timer = 0;
								sub_state = 8;
								// These start the death effects. Case 8 drives them and
								// BackgroundUpdate decays them afterwards.
								brightness_overload = 1;
								death_filter = 0.1f;
							}
						}


						break;

					case 7:	// Victory explosion if it's practice mode
						player_manager.MakeInvulnerable();
						// d_push grows linearly at 0.4 arena widths per second, so it reaches 1.2
						// widths at 3 seconds.
						d_push = arena_width * ( state_timer ) * 0.4f;

						// Particle bursts fire only when the accumulated FRAMETIME_RATIO passes
						// 0.75. The challenge victory in case 9 fires them on every frame.
						frame_effect += FRAMETIME_RATIO;

						if ( frame_effect > 0.75f ) {
							frame_effect = 0;

							particle_manager[ (int)ParticleType.STREAK ].CreateStreakExplosionOffset( SCREEN_CENTER, 22, 3, 7.5f, C_p1, C_p2, -0.012f, -0.010f, Vector2.right * 0.2f + Vector2.up * 0.5f, d_push );
							particle_manager[ (int)ParticleType.DOT ].CreateDotExplosionOffset( SCREEN_CENTER, 15, 2.5f, 3, C_p1, C_p2, -0.012f, -0.010f, d_push );
						}
						CreateExplosion( SCREEN_CENTER, d_push, d_push * 1.2f, 0.1f, false );
						enemies_killed = 0;

						if ( state_timer > 3 ) {	// End of explosion timer
							pause_state = 0;
							// Lives are zeroed before the pause-delay state, and all players
							// explode.
							num_lives = 0;
							player_manager.ExplodeAll();
							sub_state = 10;
							state_timer = 0;
						}
						break;

					case 9:	// Victory explosion if it's challenge mode
						player_manager.MakeInvulnerable();
						d_push = arena_width * ( state_timer ) * 0.4f;

						particle_manager[ (int)ParticleType.STREAK ].CreateStreakExplosionOffset( SCREEN_CENTER, 22, 3, 7.5f, C_p1, C_p2, -0.012f, -0.010f, Vector2.right * 0.2f + Vector2.up * 0.5f, d_push );
						particle_manager[ (int)ParticleType.DOT ].CreateDotExplosionOffset( SCREEN_CENTER, 15, 2.5f, 3, C_p1, C_p2, -0.012f, -0.010f, d_push );

						CreateExplosion( SCREEN_CENTER, d_push, d_push * 1.2f, 0.1f, false );

						if ( state_timer > 3 ) {	// End of explosion timer
							pause_state = 0;
							num_lives = 0;
							player_manager.ExplodeAll();
							sub_state = 10;
							state_timer = 0;
							// Only the challenge victory counts a defeated challenge and adds
							// lifetime score here. Deaths add it at the moment the player is
							// killed.
							stats.defeated_challenges++;
							AddToLifetimeScore();
						}
						break;

					case 6:	// Level completion fireworks
						// The PLAYING increments do not run in this state, so session_timer is
						// advanced here to keep counting during the fireworks.
						session_timer += FRAMETIME;

						d_push = arena_width * ( state_timer ) * 0.42f;

						CreateExplosion( SCREEN_CENTER, d_push, d_push * 1.2f, 0.1f, false );

						particle_manager[ (int)ParticleType.STREAK ].CreateStreakExplosionOffset( SCREEN_CENTER, 22, 3, 7.5f, C_p1, C_p2, -0.012f, -0.010f, Vector2.right * 0.2f + Vector2.up * 0.5f, d_push );
						particle_manager[ (int)ParticleType.DOT ].CreateDotExplosionOffset( SCREEN_CENTER, 15, 2.5f, 3, C_p1, C_p2, -0.012f, -0.010f, d_push );

						// After 1.5 seconds the wave is counted, the speed bonus is refilled, and
						// the machine returns to the interlude check for the already-incremented
						// wave_num.
						if ( state_timer > 1.5f ) {
							stats.defeated_waves++;
							wave_speed_timer = 60;
							wave_speed_bonus = 30000;

							sub_state = 2;
							interlude_shown = false;

							state_timer = 0;

							UnlockNextWave();

							// Practice drops an extra-life item on every even wave reached.
							if ( ( wave_num % 2 == 0 ) && practice ) {

								item_manager.CreateItem( RandomArenaPosition( 100, 200 ), ItemType.EXTRA );

							}

						}

						break;

					case 8:	// Player death explosion
						d_push = arena_width * ( state_timer ) * 0.4f;

						CreateExplosion( SCREEN_CENTER, d_push, d_push * 1.2f, 0.1f, false );

						// Over the 2-second death sequence, brightness falls from 1 to 0.5.
						// death_filter gains 0.02 per frame while BackgroundUpdate removes 0.005,
						// a net +0.015 per frame capped at 1.
						brightness_overload = 1 - state_timer * 0.25f;
						death_filter = Mathf.Min( 1, death_filter + 0.020f );
						if ( state_timer >= 2 ) {

							enemy_manager.DestroyAllExplode();

							temp_vec = SCREEN_CENTER;

							// pause_state 0 makes PauseMenu build its panel on the first frame of
							// state 10.
							pause_state = 0;
							sub_state = 10;
						}
						break;
					case 10:	// Pause delay

						// With pause_menu false, PauseMenu acts as the game-over menu. Back and
						// unpause are ignored, and entry 1 goes straight to saving and returning
						// without adding lifetime score. Only Continue (entry 0) returns true.
						pause_menu = false;


						if ( PauseMenu() ) {
							if ( challenge < 0 ) {
								// Wave mode restarts at the nearest start wave. sub_state 1 then
								// reruns the reset without a fade-in.
								wave_num = start_wave[ GetClosestWaveStart( wave_num ) ];
								wave_change_fade = 1;
							}

							paused = false;
							sub_state = 1;
						}

						break;
				}

				// These run on every unpaused frame after the state step, whatever the sub_state.
				ResetSoundCounts();
				player_manager.Update();
				enemy_manager.Update();
				projectile_manager.Update();
				spawn_manager.Update();
				item_manager.Update();

				for ( int i = 0; i < 6; i++ ) {
					particle_manager[i].Update();
				}
				ui_manager[0].Update( true );
				ui_manager[1].Update( true );
				ui_manager[2].Update( true );
				BackgroundUpdate();
			}
			else {	// Upgrade selected, this loop takes over as well instead of sharing

				// pause_menu true marks the player-opened pause menu, as opposed to the game-over
				// use from state 10.
				pause_menu = true;

				if ( upgrading ) {
					UpgradeMenu();
				}
				else {
					PauseMenu();
				}
				RandomizedBlend();
			}

			// Sorting runs on paused and unpaused frames alike.
			enemy_manager.SortEnemies();
			projectile_manager.SortProjectiles();
		}

		//========================================================================
		public	bool	InterludeWave( int wave ) {
			// True only in wave mode on waves 1, 6, 11, 16, … For example, 16 % 5 = 1.
			if ( ( challenge < 0 ) && ( ( wave % 5 ) == 1 ) ) {
				return true;
			}
			return false;
		}

		//========================================================================
		public	bool	UpgradeWave( int wave ) {
			// Always true in challenges. In wave mode only waves 1, 11, 21, 31 and 41 qualify.
			if ( challenge > ChallengeType.NOT_CHALLENGE ) {
				return true;
			}
			switch ( wave ) {
				case 1:
				case 11:
				case 21:
				case 31:
				case 41:
					return true;
			}

			return false;
		}

		//========================================================================
		public	void	PlayGameplayMusicTrack() {
			if ( audio.music_cycle ) {
				audio.PlayNextGameplayTrack();
			}
			else {
				audio.PlayGameplayTrack();
			}
			// Stores 1 + audio.gameplay_cycle in music_track_next after the track is chosen.
			music_track_next = 1 + audio.gameplay_cycle;
		}

		//========================================================================
		public	int		GetPlayerUpgrades( int p ) {
			int count = 0;
			// Counts how many of the nine upgrade flags of player p are set.
			for ( int i = 0; i < 9; i++ ) {
				if ( player_manager.player[p].upgrades[i] ) {
					count++;
				}
			}

			return count;
		}

		//========================================================================
		public	int		GetTotalUpgrades( int wave ) {
			// Allowance: 3 in challenges. In wave mode it reads wave_num, not the wave argument,
			// and gives 1 below wave 11 plus 1 per ten waves, reaching 5 from wave 41. Practice
			// gives the same values.
			if ( challenge > ChallengeType.NOT_CHALLENGE ) {
				return 3;
			}

			if ( wave_num < 11 ) {
				return ( practice ? 1 : 1 );
			}

			if ( wave_num < 21 ) {
				return ( practice ? 2 : 2 );
			}

			if ( wave_num < 31 ) {
				return ( practice ? 3 : 3 );
			}

			if ( wave_num < 41 ) {
				return ( practice ? 4 : 4 );
			}

			return ( practice ? 5 : 5 );
		}

		//===========================================================================
		public	void	UpgradeMenu() {
			MouseSelectUpdate3();
			Vector2 temp_vec = SCREEN_CENTER;

			pause_timer += FRAMETIME;

			switch ( pause_state ) {
				case 0:

					// Case 0 runs once: it builds the shop background and one panel per player,
					// placed 320 units left and right of center.
					ui_manager[2].CreateUIElement( temp_vec, 7000, UIElementType.UPGRADE_BG );

					if ( player_manager.num_players == 2 ) {

						ui_player_shop[0] = ui_manager[2].CreateUIElement( temp_vec - Vector2.right * 320, 7500, UIElementType.UPGRADE_PLAYER );
						ui_manager[2].ui_element[ui_player_shop[0]].player_index = 0;

						ui_player_shop[1] = ui_manager[2].CreateUIElement( temp_vec + Vector2.right * 320, 7500, UIElementType.UPGRADE_PLAYER );
						ui_manager[2].ui_element[ui_player_shop[1]].player_index = 1;
					}
					else {
						ui_player_shop[0] = ui_manager[2].CreateUIElement( temp_vec - Vector2.right * 320, 7500, UIElementType.UPGRADE_PLAYER );
						ui_manager[2].ui_element[ui_player_shop[0]].player_index = 0;
					}

					player_select[0] = player_select[1] = 0;
					player_state[0] = player_state[1] = 0;	// 1 for on prompt

					pause_state = 1;
					pause_timer = 0;
					break;

				// Each player's player_state: 0 browsing, 1 on the confirm prompt, 2 done.
				case 1:	// Selecting upgrades
					int players_done = 0;

					for ( int i = 0; i < player_manager.num_players; i++ ) {
						if ( player_state[i] == 1 ) {
							if ( input.PushedWeapon() ) {
								player_state[i] = 2;
								ui_manager[2].ui_element[ui_player_shop[i]].anim_state4 = 1;
								audio.PlayCue( Cues.CUE_UI_CONFIRM );	// Confirm
							}
							else if ( input.PushedBack() ) {
								player_state[i] = 0;
								ui_manager[2].ui_element[ui_player_shop[i]].anim_state4 = 1;
								audio.PlayCue( Cues.CUE_UI_BACK );	// Back
							}
						}
						else if ( player_state[i] == 2 ) {	// Out of the way
							players_done++;

						}
						else if ( input.PushedDown() ) {
							// Wraps across nine options. Down from 8 goes to 0, and up uses +8 mod
							// 9, so 0 goes to 8.
							player_select[i] = ( player_select[i] + 1 ) % 9;
							audio.PlayCue( Cues.CUE_UI_MOVE );	// Move options
						}
						else if ( input.PushedUp() ) {
							player_select[i] = ( player_select[i] + 8 ) % 9;
							audio.PlayCue( Cues.CUE_UI_MOVE );	// Move options
						}
						else if ( input.PushedSelect() ) {
							// Select toggles the highlighted upgrade. An unowned one is added only
							// while the player is under total_upgrades, and an owned one is
							// removed.
							if ( UpgradeAvailable( i, player_select[i] ) ) {
								if ( GetPlayerUpgrades( i ) < total_upgrades ) {
									AddUpgradePoint( i, player_select[i] );
									ui_manager[2].ui_element[ui_player_shop[i]].anim_state4 = 1;
									audio.PlayCue( Cues.CUE_UI_CONFIRM );	// Confirm	
								}
								else {
									audio.PlayCue( Cues.CUE_UI_INVALID );	// invalid
								}
							}
							else {
								RemoveUpgradePoint( i, player_select[i] );
								ui_manager[2].ui_element[ui_player_shop[i]].anim_state4 = 1;
								audio.PlayCue( Cues.CUE_UI_DESELECT );	// Deselect
							}
						}
						else if ( input.PushedWeapon() ) {

							// Weapon reaches the prompt only with the full allowance taken. A
							// second Weapon press on the prompt marks the player done, and Back
							// returns to browsing.
							if ( GetPlayerUpgrades( i ) >= total_upgrades ) {
								ui_manager[2].ui_element[ui_player_shop[i]].anim_state4 = 1;
								player_state[i] = 1;	// Ready to continue
								audio.PlayCue( Cues.CUE_UI_CONFIRM );	// confirm
							}
							else {
								player_state[i] = 0;
								audio.PlayCue( Cues.CUE_UI_INVALID );	// invalid
							}
						}
					}
					// Counts only players already in state 2 when the loop ran, so the shop closes
					// one frame after the last confirmation.
					if ( players_done == player_manager.num_players ) {
						pause_state = 2;
						pause_timer = 0;
					}
					break;

				case 2:	// Fade out and return to gameplay
					// Removes the shop UI and resumes play, then rebuilds the upgrade names from
					// the new choices.
					ui_manager[2].DestroyType( UIElementType.UPGRADE_PLAYER );
					ui_manager[2].DestroyType( UIElementType.UPGRADE_BG );
					upgrading = false;

					pause_state = 0;
					pause_timer = 0;
					paused = false;



					player_manager.SetUpgradeNames();
					break;
			}
			ui_manager[2].Update( true );
			ui_manager[1].Update( true );
			ui_manager[0].Update( true );
		}

		//===========================================================================
		public	bool	UpgradeAvailable( int p, int u ) {
			return ( player_manager.player[p].upgrades[u] == false );
		}

		//===========================================================================
		public	void	AddUpgradePoint( int p, int u ) {
			player_manager.player[p].upgrades[u] = true;
		}

		//===========================================================================
		public	void	RemoveUpgradePoint( int p, int u ) {
			player_manager.player[p].upgrades[u] = false;
		}

		//===========================================================================
		public	bool	PauseMenu() {
			// Returns true only on the frame Resume is chosen in case 2. Case 1's 0.1-second delay
			// keeps the press that opened the menu from acting on it. With pause_hide set no panel
			// is made, and pause_ui = -1 makes every anim_state3 write below skip.
			MouseSelectUpdate();

			Vector2 temp_vec = SCREEN_CENTER;

			pause_timer += FRAMETIME;

			switch ( pause_state ) {
				case 0:

					if ( !pause_hide ) {
						pause_ui = ui_manager[2].CreateUIElement( temp_vec, 7500, UIElementType.PAUSE_MENU );
					}
					else {
						pause_ui = -1;
					}

					pause_state = 1;
					pause_timer = 0;
					menu_selection = 0; // RESUME by default
					temp_wave = wave_num;
					break;

				case 1:

					if ( pause_timer > 0.1f ) {
						pause_state = 2;
					}
					break;

				case 2:
					if ( input.PushedUp() ) {
						// There are only two entries, so +1 mod 2 toggles the selection for both
						// up and down.
						menu_selection = ( menu_selection + 1 ) % 2;
						audio.PlayCue( Cues.CUE_UI_MOVE );	// Move
					}
					else if ( input.PushedDown() ) {
						menu_selection = ( menu_selection + 1 ) % 2;
						audio.PlayCue( Cues.CUE_UI_MOVE );	// Move
					}
					else if ( input.PushedSelect() ) {

						if ( menu_selection == 0 ) {
							pause_state = 0;
							paused = false;
							ui_manager[2].DestroyAll();
							audio.PlayCue( Cues.CUE_UI_CONFIRM );	// Confirm
							if ( pause_ui > -1 ) {
								ui_manager[2].ui_element[pause_ui].anim_state3 = 1;
							}

							return true;
						}
						else if ( pause_menu ) {
							pause_state = 3;
							menu_selection = 1;
						}
						else {
							pause_state = 4;
						}
						audio.PlayCue( Cues.CUE_UI_CONFIRM );	// Confirm
						if ( pause_ui > -1 ) {
							ui_manager[2].ui_element[pause_ui].anim_state3 = 1;
						}

					}
					else if ( input.PushedBack() || ( pause_menu && player_manager.Unpause() ) ) {
						if ( pause_menu ) {
							pause_state = 0;
							paused = false;
							ui_manager[2].DestroyAll();
							audio.PlayCue( Cues.CUE_UI_BACK );	// Back
							if ( pause_ui > -1 ) {
								ui_manager[2].ui_element[pause_ui].anim_state3 = 1;
							}
						}
					}
					else if ( input.PushedWeapon() ) {
						// Weapon cycles the tips, wrapping at pause_tips_count.
						pause_tips_index = ( pause_tips_index + 1 ) % pause_tips_count;
						audio.PlayCue( Cues.CUE_UI_DESELECT );	// Deselect
					}
					else if ( pause_menu ) {
						// Bomb during a challenge pause restarts it: sub_state 1 reruns the
						// gameplay reset without a fade-in.
						if ( ( challenge > ChallengeType.NOT_CHALLENGE ) && ( input.PushedBomb() ) ) {	// Restart challenge
							ui_manager[2].DestroyAll();
							paused = false;
							pause_state = 0;
							sub_state = 1;
							audio.PlayCue( Cues.CUE_UI_CONFIRM );	// confirm
						}
					}
					break;

				case 3:
					if ( input.PushedUp() ) {
						menu_selection = ( menu_selection + 1 ) % 2;
						audio.PlayCue( Cues.CUE_UI_MOVE );	// Move
					}
					else if ( input.PushedDown() ) {
						menu_selection = ( menu_selection + 1 ) % 2;
						audio.PlayCue( Cues.CUE_UI_MOVE );	// Move
					}
					else if ( input.PushedSelect() ) {
						// Confirmation screen: entry 1 cancels back to the main choice with Resume
						// highlighted. Entry 0 confirms quitting.
						if ( menu_selection == 1 ) {
							pause_state = 2;
							menu_selection = 0;
							audio.PlayCue( Cues.CUE_UI_CONFIRM );	// Confirm
							if ( pause_ui > -1 ) {
								ui_manager[2].ui_element[pause_ui].anim_state3 = 1;
							}
						}
						else {
							pause_state = 4;
							audio.PlayCue( Cues.CUE_UI_CONFIRM );	// Confirm
							if ( pause_ui > -1 ) {
								ui_manager[2].ui_element[pause_ui].anim_state3 = 1;
							}
						}
					}
					else if ( input.PushedBack() ) {
						pause_state = 2;
						menu_selection = 0;
						audio.PlayCue( Cues.CUE_UI_BACK );	// Back
						if ( pause_ui > -1 ) {
							ui_manager[2].ui_element[pause_ui].anim_state3 = 1;
						}
					}
					break;

				case 4:
					// Lifetime score is added only when quitting from the real pause. The death
					// path already added it when the player was killed.
					if ( pause_menu ) {
						AddToLifetimeScore();
					}

					SaveToDevice();

					ReturnToMenu();
					break;
			}

			ui_manager[2].Update( true );
			return false;
		}

		//===========================================================================
		public	void	ReturnToMenu() {
			paused = false;
			// Returns to the select screen for the current mode and resets gameplay. sub_state 0
			// gives the next run a full fade-in start.
			if ( challenge < 0 ) {
				next_game_state = GameState.GS_WAVES_SELECT;
			}
			else {
				next_game_state = GameState.GS_CHALLENGE_SELECT;
			}
			sub_state = 0;
			ResetGameplay( true );
		}

		//===========================================================================
		public	void	BackgroundUpdate() {
			// The decays are clamped to 0..1. Brightness loses 0.75 per second, death_filter 0.005
			// per frame, and both are passed on to the camera bloom and the music filter.
			brightness_overload = Mathf.Max( 0, Mathf.Min( 1, brightness_overload - FRAMETIME * 0.75f ) );
			game_manager.camera_script.UpdateBloom( brightness_overload );

			death_filter = Mathf.Max( 0, Mathf.Min( 1, death_filter - 0.005f ) );
			audio.AdjustMusicFilter( death_filter );

			bg_flash = Mathf.Max( 0, Mathf.Min( 1, bg_flash - FRAMETIME * 0.75f ) );

			// pulse wraps at DEGREES_360. pulse_out maps the sine's −1..1 range onto 0..1.
			pulse = ( pulse + 0.05f * FRAMETIME_RATIO ) % DEGREES_360;
			pulse_out = 0.5f + 0.5f * Mathf.Sin( pulse );

			FadeUI();

			// frame_counter_2 alternates 0 and 1, frame_counter_3 cycles 0–2, and frame_counter_4
			// cycles 0–3.
			frame_counter_2 = ( 1 - frame_counter_2 );
			frame_counter_3 = ( frame_counter_3 + 1 ) % 3;
			frame_counter_4 = ( frame_counter_4 + 1 ) % 4;

			RandomizedBlend();

			if ( game_state == GameState.GS_GAMEPLAY ) {
				// The border fades in over one second while in the gameplay state and out over one
				// second elsewhere.
				border_fade = Mathf.Min( 1.0f, border_fade + FRAMETIME );
			}
			else {
				border_fade = Mathf.Max( 0, border_fade - FRAMETIME );
			}
		}

		//===========================================================================
		public	void	RandomizedBlend() {
			// Refills twenty values in [0, 1] on each call. The call comes from BackgroundUpdate
			// and from paused gameplay frames, so the values change every frame.
			for ( int i = 0; i < 20; i++ ) {
				rand_blend[i] = Random.Range( 0, 1.0f );

			}
		}


		/// <summary>
		/// An integer rectangle given by its left/top corner and its width and height.
		/// </summary>
		public	struct	AtlasCoord {
			public	int	left;
			public	int	top;
			public	int	width;
			public	int	height;
		}

		/// <summary>
		/// Has the same four integer fields as AtlasCoord.
		/// </summary>
		public	struct	AtlasCoordN {
			public	int	left;
			public	int	top;
			public	int	width;
			public	int	height;
		}

	}
}
