/*
 * Plays the walk clip and drives its speed from the player's measured speed, switching between
 * idle and walking at 0.3.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
	const float walkThreshold = 0.3f;
	public enum AnimState
	{
		Idle,
		Walking
	}

	public Animation playerAnimation;
	Transform myTransform;
	Vector3 prevPos = Vector3.zero;
	AnimState myAnimState;


	void Start()
	{
		myTransform = transform;
		prevPos = myTransform.position;
		myAnimState = AnimState.Idle;
		playerAnimation.Play("walk");
	}

	void Update()
	{
		// Speed is the position change over the frame: moving 0.06 units in 0.02 seconds gives 3.
		Vector3 playerSpeed = (myTransform.position - prevPos) / Time.deltaTime;
		prevPos = myTransform.position;
		switch (myAnimState)
		{
			case AnimState.Idle:
				// While idle, the clip is frozen in place rather than stopped.
				playerAnimation["walk"].speed = 0;
				if (Mathf.Abs(playerSpeed.magnitude) > walkThreshold)
				{
					myAnimState = AnimState.Walking;
				}
				break;

			case AnimState.Walking:
				if (Mathf.Abs(playerSpeed.magnitude) > walkThreshold)
				{
					// Clip speed equals movement speed, so moving at 3 plays the walk three times
					// as fast.
					playerAnimation["walk"].speed = playerSpeed.magnitude;
				}
				else
				{
					myAnimState = AnimState.Idle;
				}
				break;
		}
	}
}
