/*
 * Runs the chosen clip at onSpeed only in frames where Activate is called, and at offSpeed
 * otherwise.
 */
using UnityEngine;

public class AnimationActivator : MonoBehaviour {
	
	public Animation myAnimation;
	public string animationName;
	
	private AnimationState animState;
	
	public float offSpeed;
	public float onSpeed = 1;
	
	public bool loops = true;
	
	// Use this for initialization
	void Start () 
	{
		animState = myAnimation[animationName];
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// The reset comes after the animation step, so onSpeed only takes effect in frames where
	/// Activate ran during Update.
	/// </summary>
	void LateUpdate()
	{
		animState.speed = offSpeed;
		if(!loops)
		{
			animState.normalizedTime = Mathf.Clamp(animState.normalizedTime, 0, 1);
		}
	}
	
	public void Activate()
	{
		animState.speed = onSpeed;
	}
}
