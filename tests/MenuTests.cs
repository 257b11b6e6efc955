/*
 * Builds the main menu through Program.BuildScene, steers the flashlight beam with held arrow
 * keys, and checks the captions it shows, the level and settings screens, and the loads, quits and
 * saved preferences that follow. The beam moves 400 units a second, so one frame of a held arrow
 * moves it 8 units and 21 frames move it 168.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The two main menus as the example builds them: the beam starts straight ahead, 15 frames of
/// down bring it to the row of items, and 21 frames left or right move it one item.
/// </summary>
public class MenuTests : Scene
{
	GameObject[] Open(bool web)
	{
		// The platform is set before the scene is built and stepped, so scripts that read it see
		// the web player from their first frame.
		if (web)
			Application.platform = RuntimePlatform.WindowsWebPlayer;
		GameObject[] items = Program.BuildScene(web);
		Step();
		Hold(15, KeyCode.DownArrow);
		return items;
	}

	static void Move(int frames)
	{
		// A negative count holds left and a positive one holds right, then one step passes with no
		// key held.
		Hold(System.Math.Abs(frames), frames < 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
		Step();
	}

	static string Style(string text)
	{
		// Gives the style of the first drawn entry with exactly this text; when there is no such
		// entry, Find gives null and reading its style throws, which fails the test.
		return Host.drawn.Find(d => d.text == text).style;
	}

	[Fact]
	public void MainMenu_BeamShowsCaptionsAndItemsOpenAboutQuitAndPlay()
	{
		GameObject[] items = Open(false);
		Vector3 aim = LightController.lightPoint;
		Move(-42);
		// 42 frames left move the beam 42 × 400 × 0.02 = 336 units, two items, onto Play Game.
		Assert.Equal(aim.x - 42 * 400 * dt, LightController.lightPoint.x, 2);
		Assert.Contains("Play Game", Texts());
		// The glow clip of the item under the beam has advanced, while the Exit item's has barely
		// run.
		Assert.True(items[0].GetComponent<Animation>()["PlayGlow"].time > 0.1f);
		Assert.True(items[4].GetComponent<Animation>()["ExitGlow"].time < 0.1f);

		// Held far past the left end, the beam stops at x 0.
		Move(-100);
		Assert.Equal(0, LightController.lightPoint.x);
		Move(64);
		Assert.Contains("   About &\nInstructions", Texts());
		Transform camera = Camera.main.transform;
		// Space opens About and the camera slides to z -2 within 55 frames; Space again brings it
		// back to 0.
		Press(KeyCode.Space);
		Step(55);
		Assert.Equal(-2, camera.position.z, 3);
		Press(KeyCode.Space);
		Step(55);
		Assert.Equal(0, camera.position.z, 3);

		Move(-42);
		Press(KeyCode.Space);
		Assert.Equal(new[] { "Floor_00" }, Host.loadedLevels);

		// On a fresh menu the beam starts again from straight ahead, so 42 frames right reach
		// Quit, which only asks the host to quit.
		Host.Reset("MainMenu", "MainMenu", "Floor_00");
		Open(false);
		Move(42);
		Assert.Contains("Quit", Texts());
		Press(KeyCode.Space);
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void WebMenu_HasCreditsInPlaceOfExit()
	{
		Open(true);
		Move(42);
		Assert.Contains("Credits", Texts());
		Press(KeyCode.Space);
		// The credits text is the last entry drawn, over the menu.
		Assert.StartsWith("CREDITS", Host.drawn[Host.drawn.Count - 1].text);
		Press(KeyCode.Space);
		// A second Space closes the credits without quitting, and the beam still rests on the
		// Credits item.
		Step(55);
		Assert.False(Host.quitRequested);
		Assert.Contains("Credits", Texts());

		// 84 frames left, four items, lead from Credits back to Play Game.
		Move(-84);
		Assert.Contains("Play Game", Texts());
		Press(KeyCode.Space);
		Assert.Equal(new[] { "Floor_00" }, Host.loadedLevels);
	}

	[Fact]
	public void LevelSaver_UnlocksItsSlot_AndLoadScreenOffersOnlyUnlockedLevels()
	{
		// LevelSaver in a scene named Floor_01 saves that level as unlocked; Restart reads the
		// saved preferences back before the menu opens.
		Application.loadedLevelName = "Floor_01";
		new GameObject("Saver").AddComponent<LevelSaver>();
		Step();
		Restart();
		Host.Reset("MainMenu", "MainMenu", "Floor_00", "Floor_01", "Floor_02", "Floor_03", "Floor_04");

		Open(false);
		Move(-21);
		Press(KeyCode.Space);
		// Level 1 starts under the cursor, Level 2 is unlocked and Level 3 is locked.
		Assert.Equal("levelSelectCursor", Style("Level 1"));
		Assert.Equal("levelSelect", Style("Level 2"));
		Assert.Equal("levelSelectInactive", Style("Level 3"));
		// Two presses down land on Return, passing over the locked slots; one press up goes back
		// to Level 2, which loads Floor_01.
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Assert.Equal("levelSelectCursor", Style("Return"));
		Press(KeyCode.UpArrow);
		Assert.Equal("levelSelectCursor", Style("Level 2"));
		Press(KeyCode.Space);
		Assert.Equal(new[] { "Floor_01" }, Host.loadedLevels);
	}

	[Fact]
	public void Settings_ChangeLevelsWithinRange_ResetLevels_AndRebindInteract()
	{
		SaveData.SaveLevel("Floor_02");
		Open(false);
		// 21 frames right pick the settings screen.
		Move(21);
		Press(KeyCode.Space);
		Hold(50, KeyCode.LeftArrow);
		// 50 frames of left lower the music level to 0.65, and the caption shows it as a whole
		// percent.
		Assert.Equal(0.65f, SaveData.musicLevel, 2);
		Assert.Contains("Music Level - " + (int)(SaveData.musicLevel * 100) + "%", Texts());
		// 200 frames push music to 0 and turn sensitivity to 1.2, as the checks after Restart
		// show. Of the two Space presses, one resets the unlocked levels and the other opens the
		// Interact prompt, which Escape leaves open until X is pressed.
		Hold(200, KeyCode.LeftArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Hold(200, KeyCode.RightArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Press(KeyCode.Escape);
		Assert.Contains("Press a button\nor key for:\n\nINTERACT", Texts());
		Press(KeyCode.X);

		// After Restart every setting comes back from the preferences file, and the instructions
		// now name X as the select key.
		Restart();
		Assert.Equal(0, SaveData.musicLevel);
		Assert.Equal(1.2f, SaveData.turnSensitivity, 3);
		Assert.False(SaveData.GetUnlocked(2));
		Assert.Equal(KeyCode.X, CustomInput.GetKey("Interact"));
		Step();
		Assert.Contains("ARROW KEYS TO MOVE FLASHLIGHT\n X TO SELECT", Texts());

		Host.Reset("MainMenu", "MainMenu", "Floor_00");
		// On the web menu X now selects; the test waits 50 frames before four presses down reach
		// the Interact binding, which is then rebound to Z.
		Open(true);
		Move(21);
		Press(KeyCode.X);
		Step(50);
		for (int i = 0; i < 4; i++)
			Press(KeyCode.DownArrow);
		Press(KeyCode.X);
		Press(KeyCode.Z);
		Assert.Equal(KeyCode.Z, CustomInput.GetKey("Interact"));
	}

	[Fact]
	public void LevelSelect_SkipsLockedSlots_WebWrapsAround_AndReturnGoesBack()
	{
		// Only Floor_03, shown as Level 4, is saved, so Levels 2 and 3 stay locked and the cursor
		// skips them.
		SaveData.SaveLevel("Floor_03");
		Open(true);
		Move(-21);
		Press(KeyCode.Space);
		// On the web, up from Level 1 wraps to Return, and down from Return goes back to Level 1.
		Press(KeyCode.UpArrow);
		Assert.Equal("levelSelectCursor", Style("Return"));
		Press(KeyCode.DownArrow);
		Assert.Equal("levelSelectCursor", Style("Level 1"));
		Press(KeyCode.DownArrow);
		Assert.Equal("levelSelectCursor", Style("Level 4"));
		Press(KeyCode.UpArrow);
		Assert.Equal("levelSelectCursor", Style("Level 1"));
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		// Return leads back to the main menu within 55 frames: the Load Level caption is shown
		// again and the web cursor's camera is ready.
		Step(55);
		Assert.Contains("Load Level", Texts());
		Assert.True(CursorActivatorWeb.camReady);

		Host.Reset("MainMenu", "MainMenu", "Floor_00");
		Open(false);
		Move(-21);
		Press(KeyCode.Space);
		// Off the web the list does not wrap: down from Return stays on Return, and up twice goes
		// back through Level 4 to Level 1.
		Press(KeyCode.DownArrow);
		Assert.Equal("levelSelectCursor", Style("Level 4"));
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Assert.Equal("levelSelectCursor", Style("Return"));
		Press(KeyCode.UpArrow);
		Press(KeyCode.UpArrow);
		Assert.Equal("levelSelectCursor", Style("Level 1"));
	}
}
