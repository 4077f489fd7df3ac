// Stand-in for the Unity engine: keyboard and mouse input, fed by the host a frame at a time.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode {
		None, Backspace, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, KeypadMinus, KeypadPlus, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow,
		LeftShift, LeftControl, Mouse0, Mouse1
	}

	public static class Input {
		static readonly Dictionary<KeyCode, int> holds = new Dictionary<KeyCode, int>();
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static string typed = string.Empty;
		public static string inputString { get; private set; }
		public static Vector3 mousePosition { get; set; }

		// Host side: the key is down for the next n frames.
		public static void Hold(KeyCode key, int frames) { holds[key] = frames; }
		public static void Press(KeyCode key) { Hold(key, 1); }
		public static void Type(string text) { typed += text; }

		internal static void Reset() {
			holds.Clear();
			now = new HashSet<KeyCode>();
			before = new HashSet<KeyCode>();
			typed = string.Empty;
			inputString = string.Empty;
			mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		}

		internal static void NextFrame() {
			before = now;
			now = new HashSet<KeyCode>();
			foreach (KeyCode k in new List<KeyCode>(holds.Keys)) {
				now.Add(k);
				if (--holds[k] <= 0) holds.Remove(k);
			}
			inputString = typed;
			if (GetKeyDown(KeyCode.Return)) inputString += "\n";
			if (GetKeyDown(KeyCode.Backspace)) inputString += "\b";
			typed = string.Empty;
		}

		public static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
	}
}
