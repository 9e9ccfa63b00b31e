/*
 * Drives a car along waypoints that are chained through nextWay.Proximo. This runs for AI cars
 * and, when wayfolow is set, for the player's car. Each frame the throttle and steering are reset
 * and then rebuilt. Slow driving triggers a reversing manoeuvre, or a respawn that lerps the
 * kinematic car to a point above its target. Near the target, every entry in Waypoints moves one
 * link ahead, and CurrentIATrack picks the new target. The chosen index and braking value are
 * buffered per sector, and faster sectors are copied into IdealLap and IdealLapAcell, which later
 * AI choices read back.
 */
using UnityEngine;

public class IACar : MonoBehaviour {
public GameObject[] Waypoints;// This var is assigned externaly so I needed to not hide it on inspec
private GameObject Wayatual;
public GameObject PlayerWay;
public float tolerancia;
public float toleranciar;
public float totaltolerancia;
public int CurrentIATrack;
public float Dificult;
public float distancia;
public float angle;
public Car car;
public int Wayspassed;
public int WayspassedLap;
public bool lapcomplete;
public bool finish;
public int[]IdealLap;
public int[]IdealLapAcell;
public float IdealLapTime;
public float[]IdealSectorTimes;
public int indexsector;
public int acumulaway;
public int[]Currentsector;
public int[] CurrentsectorAcell;
public float CurrentsectorTime;
public bool recover;
public float LowSpeed = 5;
public float distanciaderespaw = 400;
public float toleranciademanobra = 3;
public float Toleranciatotal = 30;
public float razaodefrenagem = 200;
public float distanciadetroca = 90;
private clickmove clm;
public int niveldaia;
private bool umavez = true;

