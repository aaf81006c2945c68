/*
 * Keeps the game's stored data and its per-run scoring in step, and supplies shared math and
 * placement helpers. LoadFromDevice and SaveToDevice mirror each other key by key through
 * PreviewLabs.PlayerPrefs, moving achievements, profiles, options, input bindings, lifetime stats
 * and the flat local-scoreboard arrays between memory and storage. During play, kill, bomb and
 * pickup events feed AddScore and the achievement counters. AddToLifetimeScore ends a run by
 * recording it locally and resending every leaderboard. Board 0 is used when challenge is
 * negative, and challenge c maps to board c+1. The placement helpers retry with a shrinking
 * distance until a spot is far enough from the nearest living player.
 */
using UnityEngine;

namespace Ralvelia {
	public partial class RGame {

		//load a save data
		public void LoadFromDevice()
		{
			//populate various data structures and values with the saved data if the exist
			Debug.Log("Loading Data");
			//achievements
			for(int i=0;i<20;i++)
			{
				// Each read passes the field's current value as the default, so a key that was
				// never saved leaves the field as it was. Only 20 achievement slots are stored,
				// and the achievement indices used in this file run from 0 to 19.
				achievements.achieve_value[i] = PreviewLabs.PlayerPrefs.GetLong("ACH_VALUE"+i,achievements.achieve_value[i]);
				achievements.achieve_complete[i] = PreviewLabs.PlayerPrefs.GetBool("ACH_COMPLETE"+i,achievements.achieve_complete[i]);
			}
			// The loop is sized by the array itself, so the number of stored flags follows its
			// length; SaveToDevice loops the same way, which keeps the keys matching.
			for(int i=0;i<achievements.variety_challenge_score.Length;i++)
			{
				achievements.variety_challenge_score[i] = PreviewLabs.PlayerPrefs.GetBool("ACH_VARIETY_CHALLENGE_SCORE"+i,achievements.variety_challenge_score[i]);
			}
			for(int i=0;i<player_profiles.Length;i++)
			{
				// Unlike the options, profile names fall back to an empty string rather than the
				// current value, so a slot with no saved key is overwritten on load.
				player_profiles[i] = PreviewLabs.PlayerPrefs.GetString("PROFILE_NAME"+i,string.Empty);
			}
			player_name = PreviewLabs.PlayerPrefs.GetString("LAST_PROFILE_NAME",player_name);
			//options
			option_music = PreviewLabs.PlayerPrefs.GetBool("option_music",option_music);
			option_sfx = PreviewLabs.PlayerPrefs.GetBool("option_sfx",option_sfx);
			option_vsync = PreviewLabs.PlayerPrefs.GetBool("option_vsync",option_vsync);
			aim_relative = PreviewLabs.PlayerPrefs.GetBool("aim_relative",aim_relative);
			aim_sensitivity = PreviewLabs.PlayerPrefs.GetInt("aim_sensitivity",aim_sensitivity);
			audio.music_cycle = PreviewLabs.PlayerPrefs.GetBool("music_cycle",audio.music_cycle);
			audio.gameplay_cycle = PreviewLabs.PlayerPrefs.GetInt("gameplay_cycle",audio.gameplay_cycle);
			// The four axis numbers are read before ConvertNumToAxis runs so it works from the
			// loaded values; SaveToDevice calls ConvertAxisToNum before writing them.
			input.left_x_axis_num = PreviewLabs.PlayerPrefs.GetInt("left_x_axis_num",input.left_x_axis_num);
			input.left_y_axis_num = PreviewLabs.PlayerPrefs.GetInt("left_y_axis_num",input.left_y_axis_num);
			input.right_x_axis_num = PreviewLabs.PlayerPrefs.GetInt("right_x_axis_num",input.right_x_axis_num);
			input.right_y_axis_num = PreviewLabs.PlayerPrefs.GetInt("right_y_axis_num",input.right_y_axis_num);
			input.ConvertNumToAxis();
			input.left_x_dir = PreviewLabs.PlayerPrefs.GetInt("left_x_dir",input.left_x_dir);
			input.left_y_dir = PreviewLabs.PlayerPrefs.GetInt("left_y_dir",input.left_y_dir);
			input.right_x_dir = PreviewLabs.PlayerPrefs.GetInt("right_x_dir",input.right_x_dir);
			input.right_y_dir = PreviewLabs.PlayerPrefs.GetInt("right_y_dir",input.right_y_dir);
			input.show_360_names = PreviewLabs.PlayerPrefs.GetBool("show_360_names",input.show_360_names);
			// Bindings are stored as the KeyCode's integer value and cast back; the ballistic keys
			// end in "ballistics", and SaveToDevice must use the same spelling for the binding to
			// round-trip.
			input.kc_gp_select = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_gp_select",(int)input.kc_gp_select);
			input.kc_gp_back = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_gp_back",(int)input.kc_gp_back);
			input.kc_gp_weapon = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_gp_weapon",(int)input.kc_gp_weapon);
			input.kc_gp_ballistic = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_gp_ballistics",(int)input.kc_gp_ballistic);
			input.kc_gp_bomb = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_gp_bomb",(int)input.kc_gp_bomb);
			input.kc_gp_pause = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_gp_pause",(int)input.kc_gp_pause);
			input.kc_kb_weapon = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_weapon",(int)input.kc_kb_weapon);
			input.kc_kb_ballistic = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_ballistics",(int)input.kc_kb_ballistic);
			input.kc_kb_bomb = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_bomb",(int)input.kc_kb_bomb);
			input.kc_kb_up = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_up",(int)input.kc_kb_up);
			input.kc_kb_down = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_down",(int)input.kc_kb_down);
			input.kc_kb_left = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_left",(int)input.kc_kb_left);
			input.kc_kb_right = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_right",(int)input.kc_kb_right);
			input.kc_kb_fire_up = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_fire_up",(int)input.kc_kb_fire_up);
			input.kc_kb_fire_down = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_fire_down",(int)input.kc_kb_fire_down);
			input.kc_kb_fire_left = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_fire_left",(int)input.kc_kb_fire_left);
			input.kc_kb_fire_right = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_kb_fire_right",(int)input.kc_kb_fire_right);
			input.kc_ms_fire = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_ms_fire",(int)input.kc_ms_fire);
			input.kc_ms_ballistic = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_ms_ballistics",(int)input.kc_ms_ballistic);
			input.kc_ms_bomb = (KeyCode)PreviewLabs.PlayerPrefs.GetInt("kc_ms_bomb",(int)input.kc_ms_bomb);
			//stats
			stats.high_wave_unlocked = PreviewLabs.PlayerPrefs.GetInt("high_wave_unlocked",stats.high_wave_unlocked);
			stats.lifetime_score = PreviewLabs.PlayerPrefs.GetLong("lifetime_score",stats.lifetime_score);
			stats.lifetime_kills = PreviewLabs.PlayerPrefs.GetLong("lifetime_kills",stats.lifetime_kills);
			stats.lifetime_playtime = PreviewLabs.PlayerPrefs.GetLong("lifetime_playtime",stats.lifetime_playtime);
			stats.defeated_waves = PreviewLabs.PlayerPrefs.GetLong("defeated_waves",stats.defeated_waves);
			stats.defeated_challenges = PreviewLabs.PlayerPrefs.GetLong("defeated_challenges",stats.defeated_challenges);
			// Local scoreboards are one flat array holding MAX_LOCALS entries per scoreboard, one
			// board after another; entries with no saved key become 0 and empty strings.
			for(int i=0;i<RGame.SCOREBOARDS*Stats.MAX_LOCALS;i++)
			{
				stats.local_scores[i] =  PreviewLabs.PlayerPrefs.GetLong("local_scores"+i,0);
				stats.local_extras[i] = PreviewLabs.PlayerPrefs.GetString("local_extras"+i,string.Empty);
				stats.local_names[i] = PreviewLabs.PlayerPrefs.GetString("local_names"+i,string.Empty);
			}
		}

