// Stand-in for Unity's Coroutine (engine stand-in): what StartCoroutine returns; another
// coroutine may yield it to wait until it ends.
namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal bool done;

		internal Coroutine()
		{
		}
	}
}
