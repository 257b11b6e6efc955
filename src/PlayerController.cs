/*
 * Moves and turns the active player through its CharacterController using the Vertical and
 * Horizontal axes, then pins its height after all updates.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	const float cutOff = 0.1f;
	public static PlayerController activePlayer;
	
	[System.NonSerialized]
	public CharacterController myCharacterController;
	[System.NonSerialized]
	public Transform myTransform;

	float moveSpeed = 3f;
	float backPedalRatio = .5f;
	float turnSpeed = 120f;
	public static float enemySpeed = 1;

	public float setHeight = 1.15f;

	void Awake()
	{
		// The last instance to wake becomes the static active player.
		activePlayer = this;
		myTransform = transform;
		myCharacterController = GetComponent<CharacterController>();
	}

	void Update()
	{
		if (Input.GetAxis("Vertical") < 0)
		{
			// Backward input moves at half speed: full back gives 3 × 0.5 = 1.5 units per second.
			myCharacterController.Move(myTransform.forward * Input.GetAxis("Vertical") * moveSpeed * backPedalRatio * Time.deltaTime);
		}
		else
		{
			myCharacterController.Move(myTransform.forward * Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime);
		}
		// Turning is scaled by the saved sensitivity; at 1, full input turns 120 degrees per
		// second.
		myTransform.Rotate(Vector3.up * Input.GetAxis("Horizontal") * turnSpeed * SaveData.turnSensitivity * Time.deltaTime);
	}

	void LateUpdate()
	{
		// Overwrites y after the frame's movement so that the player stays at setHeight.
		myTransform.position = new Vector3(myTransform.position.x, setHeight, myTransform.position.z);
	}
}
