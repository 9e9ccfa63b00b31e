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
		internal static Vector3 mouse;

		public static bool GetKey(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>A key by its input name ("r", "escape", ...).</summary>
		internal static KeyCode KeyFromName(string name)
		{
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		/// <summary>Start of a frame: the keys pressed since the last frame count during this one.</summary>
		internal static void BeginFrame()
		{
			frameKeys.Clear();
			frameKeys.AddRange(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void EndFrame()
		{
			frameKeys.Clear();
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			frameKeys.Clear();
			mouseHeld = false;
			mouse = Vector3.zero;
		}
	}
}
