/*
 * Runs the web main menu by casting a ray along lightTransform's forward axis each frame. The hit
 * collider's object name picks a button, which sets a hover flag on menuButtons; Interact on it
 * loads the first level or opens that section. While a section flag such as aboutActive is set,
 * UpdateCamera moves this transform from its start pose toward that section's point, and moves it
 * back once none is set. The static inMain and camReady let other scripts know whether the menu is
 * at its main view and the camera has stopped.
 */
using UnityEngine;

public class CursorActivatorWeb : MonoBehaviour {
	
	public Transform lightTransform;
	
	private Transform myTransform;
	
	public MenuButtonsWeb menuButtons;
	
	public Transform aboutPoint;
	public Transform loadPoint;
	public Transform settingsPoint;
	public Transform creditsPoint;
	/// <summary>
	/// Progress 0..1 of the move from initPos toward the open section's point; it rises while a
	/// section is open and falls after.
	/// </summary>
	private float lerpT;
	private float slerpT;
	private const float lerpSpeed = 1f;
	private const float slerpSpeed = 1f;
	/// <summary>
	/// The last section point targeted, kept so the return move can lerp back from it after the
	/// section flag clears.
	/// </summary>
	private Vector3 mostRecentPos = Vector3.zero;
	private Quaternion mostRecentRot = Quaternion.identity;
	private Vector3 initPos = Vector3.zero;
	private Quaternion initRot = Quaternion.identity;
	/// <summary>
	/// Static, so any script can read them; Start sets inMain back to true each time the scene
	/// loads.
	/// </summary>
	public static bool inMain = true;
	public static bool camReady = true;
	void Start ()
	{
		myTransform = transform;
		initPos = myTransform.position;
		initRot = myTransform.rotation;
		Screen.showCursor = false;
		inMain = true;
	}
	
