using UnityEngine;

/// <summary>
/// The player's tap target: while the screen is held, click is true and the object moves to the
/// point of the ground under the touch.
/// </summary>
public class clickmove : MonoBehaviour
{
	public bool click;

	/// <summary>
	/// Vertical field of view assumed for the camera, in degrees.
	/// </summary>
	private float campoDeVisao = 60f;

	void Update ()
	{
		click = Input.GetMouseButton(0);
		if (!click) return;

		Vector3 tela = Input.mousePosition;
		Camera cam = (Camera)FindObjectOfType(typeof(Camera));
		if (cam == null) {
			// No camera: the screen point maps plainly onto the ground (x, 0, y).
			transform.position = new Vector3(tela.x, 0f, tela.y);
			return;
		}
		// Ray from the camera through the touched point of the screen.
		Transform t = cam.transform;
		float meia = Screen.height / 2f;
		float escala = Mathf.Tan(campoDeVisao / 2f * Mathf.Deg2Rad) / meia;
		Vector3 direcao = t.forward + t.right * ((tela.x - Screen.width / 2f) * escala) + t.up * ((tela.y - meia) * escala);
		direcao = direcao.normalized;
		RaycastHit hit;
		if (Physics.Raycast(t.position, direcao, out hit)) {
			transform.position = hit.point;
		}
	}
}