		/// <summary>
		/// Writes every value LoadFromDevice reads under the same keys, plus the launcher
		/// resolution and graphics settings held by UnityLoadingScreen.
		/// </summary>
		public void SaveToDevice()
		{
			//save all of the game data using the platform's device save mechanism
			Debug.Log("Saving Data");
			//achievements
			for(int i=0;i<20;i++)
			{
				PreviewLabs.PlayerPrefs.SetLong("ACH_VALUE"+i,achievements.achieve_value[i]);
				PreviewLabs.PlayerPrefs.SetBool("ACH_COMPLETE"+i,achievements.achieve_complete[i]);
			}
			for(int i=0;i<achievements.variety_challenge_score.Length;i++)
			{
				PreviewLabs.PlayerPrefs.SetBool("ACH_VARIETY_CHALLENGE_SCORE"+i,achievements.variety_challenge_score[i]);
			}
			for(int i=0;i<player_profiles.Length;i++)
			{
				PreviewLabs.PlayerPrefs.SetString("PROFILE_NAME"+i,player_profiles[i]);
			}
			PreviewLabs.PlayerPrefs.SetString("LAST_PROFILE_NAME",player_name);
			//options
			PreviewLabs.PlayerPrefs.SetBool("option_music",option_music);
			PreviewLabs.PlayerPrefs.SetBool("option_sfx",option_sfx);
			PreviewLabs.PlayerPrefs.SetBool("option_vsync",option_vsync);
			PreviewLabs.PlayerPrefs.SetBool("aim_relative",aim_relative);
			PreviewLabs.PlayerPrefs.SetInt("aim_sensitivity",aim_sensitivity);
			PreviewLabs.PlayerPrefs.SetBool("music_cycle",audio.music_cycle);
			PreviewLabs.PlayerPrefs.SetInt("gameplay_cycle",audio.gameplay_cycle);
			// Runs before the axis numbers are written, so the stored numbers reflect the axis
			// setup as ConvertAxisToNum derives it.
			input.ConvertAxisToNum();
			PreviewLabs.PlayerPrefs.SetInt("left_x_axis_num",input.left_x_axis_num);
			PreviewLabs.PlayerPrefs.SetInt("left_y_axis_num",input.left_y_axis_num);
			PreviewLabs.PlayerPrefs.SetInt("right_x_axis_num",input.right_x_axis_num);
			PreviewLabs.PlayerPrefs.SetInt("right_y_axis_num",input.right_y_axis_num);
			PreviewLabs.PlayerPrefs.SetInt("left_x_dir",input.left_x_dir);
			PreviewLabs.PlayerPrefs.SetInt("left_y_dir",input.left_y_dir);
			PreviewLabs.PlayerPrefs.SetInt("right_x_dir",input.right_x_dir);
			PreviewLabs.PlayerPrefs.SetInt("right_y_dir",input.right_y_dir);
			PreviewLabs.PlayerPrefs.SetBool("show_360_names",input.show_360_names);
			PreviewLabs.PlayerPrefs.SetInt("kc_gp_select",(int)input.kc_gp_select);
			PreviewLabs.PlayerPrefs.SetInt("kc_gp_back",(int)input.kc_gp_back);
			PreviewLabs.PlayerPrefs.SetInt("kc_gp_weapon",(int)input.kc_gp_weapon);
			PreviewLabs.PlayerPrefs.SetInt("kc_gp_ballistics",(int)input.kc_gp_ballistic);
			PreviewLabs.PlayerPrefs.SetInt("kc_gp_bomb",(int)input.kc_gp_bomb);
			PreviewLabs.PlayerPrefs.SetInt("kc_gp_pause",(int)input.kc_gp_pause);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_weapon",(int)input.kc_kb_weapon);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_ballistics",(int)input.kc_kb_ballistic);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_bomb",(int)input.kc_kb_bomb);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_up",(int)input.kc_kb_up);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_down",(int)input.kc_kb_down);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_left",(int)input.kc_kb_left);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_right",(int)input.kc_kb_right);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_fire_up",(int)input.kc_kb_fire_up);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_fire_down",(int)input.kc_kb_fire_down);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_fire_left",(int)input.kc_kb_fire_left);
			PreviewLabs.PlayerPrefs.SetInt("kc_kb_fire_right",(int)input.kc_kb_fire_right);
			PreviewLabs.PlayerPrefs.SetInt("kc_ms_fire",(int)input.kc_ms_fire);
			PreviewLabs.PlayerPrefs.SetInt("kc_ms_ballistics",(int)input.kc_ms_ballistic);
			PreviewLabs.PlayerPrefs.SetInt("kc_ms_bomb",(int)input.kc_ms_bomb);
			//stats
			PreviewLabs.PlayerPrefs.SetInt("high_wave_unlocked",stats.high_wave_unlocked);
			PreviewLabs.PlayerPrefs.SetLong("lifetime_score",stats.lifetime_score);
			PreviewLabs.PlayerPrefs.SetLong("lifetime_kills",stats.lifetime_kills);
			PreviewLabs.PlayerPrefs.SetLong("lifetime_playtime",stats.lifetime_playtime);
			PreviewLabs.PlayerPrefs.SetLong("defeated_waves",stats.defeated_waves);
			PreviewLabs.PlayerPrefs.SetLong("defeated_challenges",stats.defeated_challenges);
			for(int i=0;i<RGame.SCOREBOARDS*Stats.MAX_LOCALS;i++)
			{
				PreviewLabs.PlayerPrefs.SetLong("local_scores"+i,stats.local_scores[i]);
				PreviewLabs.PlayerPrefs.SetString("local_extras"+i,stats.local_extras[i]);
				PreviewLabs.PlayerPrefs.SetString("local_names"+i,stats.local_names[i]);
			}
			//resolution and graphics settings
			PreviewLabs.PlayerPrefs.SetInt("LAUNCHER_RESOLUTION",UnityLoadingScreen.res_index);
			PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_FULLSCREEN", UnityLoadingScreen.fullscreen);
			PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_CUSTOM", UnityLoadingScreen.custom);
			PreviewLabs.PlayerPrefs.SetInt("LAUNCHER_CUSTOM_INDEX",UnityLoadingScreen.custom_index);
			PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_BLOOM", UnityLoadingScreen.bloom);
			PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_PARTICLES", UnityLoadingScreen.particles);
			// Kept after all the Set calls so that everything set above is covered by the flush.
			PreviewLabs.PlayerPrefs.Flush();
		}

		//gets secondary tutorial text
		public string GetPauseTips2(int num)
		{
			// num indexes the tip table directly, so it must lie within pause_tips_body2; tip 7
			// gets the text from GetButtonPrompt(2) put in front of it.
			string tip = pause_tips_body2[num];
			if(num == 7)
			{
				tip = GetButtonPrompt(2)+tip;
			}
			return(tip);
		}
		//gets main tutorial text
		public string GetPauseTips1(int num)
		{
			// Tips 0 and 7 get "HOLD " and then GetButtonPrompt(3) put in front of the body; all
			// other tips come back unchanged.
			string tip = pause_tips_body1[num];
			if(num == 7 || num == 0)
			{
				tip = "HOLD "+GetButtonPrompt(3)+tip;
			}
			return(tip);
		}
		//gets name of a challenge
		public string GetChallengeName(int c)
		{
			// Challenge ids outside the five listed cases give an empty string.
			switch(c)
			{
			case ChallengeType.C_SWARM: return("PURSUIT");
			case ChallengeType.C_SINE: return("DIVISION");
			case ChallengeType.C_REFLECT: return("ENTROPY");
			case ChallengeType.C_BACK: return("FIREPOWER");
			case ChallengeType.C_CREEP: return("FOCUS");
			}
			return(string.Empty);
		}
		//resend all of the player's info to the leaderboard server
		public void UpdateAllLeaderboards()
		{
			// Board 0 is sent first, then boards 1 to CHALLENGES, so each call makes CHALLENGES+1
			// sends, each with the player's best local score and the extra text for that board.
			long player_score = stats.GetPlayerBestScore(player_name,0);
			string player_extra = stats.GetPlayerBestExtra(player_name,0);
			game_manager.LeaderboardSend(player_name,0,player_score,player_extra);
			for(int i=0;i<RGame.CHALLENGES;i++)
			{
				player_score = stats.GetPlayerBestScore(player_name,i+1);
				player_extra = stats.GetPlayerBestExtra(player_name,i+1);
				game_manager.LeaderboardSend(player_name,i+1,player_score,player_extra);
			}
		}
		//returns name of a scoreboard
		public string GetScoreboardName(int sb)
		{
			// Only indices 0 to 2 are named; any other index returns an empty string.
			switch(sb)
			{
			case 0: return("LOCAL SCOREBOARD");
			case 1: return("GLOBAL SCOREBOARD - ALL TIME");
			case 2: return("GLOBAL SCOREBOARD - LAST 7 DAYS");
			}
			return(string.Empty);
		}
		//load the high score for this goal mode
		public void LoadGoalScores()
		{
			// challenge+1 selects the board, so with challenge at -1 this loads the best score
			// from board 0.
			player_score = stats.GetPlayerBestScore(player_name,challenge+1);
		}
		//load the high scores for all challenges
		public void LoadChallengeScores()
		{
			for(int c=0;c<RGame.CHALLENGES;c++)
			{
				// challenge_scores and challenge_extra are zero-based while the boards are offset
				// by one, so slot c reads board c+1.
				challenge_scores[c] = stats.GetPlayerBestScore(player_name,c+1);
				challenge_extra[c] = stats.GetPlayerBestExtra(player_name,c+1);
			}
		}
		//called when a bomb detonates - updates score, adds counts, checks achievements
		public void AddBombDetonate()
		{
			// The bonus grows with the bombs already detonated this run, because the count is
			// raised only afterwards: the third bomb gives 1000+2*100 = 1200, which AddScore then
			// scales by the multiplier.
			AddScore (1000 + bombs_detonated * 100,true);
			bombs_detonated++;
			// AchieveMax gets the running total, while AchieveAdd is called once per detonation.
			achievements.AchieveMax (4,bombs_detonated);
			achievements.AchieveAdd (5);
		}
		//add a 1up, create ui box, achievement
		public void AddExtraLife()
		{
			num_lives++;
			// The banner is offset from SCREEN_CENTER by half the arena height less 22, opposite
			// in sign to the multiplier banner. It uses LIFE only when exactly one life remains:
			// "1 LIFE REMAINING" versus "3 LIVES REMAINING".
			int a = ui_manager[0].CreateUIElement(SCREEN_CENTER - Vector2.up * ((arena_height * 0.5f) - 22), 8000, UIElementType.JUST_TEXT, "EXTRA LIFE! "+num_lives+ ((num_lives==1)?" LIFE":" LIVES") + " REMAINING");
			// The returned index is used right away to give the banner a death_timer of 3.
			ui_manager[0].ui_element[a].death_timer = 3f;
			achievements.AchieveAdd(8);
		}
		//bookkeeping when enemies are killed by bomb explosion
		public void BombKill(int b)
		{
			// b is the number of enemies taken by one blast; combo_biggest keeps the largest such
			// count, and achievement 3 is updated only when that record is beaten.
			total_bomb_kills += b;
			if(b>combo_biggest)
			{
				combo_biggest = b;
				achievements.AchieveMax(3,combo_biggest);
			}
		}
		//adds enemies destroyed to counters and bookkeeping for drops
		public void AddEnemyKill()
		{
			total_enemies_killed++;
			achievements.AchieveMax(2,total_enemies_killed);
			achievements.AchieveAdd(1);
			enemies_killed++;
			// bomb_kills counts kills since the last bomb drop. On reaching d_bomb_goal, a bomb
			// item is placed at least 100 in from the arena edge, preferably 300 from the nearest
			// player with that distance shrinking on each retry, and the count restarts. With a
			// goal of 40, the 40th, 80th and later multiples each drop one.
			bomb_kills++;
			if(bomb_kills >= d_bomb_goal)
			{
				item_manager.CreateItem(RandomArenaPosition(100f,300f),ItemType.BOMB);
				bomb_kills = 0;
			}
		}
		//increases the score multiplier, screen effect and achievments
		public void AddScoreMultiplier(int amount)
		{
			// score_multiplier is held in tenths: a value of 15 means 1.5x, which the banner
			// prints as 15/10, a dot and 15%10.
			score_multiplier += amount;
			// Setting the fade to 1 restarts the on-screen effect, which FadeUI then runs down.
			score_mult_fade = 1f;
			achievements.AchieveAdd(7);
			int a = ui_manager[0].CreateUIElement(SCREEN_CENTER + Vector2.up * ((arena_height * 0.5f) - 22), 8000, UIElementType.JUST_TEXT2, "MULTIPLIER INCREASE - "+(score_multiplier/10)+"."+(score_multiplier%10)+"x");
			ui_manager[0].ui_element[a].death_timer = 3f;

		}
		//add score, increae multipliers, drop items, set screen effect, all based on score
		public void AddScore(int s, bool mult)
		{
			// Scoring is ignored once both player slots 0 and 1 are dead; both slots are read
			// whatever num_players is.
			if(player_manager.player[0].alive || player_manager.player[1].alive)
			{
				if(!practice)
				{
					if(mult)
					{
						// With mult set, s is divided by 10 before it is multiplied by the
						// tenths-based multiplier, so 1200 at a multiplier of 15 becomes 120*15 =
						// 1800. The integer division drops remainders: 25 becomes 2*15 = 30.
						s /= 10;
						s *= score_multiplier;
					}
					score_total += s;
					// player_score holds the best score for the current board, as loaded by
					// LoadGoalScores, and is raised whenever the running total passes it.
					if(score_total > player_score)
					{
						player_score = score_total;
					}
					// Extra-life drops happen only when challenge is negative; Drop1UP doubles the
					// threshold, so one crossing yields one drop.
					if(challenge < 0 && (score_total > next_life_score))
					{
						Drop1UP();
					}
				}
				// This check sits outside the practice branch, so the recent-score flash still
				// shows in practice even though no points are added.
				if(s > 0)
				{
					score_recent_fade = 1f;
				}
			}
		}
		//1up
		public void Drop1UP()
		{
			// Doubling means each further extra life needs twice the score: a threshold of 100000
			// moves to 200000, then to 400000.
			next_life_score *= 2;
			item_manager.CreateItem(RandomArenaPosition(100f,200f),ItemType.EXTRA);
		}
		//how much increased score is gained for collecting a spark
		public int SparkScore()
		{
			// Rounds sparks up to the next multiple of 5 through integer division: 7 gives
			// (11/5)*5 = 10, 10 stays 10 and 0 gives 0.
			return(((sparks + 4)/5) * 5);
		}
		//fades the screen text effects
		public void FadeUI()
		{
			// Each fade counts down from 1 and stops at 0. Per unit of FRAMETIME, the recent-score
			// flash clears three times faster than the scoreboard fade, while the wave and
			// multiplier fades take twice as long as it.
			score_recent_fade = Mathf.Max(0f,score_recent_fade - FRAMETIME * 3f);
			wave_change_fade = Mathf.Max(0f,wave_change_fade - FRAMETIME * 0.5f);
			scoreboard_change_fade = Mathf.Max(0f,scoreboard_change_fade - FRAMETIME);
			score_mult_fade = Mathf.Max(0f,score_mult_fade - FRAMETIME * 0.5f);
		}
		//record a new score slot in score boards
		public void AddRecentScore(long score, int sb)
		{
			// Each scoreboard owns five consecutive slots, so board 2 uses indices 10 to 14. The
			// loop walks from the end so each entry moves down before its slot is overwritten. The
			// oldest entry, in slot 4, drops out and the new score lands in slot 0.
			int offset = sb*5;
			for(int i=4;i>0;i--)
			{
				recent_scores[offset+i]=recent_scores[offset+i-1];
			}
			recent_scores[offset+0] = score;
		}
		//save data to include this run if appropriate
		public void AddToLifetimeScore()
		{
			// Practice runs and runs that scored nothing leave stats, achievements and
			// leaderboards untouched.
			if(!practice && score_total > 0L)
			{
				AddRecentScore(score_total,challenge+1);
				// The extra text is the wave reached when challenge is negative; otherwise it is
				// CHALLENGE_TIME minus c_timer, formatted in tenths. The local score is stored
				// before UpdateAllLeaderboards runs, so the resend can already pick up this run as
				// a best.
				stats.AddLocalScore(score_total,(challenge<0)?wave_num.ToString():FloatToStringTimeTenths(CHALLENGE_TIME-c_timer),player_name,challenge+1);
				stats.AddToLifetimeStats(score_total,total_enemies_killed,(int)session_timer,stats.ui_brightness);
				if(challenge < 0)
				{
					// Achievement 18 receives scores made outside challenges and 17 those made
					// inside them; achievement 16 gets the challenge index only when a challenge
					// run passes 500000.
					achievements.AchieveMax(18,score_total);
				}
				else
				{
					achievements.AchieveMax(17,score_total);
					if(score_total > 500000L)
					{
						achievements.AchieveVariety(16,challenge);
					}
				}
				// session_timer is cast to long, dropping the fraction: 95.8 adds 95.
				achievements.AchieveAddValue(0,(long)session_timer);
				achievements.AchieveAddValue(19,score_total);
				UpdateAllLeaderboards();
			}
		}
		
		//map a value from range 1 to range 2
		public float MapRange(float range_1_max, float range_1_min, float value_1, float range_2_max, float range_2_min)
		{
			// Maximum comes before minimum in both ranges. The result is not clamped, so inputs
			// outside range 1 land outside range 2. MapRange(10,0,5,100,50) is 0.5 of the way,
			// giving 0.5*50+50 = 75. Equal maximum and minimum in range 1 divide by zero.
			float range_1_dist = range_1_max - range_1_min;
			float range_1_percent = (value_1 - range_1_min) / range_1_dist;
			float range_2_val = range_1_percent * (range_2_max - range_2_min) + range_2_min;
			return range_2_val;
		}

		//average of a and b by b_weight
		public float WeightedAverage(float a, float b, float b_weight)
		{
			// Linear blend: a weight of 0 gives a, 1 gives b, and 0.25 gives 0.75a+0.25b.
			return (a*(1-b_weight)+b*(b_weight));
		}
		//50%
		public bool RandomBool()
		{
			// The float overload of Random.Range can return either end of 0 to 1; values below 0.5
			// give true.
			double r = Random.Range(0.0f, 1.0f);
			return(r<0.5?true:false);
		}
		//random arena location (to edge)
		public Vector2 RandomArenaPosition(float buffer, float dist)
		{
			Vector2 pos = Vector2.zero;
			// buffer keeps the point that far inside every edge; arena_top serves as the lower y
			// bound here.
			pos.x = Random.Range(arena_left + buffer,arena_right-buffer);
			pos.y = Random.Range(arena_top + buffer,arena_bottom-buffer);
			// A point too close to the nearest player triggers another attempt with the distance
			// cut by 2% (300, then 294, then 288.12), so the requirement eases on each attempt
			// until a point passes. Squared distances are compared to avoid a square root.
			if(ClosestPlayerDistanceSq(pos) < dist*dist)
			{
				return(RandomArenaPosition(buffer,dist * 0.98f));
			}
			return(pos);
		}
		//arena position biased towards the center
		public Vector2 RandomArenaPositionCenterBiased(float buffer, float dist, float bias)
		{
			// center_bias is drawn between 0 and bias and blends the random point toward
			// ARENA_CENTER: a draw of 0.5 puts each coordinate halfway between the random value
			// and the center.
			float center_bias = Random.Range(0,bias);
			Vector2 pos = Vector2.zero;
			pos.x = Random.Range(arena_left + buffer,arena_right-buffer)*(1-center_bias)+ARENA_CENTER.x*(center_bias);
			pos.y = Random.Range(arena_top + buffer,arena_bottom-buffer)*(1-center_bias)+ARENA_CENTER.y*(center_bias);
			// Retries like RandomArenaPosition, cutting dist by 2% per attempt, but each attempt
			// draws a fresh bias.
			if(ClosestPlayerDistanceSq(pos) < dist*dist)
			{
				return(RandomArenaPositionCenterBiased(buffer,dist * 0.98f,bias));
			}
			return(pos);
		}
		//random corner location (to edge)
		public Vector2 RandomCorner(float dist)
		{
			// The integer Random.Range excludes its upper bound, so q is 0 to 3 and 0 takes the
			// default top-left corner; every corner sits corner_offset in from both edges.
			int q = Random.Range(0,4);
			Vector2 pos = Vector2.zero;

			switch(q)
			{
			case 1: //bottom right
				pos = Vector2.right*(arena_right-corner_offset) + Vector2.up*(arena_bottom-corner_offset);
				break;
			case 2: //bottom left
				pos = Vector2.right*(arena_left+corner_offset) + Vector2.up*(arena_bottom-corner_offset);
				break;
			case 3: //top right
				pos = Vector2.right*(arena_right-corner_offset) + Vector2.up*(arena_top+corner_offset);
				break;
			default: //top left
				pos = Vector2.right*(arena_left+corner_offset) + Vector2.up*(arena_top+corner_offset);
				break;
			}
			// Corners are fixed points, so a retry succeeds only when the picked corner is far
			// enough away or dist has shrunk below its distance from the nearest player.
			if(ClosestPlayerDistanceSq(pos) < dist*dist)
			{
				return(RandomCorner(dist * 0.98f));
			}
			return(pos);		
		}
		
		//true and false alternate
		public bool AlternatingBool(int n)
		{
			// Each index n keeps its own flag, flipped on every call, so repeated calls with the
			// same n alternate, and calls with other indices leave it alone.
			alternating[n]=!alternating[n];
			return(alternating[n]);
		}
		//normalized random vector
		public Vector2 RandomUnitVector()
		{
			// Angles are radians, as Mathf.Sin expects, and AngleToVector turns the draw into a
			// unit vector.
			float d = Random.Range(0.0f,DEGREES_360);
			return AngleToVector(d);
		}
		//normalized random vector scaled with range
		public Vector2 RandomVectorRange(float d1,float d2)
		{
			Vector2 vec = Vector2.zero;
			float angle = Random.Range(0.0f,DEGREES_360);
			float dist = Random.Range(d1,d2);
			// Uses the same sine and negative-cosine mapping as AngleToVector, scaled by a length
			// drawn between d1 and d2, so the result has that length rather than length 1.
			vec.x = dist * Mathf.Sin(angle);
			vec.y = dist * -Mathf.Cos(angle);
			return(vec);
		}
		//normalized vector pointing in the direction of a given angle
		public Vector2 AngleToVector(float angle)
		{
			Vector2 vec = Vector2.zero;
			// Angle 0 gives (0,-1) and a quarter turn gives (1,0), so increasing angles turn from
			// negative y toward positive x.
			vec.x = Mathf.Sin(angle);
			vec.y = -Mathf.Cos(angle);
			return(vec);
		}
		//normalized vector to angle
		public float VectorToAngle(Vector2 vec)
		{
			// Computes atan2(-x, y): (0,1) gives 0 and (1,0) gives minus a quarter turn.
			// AngleToVector gives (1,0) for plus a quarter turn, so the two conventions sit half a
			// turn apart.
			return(Mathf.Atan2(-vec.x,vec.y));
		}
		//distance between 2 coordinates
		public float PointDistance(Vector2 vec1, Vector2 vec2)
		{
			Vector2 v;
			// Straight-line distance from the component differences; the order of the arguments
			// does not change it.
			v.x = vec1.x - vec2.x;
			v.y = vec1.y - vec2.y;
			return(v.magnitude);
		}
		//angle between 2 coordinates
		public float PointDirection(Vector2 vec1, Vector2 vec2)
		{
			Vector2 v;
			// v points from vec2 to vec1, and the angle is atan2(-v.y, v.x): vec1 (1,0) with vec2
			// (0,0) gives 0, and vec1 (0,-1) gives plus a quarter turn. This matches neither
			// AngleToVector's convention nor VectorToAngle's.
			v.x = vec1.x - vec2.x;
			v.y = vec1.y - vec2.y;
			return(Mathf.Atan2(-v.y,v.x));
		}
		//clamps angle to +-PI
		public float ClampAngle(float a1)
		{
			// C# % keeps the sign of a1, so v starts strictly within one full turn either way, and
			// one shift brings it within half a turn: 1.75 turns becomes 0.75 turns, then -0.25
			// turns.
			float v = a1 % RGame.DEGREES_360;
			if(v > RGame.DEGREES_180) v -= RGame.DEGREES_360;
			else if(v < -DEGREES_180) v += RGame.DEGREES_360;
			return(v);
		}
		//angle between 2 angles
		public float AngleDiff(float a1,float a2)
		{
			float d1 = ClampAngle(a1);
			float d2 = ClampAngle(a2);
			// Returns the signed shortest turn from a1 to a2. When the clamped difference reaches
			// half a turn or more, d1 is moved a full turn toward d2. For a1 = 170 and a2 = -170
			// degrees, the difference is -340; d1 becomes -190 and the result is 20.
			float diff = d2-d1;
			
			if (Mathf.Abs(diff) < RGame.DEGREES_180) return diff;
			
			if (d1 > d2) d1 -= DEGREES_360;
			else d1 += DEGREES_360;
			
			diff = d2-d1;
			return diff;			
		}
		
		//reflection for background 
		public Vector2 FlipPosition(Vector2 pos)
		{
			Vector2 retval = pos;
			// Mirrors y about ARENA_CENTER.y and keeps x: with a center y of 360, y 100 goes to
			// 620.
			retval.y = ARENA_CENTER.y + (ARENA_CENTER.y-retval.y);
			return(retval);
		}
		//push players away from a given position (bomb detonate/warp spawn)
		public void PushNearbyPlayers(Vector2 pos, float range1, float range2, float strength)
		{
			Vector2 delta;
			float d;
			float fade;
			for(int i=0;i<player_manager.num_players;i++)
			{
				if(player_manager.player[i].alive)
				{
					delta = pos - player_manager.player[i].position;
					d = delta.magnitude;
					if(d < range2)
					{
						// fade is 1 anywhere inside range1 and falls linearly to 0 at range2: with
						// range1 100 and range2 300, a player 200 away gets 0.5. delta points from
						// the player to pos, so the negative factor pushes the player away.
						fade = Mathf.Min((range2 - d)/(range2 - range1),1.0f);
						delta.Normalize();
						player_manager.player[i].AddMotion(delta * (-fade * strength));
					}
				}
			}
		}
		//range to the closest player
		public float ClosestPlayerDistanceSq(Vector2 pos)
		{
			int c=0;
			Vector2 p = pos - player_manager.player[c].position;
			for(int i=1;i<player_manager.num_players;i++)
			{
				Vector2 q = pos - player_manager.player[i].position;
				// Dead players get 1e8 added to their squared distance, so a living player wins
				// whenever one exists; ties keep the lower index. The returned value leaves out
				// the penalty, so with everyone dead it is the true squared distance to the
				// nearest dead player.
				if(p.SqrMagnitude() + (player_manager.player[c].alive?0.0f:1e08f) > q.SqrMagnitude() + (player_manager.player[i].alive?0.0f:1e08f))
				{
					c=i;
					p = q;
				}
			}
			return(p.SqrMagnitude());
		}
		//position of the closest player
		public Vector2 ClosestPlayerPosition(Vector2 pos)
		{
			int c=0;
			Vector2 p = pos - player_manager.player[c].position;
			for(int i=1;i<player_manager.num_players;i++)
			{
				Vector2 q = pos - player_manager.player[i].position;
				if(p.SqrMagnitude() + (player_manager.player[c].alive?0.0f:1e08f) > q.SqrMagnitude() + (player_manager.player[i].alive?0.0f:1e08f))
				{
					c=i;
					p = q;
				}
			}
			// Records the winning index in last_close_player, as ClosestPlayerDistance and
			// ClosestPlayer also do, unlike ClosestPlayerDistanceSq.
			this.last_close_player=c;
			return(player_manager.player[c].position);			
		}
		//distance from closest player
		public float ClosestPlayerDistance(Vector2 pos)
		{
			int c=0;
			Vector2 dist_vec = pos - player_manager.player[c].position;
			Vector2 temp_vec;
			float temp;
			float min = dist_vec.magnitude;
			for(int i=1;i<player_manager.num_players;i++)
			{
				temp_vec = pos - player_manager.player[i].position;
				temp = temp_vec.magnitude;
				// Works on plain distances rather than squares, so the dead-player penalty is 9999
				// instead of 1e8; dist_vec is updated, but only min is returned.
				if(min + (player_manager.player[c].alive?0.0f:9999.0f) > temp + (player_manager.player[i].alive?0.0f:9999.0f))
				{
					c=i;
					min = temp;
					dist_vec = temp_vec;
				}
			}
			this.last_close_player=c;
			return(min);
		}
		//closest player
		public Player ClosestPlayer(Vector2 pos)
		{
			int c=0;
			Vector2 dist_vec = pos - player_manager.player[c].position;
			for(int i=1;i<player_manager.num_players;i++)
			{
				Vector2 temp_vec = pos - player_manager.player[i].position;
				// Same squared comparison and 1e8 dead-player penalty as ClosestPlayerDistanceSq,
				// but this returns the Player itself.
				if(dist_vec.SqrMagnitude() + (player_manager.player[c].alive?0.0f:1e08f) > temp_vec.SqrMagnitude() + (player_manager.player[i].alive?0.0f:1e08f))
				{
					dist_vec = temp_vec;
					c=i;
				}
			}
			this.last_close_player=c;
			return(player_manager.player[c]);	
		}
		//destroys enemies within range and pushes those within range2 away from the explosion
		public int CreateExplosion(Vector2 position, float range, float range2, float push, bool counts)
		{
			float r2 = range * range;
			float r3 = range2 * range2;
			float distsq;
			Vector2 delta = Vector2.zero;
			float dist;
			int kills=0;
			int index=0;
			for(int i=0;i<enemy_manager.num_enemies;i++)
			{
				// Walks the first num_enemies entries through enemy_manager.sorter, which maps
				// loop positions to enemy slots, and skips dead enemies.
				index = enemy_manager.sorter[i];
				if(!enemy_manager.enemy[index].alive) continue;
				delta = enemy_manager.enemy[index].position - position;
				distsq = delta.SqrMagnitude();
				// Enemies inside range are destroyed and counted, with counts passed on to
				// Destroy. Those between range and range2 are pushed directly away from the blast,
				// scaled from 1 at range to 0 at range2 and by each enemy's exp_push: with range
				// 100 and range2 300, an enemy 150 away gets 0.75*push*exp_push.
				if(distsq < r2)
				{
					kills++;
					enemy_manager.enemy[index].Destroy(false,counts);
				}
				else if(distsq < r3)
				{
					dist = Mathf.Sqrt(distsq);
					delta /= dist;
					dist = (range2 - dist)/(range2 - range);
					enemy_manager.enemy[index].AddMotionOnce(delta * (dist * push * enemy_manager.enemy[index].exp_push));
				}
			}
			return(kills);
		}
		//stun enemies around the player
		public void StunNearbyEnemies(Vector2 position, float range, float strength)
		{
			float rsq = range * range;
			Vector2 delta = Vector2.zero;
			float dist, distsq;
			// Scans every slot up to MAX_ENEMIES rather than the sorted list, skipping dead and
			// stationary enemies.
			for(int i=0;i<EnemyManager.MAX_ENEMIES;i++)
			{
				if(enemy_manager.enemy[i].alive && !enemy_manager.enemy[i].stationary)
				{
					delta = enemy_manager.enemy[i].position - position;
					distsq = delta.SqrMagnitude();
					if(distsq < rsq)
					{
						dist = Mathf.Sqrt(distsq);
						delta /= dist;
						// Strength falls linearly from full at the center to 0 at range: with
						// range 200, an enemy 50 away gets 0.75 of strength.
						dist = (range - dist)/range;
						enemy_manager.enemy[i].AddMotionOnce(delta * strength * dist);
					}
				}
			}
		}
		//get random aprot of the screen away from the edges
		public Vector2 RandomScreenOffset(float offset)
		{
			Vector2 pos = Vector2.zero;
			// Works in a fixed 1280 by 720 space, keeping 10 plus offset from each edge: offset 30
			// gives x from 40 to 1240 and y from 40 to 680.
			pos.x = Random.Range(10f+offset, 1280f-(10f+offset));
			pos.y = Random.Range(10f+offset, 720f-(10f+offset));
			return(pos);
		}
		//position at least a certain range away from the closest player
		public Vector2 GetGoodRandomPosition(float h, float w, float range)
		{
			Vector2 pos;
			pos = Vector2.zero;
			// w is the horizontal margin and h the vertical one, despite the parameter order.
			pos.x = Random.Range(arena_left + w,arena_right - w);
			pos.y = Random.Range(arena_top+h, arena_bottom - h);
			// Distance is checked unsquared through ClosestPlayerDistance, which also updates
			// last_close_player. Each retry lowers range by 5% (200, then 190, then 180.5) until a
			// point passes.
			if(ClosestPlayerDistance(pos) < range)
			{
				//recheck with a smaller range
				return(GetGoodRandomPosition(h,w,range*0.95f));
			}
			return(pos);
		}
	}
}
