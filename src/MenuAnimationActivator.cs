/*
 * Runs the Animation's default clip at onSpeed only in frames where Activate is called, because
 * LateUpdate sets offSpeed again every frame.
 */
using UnityEngine;

public class MenuAnimationActivator : MonoBehaviour {
	
	public Animation myAnimation;
	
	private AnimationState animState;
	
	public float offSpeed;
	public float onSpeed = 1;
	
	public bool loops = true;
	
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
		animState.speed = offSpeed;
		if(!loops)
		{
			// Non-looping clips are kept within 0..1.
			animState.normalizedTime = Mathf.Clamp(animState.normalizedTime, 0, 1);
		}
	}
	
	public void Activate()
	{
		animState.speed = onSpeed;
	}
}
