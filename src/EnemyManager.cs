using UnityEngine;

namespace Ralvelia
{
	public class EnemyManager
	{
		public static int MAX_ENEMIES = 250;		// The highest d_max_enemies of any level
		public const float SHIELD_RANGE = 150;		// Reach of a shield generator

		public Enemy[] enemy;
		public int[] sorter;		// Indices of the live enemies as of the last sort, first num_enemies of them
		public int num_enemies;
		public int next_enemy;
		public RGame game;

		public EnemyManager(RGame g)
		{
			game = g;

			enemy = new Enemy[MAX_ENEMIES];
			sorter = new int[MAX_ENEMIES];
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				enemy[i] = new Enemy(game);
			}
		}

		public void CreateEnemy(Vector2 pos, float rot, EnemyType type)
		{
			AddEnemy(pos, rot, type, false);
		}

		// Already moving, no spawn effects (meteor pieces, spinner creepers)
		public void CreateEnemyInstant(Vector2 pos, float rot, EnemyType type)
		{
			AddEnemy(pos, rot, type, true);
		}

		public void AddEnemy(Vector2 pos, float rot, EnemyType type, bool instant)
		{
			// Count the live ones (some may have died since the last sort) and find the next free slot
			int live = 0;
			int n = -1;
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				int s = (next_enemy + i) % MAX_ENEMIES;
				if (enemy[s].alive)
				{
					live++;
				}
				else if (n < 0)
				{
					n = s;
				}
			}
			// Never more than the level allows
			if (live >= game.d_max_enemies)
			{
				return;
			}
			enemy[n].Create(pos, n, rot, type, instant);
			next_enemy = (n + 1) % MAX_ENEMIES;
		}

		public void Update()
		{
			UpdateShields();

			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].Update();
					if (enemy[i].alive && enemy[i].CollideWithBorders(true))
					{
						enemy[i].CollideReaction();
					}
					if (enemy[i].alive)
					{
						enemy[i].PushEnemies();
					}
				}
			}
		}

		// Generators give shields to the enemies around them, but not to each other
		public void UpdateShields()
		{
			float range_sq = SHIELD_RANGE * SHIELD_RANGE;
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				enemy[i].shielded = false;
			}
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive && enemy[i].shielder)
				{
					for (int j = 0; j < MAX_ENEMIES; j++)
					{
						if (enemy[j].alive && !enemy[j].shielder && (enemy[j].position - enemy[i].position).SqrMagnitude() < range_sq)
						{
							enemy[j].shielded = true;
						}
					}
				}
			}
		}

		// Rebuild the list of live enemies
		public void SortEnemies()
		{
			num_enemies = 0;
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					sorter[num_enemies] = i;
					num_enemies++;
				}
			}
		}

		// Gone without effects
		public void DestroyAll()
		{
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].alive = false;
					enemy[i].RemoveFromCell();
				}
			}
			num_enemies = 0;
			next_enemy = 0;
		}

		// Every enemy explodes, no score, no children
		public void DestroyAllExplode()
		{
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].Destroy(false, false);
				}
			}
		}
	}
}
