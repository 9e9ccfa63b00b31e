// Stand-in for Unity's Collider, BoxCollider and Collision (engine stand-in): plain data.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Vector3 relativeVelocity;
	}
}
