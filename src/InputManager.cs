/*
 * Turns raw Unity input into per-action hold counters that the rest of the game polls, and holds
 * every keyboard, mouse and gamepad binding along with the menu rebinding logic. Update must run
 * once per tick: it moves the aim or mouse position on the shared RGame, then bumps or resets each
 * counter. The Pushed methods read those counters afterwards. Rebinding happens in two steps: a
 * Capture method stores the first key that went down in game.captured_input, then an Assign method
 * copies it into a binding. The Get*Name and *Conflicts methods turn bindings into labels and find
 * duplicate labels.
 */
using UnityEngine;
namespace Ralvelia{
	/// <summary>
	/// Each count_ field holds how many Update calls in a row its input has been held, and drops to
	/// 0 on the first call without it, so a value of 1 marks the first call of a press.
	/// </summary>
	public class InputManager {
		// Count Variables
		public int count_menu_up;
		public int count_menu_down;
		public int count_menu_left;
		public int count_menu_right;
		
		public int count_move_up;
		public int count_move_down;
		public int count_move_left;
		public int count_move_right;
		
		public int count_select;
		public int count_select_not_mouse;
		public int count_back;
		public int count_weapon;
		public int count_ballistic;			
		public int count_bomb;
		public int count_pause;

		public int count_fire;
		public int count_fire_up;
		public int count_fire_down;
		public int count_fire_left;
		public int count_fire_right;

		public int count_lt;
		public int count_rt;

		// Axis Input
		public string left_x_axis = "Axis1";
		public string left_y_axis = "Axis2";
		public string right_x_axis = "Axis4";
		public string right_y_axis = "Axis5";
		/// <summary>
		/// The _num fields mirror the axis strings by the number after "Axis"; ConvertAxisToNum and
		/// ConvertNumToAxis copy one form into the other, so after changing either form call the
		/// matching method to keep them in step.
		/// </summary>
		public int left_x_axis_num = 1;
		public int left_y_axis_num = 2;
		public int right_x_axis_num = 4;
		public int right_y_axis_num = 5;
		public string trigger_right_axis = "Axis10";
		public string trigger_left_axis = "Axis9";
		/// <summary>
		/// The direction fields are 1 or -1; InvertAxis flips the sign and GetGamepadAxisName shows
		/// -1 as inverted.
		/// </summary>
		public int left_x_dir = 1;
		public int left_y_dir = 1;

		public int right_x_dir = 1;
		public int right_y_dir = 1;
		public bool show_360_names = true;

		/// <summary>
		/// Triggers act as buttons in Update only while this is true.
		/// </summary>
		public bool no_axis_conflict = true;
		
		// Keycode Input
		public KeyCode kc_kb_up = KeyCode.W;
		public KeyCode kc_kb_down = KeyCode.S;
		public KeyCode kc_kb_left = KeyCode.A;
		public KeyCode kc_kb_right = KeyCode.D;
		
		public KeyCode kc_gp_select = KeyCode.JoystickButton0;
		public KeyCode kc_gp_back = KeyCode.JoystickButton1;
		public KeyCode kc_gp_weapon = KeyCode.JoystickButton2;
		public KeyCode kc_gp_ballistic = KeyCode.JoystickButton5;
		public KeyCode kc_gp_bomb = KeyCode.JoystickButton4;
		public KeyCode kc_gp_pause = KeyCode.JoystickButton7;
		
		public KeyCode kc_kb_select = KeyCode.Return;
		public KeyCode kc_kb_back = KeyCode.Escape;
		public KeyCode kc_kb_weapon = KeyCode.Space;
		public KeyCode kc_kb_ballistic = KeyCode.LeftShift;
		public KeyCode kc_kb_bomb = KeyCode.F;
		public KeyCode kc_kb_pause = KeyCode.Escape;

		public KeyCode kc_kb_fire_up = KeyCode.UpArrow;
		public KeyCode kc_kb_fire_down = KeyCode.DownArrow;
		public KeyCode kc_kb_fire_left = KeyCode.LeftArrow;
		public KeyCode kc_kb_fire_right = KeyCode.RightArrow;

