/*
 * Aims this light at a screen point that the Horizontal and Vertical axes move, six units from the
 * main camera, but only while CursorActivatorWeb reports the main view with the camera still.
 */
using UnityEngine;

public class LightControllerWeb : MonoBehaviour {
	
	private Camera mainCamera;
	private Transform myTransform;
	public static Vector3 lightPoint;
	private const float lightSpeed = 400;
	
	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
		mainCamera = Camera.main;
		lightPoint = mainCamera.WorldToScreenPoint(myTransform.position + myTransform.forward * 6f);
		lightPoint.z = 6;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!CursorActivatorWeb.inMain || !CursorActivatorWeb.camReady)
		{
			return;
		}
		// At 400 pixels a second, a full axis held for 0.5 seconds moves the point 200 pixels.
		lightPoint.x += Input.GetAxis("Horizontal") * lightSpeed * Time.deltaTime;
		lightPoint.y += Input.GetAxis("Vertical") * lightSpeed * Time.deltaTime;
		lightPoint.x = Mathf.Clamp(lightPoint.x, 0, Screen.width);
		lightPoint.y = Mathf.Clamp(lightPoint.y, 0, Screen.height);
		myTransform.LookAt(mainCamera.ScreenToWorldPoint(lightPoint));
	}
}
