/*
 * Lets the player splash witches inside its trigger. While Interact is held, the oldest witch in
 * range is switched to Defeated and dropped from the list. A sound plays unless a dialog is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterBucket : MonoBehaviour {

	WitchAI targetWitch;
	/// <summary>
	/// Holds the witches inside the trigger, in the order they entered.
	/// </summary>
	List<WitchAI> witchs = new List<WitchAI>();
	
	public GameObject bucketModel;
	
	AudioSource myAudioSource;
	// Use this for initialization
	void Start () {
		myAudioSource = audio;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(CustomInput.GetKey("Interact")) && !PlayerDeath.DeathActive
			&& witchs.Count > 0
			&& targetWitch==null){
				witchs[0].SwitchToState(WitchAI.WitchState.Defeated);
				targetWitch = witchs[0];
				witchs.RemoveAt(0);
		}
		
		if(Input.GetKeyDown(CustomInput.GetKey("Interact")) || Input.GetKey(CustomInput.GetKey("Interact"))){
			// Replays the clip when it is silent or once it is more than two seconds in.
			if(!myAudioSource.isPlaying || myAudioSource.time > 2f){
				if(!InteractionDialog.inDialog){
					myAudioSource.Play();
				}
			}
		}
		
		// Clearing this each frame means the next held frame can defeat another witch.
		if(targetWitch!=null){
			targetWitch = null;
		}
	}
	
	void OnTriggerEnter(Collider other){
		WitchAI enemy = other.GetComponent<WitchAI>();
		if(enemy!=null){
			witchs.Add(enemy);
		}
	}
	
	void OnTriggerExit(Collider other){
		WitchAI enemy = other.GetComponent<WitchAI>();
		if(enemy!=null){
			witchs.Remove(enemy);
		}
	}
}
