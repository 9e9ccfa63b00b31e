using UnityEngine;

public class TimeDestroy : MonoBehaviour
{
	
	public float TimeToDestroy;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		TimeToDestroy -= Time.deltaTime;
		// The object is destroyed once the timer drops below zero. A start value below zero
		// destroys it on the first frame.
		if (TimeToDestroy < 0)
			{
				Destroy(gameObject);
			}
	}
}