	// Use this for initialization
	void Start () {
		// Seeds every ideal slot with the starting braking value and index; IdealLap must be at
		// least as long as IdealLapAcell.
		for(int i = 0; i < IdealLapAcell.Length ;i++){
			IdealLapAcell[i] = (int)razaodefrenagem;
			IdealLap[i] = CurrentIATrack;
		}
		car = (Car)GetComponent("Car");
		// Player cars switch targets from 120 units away and place their click marker at the car's
		// position.
		if(car.player ){
			distanciadetroca = 120;
			PlayerWay.transform.position = transform.position;
			clm = (clickmove)PlayerWay.GetComponent("clickmove");
		}
		
		Wayatual = Waypoints[Random.Range(0,Waypoints.Length)];
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		// Nothing runs while the car is inactive or the time scale is below 1, which includes
		// pause.
		if(!car.Active || Time.timeScale < 1){
			return;
		}
		car.inputacell = 0;
		car.inputsterring = 0;
		if(!car.player){
			// The sector time grows by deltaTime/6, which offsets the time scale of 6 that the HUD
			// sets.
			CurrentsectorTime += Time.deltaTime/6;
		}
		// After finishing, the player's car is handed over to the AI branch.
		if(finish  && car.player){
			car.player = false;
		}
		
		// Stuck timers grow by a fixed step per frame, independent of the frame's length.
		float step = Time.fixedDeltaTime/6;
		Vector3 forwardkart = transform.TransformDirection(Vector3.forward);
		
		float velocity = rigidbody.velocity.magnitude;
		
		Vector3 direction = Wayatual.transform.position - transform.position;
		Vector3 forwardCar = transform.TransformDirection(Vector3.right);
		// The angle is measured against the car's right axis, so 90 means the target is straight
		// ahead; steering of -(angle-90)/60 gives 0.5 at an angle of 60.
		angle = Vector3.Angle (direction, forwardCar);
		
		distancia = Vector3.Distance(Wayatual.transform.position,transform.position);
		
			if(velocity < LowSpeed){
				tolerancia += step;
				
				totaltolerancia += step;
			}else{
					totaltolerancia = 0;
					tolerancia = 0;
			}
			
			if(car.player){
				if(Input.GetKey("r")){
						recover = true;
						rigidbody.isKinematic = true;
				}		
			}
			
			// The car respawns when stuck too long or when it is farther from the target than
			// distanciaderespaw, which is reset to the target distance plus 80 on each switch.
			if(totaltolerancia > Toleranciatotal || distancia > distanciaderespaw){
				recover = true;
				rigidbody.isKinematic = true;
				totaltolerancia = 0;
			}
			
			if(recover){
				transform.position = Vector3.Lerp(transform.position,Wayatual.transform.position+Vector3.up*10,Time.fixedDeltaTime);
			
					transform.rotation = Quaternion.Lerp(transform.rotation,Wayatual.transform.rotation,Time.fixedDeltaTime);
				
			}
			// Recovery ends within 10 units of the point above the target; physics is restored and
			// the player's marker is moved to the car.
			if(Vector3.Distance(transform.position,Wayatual.transform.position+Vector3.up*10) < 10 && recover){
				recover = false;
			
				rigidbody.isKinematic = false;
				if(PlayerWay)	
					PlayerWay.transform.position = transform.position;
				
			}
			
			// Roughly facing the target cancels the manoeuvre timer.
			if(angle > 80 && angle < 105){
				tolerancia = 0;
			}
			// The manoeuvre reverses at full throttle and steers the opposite way; it ends once
			// toleranciar, counted only while slow, also passes toleranciademanobra.
			if(tolerancia > toleranciademanobra){
				
				if(velocity < LowSpeed){
					toleranciar += step;
				}
				if(toleranciar > toleranciademanobra){
					
					tolerancia = 0;
					toleranciar = 0;
				}
				car.inputacell = -1;
				car.inputsterring = (angle-90)/100 ;
				
				
			}else{
				// Every candidate waypoint advances one link; umavez lets the finish line count
				// once, until more than two waypoints of the new lap have passed.
				if(distancia < distanciadetroca && !recover){
					for(int i = 0;i<Waypoints.Length; i++){
						nextWay wy = (nextWay)Waypoints[i].GetComponent("nextWay");
						Waypoints[i] = wy.Proximo;
						if(wy.finish && umavez){
							umavez = false;
							lapcomplete = true;
							WayspassedLap = 0;
							if(IdealSectorTimes[indexsector] > CurrentsectorTime || IdealSectorTimes[indexsector] == 0){
								// Only the waypoints of the sector filled so far are kept.
								for(int k = 0; k < acumulaway; k++){
									
										IdealLap[indexsector*Currentsector.Length + k] = Currentsector[k];
										IdealLapAcell[indexsector*Currentsector.Length + k] = CurrentsectorAcell[k];
										
								}
								niveldaia ++;
							}
							CurrentsectorTime = 0;
							
							
							acumulaway = 0;
							indexsector = 0;
						}
						
					}
					if(WayspassedLap > 2){
						umavez = true;
					}
					// Buffers the chosen index and braking value; with a buffer length of 5,
					// sector 2 writes IdealLap[10..14] once the buffer fills.
					Currentsector[acumulaway] = CurrentIATrack;
					CurrentsectorAcell[acumulaway] = (int)razaodefrenagem;
					acumulaway ++;
					if(acumulaway > Currentsector.Length-1){
						if(IdealSectorTimes[indexsector] > CurrentsectorTime || IdealSectorTimes[indexsector] == 0)
						{
							// niveldaia rises only when an existing sector time is beaten, not on
							// the first fill.
							if(IdealSectorTimes[indexsector] != 0){
								niveldaia ++;
							}
							
							IdealSectorTimes[indexsector] = CurrentsectorTime;
							for(int k = 0; k < Currentsector.Length; k++){
									
										IdealLap[indexsector*Currentsector.Length + k] = Currentsector[k];
										IdealLapAcell[indexsector*Currentsector.Length + k] = CurrentsectorAcell[k];
								}
						}
						CurrentsectorTime = 0;
						
						
						acumulaway = 0;
						indexsector++;
					}
					if(!car.player){
						// The AI follows the ideal lap, but with a 10% chance, or always while
						// niveldaia is below 2, it picks a random braking value from 80..149 and a
						// random index.
						CurrentIATrack = IdealLap[WayspassedLap];
						razaodefrenagem = IdealLapAcell[WayspassedLap];
						if(	Random.Range(0,100)<10 || niveldaia < 2){
							razaodefrenagem = Random.Range(80,150);
						}
						if(	Random.Range(0,100)<10 || niveldaia < 2){
							CurrentIATrack = Random.Range(0,Waypoints.Length);
						}
					}else{
						CurrentIATrack = 2;
					}
					
					Wayspassed ++;
					WayspassedLap ++;
					Wayatual = Waypoints[CurrentIATrack];
					
					distanciaderespaw = Vector3.Distance(Wayatual.transform.position,transform.position)+80;
					if(razaodefrenagem < 10){
						razaodefrenagem = 10;
					}
					
				}
				
				// The look-ahead walks velocity/30 links ahead, so at a velocity of 95 it looks
				// three waypoints on.
				GameObject Way = Wayatual;
				
				for(int i = 0; i < (int)car.velocity/30;i++){
						nextWay wy = (nextWay)Way.GetComponent("nextWay");
						Way = wy.Proximo;
				}
				if(!car.player){
					float dif =	Quaternion.Angle(transform.rotation,Way.transform.rotation );
					// The throttle eases with the heading gap, 1 - dif²/100000, so a gap of 100
					// degrees gives 0.9.
					float dif2 = 1-dif*dif/100000;
					if(dif2>1){
						dif2 = 1;
					}
					if(dif2<-1){
						dif2 = -1;
					}
					car.inputacell = dif2;
					
					// this is the code for facing the direction
					car.inputsterring = -(angle-90)/60 ;
					
					if(angle < 1){
						car.inputsterring = 0;
					}
					if(car.velocity < 10){
						return;
					}
					RaycastHit hit;
						// A car up to 70 units ahead makes a skilled AI (niveldaia above 4) jump
						// to a random target and steer twice as hard; other cars coast within 40
						// units.
						if (Physics.Raycast(transform.position, forwardkart, out hit, 70))
						{
							if(hit.collider.tag.Equals("Car")){
								if(niveldaia > 4){
									CurrentIATrack = Random.Range(0,Waypoints.Length);
									car.inputsterring = -(angle-90)/30 ;
								}else{
								Debug.DrawLine (transform.position, hit.point);
								
									if(hit.distance < 40){
										car.inputacell = 0;
									}
								}
							}
							
						}
				}
				if(car.player && car.wayfolow){
					
					if(clm.click){
						Vector3 velocity2 = PlayerWay.transform.position - transform.position;
						Vector3 forwardCar2 = transform.TransformDirection(Vector3.right);
						float angle2 = Vector3.Angle (velocity2, forwardCar2);
						// While clicking, the throttle is the marker distance divided by 40,
						// capped at 1, and is cut below 0.5 (20 units); a marker 60 units away
						// gives 1.5, capped to 1.
						float distance2 = Vector3.Distance(PlayerWay.transform.position,transform.position)/40;
						
						if(distance2 > 0.5f){
						
							car.inputacell = distance2;
						}else{
							car.inputacell = 0;
						}
						
						if(car.inputacell > 1){
							car.inputacell = 1;
						}
						if(car.inputacell < -1){
							car.inputacell = -1;
						}
						car.inputsterring = -(angle2-90)/60 ;
					}else{
						car.inputacell = 0;
					}
					
				}
			}
			
			
		
	}
}
