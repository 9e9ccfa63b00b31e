// Stand-in for Unity's Camera (engine stand-in): plain data, nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
	}
}
