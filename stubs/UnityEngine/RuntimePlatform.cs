// Stand-in for Unity's RuntimePlatform (engine stand-in).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
	}
}