		public KeyCode kc_kb_menu_up = KeyCode.UpArrow;
		public KeyCode kc_kb_menu_down = KeyCode.DownArrow;
		public KeyCode kc_kb_menu_left = KeyCode.LeftArrow;
		public KeyCode kc_kb_menu_right = KeyCode.RightArrow;
		
		public KeyCode kc_ms_select = KeyCode.Mouse0;
		public KeyCode kc_ms_fire = KeyCode.Mouse0;
		public KeyCode kc_ms_ballistic = KeyCode.Mouse1;
		public KeyCode kc_ms_bomb = KeyCode.Mouse2;

		/// <summary>
		/// Gamepad bindings equal to these codes can also be fired by the left or right trigger
		/// axis in Update.
		/// </summary>
		public KeyCode lb_kc = KeyCode.JoystickButton4;
		public KeyCode rb_kc = KeyCode.JoystickButton5;

		RGame game;

		// Gamepad Trigger Gamepad Button State Variables
		public bool gpto_select = false;
		/// <summary>
		/// The gpto_ flags are cleared at the start of the trigger handling in each Update, so each
		/// one holds for at most one call; the _continuous ones stay set for as long as the trigger
		/// is held.
		/// </summary>
		public bool gpto_back = false;
		public bool gpto_weapon = false;
		public bool gpto_ballistic = false;
		public bool gpto_bomb = false;
		public bool gpto_pause = false;

		public bool gpto_ballistic_continuous = false;
		public bool gpto_bomb_continuous = false;

		public InputManager(RGame g)
		{
			game = g;

			// InitMac replaces the default gamepad buttons and right-stick axes, so it must run
			// before any binding is read.
			if (game.game_manager.mac)
				InitMac();
		}

		public void ConvertAxisToNum()
		{
			left_x_axis_num = ConvertToNum(left_x_axis);
			left_y_axis_num = ConvertToNum(left_y_axis);
			right_x_axis_num = ConvertToNum(right_x_axis);
			right_y_axis_num = ConvertToNum(right_y_axis);
		}

		public void ConvertNumToAxis()
		{
			left_x_axis = "Axis" + left_x_axis_num.ToString();
			left_y_axis = "Axis" + left_y_axis_num.ToString();
			right_x_axis = "Axis" + right_x_axis_num.ToString();
			right_y_axis = "Axis" + right_y_axis_num.ToString();
		}

		public int ConvertToNum(string s)
		{
			// Drops the first four characters and parses the rest, so "Axis10" gives 10; shorter
			// strings make Remove throw, and text that is not a number makes int.Parse throw.
			return int.Parse(s.Remove(0, 4));
		}

		/// <summary>
		/// Action numbers match GetKeyboardButtonName's where both handle them (0 select, 3
		/// ballistic, 4 bomb); 6 is used only for mouse fire, and any other number returns an empty
		/// string.
		/// </summary>
		public string GetMouseButtonName(int action)
		{
			switch (action)
			{
				case 0: return MouseButtonTranslate(kc_ms_select);
				case 3: return MouseButtonTranslate(kc_ms_ballistic);
				case 4: return MouseButtonTranslate(kc_ms_bomb);
				case 6: return MouseButtonTranslate(kc_ms_fire);
				default: return string.Empty;
			}
		}

		public string MouseButtonTranslate(KeyCode kc)
		{
			switch (kc)
			{
				case KeyCode.Mouse0: return "LMB";
				case KeyCode.Mouse1: return "RMB";
				case KeyCode.Mouse2: return "MMB";
				// Subtracts the Mouse0 enum value, so codes past the three named buttons show
				// their index, e.g. Mouse3 reads "Mouse 3".
				default: return "Mouse " + ((int)kc - 323).ToString();
			}
		}

		public string GetKeyboardButtonName(int action)
		{
			switch (action)
			{
				case 0: return KeyboardTranslate(kc_kb_select);
				case 1: return KeyboardTranslate(kc_kb_back);
				case 2: return KeyboardTranslate(kc_kb_weapon);
				case 3: return KeyboardTranslate(kc_kb_ballistic);
				case 4: return KeyboardTranslate(kc_kb_bomb);
				case 5: return KeyboardTranslate(kc_kb_pause);

				case 7: return KeyboardTranslate(kc_kb_fire_up);
				case 8: return KeyboardTranslate(kc_kb_fire_down);
				case 9: return KeyboardTranslate(kc_kb_fire_left);
				case 10: return KeyboardTranslate(kc_kb_fire_right);

				case 11: return KeyboardTranslate(kc_kb_up);
				case 12: return KeyboardTranslate(kc_kb_down);
				case 13: return KeyboardTranslate(kc_kb_left);
				case 14: return KeyboardTranslate(kc_kb_right);

				default: return string.Empty;
			}
		}

