using UnityEngine;

namespace Ralvelia
{
	public class EntityBase
	{
		
		public float deceleration = 0.01f;
		/// <summary>
		/// Zero or less turns off the speed cap.
		/// </summary>
		public float max_speed = -1;
		public float bounce = 0.55f;
		
		public Vector2 position;				// Position of entity in world space
		public int cell;						//Which cell the entity resides inside, for optimization
		public EntityType entity_type;			//Which entity type it is - not that informative currently
		public int entity_num;					//Index in list of entities that entity type contains
		public Vector2 direction;				//Which direction it's moving
		public float speed;						//How fast it's moving
		public Vector2 movement;				//Speed as 2d coordinates
		public float rotation;					//Rotation
		public float min_speed;					//A minimum speed the entity should move in
		public float size;						//How large it is
		
		public bool alive;						//Alive or dead. not in the game, or out of the game
		public Vector2 collide_normal = Vector2.zero; //Normal vector to collided world object surface
		public RGame game;						//A reference to the Game object containing it.
		public EntityBase ()
		{
			alive = false;
		}
		
		public virtual void Create(Vector2 pos, Vector2 dir, float spd, float rot, float sz) 
		{
			position.x = pos.x;
			position.y = pos.y;
			direction.x = dir.x;
			direction.y = dir.y;
			// Must follow the position copy, since the cell comes from position; game, entity_num
			// and entity_type must already be set.
			AddToCell();
			speed = spd; movement = speed * direction;
			rotation = rot;
			size = sz;
			alive = true;
		}
		/*
		 * Cell is the information of where on the ground this entity is positioned.
		 * The is to limit the time for collision checks.
		 * When performing collision detection, only entities in the same cell need to be checked.
		*/
		
		public void AddToCell() 
		{
			//Cell is the number tied to which cell this entity is inside
			//The value is then used to determine which entity type to check for collision from the appropriate list.
			cell = game.cell_manager.GetCellFromPosition(position);
			game.cell_manager.AddEntity(cell, entity_num, entity_type);
		}
		public void RemoveFromCell() 
		{
			game.cell_manager.RemoveEntity(cell, entity_num, entity_type);
		}
		
