// Stand-in for Unity's Application (engine stand-in): an Android device; scene loading goes
// through EngineHost's scene registry; OpenURL and Quit are recorded for the host.
namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Requests a load of the named scene at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.pendingLoad = name ?? "";
		}

		/// <summary>Requests a load of the scene at that position in registration order.</summary>
		public static void LoadLevel(int index)
		{
			EngineHost.pendingLoad = EngineHost.SceneNameAt(index);
		}

		public static string loadedLevelName { get { return EngineHost.CurrentScene; } }

		public static int loadedLevel { get { return EngineHost.SceneIndex(EngineHost.CurrentScene); } }

		public static bool isEditor { get { return false; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void OpenURL(string url)
		{
			EngineHost.Record("OpenURL " + url);
		}

		public static void Quit()
		{
			EngineHost.Record("Quit");
		}
	}
}