		/// <summary>
		/// Selection numbers follow the rebinding menu, not the action numbers of
		/// GetKeyboardButtonName; selection 0 sets weapon, which is action 2 there. The method
		/// reads game.captured_input, so it belongs after a successful CaptureMouseKBInput.
		/// </summary>
		public void AssignMouseKB(int selection)
		{
			switch (selection){
				case 0: kc_kb_weapon = game.captured_input; break;
				case 1: kc_kb_ballistic = game.captured_input; break;
				case 2: kc_kb_bomb = game.captured_input; break;

				case 3: kc_kb_fire_up = game.captured_input; break;
				case 4: kc_kb_fire_down = game.captured_input; break;
				case 5: kc_kb_fire_left = game.captured_input; break;
				case 6: kc_kb_fire_right = game.captured_input; break;

				case 7: kc_kb_up = game.captured_input; break;
				case 8: kc_kb_down = game.captured_input; break;
				case 9: kc_kb_left = game.captured_input; break;
				case 10: kc_kb_right = game.captured_input; break;

				case 11: kc_ms_fire = game.captured_input; break;
				case 12: kc_ms_ballistic = game.captured_input; break;
				case 13: kc_ms_bomb = game.captured_input; break;

				default: break;
			}	
		}

		public string KeyboardTranslate(KeyCode kc)	
		{
			return kc.ToString();
		}

		public string GetGamepadButtonName(int action)
		{
			switch (action)
			{
				case 0: return GamepadButtonTranslate(kc_gp_select);
				case 1: return GamepadButtonTranslate(kc_gp_back);
				case 2: return GamepadButtonTranslate(kc_gp_weapon);
				case 3: return GamepadButtonTranslate(kc_gp_ballistic);
				case 4: return GamepadButtonTranslate(kc_gp_bomb);
				case 5: return GamepadButtonTranslate(kc_gp_pause);
				default: return string.Empty;
			}

		}

		/// <summary>
		/// Selection numbers here match GetGamepadButtonName's action numbers 0 to 5; other values
		/// change nothing.
		/// </summary>
		public void AssignGamepad(int selection)
		{
			switch (selection)
			{
				case 0: kc_gp_select = game.captured_input; break;
				case 1: kc_gp_back = game.captured_input; break;
				case 2: kc_gp_weapon = game.captured_input; break;
				case 3: kc_gp_ballistic = game.captured_input; break;
				case 4: kc_gp_bomb = game.captured_input; break;
				case 5: kc_gp_pause = game.captured_input; break;
			}
		}

		public string GetGamepadAxisName(int axis)
		{
			switch (axis)
			{
				case 0: return left_x_axis + ((left_x_dir == -1) ? " (Invert)" : string.Empty);
				case 1: return left_y_axis + ((left_y_dir == -1) ? " (Invert)" : string.Empty);
				case 2: return right_x_axis + ((right_x_dir == -1) ? " (Invert)" : string.Empty);
				case 3: return right_y_axis + ((right_y_dir == -1) ? " (Invert)" : string.Empty);
				default: return string.Empty;
			}
		}

		public bool MouseKBConflicts()
		{
			bool b1 = MouseConflicts();
			bool b2 = KBConflicts();

			return (b1 || b2);
		}

