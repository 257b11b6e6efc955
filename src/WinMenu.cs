/*
 * Draws the "Interact to continue" prompt twice, the second copy one pixel up and left in a second
 * style. ExecuteInEditMode makes it draw in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class WinMenu : MonoBehaviour {
	
	public GUISkin gSkin;
	
	void OnGUI()
	{
		GUI.skin = gSkin;
		
		Rect interactInfoRect = new Rect(Screen.width - 290, Screen.height - 70, 250, 100);
		GUI.Label(interactInfoRect, CustomInput.GetKeyName("Interact").ToUpper() + " TO CONTINUE", "mainMenuDirections0");
		interactInfoRect = new Rect(Screen.width - 291, Screen.height - 71, 250, 100);
		GUI.Label(interactInfoRect, CustomInput.GetKeyName("Interact").ToUpper() + " TO CONTINUE", "mainMenuDirections1");
		
	}
}
