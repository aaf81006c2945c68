using UnityEngine;

namespace Ralvelia
{
	public class ProjectileManager
	{
		public static int MAX_PROJECTILES = 400;	// Two players in ballistics mode with the longest range

		public Projectile[] projectile;
		public int[] player_sorter;		// Indices of the live shots, first num_player_projectiles of them
		public int num_player_projectiles;
		public int next_projectile;
		public RGame game;

		public ProjectileManager(RGame g)
		{
			game = g;

			projectile = new Projectile[MAX_PROJECTILES];
			player_sorter = new int[MAX_PROJECTILES];
			for (int i = 0; i < MAX_PROJECTILES; i++)
			{
				projectile[i] = new Projectile(game);
			}
		}

		// Takes the next free slot, or the oldest shot's when all are flying
		public void CreatePlayerProjectile(Vector2 pos, float rot, ProjectileType type, float side, Player owner)
		{
			int n = next_projectile;
			for (int i = 0; i < MAX_PROJECTILES; i++)
			{
				if (!projectile[(next_projectile + i) % MAX_PROJECTILES].alive)
				{
					n = (next_projectile + i) % MAX_PROJECTILES;
					break;
				}
			}
			if (projectile[n].alive)
			{
				projectile[n].alive = false;
				projectile[n].RemoveFromCell();
			}
			projectile[n].Create(pos, rot, type, side, owner, n);
			next_projectile = (n + 1) % MAX_PROJECTILES;
		}

		public void Update()
		{
			for (int i = 0; i < MAX_PROJECTILES; i++)
			{
				if (projectile[i].alive)
				{
					projectile[i].Update();
				}
			}
		}

		// Rebuild the list of live shots
		public void SortProjectiles()
		{
			num_player_projectiles = 0;
			for (int i = 0; i < MAX_PROJECTILES; i++)
			{
				if (projectile[i].alive)
				{
					player_sorter[num_player_projectiles] = i;
					num_player_projectiles++;
				}
			}
		}

		// Gone without effects
		public void DestroyAll()
		{
			for (int i = 0; i < MAX_PROJECTILES; i++)
			{
				if (projectile[i].alive)
				{
					projectile[i].alive = false;
					projectile[i].RemoveFromCell();
				}
			}
			num_player_projectiles = 0;
			next_projectile = 0;
		}
	}
}
