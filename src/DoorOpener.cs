/*
 * Opens a door once: when the player is in the trigger zone and presses Interact, a stat is
 * submitted and the default clip starts with its sound. Both assigned Cell objects have
 * UpdateWalls called from Update.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour {
	
	public Cell myCellA;
	public Cell myCellB;
	private Animation myAnimation;
	private AnimationState myAnimState;
	private AudioSource myAudioSource;
	
	// Use this for initialization
	void Start ()
	{
		myAnimation = animation;
		myAnimState = myAnimation[myAnimation.clip.name];
		// Speed 0 holds the clip at its first frame until Interact.
		myAnimState.speed = 0;
		myAudioSource = audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(playerInZone && !opened && Input.GetKeyDown(CustomInput.GetKey("Interact")))
		{
			Kongregate.SubmitStat("Door Opened", 1);
			opened = true;
			myAnimState.speed = 1;
			myAudioSource.Play();
		}
		
		if(myAnimState.normalizedTime > 0 || myAnimState.normalizedTime < 1)
		{
			myCellA.UpdateWalls();
			myCellB.UpdateWalls();
		}
	}
	
	private bool opened;
	private bool playerInZone;
	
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
