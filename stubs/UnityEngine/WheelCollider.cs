// Stand-in for Unity's WheelCollider, WheelHit and WheelFrictionCurve (engine stand-in).
namespace UnityEngine
{
	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float steerAngle;
		public WheelFrictionCurve sidewaysFriction;

		Vector3 WheelPosition
		{
			get { return transform.TransformPoint(center); }
		}

		// The wheel touches the ground y = 0 when its lowest point, suspension relaxed, reaches it.
		public bool isGrounded
		{
			get { return WheelPosition.y - radius - suspensionDistance <= 0.0001f; }
		}

		// Turns per minute from the speed of the body the wheel belongs to, along the wheel's forward.
		public float rpm
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb && radius > 0f)
						return Vector3.Dot(rb.velocity, transform.forward) / (2f * Mathf.PI * radius) * 60f;
				}
				return 0f;
			}
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!isGrounded)
				return false;
			Vector3 p = WheelPosition;
			hit.point = new Vector3(p.x, 0f, p.z);
			hit.normal = Vector3.up;
			hit.collider = Physics.Ground;
			return true;
		}
	}
}
