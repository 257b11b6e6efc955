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
        // Half the screen wide and a quarter high, recomputed each call so a resize is followed.
        windowWidth = Screen.width >> 1;
        windowHeight = Screen.height >> 2;
			if(showDlg){
				// Box is centred horizontally along the bottom edge; the portrait overlaps its
				// top-left corner.
				Rect rect1 = new Rect((windowWidth >> 1), Screen.height - windowHeight, windowWidth, windowHeight);
				GUI.Box(rect1, speech);
				Rect rect2 = new Rect((windowWidth >> 1) - 50, Screen.height - windowHeight - 50, 100, 100);
				GUI.Box(rect2, playerPic);
				// The same prompt is drawn twice, one pixel apart, in two styles, giving a
				// shadowed text.
				Rect rect3 = new Rect((windowWidth >> 1) + 401, Screen.height - windowHeight + 65, 150, 100);
				GUI.Label(rect3, "PRESS " + CustomInput.GetKeyName("Interact").ToUpper() + "\nTO CONTINUE", "continue0");
				Rect rect4 = new Rect((windowWidth >> 1) + 400, Screen.height - windowHeight + 64, 150, 100);
				GUI.Label(rect4, "PRESS " + CustomInput.GetKeyName("Interact").ToUpper() + "\nTO CONTINUE", "continue1");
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
