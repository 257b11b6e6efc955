/*
 * Draws a fixed test label with the assigned skin, its top-left corner at the centre of the
 * screen.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour {
	
	public GUISkin mainMenuSkin;
	// Use this for initialization
	void Start () 
	{
		
	
	}
	
	void OnGUI()
	{
		GUI.skin = mainMenuSkin;
		Rect rect = new Rect(Screen.width / 2, Screen.height / 2, 50, 50);
		GUI.Label(rect, "I AM A TEST");
	}
}
