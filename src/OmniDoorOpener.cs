/*
 * Opens a door once, when the player is inside its trigger and presses Interact. The side the
 * player entered from picks the swing direction. The follower on the far side is moved to the
 * hinge and disabled. Each frame, both linked cells update their walls.
 */
using UnityEngine;

public class OmniDoorOpener : MonoBehaviour
{
	public Cell myCellA;
	public Cell myCellB;
	Animation myAnimation;
	AnimationState myAnimState;
	AudioSource myAudioSource;
	bool opened;
	bool playerFront = true;
	bool playerInZone;
	Transform myTransform;
	
	public Transform hingePoint;
	public FixedFollow frontFollow;
	public FixedFollow backFollow;

	void Start()
	{
		myTransform = transform;
		myAnimation = animation;
		myAnimState = myAnimation[myAnimation.clip.name];
		// Speed zero freezes the default clip, so the door stays still until a direction is chosen
		// and played.
		myAnimState.speed = 0;
		myAudioSource = audio;
	}

	void Update()
	{
		if (playerInZone && (!opened) && Input.GetKeyDown(CustomInput.GetKey("Interact")))
		{
			Kongregate.SubmitStat("Door Opened", 1);
			// Set before playing so that the door can open only once, since nothing resets it.
			opened = true;
			if (playerFront)
			{
				myAnimation.Play("DoorOpenClockwise");
				myAnimation["DoorOpenClockwise"].speed = 1;
				backFollow.transform.position = hingePoint.position;
				backFollow.enabled = false;
			}
			else
			{
				myAnimation.Play("DoorOpenCounterClockwise");
				myAnimation["DoorOpenCounterClockwise"].speed = 1;
				frontFollow.transform.position = hingePoint.position;
				frontFollow.enabled = false;
			}
			myAudioSource.Play();
		}
		if ((myAnimState.normalizedTime > 0f) || (myAnimState.normalizedTime < 1f))
		{
			myCellA.UpdateWalls();
			myCellB.UpdateWalls();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			playerInZone = true;
			// Player position in the door's local space: positive z, such as 0.4, counts as front
			// and later gives the clockwise swing.
			playerFront = (myTransform.InverseTransformPoint(other.transform.position).z > 0);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			playerInZone = false;
		}
	}
}
