using UnityEngine;

public class Rotaciona : MonoBehaviour
{
	
	public Vector3 velocidade;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		// Turns by velocidade degrees every physics step, so the spin rate depends on the fixed
		// timestep.
		transform.Rotate(velocidade);
	}
}
