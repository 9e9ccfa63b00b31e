// Stand-in for Unity's Screen (engine stand-in): the device screen size the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
	}
}
