/*
 * Controls when, where and how many enemies appear in each wave. SpawnLevel picks a wave table
 * (one of the LevelN methods) from the wave number or the challenge type. That table writes
 * difficulty values into the shared RGame and into this object's group sizes and acceleration
 * ceiling, and SpawnLevel then seeds ten countdown timers. Each call to Update recomputes a rate
 * multiplier from kill progress (or challenge speed) and crowding, then drains the timers. When an
 * enabled slot reaches zero, Update resets its timer and hands the slot index to SpawnEnemyType,
 * whose per-kind methods choose positions and call enemy_manager.CreateEnemy. SpawnLevel has to
 * run before Update so the table and timers are filled in.
 */
using UnityEngine;

namespace Ralvelia
{
	public class SpawnManager
	{
		/// <summary>
		/// Shared game state. Every method reads or writes through this reference: the level
		/// tables, weapon flags, speed multipliers, arena bounds and the enemy, item and player
		/// managers.
		/// </summary>
		public RGame game;
		/// <summary>
		/// Added to both ends of the acceleration range, but only on Update's branch where
		/// challenge is below zero. SpawnLevel sets it on its normal-wave path to 0.1 per repeat
		/// cycle (0 on the first pass through waves 1–40), and adds 0.3 on top when two_player is
		/// set.
		/// </summary>
		public float spawn_acc_bonus;
		
		/// <summary>
		/// One countdown per spawn slot. Index i lines up with game.d_enemy_spawn[i] and with the
		/// cast (EnemyType)i in Update. The loops over it are hard-coded to 10, so the array length
		/// and those loops must stay in step.
		/// </summary>
		public float[] enemy_timer = new float[10];
		/// <summary>
		/// Multiplier on how fast every timer drains. Update rebuilds it from scratch on each call,
		/// and SpawnLevel resets it to 1 at the start of a wave.
		/// </summary>
		public float spawn_acc = 1f;
		/// <summary>
		/// Upper end of the acceleration range that Update passes to WeightedAverage. Every Level
		/// method overwrites it: 1.6 for waves 1–40, and 3 to 3.65 in the challenge tables.
		/// </summary>
		public float spawn_acc_max = 1f;
		/// <summary>
		/// Crowding factor, recomputed in Update from the live enemy count and then multiplied into
		/// spawn_acc.
		/// </summary>
		public float spawn_mod = 1f;
		/// <summary>
		/// Inset from the arena edges used when choosing spawn positions. Some spawners add to it:
		/// mines use 70+50=120, spinners 150 and bullets 100.
		/// </summary>
		public float corner_offset = 70f;
		
		/// <summary>
		/// Number of enemies that one spawn call creates for the five grouped kinds. Every Level
		/// method assigns all five, even for slots that are switched off, so a value never carries
		/// over from the previous wave. The default of 1 only applies if something spawns before
		/// any Level method has run.
		/// </summary>
		public int group_size_creeper = 1;
		public int group_size_mini = 1;
		public int group_size_mine = 1;
		public int group_size_reflector = 1;
		public int group_size_swarm = 1;
		
		// Construtor
		public SpawnManager (RGame g)
		{
			// Keeps the game reference that every other method dereferences. There is no null
			// check here, so a null g only fails later, with a NullReferenceException on the first
			// method that touches the game.
			this.game = g;
		}
		
		/// <summary>
		/// Every LevelN method writes the whole spawn table: all ten d_enemy_spawn slots and all
		/// five group sizes, plus the kill goal, bomb goal, enemy cap and four speed multipliers. A
		/// slot value above zero is the base interval that SetNewEnemyTime draws from. The value -1
		/// keeps a slot silent, because Update only spawns for values above zero. Waves 1–5 run
		/// every speed multiplier at 1.
		/// </summary>
		public void Level1()
		{
			this.game.d_kill_goal = 200;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1f;
			this.game.d_enemy_move = 1f;
			this.game.d_enemy_turn = 1f;
			this.game.d_proj_move = 1f;
			// Slot 8 is the only slot switched on in this wave. With an interval of 1, each new
			// timer is drawn from 1 to 1.25.
			this.game.d_enemy_spawn[8] = 1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 150;
		}
		
		/// <summary>
		/// Only slot 3 is on, with a short base interval of 0.35. That gives timers of 0.35 to
		/// about 0.44 before acceleration.
		/// </summary>
		public void Level2()
		{
			this.game.d_kill_goal = 200;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1f;
			this.game.d_enemy_move = 1f;
			this.game.d_enemy_turn = 1f;
			this.game.d_proj_move = 1f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 5;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = 0.35f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 150;
		}
		
		/// <summary>
		/// Lower kill goal (150) than its neighbours, and slot 4 is the only slot on.
		/// </summary>
		public void Level3()
		{
			this.game.d_kill_goal = 150;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1f;
			this.game.d_enemy_move = 1f;
			this.game.d_enemy_turn = 1f;
			this.game.d_proj_move = 1f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 0.8f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 150;
		}
		
		/// <summary>
		/// Only slot 1 is on, at 0.75, and group_size_creeper is 10.
		/// </summary>
		public void Level4()
		{
			this.game.d_kill_goal = 200;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1f;
			this.game.d_enemy_move = 1f;
			this.game.d_enemy_turn = 1f;
			this.game.d_proj_move = 1f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 5;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 0.75f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 150;
		}
		
		/// <summary>
		/// Kill goal doubles to 400. Slots 8 and 3 are both active, with group_size_swarm 8 and
		/// group_size_mini 6.
		/// </summary>
		public void Level5()
		{
			this.game.d_kill_goal = 400;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1f;
			this.game.d_enemy_move = 1f;
			this.game.d_enemy_turn = 1f;
			this.game.d_proj_move = 1f;
			this.game.d_enemy_spawn[8] = 1f;
			this.group_size_swarm = 8;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 5;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 1;
			this.game.d_enemy_spawn[3] = 0.8f;
			this.group_size_mini = 6;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 150;
		}
		
		/// <summary>
		/// First speed step: waves 6–10 share player 1.1, enemy move 1.15, enemy turn 1.1 and
		/// projectile 1.05, and the enemy cap rises to 175. Two slots (4 and 1) run together here.
		/// </summary>
		public void Level6()
		{
			this.game.d_kill_goal = 500;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.1f;
			this.game.d_enemy_move = 1.15f;
			this.game.d_enemy_turn = 1.1f;
			this.game.d_proj_move = 1.05f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 1f;
			this.group_size_mine = 6;
			this.game.d_enemy_spawn[1] = 1.2f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 175;
		}
		
