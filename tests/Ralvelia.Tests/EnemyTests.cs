/*
 * Drives games through the host into waves and challenges, then builds enemies by hand in a game
 * left at the main menu to check the enemy and cell rules. InWave and InChallenge replay the menu
 * keys up to live play and assert they got there; Shows, Live and InItsCell read the UI managers,
 * the fixed enemy array and the cell grid. The hand-built tests set d_max_enemies, which caps how
 * many enemies CreateEnemy makes, and take em.enemy[0], [1] and so on as the enemies in the order
 * they were created.
 */
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Enemies in play: waves, losing, challenges and the pause menu from the host, then the enemy and cell rules under them.
	public class EnemyTests
	{
		// WAVES, wave 1, NORMAL, the one upgrade of wave 1: the wave starts
		static Host.HostScene InWave(string prefs = null)
		{
			var g = TestGame.AtMainMenu(prefs);
			g.Run(TestGame.Press("Return") + "3\n" + TestGame.Press("Return") + "3\n" + TestGame.Press("Return") + "3\n400\n" + TestGame.Press("Return", "Space", "Space") + "3");
			Assert.Equal(SubState.PLAYING, g.game.sub_state);
			Assert.False(g.game.paused);
			return g;
		}

		// CHALLENGES, the given one, past difficulty and its three upgrades
		static Host.HostScene InChallenge(int c, string prefs = null)
		{
			var g = TestGame.AtMainMenu(prefs);
			g.Run(TestGame.Press("DownArrow", "Return") + "3");
			Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game.game_state);
			for (int i = 0; i < c; i++)
				g.Run(TestGame.Press("DownArrow"));
			g.Run(TestGame.Press("Return") + "3\n" + TestGame.Press("Return") + "80");
			Assert.True(g.game.upgrading);
			g.Run(TestGame.Press("Return", "DownArrow", "Return", "DownArrow", "Return", "Space", "Space") + "3");
			Assert.Equal(c, g.game.challenge);
			Assert.Equal(SubState.PLAYING, g.game.sub_state);
			return g;
		}

		/// <summary>
		/// True when any live element in any UI manager shows exactly this text.
		/// </summary>
		static bool Shows(RGame game, string text)
		{
			for (int k = 0; k < game.ui_manager.Length; k++)
				for (int i = 0; i < UIManager.MAX_ELEMENTS; i++)
					if (game.ui_manager[k].ui_element[i].alive && game.ui_manager[k].ui_element[i].display_string == text)
						return true;
			return false;
		}

		/// <summary>
		/// Counts the alive flag over the whole array, so it holds even before SortEnemies has
		/// refreshed num_enemies.
		/// </summary>
		static int Live(EnemyManager em)
		{
			int n = 0;
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
				if (em.enemy[i].alive)
					n++;
			return n;
		}

		/// <summary>
		/// True only when the cell the enemy names lists it as an ENEMY with its number and that
		/// cell is also the one its position maps to; an entry left in a stale cell gives false.
		/// </summary>
		static bool InItsCell(RGame game, Enemy e)
		{
			CellManager.Cell c = game.cell_manager.cells[e.cell];
			for (int i = 0; i < c.num_objs; i++)
				if (c.object_types[i] == EntityType.ENEMY && c.object_nums[i] == e.enemy_num)
					return e.cell == game.cell_manager.GetCellFromPosition(e.position);
			return false;
		}

		[Fact]
		public void WaveOneFromWaveSelectSwarmsFromTheCornersChaseTheShip()
		{
			var g = TestGame.AtMainMenu();
			g.Run(TestGame.Press("Return") + "3");
			Assert.Equal(GameState.GS_WAVES_SELECT, g.game.game_state);
			// With only wave 1 open, DownArrow has nowhere to go and the selection stays 0.
			g.Run(TestGame.Press("DownArrow"));	// only wave 1 is unlocked
			Assert.Equal(0, g.game.menu_selection2);
			g.Run(TestGame.Press("Return") + "3");
			Assert.Equal(GameState.GS_DIFFICULTY_SELECT, g.game.game_state);
			// Escape on difficulty select steps back one screen, to wave select, not to the main
			// menu.
			g.Run(TestGame.Press("Escape") + "3");
			Assert.Equal(GameState.GS_WAVES_SELECT, g.game.game_state);
			g.Run(TestGame.Press("Return") + "3\n" + TestGame.Press("Return") + "3");
			Assert.Equal(GameState.GS_GAMEPLAY, g.game.game_state);
			Assert.False(g.game.practice);
			// the ship moves and stays in the arena (in the interlude before the wave)
			Player ship = g.game.player_manager.player[0];
			// Holding W for 80 frames runs the ship into the top wall, where it rests at arena_top
			// plus its size plus 0.25, checked to two decimals.
			g.Run("60\n80 W");
			Assert.Equal(g.game.arena_top + ship.size + 0.25f, ship.position.y, 2);
			// S then D take it down and right, more than 20 right of the arena centre; A then
			// brings it back by more than 20.
			g.Run("30 S\n20 D");
			Assert.True(ship.position.y > g.game.arena_top + 100);
			float x = ship.position.x;
			Assert.True(x > RGame.ARENA_CENTER.x + 20);
			g.Run("20 A");
			Assert.True(ship.position.x < x - 20);
			// Waits up to 200 frames, one at a time, for the interlude to end in the upgrade menu.
			for (int f = 0; f < 200 && !g.game.upgrading; f++)
				g.Run("1");
			Assert.True(g.game.upgrading);
			g.Run("3\n" + TestGame.Press("Return", "Space", "Space") + "3");
			Assert.True(g.game.player_manager.player[0].upgrades[0]);
			Assert.True(Shows(g.game, "WAVE 1 START!"));
			// Polls in steps of 5 frames, up to 180, until ten enemies are counted.
			for (int f = 0; f < 180 && g.game.enemy_manager.num_enemies < 10; f += 5)
				g.Run("5");

			// Level 1 is swarms only, each group around a corner
			EnemyManager em = g.game.enemy_manager;
			Assert.True(em.num_enemies >= 10);
			// A point 50 in from each arena corner; every spawn must lie within 21 of one of them.
			Vector2[] corners = {
				new Vector2(g.game.arena_left + 50, g.game.arena_top + 50), new Vector2(g.game.arena_right - 50, g.game.arena_top + 50),
				new Vector2(g.game.arena_left + 50, g.game.arena_bottom - 50), new Vector2(g.game.arena_right - 50, g.game.arena_bottom - 50) };
			for (int i = 0; i < em.num_enemies; i++)
			{
				Enemy e = em.enemy[em.sorter[i]];
				Assert.Equal(EnemyType.SWARM, e.type);
				float near = 1e9f;
				foreach (Vector2 c in corners)
					near = Mathf.Min(near, (e.spawn_position - c).magnitude);
				Assert.True(near <= 21, "spawned " + near + " from a corner");
			}

			// and, faded in, they close in on the ship
			g.Run("80");
			int[] ids = new int[em.num_enemies];
			float before = 0;
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = em.sorter[i];
				before += (em.enemy[ids[i]].position - ship.position).magnitude;
			}
			g.Run("60");
			float after = 0;
			for (int i = 0; i < ids.Length; i++)
				after += (em.enemy[ids[i]].position - ship.position).magnitude;
			Assert.True(after < before - 10 * ids.Length, "mean distance " + before / ids.Length + " -> " + after / ids.Length);
		}

		[Fact]
		public void LosingEveryLifeScoresAndTheMenuRetriesOrQuits()
		{
			string prefs = TestGame.PrefsFile();
			var g = InWave(prefs);
			// Fires in steps of 10 frames, up to 3000, until one of the two lives is lost.
			for (int f = 0; f < 3000 && g.game.num_lives == 2; f += 10)
				g.Run("10 UpArrow");	// fire while the swarms come
			Assert.Equal(1, g.game.num_lives);
			Assert.True(Shows(g.game, "1 LIFE REMAINING"));
			// Keeps firing until sub_state is 10, from where Return acts as RETRY and DownArrow
			// then Return as QUIT.
			for (int f = 0; f < 6000 && g.game.sub_state != 10; f += 10)
				g.Run("10 UpArrow");
			Assert.Equal(10, g.game.sub_state);
			g.Run("20");
			Assert.Equal(0, Live(g.game.enemy_manager));	// all exploded
			long score = g.game.score_total;
			Assert.True(score > 0);
			// The run's score is entered first in the local table under the name ACE.
			Assert.Equal(score, g.game.stats.local_scores[0]);
			Assert.Equal("ACE", g.game.stats.local_names[0]);

			g.Run(TestGame.Press("Return") + "3");	// RETRY
			Assert.Equal(GameState.GS_GAMEPLAY, g.game.game_state);
			// Retry starts the level again with two lives and no score, at a sub_state from 2 to
			// 4, before the wave.
			Assert.Equal(2, g.game.num_lives);
			Assert.Equal(0, g.game.score_total);
			Assert.True(g.game.sub_state >= 2 && g.game.sub_state <= 4);

			g.Run("400\n" + TestGame.Press("Space", "Space") + "3");	// the upgrade is kept
			// Without firing, waits in steps of 10 frames, up to 9000, for sub_state 10 again.
			for (int f = 0; f < 9000 && g.game.sub_state != 10; f += 10)
				g.Run("10");
			Assert.Equal(10, g.game.sub_state);
			g.Run("20\n" + TestGame.Press("DownArrow", "Return") + "5");	// QUIT
			Assert.Equal(GameState.GS_WAVES_SELECT, g.game.game_state);
			// The first run's score heads the wave select board and is written to the prefs file
			// as local_scores0, a tab, then the value.
			Assert.Equal(score, g.game.sb_scores[0]);	// the wave select's scoreboard
			Assert.Equal("ACE", g.game.sb_names[0]);
			Assert.Contains("local_scores0\t" + score, System.IO.File.ReadAllText(prefs));
		}

		[Fact]
		public void ChallengeSpawnsItsOwnEnemiesAndEndsCompleteAtZero()
		{
			var g = InChallenge(2);	// ENTROPY: meteors, mines and shield generators
			Assert.True(Shows(g.game, "ENTROPY START!"));
			// ENTROPY allows up to 250 enemies, and its timer starts above CHALLENGE_TIME by at
			// most 0.9.
			Assert.Equal(250, g.game.d_max_enemies);
			float timer = g.game.c_timer;
			Assert.True(timer > RGame.CHALLENGE_TIME && timer <= RGame.CHALLENGE_TIME + 0.9f);
			// 120 frames take 2 off c_timer, so each frame counts as 1/60 of a second.
			g.Run("120");
			Assert.Equal(timer - 2f, g.game.c_timer, 2);
			EnemyManager em = g.game.enemy_manager;
			Assert.True(em.num_enemies > 0);
			for (int i = 0; i < em.num_enemies; i++)
			{
				EnemyType t = em.enemy[em.sorter[i]].type;
				Assert.True(t == EnemyType.METEOR || t == EnemyType.MINI || t == EnemyType.MINE || t == EnemyType.SHIELD, t.ToString());
			}

			g.game.c_timer = 0.5f;	// the last half second of the two minutes
			// 40 frames, two thirds of a second, run the last half second out and reach sub_state
			// 9 with the completion text.
			g.Run("40");
			Assert.Equal(9, g.game.sub_state);
			Assert.True(Shows(g.game, "ENTROPY COMPLETE!"));
			// The bonus is 20000 times one more than the lives left, times score_multiplier, over
			// 10: with 2 lives and a multiplier of 10, 20000 * 3 * 10 / 10 = 60000.
			Assert.True(Shows(g.game, "COMPLETION BONUS     " + g.game.ConvertToScore(20000 * (1 + g.game.num_lives) * g.game.score_multiplier / 10)));
		}

		[Fact]
		public void PauseResumesCyclesTipsRestartsTheChallengeAndQuitsAfterConfirming()
		{
			string prefs = TestGame.PrefsFile();
			var g = InChallenge(0, prefs);
			g.Run("30\n" + TestGame.Press("Escape") + "10");
			Assert.True(g.game.paused);
			Assert.True(g.game.ui_manager[2].TypeExists(UIElementType.PAUSE_MENU));
			Assert.True(g.game.enemy_manager.num_enemies > 0);
			// Records the first sorted enemy while paused; 30 frames later it must be at the same
			// place, by the tolerant Vector2 ==.
			Vector2 held = g.game.enemy_manager.enemy[g.game.enemy_manager.sorter[0]].position;
			g.Run("30");
			Assert.Equal(held, g.game.enemy_manager.enemy[g.game.enemy_manager.sorter[0]].position);	// all still
			g.Run(TestGame.Press("Return") + "3");	// RESUME
			Assert.False(g.game.paused);
			Assert.Equal(SubState.PLAYING, g.game.sub_state);
			g.Run(TestGame.Press("JoystickButton7") + "10");	// the gamepad's pause key opens the menu and shuts it again
			Assert.True(g.game.paused);
			g.Run(TestGame.Press("JoystickButton7") + "3");
			Assert.False(g.game.paused);

			g.Run(TestGame.Press("Escape") + "10");
			// Each Space steps the tip index on by one, wrapping: tip 4 of 5 becomes 1 after two
			// presses.
			int tip = g.game.pause_tips_index;
			g.Run(TestGame.Press("Space", "Space"));
			Assert.Equal((tip + 2) % g.game.pause_tips_count, g.game.pause_tips_index);
			float c_timer = g.game.c_timer;
			// F restarts the challenge from the pause menu; once the upgrade menu is passed, the
			// timer is back above where it stood.
			g.Run(TestGame.Press("F") + "3");	// restart the challenge
			Assert.False(g.game.paused);
			Assert.True(g.game.sub_state >= 2 && g.game.sub_state <= 4);
			g.Run("80\n" + TestGame.Press("Space", "Space") + "3");
			Assert.Equal(SubState.PLAYING, g.game.sub_state);
			Assert.True(g.game.c_timer > c_timer);

			g.Run(TestGame.Press("Escape") + "10\n" + TestGame.Press("DownArrow", "Return"));	// QUIT asks first: NO goes back
			Assert.Equal(3, g.game.pause_state);
			g.Run(TestGame.Press("Return"));
			Assert.Equal(2, g.game.pause_state);
			g.Run(TestGame.Press("DownArrow", "Return", "UpArrow", "Return") + "5");	// QUIT, YES
			Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game.game_state);
			// Quitting leaves no live enemies and writes the prefs file, which then holds
			// LAST_PROFILE_NAME, a tab and ACE.
			Assert.Equal(0, Live(g.game.enemy_manager));
			Assert.Contains("LAST_PROFILE_NAME\tACE", System.IO.File.ReadAllText(prefs));	// saved on the way out
		}

		[Fact]
		public void NoMoreLiveEnemiesThanTheLevelAllowsAndTheSortedListHoldsTheLiveOnes()
		{
			// The main menu game serves as a bare world: enemies are made, sorted and updated by
			// hand.
			var g = TestGame.AtMainMenu();
			EnemyManager em = g.game.enemy_manager;
			g.game.d_max_enemies = 5;
			// Eight mines are asked for, but the cap of 5 lets only five live.
			for (int i = 0; i < 8; i++)
				em.CreateEnemy(new Vector2(300 + 50 * i, 300), 0, EnemyType.MINE);
			Assert.Equal(5, Live(em));

			// SortEnemies rebuilds sorter and num_enemies from the live enemies: destroying two of
			// five leaves 3, all alive.
			em.SortEnemies();
			Assert.Equal(5, em.num_enemies);
			em.enemy[em.sorter[1]].Destroy(false, false);
			em.enemy[em.sorter[3]].Destroy(false, false);
			em.SortEnemies();
			Assert.Equal(3, em.num_enemies);
			for (int i = 0; i < em.num_enemies; i++)
				Assert.True(em.enemy[em.sorter[i]].alive);

			// a meteor breaking up adds its pieces only up to the limit
			em.CreateEnemy(new Vector2(600, 500), 0, EnemyType.METEOR);
			em.SortEnemies();
			// sorter[3] is taken to be the meteor, after the three mines; with 3 mines left, the
			// cap of 5 has room for just 2 pieces, so 5 live and 2 are MINI.
			em.enemy[em.sorter[3]].Destroy(true, true);
			Assert.Equal(5, Live(em));
			em.SortEnemies();
			Assert.Equal(5, em.num_enemies);
			int pieces = 0;
			for (int i = 0; i < em.num_enemies; i++)
				if (em.enemy[em.sorter[i]].type == EnemyType.MINI)
					pieces++;
			Assert.Equal(2, pieces);
		}

		[Fact]
		public void ShieldGeneratorShieldsItsNeighboursOnly()
		{
			// The generator at (900, 500) has a mine 80 to its right and another 500 to its left.
			var g = TestGame.AtMainMenu();
			EnemyManager em = g.game.enemy_manager;
			g.game.d_max_enemies = 10;
			Vector2 p = new Vector2(900, 500);
			em.CreateEnemy(p, 0, EnemyType.SHIELD);
			em.CreateEnemy(p + Vector2.right * 80, 0, EnemyType.MINE);
			em.CreateEnemy(p - Vector2.right * 500, 0, EnemyType.MINE);
			Enemy generator = em.enemy[0], near = em.enemy[1], far = em.enemy[2];
			// One Update works out the shields: only the near mine gets one, and the generator
			// does not shield itself.
			em.Update();
			Assert.True(near.shielded);
			Assert.False(far.shielded);
			Assert.False(generator.shielded);

			// ordinary shots glance off the shielded one
			float hp = near.hp;
			// ApplyDamage gives false and leaves hp alone on the shielded mine, and gives true on
			// the unshielded one.
			Assert.False(near.ApplyDamage(5, Vector2.right, near.position, false, 1, 1));
			Assert.Equal(hp, near.hp);
			Assert.True(far.ApplyDamage(5, Vector2.right, far.position, false, 1, 1));

			// Once the generator is destroyed, the next Update clears the shield.
			generator.Destroy(true, true);
			em.Update();
			Assert.False(near.shielded);
		}

		[Fact]
		public void EntitiesAtTheArenaEdgeCollideThroughTheGrid()
		{
			var g = TestGame.AtMainMenu();
			RGame game = g.game;
			EnemyManager em = game.enemy_manager;
			game.d_max_enemies = 10;

			// one beyond the bottom right corner, one just inside it; two on the right edge, either side of a cell border
			em.CreateEnemy(new Vector2(game.arena_right + 200, game.arena_bottom + 200), 0, EnemyType.MINE);
			em.CreateEnemy(new Vector2(game.arena_right - 30, game.arena_bottom - 30), 0, EnemyType.MINE);
			// Starting 60 above the bottom, y is stepped one unit toward the top until this point
			// and the point 1 above it fall in different cells, so border is the top row of a
			// cell.
			Vector2 border = new Vector2(game.arena_right - 20, game.arena_bottom - 60);
			while (game.cell_manager.GetCellFromPosition(border) == game.cell_manager.GetCellFromPosition(border - Vector2.up))
				border.y -= 1;
			// upper sits 5 toward the top, in the cell above; lower sits 4 below, in the border's
			// cell; they are 9 apart across the border.
			em.CreateEnemy(border - Vector2.up * 5, 0, EnemyType.MINE);
			em.CreateEnemy(border + Vector2.up * 4, 0, EnemyType.MINE);
			Enemy outside = em.enemy[0], corner = em.enemy[1], upper = em.enemy[2], lower = em.enemy[3];
			Assert.NotEqual(upper.cell, lower.cell);

			// One Update brings the outside mine into the arena, files every enemy in the cell of
			// its position, and pushes touching pairs apart. outside moves away from corner, upper
			// moves toward the top and lower toward the bottom, even though the last two are in
			// different cells.
			em.Update();
			Assert.True(outside.position.x < game.arena_right && outside.position.y < game.arena_bottom);
			for (int i = 0; i < 4; i++)
				Assert.True(InItsCell(game, em.enemy[i]));
			Vector2 apart = corner.position - outside.position;
			Assert.True(Vector2.Dot(outside.movement, apart) < 0 && Vector2.Dot(corner.movement, apart) > 0);
			Assert.True(upper.movement.y < 0 && lower.movement.y > 0);

			// DestroyAll also empties the object list of every cell.
			em.DestroyAll();
			for (int i = 0; i < game.cell_manager.cells.Length; i++)
				Assert.Equal(0, game.cell_manager.cells[i].num_objs);
		}
	}
}
