/*
 * Drives the Animation's default clip from a trigger zone. While no Player-tagged collider is
 * inside, the clip runs at onSpeed; while one is inside, it runs at offSpeed.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {
	
	public Animation myAnimation;
	
	private AnimationState animState;
	
	public float offSpeed;
	public float onSpeed = 1;
	
	public bool loops = true;
	
	private bool inZone;
	
	// Use this for initialization
	void Start () 
	{
		animState = myAnimation[myAnimation.clip.name];
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void LateUpdate()
	{
		if(!inZone)
		{
			animState.speed = onSpeed;
		}	
		else
		{
			animState.speed = offSpeed;
		}
		if(!loops)
		{
			// Non-looping clips are pinned to normalizedTime 0..1 so speed changes can't push them
			// past either end.
			animState.normalizedTime = Mathf.Clamp(animState.normalizedTime, 0, 1);
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			inZone = true;
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			inZone = false;
		}
	}
}