		/// <summary>
		/// Only slot 2 is on, at 0.3, with group_size_swarm 4.
		/// </summary>
		public void Level7()
		{
			this.game.d_kill_goal = 300;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.1f;
			this.game.d_enemy_move = 1.15f;
			this.game.d_enemy_turn = 1.1f;
			this.game.d_proj_move = 1.05f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 4;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = 0.3f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 175;
		}
		
		/// <summary>
		/// Only slot 7 is on, at 0.6.
		/// </summary>
		public void Level8()
		{
			this.game.d_kill_goal = 300;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.1f;
			this.game.d_enemy_move = 1.15f;
			this.game.d_enemy_turn = 1.1f;
			this.game.d_proj_move = 1.05f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 0.6f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 175;
		}
		
		/// <summary>
		/// Smallest kill goal among the normal tables (50). Slot 5 is the only slot on, and
		/// group_size_reflector is raised to 3.
		/// </summary>
		public void Level9()
		{
			this.game.d_kill_goal = 50;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.1f;
			this.game.d_enemy_move = 1.15f;
			this.game.d_enemy_turn = 1.1f;
			this.game.d_proj_move = 1.05f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = 1f;
			this.group_size_reflector = 3;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 175;
		}
		
		/// <summary>
		/// Highest kill goal so far (600), with slots 2 and 7 active and group_size_swarm 15.
		/// </summary>
		public void Level10()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.1f;
			this.game.d_enemy_move = 1.15f;
			this.game.d_enemy_turn = 1.1f;
			this.game.d_proj_move = 1.05f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 15;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = 0.8f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 175;
		}
		
		/// <summary>
		/// Second speed step (player 1.2, enemy 1.3, turn 1.2, projectile 1.1) and an enemy cap of
		/// 200. Three slots run at once with long intervals: 2.5, 2.2 and 4.
		/// </summary>
		public void Level11()
		{
			this.game.d_kill_goal = 500;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.2f;
			this.game.d_enemy_move = 1.3f;
			this.game.d_enemy_turn = 1.2f;
			this.game.d_proj_move = 1.1f;
			this.game.d_enemy_spawn[8] = 2.5f;
			this.group_size_swarm = 15;
			this.game.d_enemy_spawn[4] = 2.2f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = 4f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 200;
		}
		
		/// <summary>
		/// Slot 9 alone, at a very short 0.08. Each new timer is drawn from 0.08 to 0.1, so this
		/// slot fires far more often than any slot near 1.
		/// </summary>
		public void Level12()
		{
			this.game.d_kill_goal = 400;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.2f;
			this.game.d_enemy_move = 1.3f;
			this.game.d_enemy_turn = 1.2f;
			this.game.d_proj_move = 1.1f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.08f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 200;
		}
		
		/// <summary>
		/// Slot 8 at 0.85 with group_size_swarm 8, and slot 6 at 1.8. group_size_mine is 10 here
		/// but has no effect while slot 4 is off.
		/// </summary>
		public void Level13()
		{
			this.game.d_kill_goal = 250;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.2f;
			this.game.d_enemy_move = 1.3f;
			this.game.d_enemy_turn = 1.2f;
			this.game.d_proj_move = 1.1f;
			this.game.d_enemy_spawn[8] = 0.85f;
			this.group_size_swarm = 8;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 10;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 1.8f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 200;
		}
		
		/// <summary>
		/// Slot 4 at 1 with group_size_mine 10, plus slot 0 at 2.
		/// </summary>
		public void Level14()
		{
			this.game.d_kill_goal = 250;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.2f;
			this.game.d_enemy_move = 1.3f;
			this.game.d_enemy_turn = 1.2f;
			this.game.d_proj_move = 1.1f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 1f;
			this.group_size_mine = 10;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = 2f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 200;
		}
		
		/// <summary>
		/// Three slots: 6 at 5.5, 9 at 0.12 and 0 at 3. Longer intervals make a slot rarer, so slot
		/// 9 dominates.
		/// </summary>
		public void Level15()
		{
			this.game.d_kill_goal = 400;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.2f;
			this.game.d_enemy_move = 1.3f;
			this.game.d_enemy_turn = 1.2f;
			this.game.d_proj_move = 1.1f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 5.5f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.12f;
			this.game.d_enemy_spawn[0] = 3f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 200;
		}
		
