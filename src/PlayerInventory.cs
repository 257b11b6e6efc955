/*
 * Holds one item at a time. Each listed item object is hidden at Start and indexed by name, and
 * collecting a pickup of the same name shows the matching item while the pickup itself is parented
 * to the player and hidden. A held pickup is dropped back where the new one was. Awake publishes
 * this instance as activeInventory, and the interface text shows the held pickup's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInventory : MonoBehaviour {
	
	public static PlayerInventory activeInventory;
	
	private GameObject curItemPickup;
	private GameObject curItem;
	
	public GameObject[] items;
	
	private Dictionary<string, GameObject> itemDictionary = new Dictionary<string, GameObject>();
	
	public string GetCurItemName()
	{
		if(curItem == null)
		{
			return "";
		}
		return curItem.name;
	}
	
	void Awake()
	{
		activeInventory = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < items.Length; i++)
		{
			// Dictionary.Add throws on a repeated name, so item names must be unique.
			itemDictionary.Add(items[i].name, items[i]);
			items[i].SetActiveRecursively(false);
		}
		GameInterface.activeInterface.inventoryText = "No Item";
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if(curItemPickup != null)
		{
			GameInterface.activeInterface.inventoryText = curItemPickup.name;	
		}
	}
	
	public void CollectPickup(GameObject pickup)
	{
		// Names not in items stop here, before anything changes, so the held pickup stays held.
		if(!itemDictionary.ContainsKey(pickup.name))
		{
			return;
		}
		
		if(curItem != null)
		{
			curItem.SetActiveRecursively(false);
		}
		
		if(curItemPickup != null)
		{
			curItemPickup.transform.position = pickup.transform.position;
			curItemPickup.transform.rotation = pickup.transform.rotation;
			curItemPickup.transform.parent = null;
			curItemPickup.SetActiveRecursively(true);
		}
		
		curItem = itemDictionary[pickup.name];
		curItem.SetActiveRecursively(true);
		curItemPickup = pickup;
		curItemPickup.transform.parent = transform;
		curItemPickup.SetActiveRecursively(false);
	}
}
