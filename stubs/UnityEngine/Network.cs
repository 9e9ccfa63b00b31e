// Stand-in for Unity's legacy networking (engine stand-in): one local peer, which is the server.
namespace UnityEngine
{
	public struct NetworkMessageInfo
	{
	}

	public class NetworkView : Behaviour
	{
		public bool isMine
		{
			get { return true; }
		}
	}

	public static class Network
	{
		public static bool isServer
		{
			get { return true; }
		}

		public static bool isClient
		{
			get { return false; }
		}

		// With no other peers, the copy is made here only, then told it was network-instantiated.
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object copy = Object.Instantiate(prefab, position, rotation);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			if (go)
				go.SendMessage("OnNetworkInstantiate", new NetworkMessageInfo(), SendMessageOptions.DontRequireReceiver);
			return copy;
		}
	}
}
