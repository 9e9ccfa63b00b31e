// Stand-in for Unity's Physics and RaycastHit (engine stand-in): bodies over flat ground at y = 0.
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		const float Gravity = -9.81f;
		static Collider ground;

		// The ground's collider, on a plain object made when a ray first hits it in a scene.
		internal static Collider Ground
		{
			get
			{
				if (!ground)
					ground = new GameObject("Ground").AddComponent<Collider>();
				return ground;
			}
		}

		// One fixed step (EngineHost's player loop calls it): every non-kinematic body on an active
		// object takes its forces, gravity and drag, moves, and is kept above the ground.
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in EngineHost.Live<Rigidbody>().ToList())
			{
				Vector3 f = rb.force;
				rb.force = Vector3.zero;
				if (rb.isKinematic)
					continue;
				float mass = rb.mass > 0f ? rb.mass : 1f;
				Vector3 v = rb.velocity + f * (dt / mass);
				if (rb.useGravity)
					v.y += Gravity * dt;
				v *= Mathf.Clamp01(1f - rb.drag * dt);
				Vector3 w = rb.angularVelocity * Mathf.Clamp01(1f - rb.angularDrag * dt);

				Transform t = rb.transform;
				Vector3 p = t.position + v * dt;
				if (p.y < 0f)
				{
					p.y = 0f;
					if (v.y < 0f)
						v.y = 0f;
				}
				t.position = p;
				if (w.magnitude > 0f)
					t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
				rb.velocity = v;
				rb.angularVelocity = w;
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			return Raycast(origin, direction, out hit, float.PositiveInfinity);
		}

		// Only the ground plane y = 0 is hit, by a ray from above it pointing down.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			if (origin.y < 0f || d.y >= 0f)
				return false;
			float t = origin.y / -d.y;
			if (t > distance)
				return false;
			hit.point = new Vector3(origin.x + d.x * t, 0f, origin.z + d.z * t);
			hit.normal = Vector3.up;
			hit.distance = t;
			hit.collider = Ground;
			return true;
		}
	}
}
