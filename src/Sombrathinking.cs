using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so the component has no effect.
/// </summary>
public class Sombrathinking : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
