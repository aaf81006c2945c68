// Stand-in of Unity's Input, Time and KeyCode: the host (examples/Host) and the tests feed them each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public static class Input
	{
		static bool[] held = new bool[512];
		static bool[] down = new bool[512];
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse_delta;
		public static string inputString = string.Empty;
		public static Vector3 mousePosition;
		public static bool anyKeyDown;

		// One frame: the keys held now (a key not held last frame is down), the text typed, the mouse and the set axes.
		public static void Feed(KeyCode[] keys, string text, Vector3 mouse, Dictionary<string, float> axis_values)
		{
			bool[] now = new bool[512];
			for (int i = 0; i < keys.Length; i++)
				now[(int)keys[i]] = true;
			anyKeyDown = false;
			for (int i = 0; i < now.Length; i++)
			{
				down[i] = now[i] && !held[i];
				anyKeyDown |= down[i];
			}
			held = now;
			inputString = text;
			mouse_delta = new Vector3(mouse.x - mousePosition.x, mouse.y - mousePosition.y, 0f);
			mousePosition = mouse;
			axes = axis_values;
		}

		public static bool GetKey(KeyCode k) { return held[(int)k]; }
		public static bool GetKeyDown(KeyCode k) { return down[(int)k]; }

		// Named axes are set by the feeder; "Mouse X"/"Mouse Y" follow the mouse's motion as Unity's do (0.1 a pixel).
		public static float GetAxis(string name)
		{
			float v;
			if (axes.TryGetValue(name, out v))
				return v;
			if (name == "Mouse X")
				return mouse_delta.x * 0.1f;
			if (name == "Mouse Y")
				return mouse_delta.y * 0.1f;
			return 0f;
		}
	}

	// Unity's key numbers.
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}
}
