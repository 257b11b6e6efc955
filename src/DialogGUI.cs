/*
 * Draws a speech box with a portrait and a "press to continue" prompt along the bottom of the
 * screen while a flag is set. Other code fills the text and picture with SetDlg, shows the box
 * with ShowDlg and hides and empties it with ClearDlg. Layout is recomputed from the current
 * screen size on every OnGUI pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DialogGUI : MonoBehaviour {

		private string speech;
		private	Texture playerPic;
        private int windowWidth = Screen.width/2;
        private int windowHeight = Screen.height/4;
        private bool showDlg;
		public GUISkin gSkin;
	
 
   	void OnGUI() {
		GUI.skin = gSkin;
        windowWidth = Screen.width / 2;
        windowHeight = Screen.height / 4;
			if(showDlg){
				// The box is half the screen wide and a quarter high, inset a quarter of the width
				// and touching the bottom edge; at 1280x720 it is 640x180 at (320, 540).
				Rect speechRect = new Rect((windowWidth / 2), Screen.height - windowHeight, windowWidth, windowHeight);
				GUI.Box(speechRect, speech);
				// The 100x100 portrait straddles the box's top-left corner, sticking out 50 px
				// left and up.
				Rect picRect = new Rect((windowWidth / 2) - 50, Screen.height - windowHeight - 50, 100, 100);
				GUI.Box(picRect, playerPic);
				// The same prompt is drawn twice, one pixel apart, with styles "continue0" and
				// "continue1"; the second is drawn over the first.
				Rect continueRect0 = new Rect((windowWidth / 2) + 401, Screen.height - windowHeight + 65, 150, 100);
				GUI.Label(continueRect0, "PRESS " + CustomInput.GetKeyName("Interact").ToUpper() + "\nTO CONTINUE", "continue0");
				Rect continueRect1 = new Rect((windowWidth / 2) + 400, Screen.height - windowHeight + 64, 150, 100);
				GUI.Label(continueRect1, "PRESS " + CustomInput.GetKeyName("Interact").ToUpper() + "\nTO CONTINUE", "continue1");
			}
		}
    
        public void SetDlg(Texture tex, string input){
                speech = input;
                playerPic = tex;
        }    
        
        public void ShowDlg(){
                       showDlg = true;
        }
        public void ClearDlg(){
        	showDlg = false;
			speech = "";
			playerPic = null;
        }
} 
