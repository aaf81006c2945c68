/*
 * Keeps a fixed pool of 64 UI elements for one owner. Creating an element takes the first dead
 * slot, and the string overloads build on each other to fill one, two or three strings. Destroying
 * only starts a fade, so elements stay alive until they have faded. Draw insertion-sorts the live
 * slots by their sort value into a reused buffer each frame.
 */
using UnityEngine;

namespace Ralvelia
{
	public class UIManager
	{
		public const int MAX_ELEMENTS = 64;
		RGame game;
		public UIElement[] ui_element;
		public int num_elements;
		public int owner;
		/// <summary>
		/// A scratch buffer reused by Draw, so drawing allocates nothing.
		/// </summary>
		int[] sorter = new int[MAX_ELEMENTS];

		public UIManager(RGame g)
		{
			game = g;
			ui_element = new UIElement[MAX_ELEMENTS];
			for (int i = 0; i < MAX_ELEMENTS; i++)
				ui_element[i] = new UIElement(game);
		}

		public void Initialize(int k)
		{
			owner = k;
			num_elements = 0;
		}

		//returns the element's index, -1 when the pool is full
		public int CreateUIElement(Vector2 pos, int sort, UIElementType type)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (!ui_element[i].alive)
				{
					ui_element[i].Create(pos, i, sort, type, owner);
					num_elements++;
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// If the pool is full (-1), no string is set.
		/// </summary>
		public int CreateUIElement(Vector2 pos, int sort, UIElementType type, string s1)
		{
			int i = CreateUIElement(pos, sort, type);
			if (i > -1)
				ui_element[i].display_string = s1;
			return i;
		}
		public int CreateUIElement(Vector2 pos, int sort, UIElementType type, string s1, string s2)
		{
			int i = CreateUIElement(pos, sort, type, s1);
			if (i > -1)
				ui_element[i].display_string2 = s2;
			return i;
		}
		public int CreateUIElement(Vector2 pos, int sort, UIElementType type, string s1, string s2, string s3)
		{
			int i = CreateUIElement(pos, sort, type, s1, s2);
			if (i > -1)
				ui_element[i].display_string3 = s3;
			return i;
		}

		//fade out every element; each one leaves the pool when it has faded
		public void DestroyAll()
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive)
					ui_element[i].FadeAndDie();
			}
		}

		public void DestroyType(UIElementType type)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive && ui_element[i].type == type)
					ui_element[i].FadeAndDie();
			}
		}

		//an element of this type that is not on its way out
		public bool TypeExists(UIElementType type)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive && !ui_element[i].fade_die && ui_element[i].type == type)
					return true;
			}
			return false;
		}

		/// <summary>
		/// With update false, no element changes this frame.
		/// </summary>
		public void Update(bool update)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (update && ui_element[i].alive)
					ui_element[i].Update();
			}
		}

		//draw the live elements, lowest sort first
		public void Draw()
		{
			int count = 0;
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (!ui_element[i].alive)
					continue;
				// The comparison is strict, so elements with equal sort values keep slot order;
				// for slots 0, 1, 2 with sorts 5, 2, 5 the order becomes 1, 0, 2.
				int j = count++;
				while (j > 0 && ui_element[sorter[j - 1]].sort > ui_element[i].sort)
				{
					sorter[j] = sorter[j - 1];
					j--;
				}
				sorter[j] = i;
			}
			for (int i = 0; i < count; i++)
				ui_element[sorter[i]].Draw();
		}
	}
}
