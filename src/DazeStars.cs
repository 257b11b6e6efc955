/*
 * Spins the daze-star object about its own up axis at 60 degrees per second and fades the alpha of
 * its child renderer's emission colour in or out over one second, following the public starsActive
 * flag that GhostAI sets each frame.
 */
using UnityEngine;

public class DazeStars : MonoBehaviour
{
	const float rotateSpeed = 60;
	const float alphaSpeed = 1;
	
	Transform myTransform;
	
	Renderer starRenderer;
	
	Color starColor = Color.white;
	float currAlpha;
	public bool starsActive;
	
	void Start()
	{
		myTransform = transform;
		
		starRenderer = GetComponentInChildren<Renderer>();
	}
	
	void Update()
	{
		myTransform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime, Space.Self);
		
		if (starsActive)
		{
			currAlpha += alphaSpeed * Time.deltaTime;
		}
		else
		{
			currAlpha -= alphaSpeed * Time.deltaTime;
		}
		currAlpha = Mathf.Clamp01(currAlpha);
		starColor.a = currAlpha;
		starRenderer.materials[0].SetColor("_EmisColor", starColor);
	}
}
