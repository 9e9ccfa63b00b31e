// Stand-in for Unity's Debug (engine stand-in): the log goes to the console when EngineHost.Echo is on.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			if (EngineHost.Echo) Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}
	}
}
