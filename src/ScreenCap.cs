using UnityEngine;

/// <summary>
/// Also runs in the editor, so C can take a screenshot outside play mode.
/// </summary>
[ExecuteInEditMode]
public class ScreenCap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
			if(Input.GetKeyDown(KeyCode.C)){
				// Every capture uses the same file name and overwrites the previous one.
				Application.CaptureScreenshot ("RecentScreenShot");
		}
		
		
	}
}
