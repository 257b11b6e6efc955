using UnityEngine;

public class EndScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(CustomInput.GetKey("Interact")))
		{
			// Web player builds go back to the web menu scene, every other platform to MainMenu.
			if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
			{
				Application.LoadLevel("MainMenuWeb");
			}
			else
			{
				Application.LoadLevel("MainMenu");
			}
		}
	}
}
