/*
 * Lets the player collect this object with Interact while inside its trigger, handing it to the
 * active inventory.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	
	private bool playerInZone;
	
	void Update()
	{
		// Skipped while the player controller is disabled, as during BreakerBox's level fade.
		if(playerInZone && Input.GetKeyDown(CustomInput.GetKey("Interact")) && PlayerController.activePlayer.enabled)
		{
			PlayerInventory.activeInventory.CollectPickup(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			playerInZone = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			playerInZone = false;
		}
	}
}
