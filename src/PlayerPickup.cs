/*
 * Swaps the held pickup for a collider inside the trigger when Interact is pressed: the new one is
 * hidden and parented, and the old one is released as a visible, unparented trigger.
 */
using UnityEngine;

public class PlayerPickup : MonoBehaviour {
	
	public GameObject curItem;
	
	public GUIText status;
	// Use this for initialization
	void Start () 
	{
		status.text = "No Item";
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if(curItem != null)
		{
			status.text = curItem.name;	
		}
	}
	
	void OnTriggerStay(Collider collision)
	{		
		if(Input.GetButtonDown("Interact"))
		{
			if(curItem == null)
			{
				CollectPickup(collision.gameObject);
			}
			else
			{
				// The old item is saved first because CollectPickup overwrites curItem.
				GameObject holding = curItem;
				CollectPickup(collision.gameObject);
				holding.active = true;
				holding.transform.parent = null;
				holding.collider.isTrigger = true;
			}
		}
	}
	
	void CollectPickup(GameObject pickup)
	{
		curItem = pickup;
		curItem.transform.parent = transform;
		curItem.active = false;
		curItem.collider.isTrigger = false;
	}
}
