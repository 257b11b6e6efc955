/*
 * Snaps this object to followPoint's world position and rotation, as each flag allows, in
 * LateUpdate after Update moves the target.
 */
using UnityEngine;

public class SatelliteFollower : MonoBehaviour {
	public Transform followPoint;
	
	public bool matchPosition = true;
	public bool matchRotation = true;
	
	private Transform myTransform;
	
	
	void Start () {
		myTransform = transform;
	}
	
	void LateUpdate () {
		if(matchPosition) {
			myTransform.position = followPoint.position;
		}
		
		if(matchRotation) {
			myTransform.rotation = followPoint.rotation;
		}
	}
}
