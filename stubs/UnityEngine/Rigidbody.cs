// Stand-in for Unity's Rigidbody (engine stand-in): a plain body that Physics.Step moves.
namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public RigidbodyInterpolation interpolation;

		// Force added since the last physics step, in world space.
		internal Vector3 force;

		public void AddRelativeForce(Vector3 f)
		{
			force += transform.TransformDirection(f);
		}
	}
}
