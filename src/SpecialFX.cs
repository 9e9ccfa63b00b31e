/*
 * Receives Unity collision callbacks for a car and holds its particle, collider and spark sound
 * references.
 */
using UnityEngine;

public class SpecialFX : MonoBehaviour
{	
	public GameObject amassador;
	
	public Transform ParticlePosition;
	
	public ParticleEmitter ParticleEm;
	
	public Collider	colisor;
	
	public AudioSource	Faisca;
	
	void OnCollisionEnter(Collision hit)
	{
		
		if (hit.relativeVelocity.magnitude > 100)	{
		}
	}
		
	void OnCollisionStay(Collision hit)
	{	
		
	}
	
}
