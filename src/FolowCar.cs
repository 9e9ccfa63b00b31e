using UnityEngine;

/// <summary>
/// Race camera following target. While cameran is below 3 the view is the player's choice
/// (MainScript.cameraSec: 0 chase, 1 high chase, 2 from above); 3 (race over) and 4 (online race
/// over), set at the finish, are kept and show the car from the front.
/// </summary>
public class FolowCar : MonoBehaviour
{
	/// <summary>
	/// The car followed.
	/// </summary>
	public GameObject target;

	/// <summary>
	/// Front point of the car ("train"), where the camera looks.
	/// </summary>
	public Transform targetfront;

	/// <summary>
	/// The car's acelera: the camera pulls back as its speed grows.
	/// </summary>
	public acelera targetacel;

	/// <summary>
	/// View in use: 0..2 follow MainScript.cameraSec, 3 and 4 are the finish views.
	/// </summary>
	public int cameran;

	/// <summary>
	/// Distance behind and height above the car for the views 0, 1, 2 and the finish view.
	/// </summary>
	private float[] distancias = { 12f, 20f, 2f, -10f };
	private float[] alturas = { 5f, 12f, 35f, 3f };

	void LateUpdate ()
	{
		if (cameran < 3) cameran = MainScript.cameraSec;
		if (target == null) return;

		int vista = cameran < 3 ? Mathf.Clamp(cameran, 0, 2) : 3;
		Transform carro = target.transform;
		Vector3 frente = new Vector3(carro.forward.x, 0f, carro.forward.z);
		if (frente.magnitude > 0f) frente = frente.normalized;
		float recuo = distancias[vista];
		if (targetacel != null && vista < 3) recuo += targetacel.velocity / 20f;

		Vector3 desejada = carro.position - frente * recuo + Vector3.up * alturas[vista];
		transform.position = Vector3.Lerp(transform.position, desejada, Mathf.Clamp01(Time.deltaTime * 3f));

		Vector3 alvo = targetfront != null ? targetfront.position : carro.position;
		Vector3 olhar = alvo - transform.position;
		float horizontal = new Vector3(olhar.x, 0f, olhar.z).magnitude;
		if (olhar.magnitude > 0f) {
			transform.rotation = Quaternion.Euler(-Mathf.Atan2(olhar.y, horizontal) * Mathf.Rad2Deg, Mathf.Atan2(olhar.x, olhar.z) * Mathf.Rad2Deg, 0f);
		}
	}
}
