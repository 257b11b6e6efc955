/*
 * Aims this light at a screen point that the Horizontal and Vertical axes move, held six units
 * from the main camera. Movement stops unless CursorActivator's static inMain and camReady are
 * both true.
 */
using UnityEngine;

public class LightController : MonoBehaviour {
	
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
		if(!CursorActivator.inMain || !CursorActivator.camReady)
		{
			return;
		}
		lightPoint.x += Input.GetAxis("Horizontal") * lightSpeed * Time.deltaTime;
		lightPoint.y += Input.GetAxis("Vertical") * lightSpeed * Time.deltaTime;
		// Clamped to the screen rectangle so the light can't aim off screen.
		lightPoint.x = Mathf.Clamp(lightPoint.x, 0, Screen.width);
		lightPoint.y = Mathf.Clamp(lightPoint.y, 0, Screen.height);
		myTransform.LookAt(mainCamera.ScreenToWorldPoint(lightPoint));
	}
}