		public void AddMotion(Vector2 motion) 
		{
			// Scaled by frame time for forces applied every frame. Unlike AddMotionUpdate, neither
			// this nor AddMotionOnce updates speed or direction.
			movement.x += motion.x * RGame.FRAMETIME_RATIO;
			movement.y += motion.y * RGame.FRAMETIME_RATIO;
		}
		public void AddMotionOnce(Vector2 motion) 
		{
			movement.x += motion.x;
			movement.y += motion.y;
		}
		public void AddMotionUpdate(Vector2 motion)
		{
			movement.x += motion.x;
			movement.y += motion.y;
			speed = movement.magnitude;
			if(speed > 0) 
			{
				direction.x = movement.x / speed; // /Scalar
				direction.y = movement.y / speed;
			}
		}
		public void UpdateMotionComplex() 
		{
			//Movement is that information which tells how fast it will move
			//It is the same as how much to add to the position
			speed = movement.magnitude;//how fast it is moving is the movement vector length !
			// A NaN movement would spread into position, so the entity is stopped instead.
			if (float.IsNaN(speed)) 
			{
				movement = Vector2.zero;
				speed = 0;
			}
			direction = movement;//direction of the vector
			if(speed > 0) 
			{
				direction.x = movement.x / speed; // /Scalar
				direction.y = movement.y / speed;
			}
			else 
			{
				direction.x = 0;
				direction.y = 0;
			}
			// Decay scales with frame time; with deceleration 0.01 and a ratio of 1, each frame
			// keeps 99% of the speed.
			speed = speed * (1 - deceleration * RGame.FRAMETIME_RATIO); //how fast it is moving in right now.
			if (max_speed > 0)
			{
				if(speed > max_speed) 
				{
					speed = max_speed;
				}
			}
			// The min clamp runs after the max clamp, so min_speed wins if it is the larger. With
			// a zero direction it adds no movement.
			if(speed < min_speed) 
			{
				speed = min_speed;
			}
			movement.x = direction.x * speed; //how fast it is moving towards right
			movement.y = direction.y * speed; //how fast it is moving towards down
			
			position.x += movement.x * RGame.FRAMETIME_RATIO;
			position.y += movement.y * RGame.FRAMETIME_RATIO;

			//cells need to always be updated after changing position
			if (alive) 
			{
				UpdateCells();
			}
		}
		
		
		public void UpdateMotionSimple() 
		{
			position.x += movement.x * RGame.FRAMETIME_RATIO;
			position.y += movement.y * RGame.FRAMETIME_RATIO;
			
			//cells need to always be updated after changing position
			if (alive) 
			{
				UpdateCells();
			}
		}
		public void UpdateMotionSimpleNoCells() 
		{
			// Not scaled by frame time, and the cell is never updated.
			movement.x = direction.x * speed;
			movement.y = direction.y * speed;
			position.x += movement.x;
			position.y += movement.y;
		}
		

		
		public void UpdateCells() 
		{
			// Other types keep the cell they got in Create.
			if (entity_type == EntityType.ENEMY || entity_type == EntityType.PROJECTILE) 
			{ //only enemies and projectiles can move
				int new_cell = game.cell_manager.GetCellFromPosition(position);
				if (new_cell == cell) 
				{
					return; //we wont move over border, remain in cell
				}
				game.cell_manager.RemoveEntity(cell, entity_num, entity_type);
				game.cell_manager.AddEntity(new_cell, entity_num, entity_type);
				cell = new_cell;
			}
		}
		/*
		 * Returns true if the entity needs to be updated
		 */
		public bool CollideWithBorders(bool update_cells)
		{
			bool update = false; bool set = false; bool teleport = false;
			float teleport_what = 0;
			if (position.x < (game.arena_left + size))
			{//left
				// Placed 0.25 inside the limit so the next check doesn't catch the entity on the
				// border again.
				set = true; teleport = true; teleport_what = game.arena_left + size + 0.25f;
				collide_normal = Vector2.right;
			} 
			else if (position.x > (game.arena_right - size))
			{//right
				set = true; teleport = true; teleport_what = game.arena_right - size - 0.25f;
				collide_normal = -Vector2.right;
			}
			
			if (set)
			{
				// Keeps (bounce*2 - 1) of the speed, reversed. The default 0.55 leaves 10% (0.55*2
				// - 1 = 0.1), 1 reverses it at full speed, and 0.5 or less stops this axis.
				movement.x *= -1 * Mathf.Max(0, bounce*2 - 1);//bounce 0.5 will result in velocity 0 inverted (fully bounce)
				//teleport
				if (teleport) 
				{
					position.x = teleport_what;
				}
			}
			update = set;
			
			set = false; teleport = false;
			// The y axis is checked separately from x, so a corner hit bounces both axes and
			// collide_normal keeps the y normal.
			if (position.y < (game.arena_top + size))
			{//up
				set = true; teleport = true; teleport_what = game.arena_top + size + 0.25f;
				collide_normal = Vector2.up;
			} 
			else if (position.y > (game.arena_bottom - size))
			{//down
				set = true; teleport = true; teleport_what = game.arena_bottom - size - 0.25f;
				collide_normal = -Vector2.up;
			}
			if (set)
			{
				movement.y *= -1 * Mathf.Max(0, bounce*2 - 1);//bounce 0.5 will result in velocity 0 inverted (fully bounce)
				//teleport
				if (teleport) 
				{
					position.y = teleport_what;
				}
			}
			update = set || update;
			
			if (update && update_cells) 
			{
				UpdateCells();
			}
			return update;
		}
		 
	}
}
