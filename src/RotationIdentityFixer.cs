/*
 * Resets world rotation to identity in LateUpdate, after Update-driven changes each frame.
 */
using UnityEngine;

public class RotationIdentityFixer : MonoBehaviour {
	
	private Transform myTransform;
	
	void Start () {
		myTransform = transform;
	}
	
	void LateUpdate () {
		myTransform.rotation = Quaternion.identity;
	}
}
