/*
 * On Player entry, turns the player toward target at speed, then removes this component so it
 * fires only once.
 */
using UnityEngine;

public class LookAtTrigger : MonoBehaviour 
{
	public Transform target;
	public float speed = 1;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			PlayerLookAt.Look(target.position, speed);
			Destroy(this);
		}
	}
}
