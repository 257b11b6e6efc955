/*
 * Runs a main menu that is navigated by pointing a light: every frame a ray is cast from
 * lightTransform, and the name of the object it hits decides which highlight flag on menuButtons
 * is set and what the interact key does (load the first floor, open the load, about or settings
 * submenu, or quit). Update first clears all highlight flags, then lets UpdateCamera move the
 * camera toward the pose of whichever submenu is open, or back to its starting pose when none is.
 * The static inMain and camReady flags can be read from other classes, and ReturnToMain resets
 * them when a submenu closes.
 */
using UnityEngine;

public class CursorActivator : MonoBehaviour 
{
	public Transform lightTransform;
	private Transform myTransform;
    public MenuButtons menuButtons;

    /// <summary>
    /// Target pose of the last submenu visited; the return branch of UpdateCamera interpolates back
    /// from it after the submenu flag is cleared.
    /// </summary>
    private Vector3 mostRecentPos = Vector3.zero;
    private Quaternion mostRecentRot = Quaternion.identity;

    public Transform aboutPoint;
    public Transform loadPoint;
    public Transform settingsPoint;

    /// <summary>
    /// Pose captured in Start; every camera move interpolates between this pose and a target.
    /// </summary>
    private Vector3 initPos = Vector3.zero;
    private Quaternion initRot = Quaternion.identity;

    /// <summary>
    /// One shared progress value for all submenus: 0 is the start pose and 1 is the target. At
    /// speed 1 a full move takes about one second; at 60 fps each frame adds about 0.0167.
    /// </summary>
    private float lerpT;
    private float slerpT;
    private const float lerpSpeed = 1f;
    private const float slerpSpeed = 1f;

    public static bool inMain = true;
    public static bool camReady = true;

    // Use this for initialization
    void Start () 
	{
        myTransform = transform;
        initPos = myTransform.position;
        initRot = myTransform.rotation;

		// The OS cursor is hidden because selection is done with the light's ray.
		Screen.showCursor = false;

        inMain = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Clearing every highlight each frame means a label shows only while the ray is still on
        // its item.
        menuButtons.play = false;
        menuButtons.loadLevel = false;
        menuButtons.about = false;
        menuButtons.settingsOptions = false;
        menuButtons.quit = false;

        UpdateCamera();

        // Closing About returns early, so the same key press cannot also trigger whatever item the
        // ray is resting on.
        if (Input.GetKeyDown(CustomInput.GetKey("Interact")) && menuButtons.aboutActive == true)
        {
            camReady = false;
            inMain = true;
            menuButtons.aboutActive = false;
            return;
        }

		Ray ray = new Ray(lightTransform.position, lightTransform.forward);
		RaycastHit hit = new RaycastHit();

		// If nothing is hit, no highlight is set and no message is sent.
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
            // Items are matched by exact GameObject name, so renaming a scene object breaks its
            // menu entry.
            switch (hit.collider.gameObject.name)
			{
                case "Play":
                    if (Input.GetKeyDown(CustomInput.GetKey("Interact")))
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

                        // InteractPressed is called only on the press that opens the submenu, not
                        // on presses while it is already open.
                        if (menuButtons.loadLevelActive == false)
						{
							menuButtons.InteractPressed();
						}


						menuButtons.loadLevelActive = true;
					}

                    // The hover label is shown only while the submenu is closed.
                    if (menuButtons.loadLevelActive == false)
					{						
						menuButtons.loadLevel = true;
					}

					break;

                case "About":
                    if (Input.GetKeyDown(CustomInput.GetKey("Interact")))
                    {
                        inMain = false;
                        menuButtons.aboutActive = true;
                    }

                    if (menuButtons.aboutActive == false)
                    {
                        menuButtons.about = true;
                    }

                    break;

				case "Settings":
					if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
					{
                        inMain = false;

                        if (menuButtons.settingsOptionsActive == false)
						{
							menuButtons.InteractPressed();
						}

						menuButtons.settingsOptionsActive = true;
					}

                    if (menuButtons.settingsOptionsActive == false)
					{						
						menuButtons.settingsOptions = true;
					}

					break;

                case "Exit":
                    // On web player platforms Exit is neither highlighted nor actionable.
                    if (Application.platform != RuntimePlatform.OSXWebPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer)
                    {
                        if (Input.GetKeyDown(CustomInput.GetKey("Interact")))
                        {
                            inMain = false;

                            Application.Quit();
                        }

                        menuButtons.quit = true;
                    }

                    break;
			}

