/*
 * Draws a keyboard-driven main menu with Unity's immediate-mode GUI and runs its level-select and
 * settings sub-screens. Public flags choose which caption and which sub-screen appear. OnGUI draws
 * them and Update reads input for them. Both sub-screens share currentSelection, recentVertPress
 * and recentInteractPress. Level select skips levels that SaveData.GetUnlocked reports locked and
 * loads the chosen one. Settings adjusts volumes and turn sensitivity while a direction is held,
 * resets saved levels, and rebinds Interact through CustomInput. Leaving either sub-screen sets
 * currentSelection back to 0 and calls cursorActivator.ReturnToMain.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes OnGUI and Update run in the editor as well, so the menu draws without
/// entering play mode.
/// </summary>
[ExecuteInEditMode]
public class MenuButtons : MonoBehaviour {

public GUISkin gSkin;
public CursorActivator cursorActivator;

/// <summary>
/// OnGUI draws the caption of every flag that is true, all in the same bottom-centre area, so two
/// true flags overlap.
/// </summary>
public bool play = false;
public bool loadLevel = false;
public bool about = false;
public bool settingsOptions = false;
public bool quit = false;

/// Menu Sub Scripts
public bool playActive = false;
/// <summary>
/// aboutActive only affects drawing, while loadLevelActive and settingsOptionsActive also route
/// input through Update.
/// </summary>
public bool loadLevelActive = false;
public bool aboutActive = false;
public bool settingsOptionsActive = false;
public bool quitActive = false;

public Texture arrowKeys, interactKey;

public Texture cursor;
/// <summary>
/// Base y for the settings cursor; SettingsOptions sets it to 125 on every draw.
/// </summary>
private int cursorPosition = 170;

/// <summary>
/// inputWindow keeps the rebinding window open; inputReady turns true only after Interact is
/// released, so the press that opened the window is not taken as the new key.
/// </summary>
public bool inputWindow = false;
private bool inputReady = false;
/// <summary>
/// Set when a key is bound and cleared at the end of the next SettingsOptionsUpdate, so pressing
/// the newly bound key cannot reopen the window on that frame.
/// </summary>
private bool inputRecent = false;
public Texture inputTexture;

/// <summary>
/// Row index in either sub-screen: 0 to 4 are levels or settings rows, 5 is Return.
/// </summary>
private int currentSelection = 0;

/// <summary>
/// Latch so one push of the vertical axis moves only one row; it clears once the axis returns
/// inside ±0.5.
/// </summary>
private bool recentVertPress = false;
private bool recentInteractPress = false;

public string levelSelectState;
public string levelSelectActive = "levelSelect";
public string levelSelectInactive = "levelSelectInactive";
public string levelSelectCursor = "levelSelectCursor";

/// <summary>
/// When this is called on the frame Interact went down, the sub-screen handlers ignore that press;
/// on the next frame GetKeyDown is false and Update clears the flag.
/// </summary>
public void InteractPressed()
{
	recentInteractPress = true;
}

void OnGUI()
{
	GUI.skin = gSkin;
	// Two copies of the title drawn 5 pixels apart form a shadow; the second label paints over the
	// first.
	Rect titleShade = new Rect((Screen.width / 2) - 255, 25, 250, 100);
	GUI.Label(titleShade, "MANSION", "mainMenuTitle");
	
	Rect title = new Rect((Screen.width / 2) - 250, 20, 250, 100);
	GUI.Label(title, "MANSION", "mainMenuTitleShade");
	
	Rect directions0 = new Rect(Screen.width - 290, Screen.height - 70, 250, 100);
	GUI.Label(directions0, "ARROW KEYS TO MOVE FLASHLIGHT\n " + CustomInput.GetKeyName ( "Interact").ToUpper() + " TO SELECT", "mainMenuDirections0");
	
	// Offset by one pixel from the label above to give the directions a shadow.
	Rect directions1 = new Rect(Screen.width - 291, Screen.height - 71, 250, 100);
	GUI.Label(directions1, "ARROW KEYS TO MOVE FLASHLIGHT\n " + CustomInput.GetKeyName ( "Interact").ToUpper() + " TO SELECT", "mainMenuDirections1");
	
	if(play)
	{		
		Rect playText = new Rect((Screen.width/2) - 150, Screen.height - 150, 300, 100);
		GUI.Label(playText, "Play Game");
	}
	
	if(loadLevel)
	{
		Rect loadText = new Rect((Screen.width/2) - 175, Screen.height - 150, 350, 100);
		GUI.Label(loadText, "Load Level");
	}
	
	if(about)
	{
		Rect aboutText = new Rect((Screen.width/2) - 175, Screen.height - 150, 375, 150);
		GUI.Label(aboutText, "   About &\nInstructions");
	}
	
	if(settingsOptions)
	{
		Rect settingsText = new Rect((Screen.width/2) - 137, Screen.height - 150, 275, 100);
		GUI.Label(settingsText, "Settings");
	}
	
	if(quit)
	{
		Rect quitText = new Rect((Screen.width/2) - 75, Screen.height - 150, 150, 100);
		GUI.Label(quitText, "Quit");
	}
	
	//////Menu Sub Scripts
	if(aboutActive)
	{
		About ();
	}
	
	if(settingsOptionsActive)
	{
		SettingsOptions();
	}
	
	if(loadLevelActive)
	{
		LevelSelect ();
	}
}

void Update () 
{
	if(!Input.GetKeyDown(CustomInput.GetKey("Interact")))
	{
		recentInteractPress = false;
	}
	
	// About has no input handler; only these two sub-screens read keys.
	if(settingsOptionsActive)
	{
		SettingsOptionsUpdate();
	}
	
	if(loadLevelActive)
	{
		LevelSelectUpdate();
	}
}

void About()
{
	//Control Keys///
	Rect arrowKeysRect = new Rect((Screen.width/2) - 250, 345, 150, 150);
	GUI.DrawTexture(arrowKeysRect, arrowKeys);
	
	Rect interactKeyRect = new Rect((Screen.width/2) - 250, 410, 150, 150);
	GUI.DrawTexture(interactKeyRect, interactKey);
	
	
	///Credits///
	Rect creditsHeadings = new Rect((Screen.width/2) ,110, 1, 1);
	// The 1×1 rect gives only an anchor point, so the visible text depends on the clipping and
	// alignment of the credits style in gSkin.
	GUI.Label(creditsHeadings, "CREDITS"+"\n"+"\n"+"Alex Rivers"+"\n"+" Programmer, Audio Designer"+"\n"+"\n"+ "Sam Ortega"+"\n"+" Artist, Character and Enemy Design, Sound Effects"+"\n"+"\n"+"Dana Fields"+"\n"+" Programmer"+"\n"+"\n"+"Robin Hale"+"\n"+" Lead Designer", "credits");
	
	Rect controlsText = new Rect((Screen.width/2) -75, 375, 1, 1);
	GUI.Label(controlsText, "Up Arrow - Move Forward"+"\n"+"Down Arrow - Move Backward"+"\n"+"Right Arrow - Turn Right"+"\n"+"Left Arrow - Turn Left"+"\n"+"\n"+"Interact Key to use current item"+"\n"+"Default Key - Spacebar"+"\n"+"\n"+"Escape Key - Exit to Main Menu", "credits2");
	
}

void LevelSelect()
{
	// Each level is drawn in one of three skin styles: locked uses the inactive style, the
	// selected unlocked level uses the cursor style, and any other unlocked level uses the active
	// style. Levels 1–3 are in a left column, 4–5 in a right column, and Return is centred below.
	levelSelectState = levelSelectInactive;
	
	if(SaveData.GetUnlocked(0) == true)
	{
		if(currentSelection == 0)
		{
			Rect levelOneP2Rect1 = new Rect((Screen.width/2) - 250, 140, 200, 30);
			GUI.Label(levelOneP2Rect1, "Level 1", levelSelectCursor);
		}
		else
		{
			Rect levelOneP2Rect = new Rect((Screen.width/2) - 250, 140, 200, 30);
			GUI.Label(levelOneP2Rect, "Level 1", levelSelectActive);
		}
	}
	else
	{
		Rect levelOneP2Rect = new Rect((Screen.width/2) - 250, 140, 200, 30);
		GUI.Label(levelOneP2Rect, "Level 1", levelSelectInactive);
	}
	
	if(SaveData.GetUnlocked(1) == true)
	{
		if(currentSelection == 1)
		{
			Rect levelTwoP2Rect1 = new Rect((Screen.width/2) - 250, 240, 200, 30);
			GUI.Label(levelTwoP2Rect1, "Level 2", levelSelectCursor);
		}
		else
		{
			Rect levelTwoP2Rect = new Rect((Screen.width/2) - 250, 240, 200, 30);
			GUI.Label(levelTwoP2Rect, "Level 2", levelSelectActive);
		}
	}
	else
	{
		Rect levelTwoP2Rect = new Rect((Screen.width/2) - 250, 240, 200, 30);
		GUI.Label(levelTwoP2Rect, "Level 2", levelSelectInactive);
	}
	
	if(SaveData.GetUnlocked(2) == true)
	{
		if(currentSelection == 2)
		{
			Rect levelThreeP2Rect1 = new Rect((Screen.width/2) - 250, 340, 200, 30);
			GUI.Label(levelThreeP2Rect1, "Level 3", levelSelectCursor);
		}
		else
		{
			Rect levelThreeP2Rect2 = new Rect((Screen.width/2) - 250, 340, 200, 30);
			GUI.Label(levelThreeP2Rect2, "Level 3", levelSelectActive);
		}
	}
	else
	{
		Rect levelThreeP2Rect = new Rect((Screen.width/2) - 250, 340, 200, 30);
		GUI.Label(levelThreeP2Rect, "Level 3", levelSelectInactive);
	}
	
	if(SaveData.GetUnlocked(3) == true)
	{
		if(currentSelection == 3)
		{
			Rect levelFourP2Rect1 = new Rect((Screen.width/2) + 20, 190, 200, 30);
			GUI.Label(levelFourP2Rect1, "Level 4", levelSelectCursor);
		}
		else
		{
			Rect levelFourP2Rect = new Rect((Screen.width/2) + 20, 190, 200, 30);
			GUI.Label(levelFourP2Rect, "Level 4", levelSelectActive);
		}
	}
	else
	{
		Rect levelFourP2Rect = new Rect((Screen.width/2) + 20, 190, 200, 30);
		GUI.Label(levelFourP2Rect, "Level 4", levelSelectInactive);
	}
	
	if(SaveData.GetUnlocked(4) == true)
	{
		if(currentSelection == 4)
		{
			Rect levelFiveP2Rect2 = new Rect((Screen.width/2) + 20, 290, 200, 30);
			GUI.Label(levelFiveP2Rect2, "Level 5", levelSelectCursor);
		}
		else
		{
			Rect levelFiveP2Rect3 = new Rect((Screen.width/2) + 20, 290, 200, 30);
			GUI.Label(levelFiveP2Rect3, "Level 5", levelSelectActive);
		}
	}
	else
	{
		Rect levelFiveP2Rect1 = new Rect((Screen.width/2) + 20, 290, 200, 30);
		GUI.Label(levelFiveP2Rect1, "Level 5", levelSelectInactive);
	}
	
	// Return is never locked, so it always uses the cursor or active style.
	if(currentSelection == 5)
	{
		Rect returnRect1 = new Rect((Screen.width/2) - 100, 420, 200, 30);
		GUI.Label(returnRect1, "Return", levelSelectCursor);
	}
	else
	{
		Rect returnRect = new Rect((Screen.width/2) - 100, 420, 200, 30);
		GUI.Label(returnRect, "Return", levelSelectActive);
	}
}

void LevelSelectUpdate()
{
	if(recentVertPress && Input.GetAxisRaw("Vertical") < .5f && Input.GetAxisRaw("Vertical") > -.5f)
	{
		recentVertPress = false;
	}
	
	// A downward push moves to the next unlocked level. Example: from 0 with only levels 0 and 2
	// unlocked, the index becomes 1 and the loop finds 2. From 2 with levels 3 and 4 locked, it
	// becomes 3, the loop finds nothing, and the check below sends it to Return (5).
	if(Input.GetAxisRaw("Vertical") < -.5f && !recentVertPress)
	{
		currentSelection++;
		
		for(int i = currentSelection; i < 5; i++)
		{
			if(SaveData.GetUnlocked(i))
			{
				currentSelection = i;
				break;
			}
		}
		
		if(!SaveData.GetUnlocked(currentSelection))
		{
			currentSelection = 5;
		}
		
		recentVertPress = true;
	}
	else if(Input.GetAxisRaw("Vertical") > .5f && !recentVertPress)
	{
		// prevSelection keeps the old index so that a move up finding nothing unlocked leaves the
		// cursor where it was.
		int prevSelection = currentSelection;
		currentSelection--;
		
		// The search runs down to index 0. The unlock check after it restores prevSelection
		// when no level at or above the new index is unlocked.
		for(int i = currentSelection; i >= 0; i--)
		{
			if(SaveData.GetUnlocked(i))
			{
				currentSelection = i;
				break;
			}
		}
		// Moving up from 0 gives −1, which skips the loop; this clamps it back to 0.
		currentSelection = Mathf.Max(currentSelection, 0);
		
		if(!SaveData.GetUnlocked(currentSelection))
		{
			currentSelection = prevSelection;
		}
		
		
		recentVertPress = true;
	}
	
	// Runs every frame, so a selection left on a locked level moves forward to the first unlocked
	// level, or to Return. For example, it opens at 0 with level 0 locked and level 1 unlocked and
	// lands on 1.
	if(currentSelection < 5)
	{
		
		for(int i = currentSelection; i < 5; i++)
		{
			if(SaveData.GetUnlocked(i))
			{
				currentSelection = i;
				break;
			}
		}
		
		if(!SaveData.GetUnlocked(currentSelection))
		{
			currentSelection = 5;
		}
	}
	
	// Cases 0–4 load whatever SaveData.GetLevel returns for that index. Case 5 closes the screen
	// and resets the row so the next sub-screen starts at the top.
	if(Input.GetKeyDown(CustomInput.GetKey("Interact")) && !recentInteractPress)
	{
		switch(currentSelection)
		{
		case 0:
			Application.LoadLevel(SaveData.GetLevel(0));
			break;
		case 1:
			Application.LoadLevel(SaveData.GetLevel(1));
			break;
		case 2:
			Application.LoadLevel(SaveData.GetLevel(2));
			break;
		case 3:
			Application.LoadLevel(SaveData.GetLevel(3));
			break;
		case 4:
			Application.LoadLevel(SaveData.GetLevel(4));
			break;
		case 5:
			loadLevelActive = false;
			currentSelection = 0;
			cursorActivator.ReturnToMain();
			break;
		}
	}
	
}

void SettingsOptions()
{
	// Row offsets from the base 125 are 2, 47, 110, 172 and 240. Return sits at +290 and farther
	// right. Row 2, for example, lands at y 235 beside the sensitivity label at 230.
	cursorPosition = 125;
	switch(currentSelection)
	{
	case 0:
		Rect cursorSet0 = new Rect((Screen.width/2) - 270, cursorPosition + 2, 64, 64);
		GUI.DrawTexture(cursorSet0, cursor);
		break;
	case 1:
		Rect cursorSet1 = new Rect((Screen.width/2) - 270, cursorPosition + 47, 64, 64);
		GUI.DrawTexture(cursorSet1, cursor);
		break;
	case 2:
		Rect cursorSet2 = new Rect((Screen.width/2) - 270, cursorPosition + 110, 64, 64);
		GUI.DrawTexture(cursorSet2, cursor);
		break;
	case 3:
		Rect cursorSet3 = new Rect((Screen.width/2) - 270, cursorPosition + 172, 64, 64);
		GUI.DrawTexture(cursorSet3, cursor);
		break;
	case 4:
		Rect cursorSet4 = new Rect((Screen.width/2) - 270, cursorPosition + 240, 64, 64);
		GUI.DrawTexture(cursorSet4, cursor);
		break;
	case 5:
		Rect cursorSet5 = new Rect((Screen.width/2) - 125, cursorPosition + 290, 64, 64);
		GUI.DrawTexture(cursorSet5, cursor);
		break;
	}
	
	Rect musicSliderTextRect = new Rect(Screen.width / 2 - 200, 140, 200, 30);
	// The cast truncates, so a level of 0.756 reads as 75%.
	GUI.Label(musicSliderTextRect, "Music Level - " + (int)(SaveData.musicLevel * 100) + "%", "settings");
	
	Rect musicSliderRect = new Rect((Screen.width / 2) + 75, 150, 150, 30);
	// The slider shows the stored value; SettingsOptionsUpdate changes it from the horizontal
	// axis.
	GUI.HorizontalSlider(musicSliderRect, SaveData.musicLevel, 0f, 1f);
	
	Rect sfxSliderTextRect = new Rect(Screen.width / 2 - 200, 185, 200, 30);
	GUI.Label(sfxSliderTextRect, "SFX Level - " + (int)(SaveData.sfxLevel * 100) + "%", "settings");
	
	Rect sfxSliderRect = new Rect((Screen.width / 2) + 75, 200, 150, 30);
	GUI.HorizontalSlider(sfxSliderRect, SaveData.sfxLevel, 0f, 1f);
	
	Rect sensitivityTextRect = new Rect(Screen.width / 2 - 200, 230, 200, 30);
	GUI.Label(sensitivityTextRect, "Turn\nSensitivity - " + (int)(SaveData.turnSensitivity * 100) + "%", "settings");
	
	Rect sensitivitySliderRect = new Rect((Screen.width / 2) + 75, 260, 150, 30);
	// This range is 0.2 to 1.2 rather than 0 to 1, so the label can read 20% to 120%.
	GUI.HorizontalSlider(sensitivitySliderRect, SaveData.turnSensitivity, .2f, 1.2f);
	
	Rect resetSaveTextRect = new Rect(Screen.width / 2 - 200, 310, 200, 30);
	GUI.Label(resetSaveTextRect, "Reset Save Data?", "settings");
	
	Rect resetSaveRect = new Rect((Screen.width / 2) + 75, 310, 150, 35);
	// These buttons are drawn for show; cases 3 to 5 of SettingsOptionsUpdate act on them when
	// Interact is pressed.
	GUI.Button(resetSaveRect, "Reset");
	
	Rect changeInputTextRect = new Rect(Screen.width / 2 - 200, 355, 200, 30);
	GUI.Label(changeInputTextRect, "Change Interact\nKey?", "settings");
	
	Rect changeInputRect = new Rect((Screen.width / 2) + 75, 375, 150, 35);
	GUI.Button(changeInputRect, "Change");
	
	Rect backRect = new Rect((Screen.width / 2) - 60, 425, 150, 35);
	GUI.Button(backRect, "Return");
	
	// The rebinding window is drawn after everything else so it covers the settings rows.
	if(inputWindow)
	{
		ChangeMapping();
	}
}

void SettingsOptionsUpdate()
{
	if(recentVertPress && Input.GetAxisRaw("Vertical") < .5f && Input.GetAxisRaw("Vertical") > -.5f)
	{
		recentVertPress = false;
	}
	
	// Every settings row always exists, so the selection only clamps to 0–5 and skips nothing.
	if(Input.GetAxisRaw("Vertical") < -.5f && !recentVertPress)
	{
		currentSelection++;
		currentSelection = Mathf.Min(currentSelection, 5);
		recentVertPress = true;
	}
	else if(Input.GetAxisRaw("Vertical") > .5f && !recentVertPress)
	{
		currentSelection--;
		currentSelection = Mathf.Max(currentSelection, 0);
		recentVertPress = true;
	}
	
	switch(currentSelection)
	{
	case 0:
		if(Input.GetAxisRaw("Horizontal") > .5f)
		{
			// At 0.35 per second while held, going from 0 to 1 takes about 2.9 seconds.
			SaveData.musicLevel += Time.deltaTime * .35f;
		}
		else if(Input.GetAxisRaw("Horizontal") < -.5f)
		{
			SaveData.musicLevel -= Time.deltaTime * .35f;
		}
		break;
		
	case 1:
		if(Input.GetAxisRaw("Horizontal") > .5f)
		{
			SaveData.sfxLevel += Time.deltaTime * .35f;
		}
		else if(Input.GetAxisRaw("Horizontal") < -.5f)
		{
			SaveData.sfxLevel -= Time.deltaTime * .35f;
		}
		break;
		
	case 2:
		if(Input.GetAxisRaw("Horizontal") > .5f)
		{
			SaveData.turnSensitivity += Time.deltaTime * .35f;
		}
		else if(Input.GetAxisRaw("Horizontal") < -.5f)
		{
			SaveData.turnSensitivity -= Time.deltaTime * .35f;
		}
		break;
		
	case 3:
		if(Input.GetKeyDown(CustomInput.GetKey("Interact")) && !recentInteractPress)
		{
			SaveData.ResetSavedLevels();
		}
		break;
		
	case 4:
		// inputRecent stops the key that was just bound from reopening the window on the same
		// frame.
		if(Input.GetKeyDown(CustomInput.GetKey("Interact")) && !inputRecent && !recentInteractPress)
		{
			inputWindow = true;
		}
		break;
		
	case 5:
		if(Input.GetKeyDown(CustomInput.GetKey("Interact")) && !recentInteractPress)
		{
			settingsOptionsActive = false;
			currentSelection = 0;
			cursorActivator.ReturnToMain();
		}
		break;
	}
	
	// Waits for Interact to come up after the window opens; only then does ChangeMapping accept a
	// key.
	if(inputWindow && !inputReady)
	{
		if(Input.GetKeyUp(CustomInput.GetKey("Interact")))
		{
			inputReady = true;
		}
	}

	inputRecent = false;	
}

void ChangeMapping()
{
	if(inputWindow)
	{
		Rect inputResult = new Rect((Screen.width / 2) - 275, 125, 550, 400);
		GUI.DrawTexture(inputResult, inputTexture);
		
		Rect inputText = new Rect((Screen.width / 2) - 100, 300, 200, 30);
		GUI.Label(inputText, "Press a button\nor key for:\n\nINTERACT", "interactChange");
	
		// Key events come through Event.current inside OnGUI, which gives the exact KeyCode
		// pressed.
		Event e = Event.current;
	
		// Escape cannot become the Interact key. The window stays open until another key is
		// pressed after inputReady is set; a key coming up is not a press.
		if(e.isKey && e.type == EventType.KeyDown && inputReady && e.keyCode != KeyCode.Escape)
		{
			// Closing the window, clearing inputReady for the next rebind, and setting inputRecent
			// all happen together so the new key does not at once reopen the window.
			CustomInput.SetKey("Interact", e.keyCode);
			inputWindow = false;
			inputReady = false;
			inputRecent = true;
		}
	}
}
}
