/*
 * Each LateUpdate places this object at the world point six units in front of the main camera,
 * under the mouse cursor.
 */
using UnityEngine;

public class FollowCursor : MonoBehaviour {
	
	private Camera mainCamera;
	private Transform myTransform;
	
	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
		mainCamera = Camera.main;
	}
	
	void LateUpdate()
	{
		myTransform.position = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 6));
	}
}
