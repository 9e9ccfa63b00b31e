/*
 * Starts the wheel model as a child of this object, loading it by resource name from the linked
 * car's chosen tyre.
 */
using UnityEngine;

public class RodaChoose : MonoBehaviour
{
		public acelera acelerae;

	// Use this for initialization
	void Start ()
	{
		GameObject refe = null;
		// Only the player's car uses its chosen tyre, 0 to 6. All other cars get roda1.
		if(acelerae && acelerae.player){
			switch (acelerae.pneuR)	{
			case 0: 
				refe = (GameObject)Resources.Load("roda1");
				break;
			case 1:
				refe = (GameObject)Resources.Load("roda2");
				break;
			case 2:
				refe = (GameObject)Resources.Load("roda3");
				break;
			case 3:
				refe = (GameObject)Resources.Load("roda4");
				break;
			case 4:
				refe = (GameObject)Resources.Load("roda5");
				break;
			case 5:
				refe = (GameObject)Resources.Load("roda6");
				break;
			case 6:
				refe = (GameObject)Resources.Load("roda7");
				break;
			}
		} else {
			refe = (GameObject)Resources.Load("roda1");
		}
		// The wheel is spawned at this transform's pose and parented to it, so it moves with the
		// car.
		GameObject reff = (GameObject)Instantiate(refe, transform.position, transform.rotation);
		reff.transform.parent = transform;
	}
}
