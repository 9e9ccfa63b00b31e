// Stand-in for Unity's Collider and Collision (engine stand-in): plain data.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
	}
}
