/*
 * Lets the player suck up ghosts inside its trigger while Interact is held. The oldest ghost in
 * range is set to Defeated. For two seconds its shaders receive a pull vector toward the suction
 * point, and then it is destroyed. Separately, the sound steps from a start-up clip to a looping
 * run clip and ends on a shut-down clip. Player control is off during suction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vacuum : MonoBehaviour {

	GhostAI targetGhost;
	/// <summary>
	/// Holds the ghosts currently inside the trigger, in the order they entered.
	/// </summary>
	List<GhostAI> ghosts = new List<GhostAI>();
	
	//visual
	public GameObject vacuumModel;
	public Transform vacuumSuctionPoint;
	
	float suctionT = 0;
	
	//audios
	AudioSource myAudioSource;
	public AudioClip turnOnSound, runSound, turnOffSound;
	
	/// <summary>
	/// 0 is start-up, 1 is the running loop and 2 is shut-down.
	/// </summary>
	int soundStep = 0;
	
	// Use this for initialization
	void Start () {
		myAudioSource = audio;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKey(CustomInput.GetKey("Interact")) && !PlayerDeath.DeathActive
			&& ghosts.Count > 0
			&& targetGhost==null){
				ghosts[0].SwitchToState(GhostAI.GhostState.Defeated);
				targetGhost = ghosts[0];
				ghosts.RemoveAt(0);
			
				suctionT = 0;
		}
		
		if(!Input.GetKey(CustomInput.GetKey("Interact"))){
			recentlyPickedUp = false;
		}
		
		if(Input.GetKey(CustomInput.GetKey("Interact")) && !PlayerDeath.DeathActive
		&& !recentlyPickedUp && !InteractionDialog.inDialog){
			// Starts the start-up clip again when nothing is playing or when shut-down is under
			// way.
			if(!myAudioSource.isPlaying || soundStep==2){
				myAudioSource.clip = turnOnSound;
				myAudioSource.loop = false;
				myAudioSource.Play();
				
				soundStep = 0;
			}
			switch(soundStep){
				case 0:
					// Switches to the looping clip once start-up reaches 99% of its samples or has
					// stopped.
					if(myAudioSource.timeSamples>=turnOnSound.samples*0.99f || !myAudioSource.isPlaying){
						myAudioSource.Stop();
						myAudioSource.clip = runSound;
						myAudioSource.loop = true;
						myAudioSource.Play();
						
						soundStep = 1;
					}
				break;
				case 1:
				break;
				case 2:
				break;
			}
		}
		else if(myAudioSource.isPlaying){
			
			// Lets the shut-down clip play to its end, then resets to step 0.
			if(soundStep==2){
				if(myAudioSource.timeSamples>=turnOffSound.samples){
					myAudioSource.Stop();
					soundStep = 0;
				}
			}
			else{
				myAudioSource.Stop();
				myAudioSource.clip = turnOffSound;
				myAudioSource.loop = false;
				myAudioSource.Play();
				soundStep = 2;
			}
		}
		
		// Suction pauses while the ghost is teleporting, and suctionT does not advance.
		if(targetGhost!=null && targetGhost.currentState!=GhostAI.GhostState.Teleporting){
			PlayerController.activePlayer.enabled = false;
			
			Vector3 localPos = targetGhost.myMeshRenderers[0].transform.InverseTransformPoint(vacuumSuctionPoint.position);
			// The w component carries the suction time in seconds, from 0 to 2.
			Vector4 vec = new Vector4(localPos.x,localPos.y,localPos.z,suctionT);
			
			for(int i=0;i<targetGhost.myMeshRenderers.Length;i++){
				targetGhost.myMeshRenderers[i].materials[0].SetVector("_Pull",vec);
			}
			
			for(int i=0;i<targetGhost.myStencilRenderers.Length;i++){
				targetGhost.myStencilRenderers[i].materials[0].SetVector("_Pull",vec);
			}
			
			suctionT += Time.deltaTime;
			
			if(suctionT>=2.0f){
				
				
				PlayerController.activePlayer.enabled = true;
				Destroy(targetGhost.gameObject);
				targetGhost = null;
			}
		}
		
	}
	
	/// <summary>
	/// OnEnable sets this, so holding Interact while the vacuum appears stays silent until the key
	/// is released once. Suction itself ignores this flag.
	/// </summary>
	bool recentlyPickedUp = false;
	
	void OnTriggerEnter(Collider other){
		GhostAI enemy = other.GetComponent<GhostAI>();
		if(enemy!=null){
			ghosts.Add(enemy);
		}
	}
	
	void OnTriggerExit(Collider other){
		GhostAI enemy = other.GetComponent<GhostAI>();
		if(enemy!=null){
			ghosts.Remove(enemy);
		}
	}
	
	void OnEnable(){
		recentlyPickedUp = true;
	}
}