		/// <summary>
		/// Third speed step (player 1.3, enemy 1.45, turn 1.3, projectile 1.15), an enemy cap of
		/// 220, and creeper groups reduced to 8.
		/// </summary>
		public void Level16()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.45f;
			this.game.d_enemy_turn = 1.3f;
			this.game.d_proj_move = 1.15f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 0.5f;
			this.group_size_creeper = 8;
			this.game.d_enemy_spawn[5] = 2f;
			this.group_size_reflector = 3;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 220;
		}
		
		/// <summary>
		/// Slot 8 at 0.5 with smaller swarm groups (5), and slot 2 at 0.6.
		/// </summary>
		public void Level17()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.45f;
			this.game.d_enemy_turn = 1.3f;
			this.game.d_proj_move = 1.15f;
			this.game.d_enemy_spawn[8] = 0.5f;
			this.group_size_swarm = 5;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = 0.6f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 220;
		}
		
		/// <summary>
		/// Enemy move is 1.55 here, unlike the 1.45 used by the other waves in 16–20.
		/// </summary>
		public void Level18()
		{
			this.game.d_kill_goal = 500;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.55f;
			this.game.d_enemy_turn = 1.3f;
			this.game.d_proj_move = 1.15f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.11f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 220;
		}
		
		/// <summary>
		/// Slot 3 at 0.8 with group_size_mini 8, and slot 7 at 0.7.
		/// </summary>
		public void Level19()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.45f;
			this.game.d_enemy_turn = 1.3f;
			this.game.d_proj_move = 1.15f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = 0.8f;
			this.group_size_mini = 8;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 0.7f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 220;
		}
		
		/// <summary>
		/// Four slots are active (8, 1, 6, 9), with a kill goal of 700.
		/// </summary>
		public void Level20()
		{
			this.game.d_kill_goal = 700;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.45f;
			this.game.d_enemy_turn = 1.3f;
			this.game.d_proj_move = 1.15f;
			this.game.d_enemy_spawn[8] = 2.2f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 2f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 5f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.2f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 220;
		}
		
		/// <summary>
		/// From this wave on the bomb goal is 200 and the cap is 240, and the fourth speed step
		/// applies (1.4, 1.6, 1.4, 1.2). Waves above 40 wrap back onto tables 21–40, so these
		/// values are also the base for every repeat cycle.
		/// </summary>
		public void Level21()
		{
			this.game.d_kill_goal = 750;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.4f;
			this.game.d_enemy_move = 1.6f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 0.5f;
			this.group_size_creeper = 12;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 3;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Only slot 9 is on, at 0.04, the shortest interval in the normal tables: timers of 0.04
		/// to 0.05.
		/// </summary>
		public void Level22()
		{
			this.game.d_kill_goal = 550;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.4f;
			this.game.d_enemy_move = 1.6f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.04f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 2 alone at 0.15. It raises group_size_mine to 20 and group_size_reflector to 8,
		/// which only matter if those slots were on.
		/// </summary>
		public void Level23()
		{
			this.game.d_kill_goal = 700;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.4f;
			this.game.d_enemy_move = 1.6f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 20;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 8;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 3;
			this.game.d_enemy_spawn[2] = 0.15f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Kill goal 800, with slot 8 alone at 0.25 and swarm groups of 5.
		/// </summary>
		public void Level24()
		{
			this.game.d_kill_goal = 800;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.4f;
			this.game.d_enemy_move = 1.6f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = 0.25f;
			this.group_size_swarm = 5;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 1;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Three slots: 1 at 0.6, 3 at 1 and 6 at 3.
		/// </summary>
		public void Level25()
		{
			this.game.d_kill_goal = 700;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.4f;
			this.game.d_enemy_move = 1.6f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 0.6f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = 1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 3f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Fifth speed step (1.425, 1.65, 1.425, 1.225), with slots 3, 2 and 0 active.
		/// </summary>
		public void Level26()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.425f;
			this.game.d_enemy_move = 1.65f;
			this.game.d_enemy_turn = 1.425f;
			this.game.d_proj_move = 1.225f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = 0.5f;
			this.group_size_mini = 4;
			this.game.d_enemy_spawn[2] = 0.5f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = 1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 4 at 1 with mine groups of 15, and slot 5 at 1.5 with single reflectors.
		/// </summary>
		public void Level27()
		{
			this.game.d_kill_goal = 550;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.425f;
			this.game.d_enemy_move = 1.65f;
			this.game.d_enemy_turn = 1.425f;
			this.game.d_proj_move = 1.225f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 1f;
			this.group_size_mine = 15;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = 1.5f;
			this.group_size_reflector = 1;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 8 at 1.8 with the largest swarm group in the tables (30), and slot 6 at 3.75.
		/// </summary>
		public void Level28()
		{
			this.game.d_kill_goal = 800;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.425f;
			this.game.d_enemy_move = 1.65f;
			this.game.d_enemy_turn = 1.425f;
			this.game.d_proj_move = 1.225f;
			this.game.d_enemy_spawn[8] = 1.8f;
			this.group_size_swarm = 30;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 3.75f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 1 at 1 and slot 9 at 0.13.
		/// </summary>
		public void Level29()
		{
			this.game.d_kill_goal = 650;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.425f;
			this.game.d_enemy_move = 1.65f;
			this.game.d_enemy_turn = 1.425f;
			this.game.d_proj_move = 1.225f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.13f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Projectile speed is 1.23 rather than the 1.225 of waves 26–29. Slots 4, 6 and 0 are
		/// active, with mine groups cut to 4.
		/// </summary>
		public void Level30()
		{
			this.game.d_kill_goal = 400;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.425f;
			this.game.d_enemy_move = 1.65f;
			this.game.d_enemy_turn = 1.425f;
			this.game.d_proj_move = 1.23f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 0.4f;
			this.group_size_mine = 4;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 6f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = 0.7f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Sixth speed step (1.45, 1.7, 1.45, 1.25), with slots 8 and 7 active.
		/// </summary>
		public void Level31()
		{
			this.game.d_kill_goal = 800;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.45f;
			this.game.d_enemy_move = 1.7f;
			this.game.d_enemy_turn = 1.45f;
			this.game.d_proj_move = 1.25f;
			this.game.d_enemy_spawn[8] = 1.1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 0.8f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 5 at 1 and slot 2 at 0.3.
		/// </summary>
		public void Level32()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.45f;
			this.game.d_enemy_move = 1.7f;
			this.game.d_enemy_turn = 1.45f;
			this.game.d_proj_move = 1.25f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = 1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = 0.3f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Kill goal 900, with slot 8 at 1 (swarm groups of 12) and slot 9 at 0.11.
		/// </summary>
		public void Level33()
		{
			this.game.d_kill_goal = 900;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.45f;
			this.game.d_enemy_move = 1.7f;
			this.game.d_enemy_turn = 1.45f;
			this.game.d_proj_move = 1.25f;
			this.game.d_enemy_spawn[8] = 1f;
			this.group_size_swarm = 12;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.11f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slots 1, 7 and 0 are active, with creeper groups reduced to 5.
		/// </summary>
		public void Level34()
		{
			this.game.d_kill_goal = 700;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.45f;
			this.game.d_enemy_move = 1.7f;
			this.game.d_enemy_turn = 1.45f;
			this.game.d_proj_move = 1.25f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 1f;
			this.group_size_creeper = 5;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 0.55f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = 4f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slots 3, 2 and 6 are active, at 1, 0.4 and 3.
		/// </summary>
		public void Level35()
		{
			this.game.d_kill_goal = 750;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.45f;
			this.game.d_enemy_move = 1.7f;
			this.game.d_enemy_turn = 1.45f;
			this.game.d_proj_move = 1.25f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = 1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = 0.4f;
			this.game.d_enemy_spawn[6] = 3f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Seventh speed step (1.475, 1.75, 1.475, 1.275), with slot 8 at 1.5 and slot 4 at 1 (mine
		/// groups of 10).
		/// </summary>
		public void Level36()
		{
			this.game.d_kill_goal = 900;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.475f;
			this.game.d_enemy_move = 1.75f;
			this.game.d_enemy_turn = 1.475f;
			this.game.d_proj_move = 1.275f;
			this.game.d_enemy_spawn[8] = 1.5f;
			this.group_size_swarm = 12;
			this.game.d_enemy_spawn[4] = 1f;
			this.group_size_mine = 10;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 3 runs with group_size_mini 10, alongside slots 4 and 0.
		/// </summary>
		public void Level37()
		{
			this.game.d_kill_goal = 600;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.475f;
			this.game.d_enemy_move = 1.75f;
			this.game.d_enemy_turn = 1.475f;
			this.game.d_proj_move = 1.275f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 2f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = 1f;
			this.group_size_mini = 10;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = 0.8f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slot 7 at 0.6 and slot 9 at 0.08.
		/// </summary>
		public void Level38()
		{
			this.game.d_kill_goal = 750;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.475f;
			this.game.d_enemy_move = 1.75f;
			this.game.d_enemy_turn = 1.475f;
			this.game.d_proj_move = 1.275f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 0.6f;
			this.game.d_enemy_spawn[9] = 0.08f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Slots 8, 1 and 5 are active, with reflector groups of 5.
		/// </summary>
		public void Level39()
		{
			this.game.d_kill_goal = 700;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.475f;
			this.game.d_enemy_move = 1.75f;
			this.game.d_enemy_turn = 1.475f;
			this.game.d_proj_move = 1.275f;
			this.game.d_enemy_spawn[8] = 1.2f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 1.1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = 2f;
			this.group_size_reflector = 5;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Last normal table and the largest kill goal (1000). Slots 8, 6 and 7 are active.
		/// </summary>
		public void Level40()
		{
			this.game.d_kill_goal = 1000;
			this.spawn_acc_max = 1.6f;
			this.game.d_player_move = 1.475f;
			this.game.d_enemy_move = 1.75f;
			this.game.d_enemy_turn = 1.475f;
			this.game.d_proj_move = 1.275f;
			this.game.d_enemy_spawn[8] = 1f;
			this.group_size_swarm = 12;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 3;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 1;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 5f;
			this.game.d_enemy_spawn[7] = 1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 240;
		}
		
		/// <summary>
		/// Challenge tables (41–45) set a kill goal of 1 and a higher spawn_acc_max of 3 or more.
		/// They also set the four *_max multipliers. SpawnLevel copies the current multipliers into
		/// the *_min fields, so ScaleChallenge moves each one between the value set here and its
		/// max. Slot 0 at 12 spawns rarely next to slot 8 at 0.35.
		/// </summary>
		public void Level41()
		{
			this.game.d_kill_goal = 1;
			this.spawn_acc_max = 3f;
			this.game.d_player_move = 1.4f;
			this.game.d_enemy_move = 1.5f;
			this.game.d_enemy_turn = 1.2f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = 0.35f;
			this.group_size_swarm = 5;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 4;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = 12f;
			this.game.d_bomb_goal = 250;
			this.game.d_max_enemies = 250;
			this.game.d_player_move_max = 1.9f;
			this.game.d_enemy_move_max = 2.5f;
			this.game.d_enemy_turn_max = 1.2f;
			this.game.d_proj_move_max = 1.5f;
		}
		
		/// <summary>
		/// Enemy turn ranges from 1.4 up to 2, and slots 1, 7 and 9 are active.
		/// </summary>
		public void Level42()
		{
			this.game.d_kill_goal = 1;
			this.spawn_acc_max = 3.5f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.8f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = 1.25f;
			this.group_size_creeper = 5;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = 1.25f;
			this.game.d_enemy_spawn[9] = 0.25f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 200;
			this.game.d_max_enemies = 250;
			this.game.d_player_move_max = 1.8f;
			this.game.d_enemy_move_max = 2.9f;
			this.game.d_enemy_turn_max = 2f;
			this.game.d_proj_move_max = 1.5f;
		}
		
		/// <summary>
		/// Enemy turn min and max are both 1, so ScaleChallenge leaves turning fixed in this
		/// challenge. Bomb goal is 100.
		/// </summary>
		public void Level43()
		{
			this.game.d_kill_goal = 1;
			this.spawn_acc_max = 3.5f;
			this.game.d_player_move = 1.3f;
			this.game.d_enemy_move = 1.6f;
			this.game.d_enemy_turn = 1f;
			this.game.d_proj_move = 1.2f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 2f;
			this.group_size_mine = 8;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 3;
			this.game.d_enemy_spawn[2] = 0.4f;
			this.game.d_enemy_spawn[6] = 8f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 100;
			this.game.d_max_enemies = 250;
			this.game.d_player_move_max = 1.8f;
			this.game.d_enemy_move_max = 2.3f;
			this.game.d_enemy_turn_max = 1f;
			this.game.d_proj_move_max = 1.5f;
		}
		
		/// <summary>
		/// Highest acceleration ceiling (3.65) and the lowest starting player speed (1.15) among
		/// the challenge tables. Slots 4, 9 and 0 are active.
		/// </summary>
		public void Level44()
		{
			this.game.d_kill_goal = 1;
			this.spawn_acc_max = 3.65f;
			this.game.d_player_move = 1.15f;
			this.game.d_enemy_move = 1.4f;
			this.game.d_enemy_turn = 1.4f;
			this.game.d_proj_move = 1.3f;
			this.game.d_enemy_spawn[8] = -1f;
			this.group_size_swarm = 10;
			this.game.d_enemy_spawn[4] = 0.7f;
			this.group_size_mine = 3;
			this.game.d_enemy_spawn[1] = -1f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 1;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 3;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = -1f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = 0.12f;
			this.game.d_enemy_spawn[0] = 2.5f;
			this.game.d_bomb_goal = 150;
			this.game.d_max_enemies = 250;
			this.game.d_player_move_max = 1.5f;
			this.game.d_enemy_move_max = 2.3f;
			this.game.d_enemy_turn_max = 2f;
			this.game.d_proj_move_max = 1.65f;
		}
		
		/// <summary>
		/// Fastest starting player (1.6) and a max of 2.1. Slots 8 (groups of 15), 1 and 6 are
		/// active.
		/// </summary>
		public void Level45()
		{
			this.game.d_kill_goal = 1;
			this.spawn_acc_max = 3.5f;
			this.game.d_player_move = 1.6f;
			this.game.d_enemy_move = 1.8f;
			this.game.d_enemy_turn = 1.6f;
			this.game.d_proj_move = 1.3f;
			this.game.d_enemy_spawn[8] = 3.5f;
			this.group_size_swarm = 15;
			this.game.d_enemy_spawn[4] = -1f;
			this.group_size_mine = 5;
			this.game.d_enemy_spawn[1] = 1.75f;
			this.group_size_creeper = 10;
			this.game.d_enemy_spawn[5] = -1f;
			this.group_size_reflector = 2;
			this.game.d_enemy_spawn[3] = -1f;
			this.group_size_mini = 5;
			this.game.d_enemy_spawn[2] = -1f;
			this.game.d_enemy_spawn[6] = 4.5f;
			this.game.d_enemy_spawn[7] = -1f;
			this.game.d_enemy_spawn[9] = -1f;
			this.game.d_enemy_spawn[0] = -1f;
			this.game.d_bomb_goal = 250;
			this.game.d_max_enemies = 250;
			this.game.d_player_move_max = 2.1f;
			this.game.d_enemy_move_max = 2.9f;
			this.game.d_enemy_turn_max = 2f;
			this.game.d_proj_move_max = 1.65f;
		}
		
		/// <summary>
		/// Per-tick driver. It recomputes spawn_acc, scales it by crowding, then drains every timer
		/// and spawns from any enabled slot whose timer has run out. Spawning only happens while
		/// sub_state is PLAYING.
		/// </summary>
		public void Update ()
		{
			// Below zero, the acceleration follows kill progress. Otherwise it follows the
			// challenge's c_speed, which SpawnLevel resets to 0.
			if (this.game.challenge < 0) {
				// The weight is kills divided by the kill goal, with both operands cast to float
				// so the division is not truncated. For example, 100 kills with a goal of 200
				// gives a weight of 0.5 between 1 and 1.6. In the first repeat cycle the bonus is
				// 0.1, so the endpoints become 1.1 and 1.7.
				this.spawn_acc = this.game.WeightedAverage (1f + this.spawn_acc_bonus, this.spawn_acc_max + this.spawn_acc_bonus, (float)this.game.enemies_killed / (float)this.game.d_kill_goal);
			} else {
				// This path ignores spawn_acc_bonus, including the two-player addition.
				this.spawn_acc = this.game.WeightedAverage (1f, this.spawn_acc_max, this.game.c_speed);
			}
			// The weight is the live enemy count over EnemyManager.MAX_ENEMIES. The end that goes
			// with a full arena (0.65) is below the empty end (1.2).
			this.spawn_mod = this.game.WeightedAverage (1.2f, 0.65f, (float)this.game.enemy_manager.num_enemies / EnemyManager.MAX_ENEMIES);
			// Practice runs 10% slower. The under-population boost below only applies outside
			// practice.
			if (this.game.practice) {
				this.spawn_acc *= 0.9f;
			} else {
				// Minimum population: a flat 100 when challenge is zero or above, otherwise 20
				// plus two per wave. Wave 15, for example, gives 20 + 30 = 50.
				int min_enemies = 20 + ((this.game.challenge >= 0) ? 80 : (this.game.wave_num * 2));
				if (this.game.enemy_manager.num_enemies < min_enemies) {
					// The weight is the share of the minimum already present. With 10 enemies
					// against a minimum of 40 the weight is 0.25, between 1.5 and 1. This only
					// runs while the count is below the minimum.
					this.spawn_mod *= this.game.WeightedAverage (1.5f, 1f, (float)this.game.enemy_manager.num_enemies / (float)min_enemies);
				}
			}
			// Folds the crowding and population factors into the rate that drains the timers
			// below.
			this.spawn_acc *= this.spawn_mod;
			
			// Timers are frozen in every other sub-state, so pauses and transitions neither spawn
			// nor use up time.
			if (this.game.sub_state == SubState.PLAYING) {
				for (int i = 0; i < 10; i++) {
					// Every slot drains, including switched-off ones. At spawn_acc 1.5, each call
					// removes 1.5 times FRAMETIME.
					this.enemy_timer [i] -= RGame.FRAMETIME * this.spawn_acc;
					// A slot fires only if its table value is positive. The timer is refilled
					// before spawning, so each slot spawns at most once per call, and any
					// overshoot below zero is discarded.
					if (this.game.d_enemy_spawn [i] > 0f && this.enemy_timer [i] <= 0f) {
						this.SetNewEnemyTime (i);
						SpawnEnemyType ((EnemyType)i);
					}
				}
			}
		}
		
		/// <summary>
		/// Raises spawn_acc with a ceiling of 3: 2.8 plus 0.5 gives 3. Update reassigns spawn_acc
		/// from scratch, so the raise lasts until the next Update call.
		/// </summary>
		public void IncreaseSpawnAccelerator (float inc)
		{
			this.spawn_acc = Mathf.Min (3f, this.spawn_acc + inc);
		}
		
		/// <summary>
		/// Maps an enemy kind to its spawn routine. Update reaches this with the slot index cast to
		/// EnemyType, so which slot controls which kind depends on that enum's numbering. A value
		/// without a case creates nothing.
		/// </summary>
		public void SpawnEnemyType (EnemyType type)
		{
			switch (type) {
			case EnemyType.METEOR:
				this.SpawnMeteor ();
				break;
			case EnemyType.MINI:
				this.SpawnMini ();
				break;
			case EnemyType.MINE:
				this.SpawnMine ();
				break;
			case EnemyType.REFLECTOR:
				this.SpawnReflector ();
				break;
			case EnemyType.SHIELD:
				this.SpawnShield ();
				break;
			case EnemyType.SPINNER:
				this.SpawnSpinner ();
				break;
			case EnemyType.SWARM:
				this.SpawnSwarm ();
				break;
			case EnemyType.CREEPER:
				this.SpawnCreeper ();
				break;
			case EnemyType.WHIRLY:
				this.SpawnWhirly ();
				break;
			case EnemyType.BULLET:
				this.SpawnBullet ();
				break;
			}
		}
		
		/// <summary>
		/// Creates group_size_swarm enemies clustered around one point chosen by RandomCorner(100),
		/// then adds a debris burst at that point.
		/// </summary>
		public void SpawnSwarm ()
		{
			Vector2 node = this.game.RandomCorner (100f);
			Vector2 offset = Vector2.zero;
			for (int i = 0; i < this.group_size_swarm; i++) {
				// Each member sits at a random direction and a distance between n and 2n from the
				// node. With n = 10 that is 10 to 20 units, so bigger groups spread wider.
				offset = this.game.RandomUnitVector () * UnityEngine.Random.Range ((float)this.group_size_swarm * 1f, (float)this.group_size_swarm * 2f);
				this.game.enemy_manager.CreateEnemy (node + offset, 0f, EnemyType.SWARM);
			}
			// Debris size grows with the group: 0.04 + 0.005 × 10 = 0.09 for ten, and the second
			// size argument is 2.5 times that (0.225). The group size is also passed as the
			// particle call's second argument, and C_eG fills both of the slots after the spin
			// range.
			float debri_size = 0.04f + (float)this.group_size_swarm * 0.005f;
			this.game.particle_manager [(int)ParticleType.DEBRIS].CreateDebrisRotating (node, this.group_size_swarm, -0.1f, 0.1f, this.game.C_eG, this.game.C_eG, debri_size, debri_size * 2.5f, 0.003f, 0.006f, 1f, 1.5f, 1f);
		}
		
		/// <summary>
		/// Same clustered pattern as SpawnSwarm, but the node comes from
		/// RandomArenaPositionCenterBiased, with the edge inset raised by 50 (120 by default).
		/// </summary>
		public void SpawnMine ()
		{
			// Arguments: inset 120, 150, and a bias of 0.2. The cluster offsets below are added
			// after this, so members can land up to 2n units beyond the chosen node.
			Vector2 node = this.game.RandomArenaPositionCenterBiased (this.corner_offset + 50f, 150f, 0.2f);
			Vector2 offset = Vector2.zero;
			for (int i = 0; i < this.group_size_mine; i++) {
				offset = this.game.RandomUnitVector () * UnityEngine.Random.Range ((float)this.group_size_mine * 1f, (float)this.group_size_mine * 2f);
				this.game.enemy_manager.CreateEnemy (node + offset, 0f, EnemyType.MINE);
			}
			float debri_size = 0.04f + (float)this.group_size_mine * 0.005f;
			this.game.particle_manager [(int)ParticleType.DEBRIS].CreateDebrisRotating (node, this.group_size_mine, -0.1f, 0.1f, this.game.C_eI, this.game.C_eI, debri_size, debri_size * 2.5f, 0.003f, 0.006f, 1f, 1.5f, 1f);
		}
		
		/// <summary>
		/// Unlike the clustered kinds, each mini draws its own independent arena position, so a
		/// group is scattered rather than bunched.
		/// </summary>
		public void SpawnMini ()
		{
			Vector2 node = Vector2.zero;
			for (int i = 0; i < this.group_size_mini; i++) {
				node = this.game.RandomArenaPosition (this.corner_offset, 150f);
				this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.MINI);
			}
		}
		
		/// <summary>
		/// Single enemy. Its second position argument is 100, where meteors, shields and minis use
		/// 150.
		/// </summary>
		public void SpawnWhirly ()
		{
			Vector2 node = this.game.RandomArenaPosition (this.corner_offset, 100f);
			this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.WHIRLY);
		}
		
		/// <summary>
		/// Single enemy at a random arena position, inset by corner_offset.
		/// </summary>
		public void SpawnMeteor ()
		{
			Vector2 node = this.game.RandomArenaPosition (this.corner_offset, 150f);
			this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.METEOR);
		}
		
		/// <summary>
		/// Same placement rule as SpawnMeteor, for a shield enemy.
		/// </summary>
		public void SpawnShield ()
		{
			Vector2 node = this.game.RandomArenaPosition (this.corner_offset, 150f);
			this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.SHIELD);
		}
		
		/// <summary>
		/// Single enemy with the largest inset (corner_offset + 80 = 150), 250 as the second
		/// argument, and a centre bias of 0.2.
		/// </summary>
		public void SpawnSpinner ()
		{
			Vector2 node = this.game.RandomArenaPositionCenterBiased (this.corner_offset + 80f, 250f, 0.2f);
			this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.SPINNER);
		}
		
		/// <summary>
		/// Single enemy with inset corner_offset + 30 = 100, 150 as the second argument, and a
		/// centre bias of 0.15.
		/// </summary>
		public void SpawnBullet ()
		{
			Vector2 node = this.game.RandomArenaPositionCenterBiased (this.corner_offset + 30f, 150f, 0.15f);
			this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.BULLET);
		}
		
		/// <summary>
		/// A single coin flip decides whether the whole group lines up along the top/bottom pair of
		/// edges or the left/right pair. Each creeper then flips again for which of the two edges
		/// it takes.
		/// </summary>
		public void SpawnCreeper ()
		{
			Vector2 node = Vector2.zero;
			// Top/bottom branch: x is uniform between the left and right bounds, each inset by
			// corner_offset. y lies within 20 units of the line at arena_top + corner_offset or at
			// arena_bottom − corner_offset.
			if (this.game.RandomBool ()) {
				for (int i = 0; i < this.group_size_creeper; i++) {
					node.x = UnityEngine.Random.Range (this.game.arena_left + this.corner_offset, this.game.arena_right - this.corner_offset);
					// The random 0–20 jitter is subtracted on the top line and added on the bottom
					// line, so it points the opposite way from the inset on each edge.
					if (this.game.RandomBool ()) {
						node.y = this.game.arena_top + this.corner_offset - UnityEngine.Random.Range (0f, 20f);
					} else {
						node.y = this.game.arena_bottom - this.corner_offset + UnityEngine.Random.Range (0f, 20f);
					}
					this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.CREEPER);
				}
			} else {
				// Left/right branch: mirrors the one above with the axes swapped. y spans the
				// inset top-to-bottom range, and x sits within 20 units of the inset left or right
				// line.
				for (int j = 0; j < this.group_size_creeper; j++) {
					node.y = UnityEngine.Random.Range (this.game.arena_top + this.corner_offset, this.game.arena_bottom - this.corner_offset);
					if (this.game.RandomBool ()) {
						node.x = this.game.arena_left + this.corner_offset - UnityEngine.Random.Range (0f, 20f);
					} else {
						node.x = this.game.arena_right - this.corner_offset + UnityEngine.Random.Range (0f, 20f);
					}
					this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.CREEPER);
				}
			}
		}
		
		/// <summary>
		/// Same placement as the left/right creeper branch, with no axis coin flip: reflectors
		/// always start near the left or right edge, and each picks its side independently.
		/// </summary>
		public void SpawnReflector ()
		{
			Vector2 node = Vector2.zero;
			for (int i = 0; i < this.group_size_reflector; i++) {
				node.y = UnityEngine.Random.Range (this.game.arena_top + this.corner_offset, this.game.arena_bottom - this.corner_offset);
				if (this.game.RandomBool ()) {
					node.x = this.game.arena_left + this.corner_offset - UnityEngine.Random.Range (0f, 20f);
				} else {
					node.x = this.game.arena_right - this.corner_offset + UnityEngine.Random.Range (0f, 20f);
				}
				this.game.enemy_manager.CreateEnemy (node, 0f, EnemyType.REFLECTOR);
			}
		}
		
		/// <summary>
		/// Refills slot i with a random value between its table interval and 1.25 times that. An
		/// interval of 0.8 gives 0.8 to 1.0. A disabled slot at -1 gets a negative value, which
		/// Update never acts on because it also checks the table value.
		/// </summary>
		public void SetNewEnemyTime (int i)
		{
			this.enemy_timer [i] = UnityEngine.Random.Range (this.game.d_enemy_spawn [i], this.game.d_enemy_spawn [i] * 1.25f);
		}
		
		/// <summary>
		/// Sets up a wave. It chooses the table, applies repeat-cycle scaling or challenge
		/// bookkeeping, resets acceleration, adjusts player speed and practice values, then seeds
		/// the timers. It has to run before Update is relied on for the new wave.
		/// </summary>
		public void SpawnLevel ()
		{
			int small_wave = 0;
			int cycle = 0;
			if (this.game.challenge == ChallengeType.NOT_CHALLENGE) {
				// Past wave 40, waves repeat tables 21–40. Wave 41: (40 % 20) + 21 = 21, cycle (41
				// − 21) / 20 = 1. Wave 60 maps to 40 with cycle 1. Wave 61 maps back to 21 with
				// cycle 2.
				if (this.game.wave_num > 40) {
					small_wave = (this.game.wave_num - 1) % 20 + 21;
					cycle = (this.game.wave_num - small_wave) / 20;
				} else {
					small_wave = this.game.wave_num;
				}
				// A wave number of 0 or below matches no case, so no table runs and the values
				// from the previous wave stay in place.
				switch (small_wave) {
				case 1:
					this.Level1 ();
					break;
				case 2:
					this.Level2 ();
					break;
				case 3:
					this.Level3 ();
					break;
				case 4:
					this.Level4 ();
					break;
				case 5:
					this.Level5 ();
					break;
				case 6:
					this.Level6 ();
					break;
				case 7:
					this.Level7 ();
					break;
				case 8:
					this.Level8 ();
					break;
				case 9:
					this.Level9 ();
					break;
				case 10:
					this.Level10 ();
					break;
				case 11:
					this.Level11 ();
					break;
				case 12:
					this.Level12 ();
					break;
				case 13:
					this.Level13 ();
					break;
				case 14:
					this.Level14 ();
					break;
				case 15:
					this.Level15 ();
					break;
				case 16:
					this.Level16 ();
					break;
				case 17:
					this.Level17 ();
					break;
				case 18:
					this.Level18 ();
					break;
				case 19:
					this.Level19 ();
					break;
				case 20:
					this.Level20 ();
					break;
				case 21:
					this.Level21 ();
					break;
				case 22:
					this.Level22 ();
					break;
				case 23:
					this.Level23 ();
					break;
				case 24:
					this.Level24 ();
					break;
				case 25:
					this.Level25 ();
					break;
				case 26:
					this.Level26 ();
					break;
				case 27:
					this.Level27 ();
					break;
				case 28:
					this.Level28 ();
					break;
				case 29:
					this.Level29 ();
					break;
				case 30:
					this.Level30 ();
					break;
				case 31:
					this.Level31 ();
					break;
				case 32:
					this.Level32 ();
					break;
				case 33:
					this.Level33 ();
					break;
				case 34:
					this.Level34 ();
					break;
				case 35:
					this.Level35 ();
					break;
				case 36:
					this.Level36 ();
					break;
				case 37:
					this.Level37 ();
					break;
				case 38:
					this.Level38 ();
					break;
				case 39:
					this.Level39 ();
					break;
				case 40:
					this.Level40 ();
					break;
				}
				// Both branches switch on these three weapon flags, whatever the wave.
				this.game.w_homing_enabled = true;
				this.game.w_spread_enabled = true;
				this.game.w_vulcan_enabled = true;
				// Repeat cycles stack difficulty on top of the table. For Level21's goal of 750 in
				// cycle 2, the kill goal becomes 750 + (int)(750 × 0.2) = 900 and the bomb goal
				// becomes 200 + 100.
				if (cycle > 0) {
					this.game.d_kill_goal += (int)((float)this.game.d_kill_goal * 0.1f * (float)cycle);
					this.game.d_bomb_goal += 50 * cycle;
					// The acceleration bonus uses the full cycle count and is computed before the
					// cap below. Cycle 7 gives 0.7.
					this.spawn_acc_bonus = 0.1f * (float)cycle;
					// Speed additions stop growing after five cycles: at cycle 7, enemy move still
					// gains only 0.2 × 5 = 1.0.
					cycle = Mathf.Min (cycle, 5);
					this.game.d_enemy_move += 0.2f * (float)cycle;
					this.game.d_player_move += 0.1f * (float)cycle;
					this.game.d_enemy_turn += 0.1f * (float)cycle;
					this.game.d_proj_move += 0.1f * (float)cycle;
				} else {
					this.spawn_acc_bonus = 0f;
				}
				// Half the kill goal after any cycle scaling but before the practice cut further
				// down. A goal of 900 gives 450.
				this.game.multiplier_spawn = (int)((float)this.game.d_kill_goal * 0.5f);
				this.game.multiplier_spawned = false;
			} else {
				// A challenge value without a case here runs no table.
				switch (this.game.challenge) {
				case ChallengeType.C_SWARM:
					this.Level41 ();
					break;
				case ChallengeType.C_SINE:
					this.Level42 ();
					break;
				case ChallengeType.C_REFLECT:
					this.Level43 ();
					break;
				case ChallengeType.C_BACK:
					this.Level44 ();
					break;
				case ChallengeType.C_CREEP:
					this.Level45 ();
					break;
				}
				this.game.w_homing_enabled = true;
				this.game.w_spread_enabled = true;
				this.game.w_vulcan_enabled = true;
				// Starts the challenge clock and resets c_speed, which Update then uses as its
				// acceleration weight.
				this.game.c_timer = RGame.CHALLENGE_TIME + 0.9f;
				this.game.c_speed = 0f;
				// Captures the table's starting multipliers as the lower ends. ScaleChallenge
				// blends between these and the *_max values that the challenge table set.
				this.game.d_enemy_move_min = this.game.d_enemy_move;
				this.game.d_enemy_turn_min = this.game.d_enemy_turn;
				this.game.d_player_move_min = this.game.d_player_move;
				this.game.d_proj_move_min = this.game.d_proj_move;
			}
			// Starts every wave at a rate of 1, until the next Update recomputes it.
			this.spawn_acc = 1f;
			// The display copies are taken before the player-speed boost below, so they show the
			// table value plus any cycle additions.
			this.game.d_player_move_display = this.game.d_player_move;
			this.game.d_enemy_move_display = this.game.d_enemy_move;
			// Boosts slow player speeds on the below-zero path. Below 1.01 becomes 1.15, below
			// 1.11 becomes 1.2, below 1.21 becomes 1.25, and anything higher is left alone. A wave
			// 6 value of 1.1 becomes 1.2, and wave 16's 1.3 is unchanged.
			if (this.game.challenge < 0) {
				if (this.game.d_player_move < 1.01f) {
					this.game.d_player_move = 1.15f;
				} else { if (this.game.d_player_move < 1.11f) {
					this.game.d_player_move = 1.2f;
				} else { if (this.game.d_player_move < 1.21f) {
					this.game.d_player_move = 1.25f;
				}
				}}
			}
			// Practice eases the wave. It cuts the kill goal by 10% using truncated integer
			// arithmetic (200 becomes 180), and scales enemy move by 0.9 and turn by 0.85,
			// including their min and max.
			if (this.game.practice) {
				this.game.d_kill_goal -= (int)((float)this.game.d_kill_goal * 0.1f);
				this.game.d_enemy_move *= 0.9f;
				this.game.d_enemy_move_min *= 0.9f;
				this.game.d_enemy_move_max *= 0.9f;
				this.game.d_enemy_turn *= 0.85f;
				this.game.d_enemy_turn_min *= 0.85f;
				this.game.d_enemy_turn_max *= 0.85f;
				// Multiplying by 1 leaves the three player values as they are.
				this.game.d_player_move *= 1f;
				this.game.d_player_move_min *= 1f;
				this.game.d_player_move_max *= 1f;
			}
			// The extra 0.3 only affects Update's below-zero path, where the bonus is added to
			// both acceleration endpoints.
			if (this.game.two_player) {
				this.spawn_acc_bonus += 0.3f;
			}
			// Gives each slot a fresh interval, then cuts it to 10–50%, so the first spawns come
			// early. A draw of 1.0 becomes 0.1 to 0.5. Switched-off slots stay negative.
			for (int j = 0; j < 10; j++) {
				this.SetNewEnemyTime (j);
				this.enemy_timer [j] *= UnityEngine.Random.Range (0.1f, 0.5f);
			}
		}
		
		/// <summary>
		/// Resets challenge multipliers and reseeds every timer at reduced values. None of the four
		/// parameters is read here.
		/// </summary>
		public void SetLevelSize (float x, float y, float corner, float zoom)
		{
			// For challenge values above NOT_CHALLENGE, this calls ScaleChallenge with weight 0 to
			// return the four speed multipliers to their starting range.
			if (this.game.challenge > ChallengeType.NOT_CHALLENGE) {
				this.ScaleChallenge (0f);
			}
			// Reseeds all ten timers from the current table before ReduceTimes shortens them.
			for (int i = 0; i < 10; i++) {
				this.SetNewEnemyTime (i);
			}
			this.ReduceTimes ();
		}
		
		/// <summary>
		/// Scales each positive timer to a random 10–90% of itself, so 1.0 becomes 0.1 to 0.9. Zero
		/// or negative timers, including those of switched-off slots, stay as they are.
		/// </summary>
		public void ReduceTimes ()
		{
			for (int i = 0; i < 10; i++) {
				if (this.enemy_timer [i] > 0f) {
					this.enemy_timer [i] = UnityEngine.Random.Range (0.1f * this.enemy_timer [i], 0.9f * this.enemy_timer [i]);
				}
			}
		}
		
		public void ScaleChallenge (float mod)
		{
			this.game.d_player_move = this.game.WeightedAverage (this.game.d_player_move_min, this.game.d_player_move_max, mod);
			this.game.d_proj_move = this.game.WeightedAverage (this.game.d_proj_move_min, this.game.d_proj_move_max, mod);
			this.game.d_enemy_move = this.game.WeightedAverage (this.game.d_enemy_move_min, this.game.d_enemy_move_max, mod);
			this.game.d_enemy_turn = this.game.WeightedAverage (this.game.d_enemy_turn_min, this.game.d_enemy_turn_max, mod);
		}
		
		/// <summary>
		/// Creates the players at ARENA_CENTER offset by (x, y). Their heading is r multiples of
		/// RGame.DEGREES_45, so r = 2 passes twice that constant. reset is passed straight through
		/// to CreatePlayers.
		/// </summary>
		public void PlayerStart (float x, float y, int r, bool reset)
		{
			this.game.player_manager.CreatePlayers (RGame.ARENA_CENTER + Vector2.right * x + Vector2.up * y, RGame.DEGREES_45 * (float)r, reset);
		}
		
		/// <summary>
		/// Places an item of kind it at ARENA_CENTER offset by (x, y). extra is not forwarded.
		/// </summary>
		public void AddItem (float x, float y, ItemType it, bool extra)
		{
			this.game.item_manager.CreateItem (RGame.ARENA_CENTER + Vector2.right * x + Vector2.up * y, it);
		}
		
		/// <summary>
		/// Places one enemy at ARENA_CENTER offset by (x, y), with a heading of r multiples of
		/// RGame.DEGREES_45. This bypasses the timers and group sizes.
		/// </summary>
		public void AddEnemy (float x, float y, int r, EnemyType et)
		{
			this.game.enemy_manager.CreateEnemy (RGame.ARENA_CENTER + Vector2.right * x + Vector2.up * y, RGame.DEGREES_45 * (float)r, et);
		}
	}

}
