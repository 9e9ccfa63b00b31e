/*
 * Moves the object to startPos once in Start, in world or local space according to isGlobal, then
 * disables itself.
 */
using UnityEngine;

public class SetStartPos : MonoBehaviour {

	public Vector3 startPos;
	public bool isGlobal;

	// Use this for initialization
	void Start () {
		
		if(isGlobal){ 
			transform.position = startPos;
		}
		else{
			transform.localPosition = startPos;
		}
		
		enabled = false;
	}
}
