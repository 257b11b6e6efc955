/*
 * Moves the spell forward at 2 units per second until it touches the player, who dies, or level
 * geometry; then it stops moving and emitting and is destroyed 2 seconds later, or else 25 seconds
 * after Start.
 */
using UnityEngine;

public class SpellProjectile : MonoBehaviour
{
	const float moveSpeed = 2;
	
	Transform myTransform;
	
	public ParticleEmitter myEmitter;
	
	bool hit;
	
	void Start()
	{
		myTransform = transform;
		Destroy(gameObject, 25);
	}
	
	void Update()
	{
		if (!hit)
			myTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only the first contact counts.
		if (hit)
			return;
		
		if (other.tag == "Player")
		{
			PlayerDeath.Die();
			myEmitter.emit = false;
			hit = true;
			Destroy(gameObject, 2);
		}
		else if (other.tag == "Geometry")
		{
			myEmitter.emit = false;
			hit = true;
			Destroy(gameObject, 2);
		}
	}
}