		/// <summary>
		/// Compares the display labels of each pair of actions and logs the first pair that
		/// matches. Empty labels from unmapped actions never count, so only actions 3, 4 and 6 are
		/// compared, because action 0 is skipped by the continue.
		/// </summary>
		public bool MouseConflicts()
		{
			string one = string.Empty;
			string two = string.Empty;

			for (int i = 0; i < 14; i++)
			{
				if (i == 0) continue;
				
				for (int j = i + 1; j < 15; j++)
				{
					one = GetMouseButtonName(i);
					two = GetMouseButtonName(j);
					
					if (one != string.Empty && two != string.Empty && one == two)
					{
						Debug.Log( i.ToString() + ": " + one + " - " + j.ToString() + ": " + two);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Actions 0, 1 and 5 are skipped, so select, back and pause can share keys with anything
		/// (here back and pause both default to Escape), while the remaining keyboard actions must
		/// each have a distinct label.
		/// </summary>
		public bool KBConflicts()
		{
			string one = string.Empty;
			string two = string.Empty;
			
			for (int i = 1; i < 14; i++)
			{
				if (i == 0 || i == 1 || i == 5) continue;
				
				for (int j = i + 1; j < 15; j++)
				{
					one = GetKeyboardButtonName(i);
					two = GetKeyboardButtonName(j);
					
					if (one != string.Empty && two != string.Empty && one == two)
					{
						Debug.Log( i.ToString() + ": " + one + " - " + j.ToString() + ": " + two);
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Only actions 0 to 5 have names, so the rest of the 0 to 14 loop produces empty labels
		/// and never matches.
		/// </summary>
		public bool GamepadButtonConflicts()
		{
			string one = string.Empty;
			string two = string.Empty;
			
			for (int i = 0; i < 14; i++)
			{
				for (int j = i + 1; j < 15; j++)
				{
					one = GetGamepadButtonName(i);
					two = GetGamepadButtonName(j);
					
					if (one != string.Empty && two != string.Empty && one == two)
					{
						Debug.Log( i.ToString() + ": " + one + " - " + j.ToString() + ": " + two);
						return true;
					}
				}
			}
			
			return false;
		}

		public string GamepadButtonTranslate(KeyCode kc)
		{
			// On non-mac systems buttons 4 and 5 read "LB/LT" and "RB/RT" because Update lets the
			// triggers fire those bindings. Unnamed codes, and every code when show_360_names is
			// off, read "Btn" plus the offset from the 330 base that CaptureGamepadInput starts
			// scanning at.
			if (show_360_names)
			{
				if (!game.game_manager.mac)
				{
					switch (kc)
					{
						case KeyCode.JoystickButton0: return "A";
						case KeyCode.JoystickButton1: return "B";
						case KeyCode.JoystickButton2: return "X";
						case KeyCode.JoystickButton3: return "Y";
						case KeyCode.JoystickButton4: return "LB/LT";
						case KeyCode.JoystickButton5: return "RB/RT";
						case KeyCode.JoystickButton6: return "Back";
						case KeyCode.JoystickButton7: return "Start";
						case KeyCode.JoystickButton8: return "LClick";
						case KeyCode.JoystickButton9: return "RClick";
						default: return "Btn " + ((int)kc - 330).ToString();
					}
				}
				else
				{
					switch (kc)
					{
						case KeyCode.JoystickButton16: return "A";
						case KeyCode.JoystickButton17: return "B";
						case KeyCode.JoystickButton18: return "X";
						case KeyCode.JoystickButton19: return "Y";
						case KeyCode.JoystickButton13: return "LB";
						case KeyCode.JoystickButton14: return "RB";
						case KeyCode.JoystickButton10: return "Back";
						case KeyCode.JoystickButton9: return "Start";
						case KeyCode.JoystickButton11: return "LClick";
						case KeyCode.JoystickButton12: return "RClick";
						default: return "Btn " + ((int)kc - 330).ToString();
					}
				}
			}
			else
			{
				return "Btn " + ((int)kc - 330).ToString();
			}
		}

		/// <summary>
		/// Scans the codes in ascending order and stores the first one that went down this frame,
		/// so if several go down at once the lowest code wins; returns false when nothing went
		/// down, leaving captured_input as it was.
		/// </summary>
		public bool CaptureMouseKBInput(bool keyboard)
		{
			if (keyboard)
			{
				for (int i = 8; i <= 308; i++)
				{
					if (Input.GetKeyDown((KeyCode)i))
					{
						game.captured_input = (KeyCode)i;
						return true;
					}
				}
			}
			else
			{
				for (int i = 323; i <= 329; i++)
				{
					if (Input.GetKeyDown((KeyCode)i))
					{
						game.captured_input = (KeyCode)i;
						return true;
					}
				}
			}

			return false;
		}

		public bool CaptureGamepadInput()
		{
			// Same first-pressed rule as CaptureMouseKBInput, over the gamepad button range that
			// GamepadButtonTranslate labels.
			for (int i = 330; i <= 349; i++)
			{
				if (Input.GetKeyDown((KeyCode)i))
				{
					game.captured_input = (KeyCode)i;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Steps the chosen stick axis through Axis1 to Axis5 and wraps back to Axis1; a stick set
		/// to any other name, or an axis index outside 0 to 3, stays as it is. The _num fields are
		/// not changed here.
		/// </summary>
		public void CycleAxis(int axis)
		{				
			string axis_string = string.Empty;

			switch (axis)
			{
				case 0: axis_string = left_x_axis; break;
				case 1: axis_string = left_y_axis; break;
				case 2: axis_string = right_x_axis; break;
				case 3: axis_string = right_y_axis; break;
			}
			
			string new_axis_string = string.Empty;

			switch (axis_string)
			{
				case "Axis1": new_axis_string = "Axis2"; break;
				case "Axis2": new_axis_string = "Axis3"; break;
				case "Axis3": new_axis_string = "Axis4"; break;
				case "Axis4": new_axis_string = "Axis5"; break;
				case "Axis5": new_axis_string = "Axis1"; break;
			}

			if (new_axis_string != string.Empty)
			{
				switch (axis)
				{
					case 0: left_x_axis = new_axis_string; break;
					case 1: left_y_axis = new_axis_string; break;
					case 2: right_x_axis = new_axis_string; break;
					case 3: right_y_axis = new_axis_string; break;
				}
			}

			CheckForAxisConflict();
		}

		public void CheckForAxisConflict()
		{
			// Sets the flag to true without checking the axes, so triggers stay active after each
			// CycleAxis.
			no_axis_conflict = true;
		}

		public void InvertAxis(int axis)
		{
			switch (axis)
			{
				case 0: left_x_dir *= -1; break;
				case 1: left_y_dir *= -1; break;
				case 2: right_x_dir *= -1; break;
				case 3: right_y_dir *= -1; break;
			}
		}

		public void InitMac()
		{
			// Mac gamepad buttons use different codes, so the bindings and lb_kc/rb_kc move
			// together, which keeps the trigger checks in Update matching.
			kc_gp_select = KeyCode.JoystickButton16;
			kc_gp_back = KeyCode.JoystickButton17;
			kc_gp_weapon = KeyCode.JoystickButton18;
			kc_gp_ballistic = KeyCode.JoystickButton14;
			kc_gp_bomb = KeyCode.JoystickButton13;
			kc_gp_pause = KeyCode.JoystickButton9;

			lb_kc = KeyCode.JoystickButton13;
			rb_kc = KeyCode.JoystickButton14;

			// String and number forms are both set so they stay in step without calling a Convert
			// method.
			right_x_axis = "Axis3";
			right_y_axis = "Axis4";
			right_x_axis_num = 3;
			right_y_axis_num = 4;
		}

		public void Update() 
		{
			// Aim Position
			if (game.mouse_locked) 
			{
				game.aim_pos.x += Input.GetAxis("Mouse X") * game.aim_sensitivity;
				game.aim_pos.y -= Input.GetAxis("Mouse Y") * game.aim_sensitivity;

				if (game.aim_relative)
				{
					// In relative mode the aim offset is capped at aim_max while its direction is
					// kept: with aim_max 100, (300, 400) has length 500, normalizes to (0.6, 0.8)
					// and becomes (60, 80).
					if (game.aim_pos.magnitude > game.aim_max)
					{
						game.aim_pos.Normalize();
						game.aim_pos = game.aim_pos * game.aim_max;
					}
				}
				else
				{
					// In absolute mode the aim is clamped to the screen rectangle from 0 to twice
					// the screen center on each axis.
					game.aim_pos.x = Mathf.Clamp(game.aim_pos.x, 0, RGame.SCREEN_CENTER.x * 2);
					game.aim_pos.y = Mathf.Clamp(game.aim_pos.y, 0, RGame.SCREEN_CENTER.y * 2);
				}
			}
			else 
			{	
				Vector2 temp_mouse_position = game.mouse_position;

				// The cursor position is taken from where a ray through the mouse hits the box
				// collider, with y negated. When the ray misses, both mouse_position and
				// mouse_moved keep their old values.
				if (game.game_manager.box.Raycast(game.game_manager.main_camera.camera.ScreenPointToRay (Input.mousePosition), out game.raycast_hit, float.PositiveInfinity))
				{
					game.mouse_position.x = game.raycast_hit.point.x;
					game.mouse_position.y = -game.raycast_hit.point.y;

					if (game.mouse_position != temp_mouse_position)
						game.mouse_moved = true;
					else
						game.mouse_moved = false;
				}
			}
			
			// Default is menu control direction
			if (Input.GetAxis(left_y_axis) < -0.5 || Input.GetKey(kc_kb_menu_up))
			{
				count_menu_up++;
			}
			else
				count_menu_up = 0;
			
			if (Input.GetAxis(left_y_axis) > 0.5 || Input.GetKey(kc_kb_menu_down))
			{
				count_menu_down++;
			}
			else
				count_menu_down = 0;
			
			if (Input.GetAxis(left_x_axis) > 0.5 || Input.GetKey(kc_kb_menu_right))
				count_menu_right++;
			else
				count_menu_right = 0;
			
			if (Input.GetAxis(left_x_axis) < -0.5 || Input.GetKey(kc_kb_menu_left))
				count_menu_left++;
			else
				count_menu_left = 0;
			
			// Keyboard move count
			if (Input.GetKey(kc_kb_up))
				count_move_up++;
			else
				count_move_up = 0;
			
			if (Input.GetKey(kc_kb_down))
				count_move_down++;
			else
				count_move_down = 0;
			
			if (Input.GetKey(kc_kb_left))
				count_move_left++;
			else
				count_move_left = 0;
			
			if (Input.GetKey(kc_kb_right))
				count_move_right++;
			else
				count_move_right = 0;

			// Mouse / Keyboard fire count
			if (Input.GetKey(kc_kb_fire_up))
				count_fire_up++;
			else
				count_fire_up = 0;

			if (Input.GetKey(kc_kb_fire_down))
				count_fire_down++;
			else
				count_fire_down = 0;
			
			if (Input.GetKey(kc_kb_fire_left))
				count_fire_left++;
			else
				count_fire_left = 0;
			
			if (Input.GetKey(kc_kb_fire_right))
				count_fire_right++;
			else
				count_fire_right = 0;

			if (Input.GetKey(kc_ms_fire))
				count_fire++;
			else
				count_fire = 0;
			
			gpto_select = false;
			gpto_back = false;
			gpto_weapon = false;
			gpto_ballistic = false;
			gpto_ballistic_continuous = false;
			gpto_bomb = false;
			gpto_bomb_continuous = false;
			gpto_pause = false;


			// Triggers are read as axes, not buttons, so on non-mac systems with 360 names shown
			// they stand in for whichever bindings equal lb_kc or rb_kc. count_lt == 1 gives a
			// single-call press and count_lt > 0 a held state, the same as the button counters.
			if (show_360_names && !game.game_manager.mac && no_axis_conflict)
			{
				if (Input.GetAxis(trigger_left_axis) > 0.1f)
				{
					count_lt++;
				}
				else
				{
					count_lt = 0;
				}

				if (count_lt == 1)
				{
					if (kc_gp_select == lb_kc) gpto_select = true;
					if (kc_gp_back == lb_kc) gpto_back = true;
					if (kc_gp_weapon == lb_kc) gpto_weapon = true;
					if (kc_gp_ballistic == lb_kc) gpto_ballistic = true;
					if (kc_gp_bomb == lb_kc) gpto_bomb = true;
					if (kc_gp_pause == lb_kc) gpto_pause = true;
				}

				if (count_lt > 0)
				{
					if (kc_gp_ballistic == lb_kc) gpto_ballistic_continuous = true;
					if (kc_gp_bomb == lb_kc) gpto_bomb_continuous = true;
				}
				
				// Same handling as the left trigger, matched against rb_kc; if both triggers are
				// held, the flags from each are combined.
				if (Input.GetAxis(trigger_right_axis) > 0.1f)
				{
					count_rt++;
				}
				else
				{
					count_rt = 0;
				}

				if (count_rt == 1)
				{
					if (kc_gp_select == rb_kc) gpto_select = true;
					if (kc_gp_back == rb_kc) gpto_back = true;
					if (kc_gp_weapon == rb_kc) gpto_weapon = true;
					if (kc_gp_ballistic == rb_kc) gpto_ballistic = true;
					if (kc_gp_bomb == rb_kc) gpto_bomb = true;
					if (kc_gp_pause == rb_kc) gpto_pause = true;
				}

				if (count_rt > 0)
				{
					if (kc_gp_ballistic == rb_kc) gpto_ballistic_continuous = true;
					if (kc_gp_bomb == rb_kc) gpto_bomb_continuous = true;
				}
			}

			// A mouse click counts as select only while game.mouse_menu_selection is above -1;
			// count_select_not_mouse ignores the mouse entirely.
			if (Input.GetKey(kc_gp_select) || Input.GetKey(kc_kb_select) || (Input.GetKey(kc_ms_select) && game.mouse_menu_selection > -1) || gpto_select)
				count_select++;
			else
				count_select = 0;

			if (Input.GetKey(kc_gp_select) || Input.GetKey(kc_kb_select) || gpto_select)
				count_select_not_mouse++;
			else
				count_select_not_mouse = 0;
			
			if (Input.GetKey(kc_gp_back) || Input.GetKey(kc_kb_back) || gpto_back) count_back++;
			else count_back = 0;
			
			if (Input.GetKey(kc_gp_weapon) || Input.GetKey(kc_kb_weapon) || gpto_weapon) count_weapon++;
			else count_weapon = 0;

			if (Input.GetKey(kc_gp_ballistic) || Input.GetKey(kc_kb_ballistic) || Input.GetKey(kc_ms_ballistic) || gpto_ballistic)
				count_ballistic++;
			else
				count_ballistic = 0;

			if (Input.GetKey(kc_gp_bomb) || Input.GetKey(kc_kb_bomb) || Input.GetKey(kc_ms_bomb) || gpto_bomb)
				count_bomb++;
			else
				count_bomb = 0;

			if (Input.GetKey(kc_gp_pause) || Input.GetKey(kc_kb_pause) || gpto_pause) count_pause++;
			else count_pause = 0;

			// Input source bool for swapping between keyboard and gamepad sprites
			if (Input.GetKey(kc_gp_select) || Input.GetKey(kc_gp_back) || Input.GetKey(kc_gp_weapon))
			{
				game.using_game_pad = true;
			}
			else if (Input.GetKey(kc_kb_select) || Input.GetKey(kc_kb_back) || Input.GetKey(kc_kb_weapon) || Input.GetKey(kc_ms_select))
			{
				if (game.game_state != GameState.GS_PROFILES)
				{
					game.using_game_pad = false;
				}
			}
		}

		/// <summary>
		/// The "Pushing" methods report a held input (count above 0) and the "Pushed" methods
		/// report only the first call of a press (count equal to 1).
		/// </summary>
		public bool PushingFire()
		{
			return count_fire > 0;
		}
		
		public bool PushedSelect()
		{
			return count_select == 1;
		}

		public bool PushedSelectNotMouse()
		{
			return count_select_not_mouse == 1;
		}
		
		public bool PushedBack()
		{
			return count_back == 1;
		}

		public bool PushedWeapon()
		{
			return count_weapon == 1;
		}
		
		public bool PushedPause()
		{
			return count_pause == 1;
		}
		
		public bool PushedBomb()
		{
			return count_bomb == 1;
		}

		public bool PushingBomb()
		{
			// Also true while a trigger bound to bomb is held, because the trigger's gpto flag
			// only lasts one call.
			return (count_bomb > 0 || gpto_bomb_continuous);
		}
		
		public bool PushedBallistic()
		{
			return count_ballistic == 1;
		}

		public bool PushingBallistic()
		{
			return (count_ballistic > 0 || gpto_ballistic_continuous);
		}

		public bool PushedUp()
		{
			return count_menu_up == 1;
		}
		
		public bool PushedDown()
		{
			return count_menu_down == 1;
		}
		
		public bool PushedLeft()
		{
			return count_menu_left == 1;
		}
		
		public bool PushedRight()
		{
			return count_menu_right == 1;
		}
	}
}
