using UnityEngine;

namespace Ralvelia
{
	// A player's shot: flies along its rotation, registered in the cells so the enemies find it
	public class Projectile : EntityBase
	{
		public const float HOMING_RANGE = 350;		// How far a seeker looks for enemies
		public const float HOMING_TURN = 0.12f;		// Most it turns towards one in a frame

		public int projectile_num;
		public ProjectileType type;
		public Player owner;

		public float damage;
		public bool super;			// Ballistics shot: also damages shielded and reflective enemies
		public float push;
		public float antishield;	// Damage against shields is damage * antishield
		public bool reflex;
		public bool homing;
		public float side;
		public float range;			// Distance left to fly

		public Vector2 scale;
		public Color color;
		public Color color2;
		public int texture_index;
		public int texture_index2;

		public Projectile(RGame g)
		{
			game = g;
			alive = false;
		}

		public void Create(Vector2 pos, float rot, ProjectileType t, float s, Player p, int p_num)
		{
			projectile_num = p_num;
			entity_num = projectile_num;
			entity_type = EntityType.PROJECTILE;
			type = t;
			owner = p;
			side = s;
			bounce = 1;	// reflex shots bounce fully

			float spd;
			switch (type)
			{
				case ProjectileType.PLAYER_VULCAN:
				case ProjectileType.PLAYER_SUPER_VULCAN:
				case ProjectileType.PLAYER_REFLEX:
				case ProjectileType.PLAYER_SUPER_REFLEX:
					damage = 10;
					spd = 14;
					range = 450;
					scale.x = 0.25f; scale.y = 0.2f;
					texture_index = 1;
					texture_index2 = 2;
					break;
				default:	// pulse: longer range and slightly more damage
					damage = 12;
					spd = 18;
					range = 700;
					scale.x = 0.3f; scale.y = 0.25f;
					texture_index = 5;
					texture_index2 = 4;
					break;
			}

			super = (type == ProjectileType.PLAYER_SUPER_VULCAN || type == ProjectileType.PLAYER_SUPER_REFLEX ||
					type == ProjectileType.PLAYER_SUPER_LASER || type == ProjectileType.PLAYER_SUPER_HOMING);
			reflex = (type == ProjectileType.PLAYER_REFLEX || type == ProjectileType.PLAYER_SUPER_REFLEX);
			homing = (type == ProjectileType.PLAYER_HOMING || type == ProjectileType.PLAYER_SUPER_HOMING);

			if (reflex)
			{
				range = 650;
			}
			if (homing)
			{
				// seekers fan out to their side before they turn in
				rot += side * 0.3f;
			}

			// double damage against the unshielded leaves shields at normal damage, super ballistics triples it
			antishield = 1;
			if (owner.upgrades[1])
			{
				damage *= 2;
				antishield = 0.5f;
			}
			if (owner.upgrades[5])
			{
				antishield *= 3;
			}

			if (super)
			{
				push = 1.5f;
				color = owner.color;
				color2 = owner.color3;
			}
			else
			{
				push = 1;
				color = owner.color0;
				color2 = owner.color2;
			}

			base.Create(pos, game.AngleToVector(rot), spd * game.d_proj_move, rot, 4);
		}

		public void Update()
		{
			if (homing)
			{
				SeekEnemy();
			}

			UpdateMotionSimple();
			range -= speed * RGame.FRAMETIME_RATIO;

			if (CollideWithBorders(true))
			{
				if (!reflex)
				{
					Destroy(false);
					return;
				}
				// bounce: the border flipped the movement, turn the shot with it
				direction = movement / speed;
				rotation = game.VectorToAngle(direction) + RGame.PI;
				game.particle_manager[(int)ParticleID.SMALL_STAR].CreateSpreadSparks1Way(position, rotation, 2, 2, 2, 1, 2, color, color2, -0.04f, -0.03f);
			}

			if (range <= 0)
			{
				Destroy(false);
			}
		}

		// Turn towards the closest enemy in reach
		public void SeekEnemy()
		{
			float best = HOMING_RANGE * HOMING_RANGE;
			int target = -1;
			int index;
			for (int i = 0; i < game.enemy_manager.num_enemies; i++)
			{
				index = game.enemy_manager.sorter[i];
				if (game.enemy_manager.enemy[index].alive)
				{
					float d = (game.enemy_manager.enemy[index].position - position).SqrMagnitude();
					if (d < best)
					{
						best = d;
						target = index;
					}
				}
			}
			if (target < 0)
			{
				return;
			}

			float target_rot = game.VectorToAngle(game.enemy_manager.enemy[target].position - position) + RGame.PI;
			float turn = HOMING_TURN * RGame.FRAMETIME_RATIO;
			rotation += Mathf.Clamp(game.AngleDiff(rotation, target_rot), -turn, turn);
			direction = game.AngleToVector(rotation);
			movement = direction * speed;
		}

		// A small burst where it ended; a deflected shot sparks back the way it came
		public void Destroy(bool deflected)
		{
			if (alive)
			{
				alive = false;
				RemoveFromCell();
				if (deflected)
				{
					game.particle_manager[(int)ParticleID.SMALL_STAR].CreateSpreadSparks1Way(position, rotation + RGame.PI, 2, 2, 3, 1, 3, color, color2, -0.04f, -0.03f);
				}
				else
				{
					game.particle_manager[(int)ParticleID.SOFT_CIRCLE].CreateDotExplosion(position, 3, 0.3f, 1.2f, color, color2, -0.04f, -0.03f);
				}
			}
		}
	}
}
