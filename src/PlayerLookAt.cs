/*
 * Turns the active player to face a point over time. Look stores the start and target rotations in
 * static fields, and Update slerps between them. The player's controller stays disabled until the
 * turn finishes.
 */
using UnityEngine;

public class PlayerLookAt : MonoBehaviour {
	static Quaternion targetRotation = Quaternion.identity;
	static Quaternion initRotation = Quaternion.identity;
	/// <summary>
	/// Runs from 0 to 1; a speed of 2 finishes the turn in half a second.
	/// </summary>
	static float t = 0;	
	static float curSpeed = 1;
	static bool hasTarget = false;
	
	// Use this for initialization
	void Start () {
		hasTarget = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(hasTarget){
			PlayerController.activePlayer.enabled = false;
			t+=Time.deltaTime*curSpeed;
			PlayerController.activePlayer.myTransform.rotation = 
				Quaternion.Slerp(initRotation,targetRotation,t);
		
			if(t>=1){
				PlayerController.activePlayer.enabled = true;
				hasTarget = false;
			}
		}
		
	}
	
	public static void Look(Vector3 target, float speed){
		// Replaces the target's y with the player's own height, so the turn stays level.
		Vector3 flatTarget = new Vector3(target.x, PlayerController.activePlayer.myTransform.position.y, target.z);
		Vector3 dir = flatTarget - PlayerController.activePlayer.myTransform.position;
		
		targetRotation.SetLookRotation(dir.normalized);
		
		initRotation = PlayerController.activePlayer.myTransform.rotation;
		hasTarget = true;
		curSpeed = speed;
		t=0;
	}
}
