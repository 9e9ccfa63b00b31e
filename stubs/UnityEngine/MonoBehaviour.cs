// Stand-in for Unity's MonoBehaviour (engine stand-in): base of the game's scripts. The player
// loop (EngineHost) calls their Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDisable and OnDestroy by name, public or private.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Awake has run.</summary>
		internal bool awoken;

		/// <summary>OnEnable has run and OnDisable not since: the script is running.</summary>
		internal bool running;

		/// <summary>Start has run.</summary>
		internal bool started;

		/// <summary>Runs the coroutine now up to its first yield, then once a frame: yield null waits a
		/// frame, a WWW until it is done, a Coroutine until it ends, an IEnumerator runs inside it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
