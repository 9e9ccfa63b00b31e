using UnityEngine;

public class Alinhamentoderoda : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;   // The wheel collider object that this wheel object represents
    public bool FlipWeel;                         // Used to mirror the wheel, a left wheel needs this
    private float RotationValue;                  // The amount of built-up wheel rotation
    private float tirepressure = 0.5f;            // Allow the tire to go a bit sunk into the ground when the suspension is totally relaxed
    public GameObject Malha;                      // The visible wheel
    private float offset = 0.50f;
	
	public Rigidbody car;
	public Car carScript;
	private float count;

    // Set the scale of the wheel to be the same as the wheel collider
    void Start()
    {
        // Negating X mirrors the mesh; both sides get the same 4.3 factor.
        if (FlipWeel)
            Malha.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z) * 4.3f; // LEFT SIDE
        else
            Malha.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z) * 4.3f; // RIGHT SIDE
    }

    void Update()
    {
        if (null == Malha)
            return;

        RaycastHit wheelHit;

        // Find the position of the wheel in world coordinates (i chose the center)
        Vector3 wheelPosition = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);

        // Send out a raycast in world coordinates to see if the wheel has hit the ground
        if (Physics.Raycast(wheelPosition, -CorrespondingCollider.transform.up, out wheelHit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius + tirepressure))
        {
            // On a hit the wheel centre sits radius + tirepressure above the contact point, moved
            // sideways by offset; flipped wheels move along -right.
            if (FlipWeel)
                Malha.transform.position = wheelHit.point + CorrespondingCollider.transform.up * (CorrespondingCollider.radius + tirepressure) - transform.right * offset;
            else
                Malha.transform.position = wheelHit.point + CorrespondingCollider.transform.up * (CorrespondingCollider.radius + tirepressure) + transform.right * offset;
        }
        else
        {
            // No ground within reach, so the mesh hangs at full suspension travel below the
            // collider centre.
            if (FlipWeel)
                Malha.transform.position = wheelPosition - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance - transform.right * offset;
            else
                Malha.transform.position = wheelPosition - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance + transform.right * offset;
        }

        Malha.transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
        // rpm * 6 turns revolutions per minute into degrees per second (360 / 60); e.g. 100 rpm
        // over a 0.02 s frame adds 12 degrees. It is added after the rotation is set, so the mesh
        // shows last frame's value.
        RotationValue += (CorrespondingCollider.rpm * 6 * Time.deltaTime);

        WheelHit info;
        CorrespondingCollider.GetGroundHit(out info);
    }
}