	void Update()
	{	
		// Cleared every frame and set again below only if the ray is on that button this frame.
		menuButtons.play = false;
		menuButtons.loadLevel = false;
		menuButtons.about = false;
		menuButtons.settingsOptions = false;
		menuButtons.credits = false;
		
		UpdateCamera();
		
		// Interact while About or Credits is open closes it and returns before the raycast, so the
		// same press can't also trigger a button.
		if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
		{
			if(menuButtons.aboutActive)
			{
				camReady = false;
				inMain = true;
				menuButtons.aboutActive = false;
				return;
			}
			else if(menuButtons.creditsActive)
			{
				camReady = false;
				inMain = true;
				menuButtons.creditsActive = false;
				return;
			}
		}
		
		// Ray from the light along its facing; Mathf.Infinity allows a hit at any distance.
		Ray ray = new Ray(lightTransform.position, lightTransform.forward);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			switch(hit.collider.gameObject.name)
			{
			// Play loads Floor_00 directly, while the other cases set an Active flag that
			// UpdateCamera acts on.
			case "Play":
				if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
				{
					inMain = false;
					Application.LoadLevel("Floor_00");
				}
				menuButtons.play = true;
				break;
			case "Load":
				if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
				{
					inMain = false;
					// InteractPressed runs only on the first press, while loadLevelActive is still
					// false.
					if(!menuButtons.loadLevelActive)
					{
						menuButtons.InteractPressed();
					}
					menuButtons.loadLevelActive = true;
				}
				// The hover flag is withheld while the section is already open.
				if(!menuButtons.loadLevelActive)
				{
					menuButtons.loadLevel = true;	
				}
				break;
			case "About":
				if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
				{
					inMain = false;
					menuButtons.aboutActive = true;
				}
				if(!menuButtons.aboutActive)
				{
					menuButtons.about = true;
				}
				break;
			case "Settings":
				if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
				{
					inMain = false;
					if(!menuButtons.settingsOptionsActive)
					{
						menuButtons.InteractPressed();
					}
					menuButtons.settingsOptionsActive = true;
				}
				if(!menuButtons.settingsOptionsActive)
				{
					menuButtons.settingsOptions = true;
				}
				break;
			// The object named Exit opens the credits section.
			case "Exit":
				if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
				{
					inMain = false;
					menuButtons.creditsActive = true;
				}
				if(!menuButtons.creditsActive)
				{
					menuButtons.credits = true;
				}
				break;
			}
			// Whatever the ray hits is sent Activate; DontRequireReceiver means objects without
			// that method raise no error.
			hit.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Marks the menu as back at main and the camera as moving. No section flag on menuButtons is
	/// cleared, so UpdateCamera keeps its current target until one is.
	/// </summary>
	public void ReturnToMain()
	{
		camReady = false;
		inMain = true;
	}
	
	/// <summary>
	/// Section flags are checked in the order about, load, settings, credits, and the first one set
	/// picks the target. With lerpSpeed 1 at 60 fps, lerpT grows by about 0.0167 a frame, so each
	/// move takes about one second.
	/// </summary>
	void UpdateCamera()
	{
		if(menuButtons.aboutActive)
		{
			mostRecentPos = aboutPoint.position;
			mostRecentRot = aboutPoint.rotation;
			
			// Advances only until lerpT reaches 1; the clamp stops overshoot on the last frame, so
			// 0.99 + 0.0167 becomes 1.
			if(lerpT < 1)
			{
				lerpT += lerpSpeed * Time.deltaTime;
				lerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.position = Vector3.Lerp(initPos, aboutPoint.position, lerpT);
			}
			
			if(slerpT < 1)
			{
				slerpT += slerpSpeed * Time.deltaTime;
				slerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.rotation = Quaternion.Slerp(initRot, aboutPoint.rotation, slerpT);
			}
			
			// camReady stays false until both position and rotation have finished.
			if(lerpT < 1 || slerpT < 1)
			{
				camReady = false;
			}
			else
			{
				camReady = true;
			}
		}
		else if(menuButtons.loadLevelActive)
		{
			mostRecentPos = loadPoint.position;
			mostRecentRot = loadPoint.rotation;
			
			if(lerpT < 1)
			{
				lerpT += lerpSpeed * Time.deltaTime;
				lerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.position = Vector3.Lerp(initPos, loadPoint.position, lerpT);
			}
			
			if(slerpT < 1)
			{
				slerpT += slerpSpeed * Time.deltaTime;
				slerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.rotation = Quaternion.Slerp(initRot, loadPoint.rotation, slerpT);
			}
			
			if(lerpT < 1 || slerpT < 1)
			{
				camReady = false;
			}
			else
			{
				camReady = true;
			}
		}
		else if(menuButtons.settingsOptionsActive)
		{
			mostRecentPos = settingsPoint.position;
			mostRecentRot = settingsPoint.rotation;
			
			if(lerpT < 1)
			{
				lerpT += lerpSpeed * Time.deltaTime;
				lerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.position = Vector3.Lerp(initPos, settingsPoint.position, lerpT);
			}
			
			if(slerpT < 1)
			{
				slerpT += slerpSpeed * Time.deltaTime;
				slerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.rotation = Quaternion.Slerp(initRot, settingsPoint.rotation, slerpT);
			}
			
			if(lerpT < 1 || slerpT < 1)
			{
				camReady = false;
			}
			else
			{
				camReady = true;
			}
		}
		else if(menuButtons.creditsActive)
		{
			mostRecentPos = creditsPoint.position;
			mostRecentRot = creditsPoint.rotation;
			
			if(lerpT < 1)
			{
				lerpT += lerpSpeed * Time.deltaTime;
				lerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.position = Vector3.Lerp(initPos, creditsPoint.position, lerpT);
			}
			
			if(slerpT < 1)
			{
				slerpT += slerpSpeed * Time.deltaTime;
				slerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.rotation = Quaternion.Slerp(initRot, creditsPoint.rotation, slerpT);
			}
			
			if(lerpT < 1 || slerpT < 1)
			{
				camReady = false;
			}
			else
			{
				camReady = true;
			}
		}
		else
		{
			// With no section open, the move runs backwards from mostRecentPos toward initPos
			// until both values reach 0.
			if(lerpT > 0)
			{
				lerpT -= lerpSpeed * Time.deltaTime;
				lerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.position = Vector3.Lerp(initPos, mostRecentPos, lerpT);
			}
			
			if(slerpT > 0)
			{
				slerpT -= slerpSpeed * Time.deltaTime;
				slerpT = Mathf.Clamp(lerpT, 0, 1);
				myTransform.rotation = Quaternion.Slerp(initRot, mostRecentRot, slerpT);
			}
			
			if(lerpT > 0 || slerpT > 0)
			{
				camReady = false;
			}
			else
			{
				camReady = true;
			}
		}
	}
}
