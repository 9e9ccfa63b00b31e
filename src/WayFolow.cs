using UnityEngine;

/// <summary>
/// Slot guide of an acelera car: turns the car's heading and velocity toward the current waypoint
/// of its lane, moves on to the next waypoint when it reaches one (counting waypoints and laps in
/// acelera), and on recovery puts the car back in its slot at the last waypoint passed.
/// </summary>
public class WayFolow : MonoBehaviour
{
	/// <summary>
	/// Current waypoint of the lane (a nextWay); acelera.Start sets the lane's first one.
	/// </summary>
	public GameObject WayPoint;

	/// <summary>
	/// Set to put the car back on its lane (HUD Reslot, or acelera when it flew off the slot).
	/// </summary>
	public bool recovery;

	/// <summary>
	/// Distance at which a waypoint counts as reached (it also counts once it falls behind).
	/// </summary>
	private float raio = 0.5f;

	private acelera carro;
	private Rigidbody corpo;

	/// <summary>
	/// Last waypoint passed, where recovery puts the car back.
	/// </summary>
	private GameObject ultimo;

	/// <summary>
	/// Start of the lane: the grid position and rotation, used by a recovery before any waypoint.
	/// </summary>
	private Vector3 posicaoInicial;
	private Quaternion rotacaoInicial;

	/// <summary>
	/// Height of the car above its lane's waypoints, taken on the grid.
	/// </summary>
	private float altura;
	private bool medido;

	void Start ()
	{
		carro = GetComponent<acelera>();
		corpo = GetComponent<Rigidbody>();
	}

	void FixedUpdate ()
	{
		if (carro == null || WayPoint == null) return;
		if (!medido) {
			// First step with a lane: the car still sits on its grid spot.
			medido = true;
			posicaoInicial = transform.position;
			rotacaoInicial = transform.rotation;
			altura = transform.position.y - WayPoint.transform.position.y;
		}
		if (recovery) {
			Recupera();
			return;
		}
		// Parked (podium) or off the slot: the guide lets go.
		if (!carro.active || !carro.energized || corpo.isKinematic) return;

		Vector3 ate = Plano(WayPoint.transform.position - transform.position);
		// Reached, or passed within this step (the waypoint is no longer ahead of the heading).
		if (ate.magnitude < raio || Vector3.Dot(Plano(transform.forward), ate) <= 0f) {
			Passou();
			ate = Plano(WayPoint.transform.position - transform.position);
		}
		carro.distancia = Vector3.Distance(WayPoint.transform.position, transform.position);

		if (ate.magnitude > 0f) {
			// The slot: heading and horizontal velocity point at the waypoint.
			float rumo = Mathf.Atan2(ate.x, ate.z) * Mathf.Rad2Deg;
			Vector3 angulos = transform.eulerAngles;
			transform.rotation = Quaternion.Euler(angulos.x, rumo, angulos.z);
			Vector3 v = corpo.velocity;
			Vector3 vh = ate.normalized * Plano(v).magnitude;
			corpo.velocity = new Vector3(vh.x, v.y, vh.z);
		}
	}

	/// <summary>
	/// Counts the waypoint just reached and moves on to the next one; a finish waypoint counts a
	/// lap. The first crossing of the line, from the grid, makes voltas 1.
	/// </summary>
	private void Passou ()
	{
		nextWay wy = WayPoint.GetComponent<nextWay>();
		ultimo = WayPoint;
		carro.Wayspassed++;
		carro.Wayspassedlap++;
		if (wy.finish) {
			carro.voltas++;
			carro.Lapcomplete = true;
			carro.Wayspassedlap = 0;
		}
		WayPoint = wy.Proximo;
	}

	/// <summary>
	/// Puts the car back in its slot at the last waypoint passed (the grid before any), facing the
	/// current waypoint, stopped and energized.
	/// </summary>
	private void Recupera ()
	{
		recovery = false;
		if (ultimo != null) {
			Vector3 p = ultimo.transform.position;
			transform.position = new Vector3(p.x, p.y + altura, p.z);
			Vector3 ate = Plano(WayPoint.transform.position - p);
			transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(ate.x, ate.z) * Mathf.Rad2Deg, 0f);
		} else {
			transform.position = posicaoInicial;
			transform.rotation = rotacaoInicial;
		}
		corpo.velocity = Vector3.zero;
		carro.energized = true;
		carro.distancia = Vector3.Distance(WayPoint.transform.position, transform.position);
	}

	private static Vector3 Plano (Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}
}