			// This is sent every frame to any hit object; DontRequireReceiver keeps objects
			// without an Activate method from raising an error.
			hit.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}

    public void ReturnToMain()
    {
        // camReady stays false until UpdateCamera has brought the camera back to its start pose.
        camReady = false;
        inMain = true;
    }

    /// <summary>
    /// Checks About, then Load, then Settings, so only one target drives the camera. Each branch
    /// holds the camera at its target once the progress values reach 1.
    /// </summary>
    void UpdateCamera()
    {
        if (menuButtons.aboutActive == true)
        {
            mostRecentPos = aboutPoint.position;
            mostRecentRot = aboutPoint.rotation;

            if (lerpT < 1)
            {
                lerpT += lerpSpeed * Time.deltaTime;
                lerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.position = Vector3.Lerp(initPos, aboutPoint.position, lerpT);
            }

            if (slerpT < 1)
            {
                slerpT += slerpSpeed * Time.deltaTime;
                slerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.rotation = Quaternion.Slerp(initRot, aboutPoint.rotation, slerpT);
            }

            // camReady becomes true only once both the move and the rotation have finished.
            if (lerpT >= 1 && slerpT >= 1)
            {
                camReady = true;
            }
            else
            {
                camReady = false;
            }
        }
        else if (menuButtons.loadLevelActive == true)
        {
            mostRecentPos = loadPoint.position;
            mostRecentRot = loadPoint.rotation;

            if (lerpT < 1)
            {
                lerpT += lerpSpeed * Time.deltaTime;
                lerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.position = Vector3.Lerp(initPos, loadPoint.position, lerpT);
            }

            if (slerpT < 1)
            {
                slerpT += slerpSpeed * Time.deltaTime;
                slerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.rotation = Quaternion.Slerp(initRot, loadPoint.rotation, slerpT);
            }

            if (lerpT >= 1 && slerpT >= 1)
            {
                camReady = true;
            }
            else
            {
                camReady = false;
            }
        }
        else if (menuButtons.settingsOptionsActive == true)
        {
            mostRecentPos = settingsPoint.position;
            mostRecentRot = settingsPoint.rotation;

            if (lerpT < 1)
            {
                lerpT += lerpSpeed * Time.deltaTime;
                lerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.position = Vector3.Lerp(initPos, settingsPoint.position, lerpT);
            }

            if (slerpT < 1)
            {
                slerpT += slerpSpeed * Time.deltaTime;
                slerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.rotation = Quaternion.Slerp(initRot, settingsPoint.rotation, slerpT);
            }

            if (lerpT >= 1 && slerpT >= 1)
            {
                camReady = true;
            }
            else
            {
                camReady = false;
            }
        }
        else
        {
            // With no submenu open, the progress values run back down to 0 from the last target.
            // For example, after closing About at t = 1 and 60 fps, the camera needs about 60
            // frames to reach its start pose.
            if (lerpT > 0)
            {
                lerpT -= lerpSpeed * Time.deltaTime;
                lerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.position = Vector3.Lerp(initPos, mostRecentPos, lerpT);
            }

            if (slerpT > 0)
            {
                slerpT -= slerpSpeed * Time.deltaTime;
                slerpT = Mathf.Clamp(lerpT, 0f, 1f);

                myTransform.rotation = Quaternion.Slerp(initRot, mostRecentRot, slerpT);
            }

            // Ready again only once the camera is fully back at the start pose.
            if (lerpT <= 0 && slerpT <= 0)
            {
                camReady = true;
            }
            else
            {
                camReady = false;
            }
        }
    }
}
