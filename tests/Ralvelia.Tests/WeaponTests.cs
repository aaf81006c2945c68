/*
 * Plays a profile through the menus into wave 1 and checks the player's weapons, upgrades, item
 * drops and damage rules. Play and Arena bring each test to normal gameplay. Later steps mostly
 * work on the shared RGame directly: they move kill, bomb, life and multiplier goals close so an
 * event happens within a few frames, and call manager updates by hand. Guard is called before
 * every batch of frames so the long firing and flying loops are not ended by the ship being hit.
 */
using Ralvelia.Host;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class WeaponTests
	{
		// Name, waves, first wave, then the upgrade menu before wave 1 with the given lines; returns in normal gameplay.
		static HostScene Play(string upgrade_lines)
		{
			HostScene g = TestGame.Start();
			// Types the name, then waits through three Return-confirmed screens, then polls one
			// frame at a time, up to 600, until the upgrade menu opens.
			g.Run("2\n1 \"ACE\\n\"\n40\n1 Return\n30\n1 Return\n60\n1 Return\n60");
			for (int i = 0; i < 600 && !g.game.upgrading; i++)
				g.Run("1");
			Assert.True(g.game.upgrading);
			g.Run("10\n" + upgrade_lines);
			// Polls up to 120 frames for sub_state 5, which the tests treat as normal gameplay.
			for (int i = 0; i < 120 && g.game.sub_state != 5; i++)
				g.Run("1");
			Assert.Equal(5, g.game.sub_state);
			return g;
		}

		/// <summary>
		/// Unlike StartTests.Text, this searches every UI manager, matches substrings and also
		/// counts elements that are fading out.
		/// </summary>
		static bool Shown(RGame game, string text)
		{
			for (int k = 0; k < game.ui_manager.Length; k++)
				for (int i = 0; i < UIManager.MAX_ELEMENTS; i++)
				{
					UIElement e = game.ui_manager[k].ui_element[i];
					if (e.alive && e.display_string != null && e.display_string.Contains(text))
						return true;
				}
			return false;
		}

		static Vector2 Unit(Vector2 v)
		{
			// The vector must be non-zero, or every component becomes NaN.
			return v / v.magnitude;
		}

		static Projectile Newest(RGame game)
		{
			ProjectileManager pm = game.projectile_manager;
			// Reads the slot just before next_projectile, wrapping: with next_projectile at 0 it
			// reads MAX_PROJECTILES - 1. Adding MAX_PROJECTILES - 1 rather than subtracting 1
			// keeps the value passed to % non-negative.
			return pm.projectile[(pm.next_projectile + ProjectileManager.MAX_PROJECTILES - 1) % ProjectileManager.MAX_PROJECTILES];
		}

		// Keeps the ship alive through the long runs
		static void Guard(RGame game)
		{
			// Each batch of frames run after this is at most 10 frames, and the timer is set back
			// to 3 before every batch.
			game.player_manager.player[0].inv_timer = 3f;
		}

		// Fires round all four sides until the wave's kills reach the goal
		static void FireUntil(HostScene g, System.Func<bool> done)
		{
			// i / 3 holds each arrow for three batches of 10 frames: i 0 to 2 fire up, 3 to 5
			// right, and at 12 it is back to up.
			string[] keys = { "UpArrow", "RightArrow", "DownArrow", "LeftArrow" };
			for (int i = 0; i < 400 && !done(); i++)
			{
				Guard(g.game);
				g.Run("10 " + keys[(i / 3) % 4]);
			}
			Assert.True(done());
		}

		// Flies the ship with WASD into an item of the type, until it is taken
		static void FlyInto(HostScene g, ItemType type)
		{
			Item item = null;
			// If several items match, the last one in slot order is chosen.
			for (int n = 0; n < ItemManager.MAX_ITEMS; n++)
				if (g.game.item_manager.item[n].alive && g.game.item_manager.item[n].type == type)
					item = g.game.item_manager.item[n];
			Assert.NotNull(item);
			// The loop also ends if the slot is reused for another type, which counts as taken.
			for (int i = 0; i < 400 && item.alive && item.type == type; i++)
			{
				Guard(g.game);
				Vector2 d = item.position - g.game.player_manager.player[0].position;
				// A 4-unit dead zone on each axis stops the ship from jittering. Positive y is
				// down, so d = (10, -2) gives " D" and d = (0, 9) gives " S".
				string keys = (d.x > 4 ? " D" : (d.x < -4 ? " A" : "")) + (d.y > 4 ? " S" : (d.y < -4 ? " W" : ""));
				g.Run("2" + keys);
			}
			Assert.False(item.alive && item.type == type);
		}

		[Fact]
		public void ShotsFiredToEachSideKillForScoreAndCompleteTheWave()
		{
			// Return takes the first upgrade, where the cursor starts, and Space confirms.
			HostScene g = Play("1 Return\n2\n1 Space\n2\n1 Space");
			RGame game = g.game;

			g.Run("10 UpArrow");
			// UpArrow shoots towards negative y.
			Assert.True(Newest(game).direction.y < -0.9f);
			g.Run("10 RightArrow");
			Assert.True(Newest(game).direction.x > 0.9f);
			g.Run("10 DownArrow");
			Assert.True(Newest(game).direction.y > 0.9f);
			g.Run("10 LeftArrow");
			Assert.True(Newest(game).direction.x < -0.9f);

			// the mouse aims from the ship, its button fires
			Vector2 ship = game.player_manager.player[0].position;
			// Moves the mouse, then holds its left button for 10 frames. The aim is compared from
			// the ship position read before these frames.
			g.Run("1 mouse 1140 360\n10 Mouse0");
			Vector2 aim = Unit(game.aim_pos - ship);
			Assert.True(Vector2.Dot(Newest(game).direction, aim) > 0.9f);

			// wave 1 is swarms worth 100: each kill adds 100 times the multiplier (20 = 2.0x)
			game.score_multiplier = 20;
			long score = game.score_total;
			int kills = game.total_enemies_killed;
			FireUntil(g, () => game.total_enemies_killed >= kills + 3);
			// Checks that kills were the only source of score during these frames.
			Assert.Equal(score + (game.total_enemies_killed - kills) * 200, game.score_total);

			// d_kill_goal is compared with the per-wave enemies_killed, not the running
			// total_enemies_killed.
			game.d_kill_goal = game.enemies_killed + 3;
			FireUntil(g, () => Shown(game, "WAVE 1 COMPLETE!"));
			// wave_num has already moved on to 2 by the time the completion message shows.
			Assert.Equal(2, game.wave_num);
			Assert.True(Shown(game, "WAVE SPEED BONUS"));
			Assert.True(Shown(game, "PERFECT WAVE BONUS"));	// the guarded ship was never hit
			for (int i = 0; i < 300 && !Shown(game, "WAVE 2 START!"); i++)
				g.Run("1");
			Assert.True(Shown(game, "WAVE 2 START!"));
			Assert.Equal(5, game.sub_state);
		}

		[Fact]
		public void SpaceSwitchesToPulseAndShiftFiresBallisticsUntilOverheated()
		{
			HostScene g = Play("1 Return\n2\n1 Space\n2\n1 Space");
			RGame game = g.game;
			Player p = game.player_manager.player[0];

			g.Run("5 UpArrow");
			Assert.Equal(ProjectileType.PLAYER_VULCAN, Newest(game).type);
			// Space toggles weapon_type from 0 to 1, the pulse that fires PLAYER_LASER, and a
			// second press goes back to 0.
			g.Run("1 Space\n5 UpArrow");
			Assert.Equal(1, p.weapon_type);
			Assert.Equal(ProjectileType.PLAYER_LASER, Newest(game).type);
			g.Run("1 Space\n5 UpArrow");
			Assert.Equal(0, p.weapon_type);

			// ballistics: more shots a second, a slower ship
			long fired = game.shots_fired;
			Guard(game);
			// Sixty frames firing up while moving right with D give the normal shot count and
			// distance moved.
			g.Run("60 UpArrow D");
			long normal = game.shots_fired - fired;
			float normal_x = p.position.x;
			// One frame with A, then 60 more, fly the ship back left before the ballistic run.
			g.Run("1 A\n60 A");
			Guard(game);
			fired = game.shots_fired;
			float x = p.position.x;
			g.Run("60 UpArrow D LeftShift");
			Assert.Equal(ProjectileType.PLAYER_SUPER_VULCAN, Newest(game).type);
			Assert.True(game.shots_fired - fired > normal);
			// The ballistic run must cover at least 30 units less than the distance between the
			// end of the normal run and its own starting x.
			Assert.True(p.position.x - x < normal_x - x - 30);

			// held on, it overheats, then cools down and fires again
			for (int i = 0; i < 60 && !p.cooling_down; i++)
			{
				Guard(game);
				g.Run("10 UpArrow LeftShift");
			}
			Assert.True(p.cooling_down);
			Assert.False(p.super_firing);
			for (int i = 0; i < 60 && p.cooling_down; i++)
			{
				Guard(game);
				g.Run("10");
			}
			Assert.False(p.cooling_down);
			g.Run("5 UpArrow LeftShift");
			Assert.Equal(ProjectileType.PLAYER_SUPER_VULCAN, Newest(game).type);
		}

		[Fact]
		public void UpgradeMenuBeforeWaveOneChangesTheShots()
		{
			// wave 1 allows one upgrade: a second is refused, Space confirms once one is chosen
			HostScene g = TestGame.Start();
			g.Run("2\n1 \"ACE\\n\"\n40\n1 Return\n30\n1 Return\n60\n1 Return\n60");
			for (int i = 0; i < 600 && !g.game.upgrading; i++)
				g.Run("1");
			Assert.True(g.game.upgrading);
			Player p = g.game.player_manager.player[0];
			// With no upgrade chosen, both Space presses are ignored.
			g.Run("10\n1 Space\n2\n1 Space\n2");	// nothing chosen: Space does not leave
			Assert.True(g.game.upgrading);
			// Two DownArrow presses and Return pick index 2. The next DownArrow and Return on
			// index 3 are refused, because wave 1 allows only one upgrade.
			g.Run("1 DownArrow\n2\n1 DownArrow\n2\n1 Return\n2\n1 DownArrow\n2\n1 Return\n2");
			Assert.True(p.upgrades[2]);
			Assert.False(p.upgrades[3]);
			g.Run("1 UpArrow\n2\n1 Return\n2\n1 DownArrow\n2\n1 Return\n2");	// deselect 4-WAY, take PULSE SEEKER
			Assert.False(p.upgrades[2]);
			Assert.True(p.upgrades[3]);
			g.Run("1 Space\n2\n1 Space");
			for (int i = 0; i < 120 && g.game.sub_state != 5; i++)
				g.Run("1");
			Assert.False(g.game.upgrading);

			g.Run("5 UpArrow");
			Assert.Equal(ProjectileType.PLAYER_VULCAN, Newest(g.game).type);
			g.Run("1 Space\n5 UpArrow");
			// With index 3 taken, weapon 1 fires homing shots instead of PLAYER_LASER.
			Assert.Equal(ProjectileType.PLAYER_HOMING, Newest(g.game).type);
			Assert.True(Newest(g.game).homing);
			g.Run("5 UpArrow LeftShift");
			Assert.Equal(ProjectileType.PLAYER_SUPER_HOMING, Newest(g.game).type);
		}

		static int Count(RGame game, ItemType type)
		{
			int n = 0;
			for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
				if (game.item_manager.item[i].alive && game.item_manager.item[i].type == type)
					n++;
			return n;
		}

		[Fact]
		public void KillsDropBombsLivesAndMultipliers()
		{
			// REMOTE BOMBS is the eighth of nine upgrades: two up from the first
			HostScene g = Play("1 UpArrow\n2\n1 UpArrow\n2\n1 Return\n2\n1 Space\n2\n1 Space");
			RGame game = g.game;
			Assert.True(game.player_manager.player[0].upgrades[7]);

			// a bomb every d_bomb_goal kills: flown into, it explodes
			game.d_bomb_goal = game.bomb_kills + 1;
			FireUntil(g, () => game.item_manager.CurrentPowerups(ItemType.BOMB) > 0);
			game.d_bomb_goal = 1000;
			FlyInto(g, ItemType.BOMB);
			Assert.Equal(1, game.bombs_detonated);

			// the next one goes off from a distance with F held
			game.d_bomb_goal = game.bomb_kills + 1;
			FireUntil(g, () => game.item_manager.CurrentPowerups(ItemType.BOMB) > 0);
			game.d_bomb_goal = 1000;
			// Counted after drops are stopped, so F must remove exactly one bomb.
			int bombs = Count(game, ItemType.BOMB);	// kills in the same frames may drop more than one
			Guard(game);
			g.Run("40 F");
			Assert.Equal(2, game.bombs_detonated);
			Assert.Equal(bombs - 1, Count(game, ItemType.BOMB));

			// past the score threshold an extra life drops
			int lives = game.num_lives;
			// Set one point above the current score, so the next scoring kill crosses it.
			game.next_life_score = game.score_total + 1;
			FireUntil(g, () => game.item_manager.CurrentPowerups(ItemType.EXTRA) > 0);
			FlyInto(g, ItemType.EXTRA);
			Assert.True(Shown(game, "EXTRA LIFE!"));
			Assert.Equal(lives + 1, game.num_lives);

			// the multiplier item after multiplier_spawn kills
			int mult = game.score_multiplier;
			game.multiplier_spawn = game.enemies_killed + 1;
			FireUntil(g, () => game.item_manager.CurrentPowerups(ItemType.MULTIPLIER) > 0);
			FlyInto(g, ItemType.MULTIPLIER);
			Assert.True(Shown(game, "MULTIPLIER INCREASE"));
			// The multiplier rises by 2, which is 0.2x on the scale where 20 is 2.0x.
			Assert.Equal(mult + 2, game.score_multiplier);

			// two bombs taken in one frame count each enemy they kill once
			game.enemy_manager.DestroyAll();
			Vector2 pp = game.player_manager.player[0].position;
			for (int i = 0; i < 10; i++)
				game.enemy_manager.CreateEnemyInstant(pp + Vector2.right * (150 + i * 3), 0, EnemyType.CREEPER);
			game.enemy_manager.SortEnemies();
			int bomb_kills = game.total_bomb_kills;
			game.item_manager.CreateItem(pp, ItemType.BOMB);
			game.item_manager.CreateItem(pp, ItemType.BOMB);
			g.Run("1");
			// Two bombs taken together kill each creeper once, so the total rises by 10, not 20.
			Assert.Equal(bomb_kills + 10, game.total_bomb_kills);
		}

		// Gameplay with no enemies and no shots, for the rules below
		static RGame Arena()
		{
			RGame game = Play("1 Return\n2\n1 Space\n2\n1 Space").game;
			// The tests that use Arena read the shots they create from slots 0 and 1.
			game.enemy_manager.DestroyAll();
			game.projectile_manager.DestroyAll();
			return game;
		}

		[Fact]
		public void ReflexShotsBounceOffTheEdgeWhereVulcanShotsDie()
		{
			RGame game = Arena();
			ProjectileManager pm = game.projectile_manager;
			Player p = game.player_manager.player[0];
			// Starts 20 units inside the right edge; DEGREES_90 points the shot along +x.
			Vector2 pos = new Vector2(game.arena_right - 20, RGame.ARENA_CENTER.y);
			pm.CreatePlayerProjectile(pos, RGame.DEGREES_90, ProjectileType.PLAYER_REFLEX, 0, p);
			pm.CreatePlayerProjectile(pos, RGame.DEGREES_90, ProjectileType.PLAYER_VULCAN, 0, p);
			Projectile reflex = pm.projectile[0], vulcan = pm.projectile[1];
			Assert.True(reflex.direction.x > 0.99f);

			// Five direct Update calls, outside the game loop, carry both shots past the edge.
			for (int i = 0; i < 5; i++)
				pm.Update();
			Assert.False(vulcan.alive);
			Assert.True(reflex.alive);
			Assert.True(reflex.direction.x < -0.99f);
			Assert.True(game.AngleToVector(reflex.rotation).x < -0.99f);
			Assert.True(reflex.position.x < game.arena_right);
			// After sorting, only the reflex shot is counted, at sorter index 0.
			pm.SortProjectiles();
			Assert.Equal(1, pm.num_player_projectiles);
			Assert.Equal(0, pm.player_sorter[0]);

			// both die past their range: the reflex shot before it reaches the far side
			for (int i = 0; i < 60; i++)
				pm.Update();
			Assert.False(reflex.alive);
			Assert.True(reflex.position.x > game.arena_left + 100);
			pm.SortProjectiles();
			Assert.Equal(0, pm.num_player_projectiles);
		}

		[Fact]
		public void HomingShotsTurnTowardsAnEnemyWhereLaserShotsFlyStraight()
		{
			RGame game = Arena();
			ProjectileManager pm = game.projectile_manager;
			Player p = game.player_manager.player[0];
			// The target is 200 right of and 150 above center, with negative y being up. The shots
			// start 150 below center, and rotation 0 points along -y.
			Vector2 target = RGame.ARENA_CENTER + new Vector2(200, -150);
			game.enemy_manager.CreateEnemyInstant(target, 0, EnemyType.SPINNER);
			game.enemy_manager.SortEnemies();
			Vector2 start = RGame.ARENA_CENTER + new Vector2(0, 150);
			pm.CreatePlayerProjectile(start, 0, ProjectileType.PLAYER_HOMING, 0, p);
			pm.CreatePlayerProjectile(start, 0, ProjectileType.PLAYER_LASER, 0, p);
			Projectile homing = pm.projectile[0], laser = pm.projectile[1];

			for (int i = 0; i < 6; i++)
				pm.Update();
			Assert.Equal(0, laser.rotation);
			Assert.True(laser.direction.y < -0.99f);
			Assert.True(homing.rotation > 0);
			Vector2 to_target = Unit(target - homing.position);
			// The homing shot must point more directly at the target than the laser shot does at
			// it.
			Assert.True(Vector2.Dot(homing.direction, to_target) > Vector2.Dot(laser.direction, Unit(target - laser.position)));
			Assert.True(homing.position.x > laser.position.x);
		}

		// Damage one spinner (40 hp) takes from one shot
		static float Hit(RGame game, ProjectileType type, bool shielded, bool double_damage, bool super_ballistics)
		{
			// Upgrades 1 and 5 are DOUBLE DAMAGE and SUPER BALLISTICS. The shot is created on a
			// fresh spinner, and a single PushEnemies call must consume it.
			Player p = game.player_manager.player[0];
			p.upgrades[1] = double_damage;
			p.upgrades[5] = super_ballistics;
			game.enemy_manager.DestroyAll();
			game.enemy_manager.CreateEnemyInstant(RGame.ARENA_CENTER, 0, EnemyType.SPINNER);
			Enemy e = game.enemy_manager.enemy[0];
			e.shielded = shielded;
			game.projectile_manager.CreatePlayerProjectile(e.position, 0, type, 0, p);
			Projectile shot = Newest(game);
			e.PushEnemies();
			Assert.False(shot.alive);
			return 40 - e.hp;
		}

		[Fact]
		public void SuperShotsDamageShieldedEnemiesThatDeflectNormalShots()
		{
			RGame game = Arena();
			float d = Hit(game, ProjectileType.PLAYER_LASER, false, false, false);
			Assert.True(d > 0);
			long blocked = game.shots_blocked;
			// A shielded enemy takes nothing from a normal shot, and shots_blocked rises by one.
			Assert.Equal(0, Hit(game, ProjectileType.PLAYER_LASER, true, false, false));
			Assert.Equal(blocked + 1, game.shots_blocked);
			Assert.Equal(d, Hit(game, ProjectileType.PLAYER_SUPER_LASER, true, false, false));
			Assert.True(Hit(game, ProjectileType.PLAYER_VULCAN, false, false, false) < d);	// pulse does slightly more

			// DOUBLE DAMAGE: twice against the unshielded, normal against shields
			Assert.Equal(2 * d, Hit(game, ProjectileType.PLAYER_LASER, false, true, false));
			Assert.Equal(0, Hit(game, ProjectileType.PLAYER_LASER, true, true, false));
			Assert.Equal(d, Hit(game, ProjectileType.PLAYER_SUPER_LASER, true, true, false));
			// SUPER BALLISTICS: triple against shields
			Assert.Equal(3 * d, Hit(game, ProjectileType.PLAYER_SUPER_LASER, true, false, true));
			// With both upgrades a super shot against a shield still deals 3d, so the two upgrades
			// do not stack.
			Assert.Equal(3 * d, Hit(game, ProjectileType.PLAYER_SUPER_LASER, true, true, true));
		}
	}
}
