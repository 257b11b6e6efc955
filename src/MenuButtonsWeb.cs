/*
 * Draws an immediate-mode menu. OnGUI shows the title, the key directions, hover labels for the
 * flags a cursor activator sets each frame, and a full panel for each active flag (instructions,
 * settings, level select, credits). Update handles keyboard navigation for the settings and
 * level-select panels. Both panels share currentSelection, which is set back to 0 when the panel
 * is left through Return. InteractPressed marks the press that opened a panel, so that same
 * key-down is not also taken as a choice inside it. Rebinding the interact key moves across both
 * loops: Update opens inputWindow and waits for the key to be released, OnGUI's ChangeMapping
 * captures the next KeyDown event, and inputRecent holds off reopening for one update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MenuButtonsWeb : MonoBehaviour
{
    /// <summary>
    /// Every style named by a string in the GUI calls below must exist in this skin.
    /// </summary>
    public GUISkin gSkin;
    public CursorActivatorWeb cursorActivator;
    public bool play;
    public bool loadLevel;
    public bool about;
    public bool settingsOptions;
    public bool credits;

    public bool playActive;
    public bool loadLevelActive;
    public bool aboutActive;
    public bool settingsOptionsActive;
    public bool creditsActive;

    public Texture arrowKeys;
    public Texture interactKey; // Default is Spacebar
    public Texture escKey;
    public Texture cursor;
    /// <summary>
    /// Base y of the settings cursor icon; SettingsOptions sets it to 125.
    /// </summary>
    private int cursorPosition = 170;

    // bool for managing the changing of key mapping
    public bool inputWindow = false;
    private bool inputReady = false; // bool for if a keypress is ready to be recorded in inputWindow
    private bool inputRecent = false; // bool for if inputWindow has recently closed
    public Texture inputTexture;

    /// <summary>
    /// 0–5 in both panels: in level select 0–4 are levels and 5 is Return; in settings the values
    /// follow the six rows.
    /// </summary>
    private int currentSelection = 0;

    /// <summary>
    /// Allows one step per push of the vertical axis; it is cleared only once the axis is back
    /// within ±0.5.
    /// </summary>
    private bool recentVertPress = false;
    private bool recentInteractPress = false;

    public string levelSelectActive = "levelSelect";
    public string levelSelectInactive = "levelSelectInactive";
    public string levelSelectCursor = "levelSelectCursor";
    public string levelSelectState;

    public void InteractPressed()
    {
        // Update clears this flag on the next frame with no key-down, so it blocks only the press
        // that opened the panel.
        recentInteractPress = true;
    }

    void OnGUI()
    {
        GUI.skin = gSkin;
        Rect r;        

        r = new Rect(Screen.width / 2 - 255, 25, 250, 100);
        GUI.Label(r, "MANSION", "mainMenuTitle");

        r = new Rect(Screen.width / 2 - 250, 20, 250, 100);
        GUI.Label(r, "MANSION", "mainMenuTitleShade");

        r = new Rect(Screen.width - 290, Screen.height - 70, 250, 100);
        // The key name is read each frame, so the text follows a rebound interact key at once.
        GUI.Label(r, "ARROW KEYS TO MOVE FLASHLIGHT\n " + CustomInput.GetKeyName("Interact").ToUpper() + " TO SELECT", "mainMenuDirections0");

        r = new Rect(Screen.width - 291, Screen.height - 71, 250, 100);
        GUI.Label(r, "ARROW KEYS TO MOVE FLASHLIGHT\n " + CustomInput.GetKeyName("Interact").ToUpper() + " TO SELECT", "mainMenuDirections1");

        // All hover labels share the bottom-centre area; each width is sized to its text.
        if (play)
        {
            r = new Rect(Screen.width / 2 - 150, Screen.height - 150, 300, 100);
            GUI.Label(r, "Play Game");
        }
        if (loadLevel)
        {
            r = new Rect(Screen.width / 2 - 175, Screen.height - 150, 350, 100);
            GUI.Label(r, "Load Level");
        }
        if (about)
        {
            r = new Rect(Screen.width / 2 - 175, Screen.height - 150, 375, 150);
            GUI.Label(r, "Instructions");
        }
        if (settingsOptions)
        {
            r = new Rect(Screen.width / 2 - 137, Screen.height - 150, 275, 100);
            GUI.Label(r, "Settings");
        }
        if (credits)
        {
            r = new Rect(Screen.width / 2 - 110, Screen.height - 150, 220, 100);
            GUI.Label(r, "Credits");
        }

        // Panels are drawn after the hover labels.
        if (aboutActive)
        {
            About();
        }
        if (settingsOptionsActive)
        {
            SettingsOptions();
        }
        if (loadLevelActive)
        {
            LevelSelect();
        }
        if (creditsActive)
        {
            Credits();
        }
    }

    // most things handled in OnGUI, only timing here
    void Update()
    {
        // Clears the flag on any frame in which the interact key was not pressed down.
        if (Input.GetKeyDown(CustomInput.GetKey("Interact")) == false)
        {
            recentInteractPress = false;
        }

        // If both panels were active, both updates would run and move the shared currentSelection.
        if (settingsOptionsActive)
        {
            SettingsOptionsUpdate();
        }
        if (loadLevelActive)
        {
            LevelSelectUpdate();
        }
    }

    // GUI with arrowKeys and button explanation
    void About()
    {
        Rect r;
        
        // Key images in a left column at y 170, 273 and 350; the text is drawn twice, 2 px apart,
        // in two styles.
        r = new Rect(Screen.width / 2 - 250, 170, 150, 150);
        GUI.DrawTexture(r, arrowKeys);

        r = new Rect(Screen.width / 2 - 250, 273, 150, 150);
        GUI.DrawTexture(r, interactKey);

        r = new Rect(Screen.width / 2 - 250, 350, 150, 150);
        GUI.DrawTexture(r, escKey);
       
        r = new Rect(Screen.width / 2 - 73, 202, 10, 10);
        GUI.Label(r, "Up Arrow - Move Forward\nDown Arrow - Move Backward\nRight Arrow - Turn Right\nLeft Arrow - Turn Left\n\n\n\nInteract Key to use current item\nDefault Key - Spacebar\n\n\n\nEscape Key - Exit to Main Menu", "credits3");
        r = new Rect(Screen.width / 2 - 75, 200, 10, 10);
        GUI.Label(r, "Up Arrow - Move Forward\nDown Arrow - Move Backward\nRight Arrow - Turn Right\nLeft Arrow - Turn Left\n\n\n\nInteract Key to use current item\nDefault Key - Spacebar\n\n\n\nEscape Key - Exit to Main Menu", "credits2");         
    }

    // GUI Credits
    void Credits()
    {
        Rect r;

        // Drawn twice, 1 px apart, in two styles, in the same way as the About text.
        r = new Rect(Screen.width / 2, 300, 10, 10);
        GUI.Label(r, "CREDITS" +
        "\n\nAlex Rowan\n Programmer, Audio Designer" +
        "\n\nSam Ellery\n Artist, Character and Enemy Design, Sound Effects" +
        "\n\nDana Pike\n Programmer" +
        "\n\nRobin Vale\n Lead Designer" +
        "\n\nSpecial Thanks:\n Casey Pike for the Wall Paintings", "creditsWeb2");
        r = new Rect(Screen.width / 2 - 1, 299, 10, 10);
        GUI.Label(r, "CREDITS" +
        "\n\nAlex Rowan\n Programmer, Audio Designer" +
        "\n\nSam Ellery\n Artist, Character and Enemy Design, Sound Effects" +
        "\n\nDana Pike\n Programmer" +
        "\n\nRobin Vale\n Lead Designer" +
        "\n\nSpecial Thanks:\n Casey Pike for the Wall Paintings", "creditsWeb");         
    }

    // GUI for level select
    void LevelSelect()
    {
        Rect r;

        levelSelectState = levelSelectInactive;

        // A locked level always uses the inactive style. An unlocked level uses the cursor style
        // when selected and the active style otherwise. For example, with selection 1 and index 0
        // unlocked, Level 1 is drawn active.
        string currentSelectionString = currentSelection == 0 ? levelSelectCursor : levelSelectActive;
        string labelStyle = SaveData.GetUnlocked(0) ? currentSelectionString : levelSelectInactive;

        r = new Rect(Screen.width / 2 - 250, 140, 200, 30);
        GUI.Label(r, "Level 1", labelStyle);

        currentSelectionString = currentSelection == 1 ? levelSelectCursor : levelSelectActive;
        labelStyle = SaveData.GetUnlocked(1) ? currentSelectionString : levelSelectInactive;

        r = new Rect(Screen.width / 2 - 250, 240, 200, 30);
        GUI.Label(r, "Level 2", labelStyle);

        currentSelectionString = currentSelection == 2 ? levelSelectCursor : levelSelectActive;
        labelStyle = SaveData.GetUnlocked(2) ? currentSelectionString : levelSelectInactive;

        r = new Rect(Screen.width / 2 - 250, 340, 200, 30);
        GUI.Label(r, "Level 3", labelStyle);

        currentSelectionString = currentSelection == 3 ? levelSelectCursor : levelSelectActive;
        labelStyle = SaveData.GetUnlocked(3) ? currentSelectionString : levelSelectInactive;

        // Levels 4 and 5 sit in a right-hand column between the rows of the left one.
        r = new Rect(Screen.width / 2 + 20, 190, 200, 30);
        GUI.Label(r, "Level 4", labelStyle);

        currentSelectionString = currentSelection == 4 ? levelSelectCursor : levelSelectActive;
        labelStyle = SaveData.GetUnlocked(4) ? currentSelectionString : levelSelectInactive;

        r = new Rect(Screen.width / 2 + 20, 290, 200, 30);
        GUI.Label(r, "Level 5", labelStyle);

        r = new Rect(Screen.width / 2 - 100, 420, 200, 30);
        // Return has no unlock check, so it is always selectable.
        GUI.Label(r, "Return", currentSelection == 5 ? levelSelectCursor : levelSelectActive);
    }

    // movement up-down in levelSelect
    void LevelSelectUpdate()
    {
        if (recentVertPress && Input.GetAxisRaw("Vertical") < .5f && Input.GetAxisRaw("Vertical") > -.5f)
        {
            recentVertPress = false;
        }

        // Moving down steps forward modulo 6, then scans ahead to the first unlocked level below
        // 5, falling back to Return. For example, with levels {0,3} unlocked, 0 goes to 3, and 3
        // goes to 4, which is locked, so the selection becomes 5.
        if (Input.GetAxisRaw("Vertical") < -.5f && recentVertPress == false)
        {
            currentSelection++;
            currentSelection = currentSelection % 6;

            for (int i = currentSelection; i < 5; ++i)
            {
                if (SaveData.GetUnlocked(i))
                {
                    currentSelection = i;
                    break;
                }
            }

            if (!SaveData.GetUnlocked(currentSelection))
            {
                currentSelection = 5;
            }

            recentVertPress = true;
        }
        else if (Input.GetAxisRaw("Vertical") > .5f && recentVertPress == false)
        {
            var prevSelection = currentSelection;

            currentSelection--;

            if (currentSelection < 0)
            {
                currentSelection = 5;
            }
            else
            {
                // The search runs down to index 0 and stops at the nearest unlocked slot.
                for (int i = currentSelection; i >= 0; --i)
                {
                    if (SaveData.GetUnlocked(i))
                    {
                        currentSelection = i;
                        break;
                    }
                }

                currentSelection = Mathf.Max(currentSelection, 0);

                if (!SaveData.GetUnlocked(currentSelection))
                {
                    currentSelection = prevSelection;
                }
            }

            recentVertPress = true;
        }

        // Runs every frame, so a selection on a locked level is pushed forward, for example when
        // the panel opens at 0 with level 0 locked, or after save data is reset.
        if(currentSelection < 5)
        {
            for (int i = currentSelection; i < 5; ++i)
            {
                if(SaveData.GetUnlocked(i))
                {
                    currentSelection = i;
                    break;
                }
            }

            if (!SaveData.GetUnlocked(currentSelection))
            {
                currentSelection = 5;
            }
        }

        // do thing if pressed, return
        if (Input.GetKeyDown(CustomInput.GetKey("Interact")) && recentInteractPress == false)
        {
            switch (currentSelection)
            {
                case 0:
                     // SaveData supplies the scene for each index.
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

                case 5: // Return
                     // The selection is reset so the next panel opens at the top, and the cursor
                     // activator is told to bring the camera back.
                     loadLevelActive = false;
                     currentSelection = 0;
                     cursorActivator.ReturnToMain();
                     break;
                default:
                     break;
            }
        }
    }

    // GUI settings options menu
    void SettingsOptions()
    {
        cursorPosition = 125;

        Rect r;

        // Draws the cursor icon to the left of the selected row; for example, selection 2 is drawn
        // at y 125 + 110 = 235.
        switch (currentSelection)
        {
            case 0: // Music
                r = new Rect(Screen.width / 2 - 270, cursorPosition + 2, 64, 64);
                GUI.DrawTexture(r, cursor);
                break;

            case 1: // SFX
                r = new Rect(Screen.width / 2 - 270, cursorPosition + 47, 64, 64);
                GUI.DrawTexture(r, cursor);
                break;

            case 2: // Turn
                r = new Rect(Screen.width / 2 - 270, cursorPosition + 110, 64, 64);
                GUI.DrawTexture(r, cursor);
                break;

            case 3: // Reset
                r = new Rect(Screen.width / 2 - 270, cursorPosition + 172, 64, 64);
                GUI.DrawTexture(r, cursor);
                break;

            case 4: // Change Interact Key
                r = new Rect(Screen.width / 2 - 270, cursorPosition + 240, 64, 64);
                GUI.DrawTexture(r, cursor);
                break;

            case 5: // Done
                r = new Rect(Screen.width / 2 - 125, cursorPosition + 290, 64, 64);
                GUI.DrawTexture(r, cursor);
                break;
        }
       
        r = new Rect(Screen.width / 2 - 200, 140, 200, 30);
        // The cast truncates the value: 0.756 shows as 75%.
        GUI.Label(r, "Music Level - " + (int)(SaveData.musicLevel * 100) + "%", "settings");
        r = new Rect(Screen.width / 2 + 75, 150, 150, 30);
        GUI.HorizontalSlider(r, SaveData.musicLevel, 0.0f, 1.0f);

        r = new Rect(Screen.width / 2 - 200, 185, 200, 30);
        GUI.Label(r, "SFX Level - " + (int)(SaveData.sfxLevel * 100) + "%", "settings");
        r = new Rect(Screen.width / 2 + 75, 200, 150, 30);
        GUI.HorizontalSlider(r, SaveData.sfxLevel, 0.0f, 1.0f);

        r = new Rect(Screen.width / 2 - 200, 230, 200, 30);
        GUI.Label(r, "Turn\nSensitivity - " + (int)(SaveData.turnSensitivity * 100) + "%", "settings");
        r = new Rect(Screen.width / 2 + 75, 260, 150, 30);
        GUI.HorizontalSlider(r, SaveData.turnSensitivity, 0.2f, 1.2f);

        r = new Rect(Screen.width / 2 - 200, 310, 200, 30);
        GUI.Label(r, "Reset Save Data?", "settings");
        r = new Rect(Screen.width / 2 + 75, 310, 150, 35);
        GUI.Button(r, "Reset");

        r = new Rect(Screen.width / 2 - 200, 355, 200, 30);
        GUI.Label(r, "Change Interact\nKey?", "settings");
        r = new Rect(Screen.width / 2 + 75, 375, 150, 35);
        GUI.Button(r, "Change");

        r = new Rect(Screen.width / 2 - 60, 425, 150, 35);
        GUI.Button(r, "Return");

        // Called from OnGUI so that Event.current holds the key events ChangeMapping reads.
        if (inputWindow)
            ChangeMapping();
    }        

    // interacting with the settingsOptions Menu
    void SettingsOptionsUpdate()
    {
        if(recentVertPress && Input.GetAxisRaw("Vertical") < .5f && Input.GetAxisRaw("Vertical") > -.5f)
        {
            recentVertPress = false;
        }

        // Unlike level select, every row here can be selected, with wrap-around at both ends.
        if (Input.GetAxisRaw("Vertical") < -.5f && recentVertPress == false)
        {            
            currentSelection++;

            if (currentSelection > 5)
            {
                currentSelection = 0;
            }

            recentVertPress = true;
        }
        else if (Input.GetAxisRaw("Vertical") > .5f && recentVertPress == false)
        {            
            currentSelection--;

            if (currentSelection < 0)
            {
                currentSelection = 5;
            }

            recentVertPress = true;
        }

        // Holding the horizontal axis changes the value at 0.35 per second; for example, two
        // seconds held right adds 0.7.
        switch (currentSelection)
        {
            case 0: // Music changing
                if (Input.GetAxisRaw("Horizontal") > .5f)
                {
                    SaveData.musicLevel += Time.deltaTime * .35f;
                }
                else if (Input.GetAxisRaw("Horizontal") < -.5f)
                {
                    SaveData.musicLevel -= Time.deltaTime * .35f;
                }
                break;

            case 1: // SFX changing
                if (Input.GetAxisRaw("Horizontal") > .5f)
                {
                    SaveData.sfxLevel += Time.deltaTime * .35f;
                }
                else if (Input.GetAxisRaw("Horizontal") < -.5f)
                {
                    SaveData.sfxLevel -= Time.deltaTime * .35f;
                }
                break;

            case 2: // Turn changing
                if (Input.GetAxisRaw("Horizontal") > .5f)
                {
                    SaveData.turnSensitivity += Time.deltaTime * .35f;
                }
                else if (Input.GetAxisRaw("Horizontal") < -.5f)
                {
                    SaveData.turnSensitivity -= Time.deltaTime * .35f;
                }
                break;

            case 3: // Reset Data
                if (Input.GetKeyDown(CustomInput.GetKey("Interact")) && recentInteractPress == false)
                {
                    SaveData.ResetSavedLevels();
                }            
                
                break;

            case 4: // Change Interact Key
                // inputRecent is set when ChangeMapping saves a key and cleared at the end of the
                // next call of this method, so the window cannot reopen during that one update.
                if (Input.GetKeyDown(CustomInput.GetKey("Interact")) && inputRecent == false && recentInteractPress == false)
                {
                    inputWindow = true;
                }
                break;

            case 5: // Return
                if (Input.GetKeyDown(CustomInput.GetKey("Interact")) && recentInteractPress == false)
                {
                    settingsOptionsActive = false;
                    currentSelection = 0;

                    cursorActivator.ReturnToMain();
                }
                break;

            default:
                break;
        }

        // Capture is armed only after the interact key that opened the window is released, so that
        // press is not taken as the new binding.
        if (inputWindow && inputReady == false && Input.GetKeyUp(CustomInput.GetKey("Interact")))
            inputReady = true;

        inputRecent = false;
    }

    // change key mapping
    void ChangeMapping()
    {        
        if (inputWindow)
        {
            Rect r;

            r = new Rect(Screen.width / 2 - 275, 125, 550, 400);
            GUI.DrawTexture(r, inputTexture);

            r = new Rect(Screen.width / 2 - 100, 300, 200, 30);
            GUI.Label(r, "Press a button\nor key for:\n\nINTERACT", "interactChange");

            // get most recent key press and use that to CHANGE INTERACT KEY
            if (Event.current.isKey && Event.current.type == EventType.KeyDown && inputReady && Event.current.keyCode != KeyCode.Escape)
            {
                // The directions text and the key checks both read the binding through
                // CustomInput, so this change takes effect in both.
                CustomInput.SetKey("Interact", Event.current.keyCode);

                inputWindow = false;
                inputReady = false;
                inputRecent = true;
            }
        }
    }
}
