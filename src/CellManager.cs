using UnityEngine;

namespace Ralvelia
{
	// Spatial grid over the arena: entities only check the objects in their own and the eight neighbouring cells
	public class CellManager
	{
		public const float CELL_SIZE = 50;	// At least the largest collision distance (two shield generators)
		public const int CELL_OBJECTS = 32;	// Starting room in each cell, grows when a crowd needs more

		public struct Cell
		{
			public int num_objs;
			public EntityType[] object_types;
			public int[] object_nums;
			public byte fade;
		}

		public Cell[] cells;
		public int[] cell_offset;
		public int cells_x;
		public int cells_y;
		public float grid_left;
		public float grid_top;
		public RGame game;

		public CellManager(RGame g)
		{
			game = g;

			// The largest arena plus a ring of cells around it that is never used, so every used cell has all its neighbours
			cells_x = (int)(RGame.ARENA_MAX_WIDTH / CELL_SIZE) + 3;
			cells_y = (int)(RGame.ARENA_MAX_HEIGHT / CELL_SIZE) + 3;
			grid_left = RGame.ARENA_CENTER.x - RGame.ARENA_MAX_WIDTH * 0.5f - CELL_SIZE;
			grid_top = RGame.ARENA_CENTER.y - RGame.ARENA_MAX_HEIGHT * 0.5f - CELL_SIZE;

			cells = new Cell[cells_x * cells_y];
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i].object_types = new EntityType[CELL_OBJECTS];
				cells[i].object_nums = new int[CELL_OBJECTS];
			}

			// The cell itself, then its eight neighbours
			cell_offset = new int[] { 0, -1, 1, -cells_x - 1, -cells_x, -cells_x + 1, cells_x - 1, cells_x, cells_x + 1 };
		}

		// Positions outside the arena fall in the nearest used cell
		public int GetCellFromPosition(Vector2 p)
		{
			int x = Mathf.Clamp((int)((p.x - grid_left) / CELL_SIZE), 1, cells_x - 2);
			int y = Mathf.Clamp((int)((p.y - grid_top) / CELL_SIZE), 1, cells_y - 2);
			return y * cells_x + x;
		}

		public void AddEntity(int cell, int num, EntityType type)
		{
			int n = cells[cell].num_objs;
			if (n == cells[cell].object_nums.Length)
			{
				System.Array.Resize(ref cells[cell].object_types, n * 2);
				System.Array.Resize(ref cells[cell].object_nums, n * 2);
			}
			cells[cell].object_types[n] = type;
			cells[cell].object_nums[n] = num;
			cells[cell].num_objs = n + 1;
		}

		// Remove by moving the last object of the cell into its place
		public void RemoveEntity(int cell, int num, EntityType type)
		{
			int last = cells[cell].num_objs - 1;
			for (int i = last; i >= 0; i--)
			{
				if (cells[cell].object_nums[i] == num && cells[cell].object_types[i] == type)
				{
					cells[cell].object_nums[i] = cells[cell].object_nums[last];
					cells[cell].object_types[i] = cells[cell].object_types[last];
					cells[cell].num_objs = last;
					return;
				}
			}
		}

		public void ResetCells()
		{
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i].num_objs = 0;
				cells[i].fade = 0;
			}
		}
	}
}
