using UnityEngine;

/// <summary>
/// Car driven by IACar: while Active, inputacell (-1..1) pushes its Rigidbody forward or back and
/// inputsterring (-1..1, positive to the right) turns it, the velocity turning with the car.
/// </summary>
public class Car : MonoBehaviour
{
	/// <summary>
	/// The player's car (IACar then drives it toward the tapped point).
	/// </summary>
	public bool player;

	/// <summary>
	/// Engine on (StartEngine); the inputs are ignored until then.
	/// </summary>
	public bool Active;

	public float inputacell;

	public float inputsterring;

	/// <summary>
	/// Current speed, for IACar.
	/// </summary>
	public float velocity;

	/// <summary>
	/// The player's car drives toward the tap target (IACar.PlayerWay, moved by clickmove).
	/// </summary>
	public bool wayfolow;

	/// <summary>
	/// Thrust at full input, per unit of mass, and turn rate at full steering (degrees a second).
	/// </summary>
	private float aceleracao = 40f;
	private float giro = 120f;

	/// <summary>
	/// Liga o carro.
	/// </summary>
	void StartEngine ()
	{
		Active = true;
	}

	void FixedUpdate ()
	{
		Rigidbody corpo = GetComponent<Rigidbody>();
		velocity = corpo.velocity.magnitude;
		if (!Active || corpo.isKinematic) return;

		corpo.AddRelativeForce(Vector3.forward * Mathf.Clamp(inputacell, -1f, 1f) * aceleracao * corpo.mass);

		// Steering needs some speed and turns the other way when backing up, as a car does.
		float sentido = Vector3.Dot(corpo.velocity, transform.forward) < 0f ? -1f : 1f;
		float angulo = Mathf.Clamp(inputsterring, -1f, 1f) * giro * Time.fixedDeltaTime * Mathf.Clamp01(velocity / 5f) * sentido;
		if (angulo != 0f) {
			transform.Rotate(Vector3.up, angulo);
			corpo.velocity = Quaternion.AngleAxis(angulo, transform.up) * corpo.velocity;
		}
	}
}
