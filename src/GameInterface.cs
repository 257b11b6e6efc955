/*
 * Shows the held item as an icon over a drop shadow with a caption, and leaves the level for the
 * main menu when Escape is pressed. Other code sets inventoryText through the static
 * activeInterface, which each instance's Awake points at itself.
 */
using UnityEngine;

public class GameInterface : MonoBehaviour{

	public static GameInterface activeInterface;
	public GUISkin gSkin;

	public Texture shadow;
	public Texture noItem;
	public Texture circuitBreaker;
	public Texture vacuum;
	public Texture bucket;
	public string inventoryText = "";


	void Awake () {
		activeInterface = this;
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Web player builds load a separate menu scene; every other platform loads "MainMenu".
			if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer){
				Application.LoadLevel("MainMenuWeb");
			}else{
				Application.LoadLevel("MainMenu");
			}
		}
	}

	void OnGUI(){
		GUI.skin = gSkin;
		
		Rect itemText = new Rect(20, 20, 200, 100);
		// The raw inventoryText is drawn as a label in every case, under any icon drawn afterward.
		GUI.Label(itemText, inventoryText);
		
		// The shadow is drawn first, 2 px right and down, so an item icon at (20, 20) covers all
		// of it but the lower-right edge.
		Rect shadowPos = new Rect(22, 22, 128, 128);
		GUI.DrawTexture(shadowPos, shadow);
		
		// Only these four exact strings pick an icon and caption; any other value shows just the
		// shadow and the raw text.
		if(inventoryText == "No Item"){
			Rect itemPos = new Rect(20, 20, 128, 128);
			GUI.DrawTexture(itemPos, noItem);
			
			Rect labelPos = new Rect(35, 155, 100, 100);
			GUI.Label(labelPos, "Current Item-\nNo Item", "item1");
		}
		if(inventoryText == "CircuitBreaker"){
			Rect itemPos = new Rect(20, 20, 128, 128);
			GUI.DrawTexture(itemPos, circuitBreaker);
			
			Rect labelPos = new Rect(35, 155, 100, 100);
			GUI.Label(labelPos, "Current Item-\nCircuit Breaker", "item1");
		}
		if(inventoryText == "Vacuum"){
			Rect itemPos = new Rect(20, 20, 128, 128);
			GUI.DrawTexture(itemPos, vacuum);
			
			Rect labelPos = new Rect(35, 155, 100, 100);
			GUI.Label(labelPos, "Current Item-\nVacuum", "item1");
		}
		if(inventoryText == "WaterBucket"){
			Rect itemPos = new Rect(20, 20, 128, 128);
			GUI.DrawTexture(itemPos, bucket);
			
			Rect labelPos = new Rect(35, 155, 100, 100);
			GUI.Label(labelPos, "Current Item-\nWater Bucket", "item1");
		}
	}
}
