// Stand-in for Unity's immediate-mode GUI, GUISkin and GUIStyle (engine stand-in): nothing is
// drawn; a button is pressed by the host's click (EngineHost.Click) inside its Rect.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
	}

	public class GUIStyle
	{
	}

	public static class GUI
	{
		public static GUISkin skin;

		static List<string> drawn = new List<string>();
		static int drawnFrame = -1;

		// The labels of the buttons drawn in the latest OnGUI pass (this frame's, or the last
		// frame's between frames), for the host to show.
		public static List<string> LastButtons
		{
			get { return drawnFrame == Time.frameCount || drawnFrame == Time.frameCount - 1 ? drawn : new List<string>(); }
		}

		public static bool Button(Rect position, string text)
		{
			Drawn(text);
			return Pressed(position);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Drawn(image == null ? "(image)" : "(image " + image.name + ")");
			return Pressed(position);
		}

		static void Drawn(string label)
		{
			if (drawnFrame != Time.frameCount)
			{
				drawn = new List<string>();
				drawnFrame = Time.frameCount;
			}
			drawn.Add(label);
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		// A pending click inside the rect presses this button, and no other.
		static bool Pressed(Rect r)
		{
			if (!EngineHost.clickPending)
				return false;
			float x = EngineHost.clickX, y = EngineHost.clickY;
			if (x < r.x || y < r.y || x >= r.x + r.width || y >= r.y + r.height)
				return false;
			EngineHost.clickPending = false;
			return true;
		}
	}
}
