// Stand-in for Unity's Input (engine stand-in): keys, the mouse/touch, fed by EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
		internal static readonly List<KeyCode> frameKeys = new List<KeyCode>();
		internal static bool mouseHeld;
		internal static bool mouseDownPending;
		internal static bool mouseDownThisFrame;
		internal static Vector3 mouse;

		public static bool GetKey(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDownThisFrame; }

		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>A key by its input name ("r", "escape", "space", ...).</summary>
		internal static KeyCode KeyFromName(string name)
		{
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			if (name.Length == 1)
			{
				char c = char.ToLowerInvariant(name[0]);
				if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
				if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
			}
			switch (name.ToLowerInvariant())
			{
				case "enter": return KeyCode.Return;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		/// <summary>Start of a frame: the keys pressed since the last frame count during this one.</summary>
		internal static void BeginFrame()
		{
			frameKeys.Clear();
			frameKeys.AddRange(pendingKeys);
			pendingKeys.Clear();
			mouseDownThisFrame = mouseDownPending;
			mouseDownPending = false;
		}

		internal static void EndFrame()
		{
			frameKeys.Clear();
			mouseDownThisFrame = false;
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			frameKeys.Clear();
			mouseHeld = false;
			mouseDownPending = false;
			mouseDownThisFrame = false;
			mouse = Vector3.zero;
		}
	}
}
