// Does the engine's part for the two main menus, and no more: builds the menu scene from the real
// classes as the scene holds them, then steps it with the keys read from standard input, one line a
// step, and prints what OnGUI drew.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs one of the two main menu scenes without the engine. It reads a menu name from the
/// arguments, prepares the host and builds the scene, then turns each line of standard input into
/// held keys and a number of frames to step.
/// </summary>
public static class Program
{
	/// <summary>
	/// Seconds of game time passed to Host.Step for each frame stepped, so 50 frames make one
	/// second.
	/// </summary>
	const float frameTime = 0.02f;

	/// <summary>
	/// Returns 2 for an unknown menu name. Otherwise it returns 0, either at end of input or once
	/// the scene quits or loads a level.
	/// </summary>
	static int Main(string[] args)
	{
		string menu = args.Length > 0 ? args[0] : "MainMenu";
		bool web = menu == "MainMenuWeb";
		if (menu != "MainMenu" && !web)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- MainMenu | MainMenuWeb");
			return 2;
		}
		// Runs before BuildScene, because every GameObject constructor adds itself to
		// Host.objects, so the scene is built on the host state this call sets up.
		Host.Reset(menu, "MainMenu", "MainMenuWeb", "Floor_00", "Floor_01", "Floor_02", "Floor_03", "Floor_04");
		Host.UsePrefsFile(Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"));
		if (web)
			Application.platform = RuntimePlatform.WindowsWebPlayer;
		BuildScene(web);
		Console.WriteLine(menu + ": one line a step: keys to hold (up down left right space escape, or a key's name) and a number of frames; an empty line lets one frame pass.");

		int frame = 0, logged = 0;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Blank words are dropped, so an empty line gives no words and falls through to one
			// frame with no keys held.
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			int keyCount = words.Length;
			// A numeric last word is the frame count and is not a key: "up 10" holds UpArrow for
			// 10 frames. The else branch is needed because a failed TryParse writes 0 into frames,
			// so "space" alone would otherwise step no frames.
			if (keyCount > 0 && int.TryParse(words[keyCount - 1], out frames))
				keyCount--;
			else
				frames = 1;
			KeyCode[] keys = new KeyCode[keyCount];
			bool known = true;
			for (int i = 0; i < keyCount; i++)
				known &= ParseKey(words[i], out keys[i]);
			// Also rejects counts like "up 0" or "-3". Such a line is echoed after "?", nothing is
			// held and no frame is stepped.
			if (!known || frames < 1)
			{
				Console.WriteLine("? " + line);
				continue;
			}
			// The keys stay held for every frame of this batch.
			Host.Hold(keys);
			// Stops early once a quit is requested or a level load is recorded, so the printed
			// frame number can be lower than the count asked for.
			for (int i = 0; i < frames && !Host.quitRequested && Host.loadedLevels.Count == 0; i++)
			{
				Host.Step(frameTime);
				frame++;
			}
			Console.WriteLine("-- frame " + frame + (keyCount > 0 ? ", holding " + string.Join(" ", keys) : ""));
			// Printed once per input line, after the last frame of the batch.
			foreach (Drawn d in Host.drawn)
				Console.WriteLine("   " + d);
			// logged keeps its value across lines, so each log entry is printed exactly once.
			for (; logged < Host.log.Count; logged++)
				Console.WriteLine("   log: " + Host.log[logged]);
			if (Host.quitRequested)
			{
				Console.WriteLine("quit");
				return 0;
			}
			if (Host.loadedLevels.Count > 0)
			{
				Console.WriteLine("load level " + Host.loadedLevels[0]);
				return 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// The four arrow words are shortcuts. Any other word must match a KeyCode member name,
	/// ignoring case.
	/// </summary>
	static bool ParseKey(string word, out KeyCode key)
	{
		switch (word.ToLowerInvariant())
		{
			case "up": key = KeyCode.UpArrow; return true;
			case "down": key = KeyCode.DownArrow; return true;
			case "left": key = KeyCode.LeftArrow; return true;
			case "right": key = KeyCode.RightArrow; return true;
		}
		// Enum.TryParse also accepts plain numbers such as "32" as a KeyCode value, so a word that
		// parses as an int is refused.
		return Enum.TryParse(word, true, out key) && !int.TryParse(word, out _);
	}

	/// <summary>
	/// The menu scripts only need a texture that carries a name.
	/// </summary>
	static Texture Placeholder(string name)
	{
		Texture t = new Texture();
		t.name = name;
		return t;
	}

	/// <summary>
	/// yaw is in degrees about y. Worked through the Euler code, yaw 90 turns +z into +x, so
	/// SettingsPoint at (2,0,0) faces away from the camera, and likewise LoadPoint (-90, facing -x)
	/// and AboutPoint (180, facing -z).
	/// </summary>
	static Transform Point(string name, Vector3 position, float yaw)
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		g.transform.rotation = Quaternion.Euler(0, yaw, 0);
		return g.transform;
	}

	// The camera at the origin looks along +z; the five items stand in a row 6 units ahead, below
	// the beam's first aim, and the flashlight sits at the camera.
	public static GameObject[] BuildScene(bool web)
	{
		// The MainCamera tag is what lets Camera.main find this camera.
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject flashlight = new GameObject("Flashlight");

		Transform aboutPoint = Point("AboutPoint", new Vector3(0, 0, -2), 180);
		Transform loadPoint = Point("LoadPoint", new Vector3(-2, 0, 0), -90);
		Transform settingsPoint = Point("SettingsPoint", new Vector3(2, 0, 0), 90);
		GUISkin skin = new GUISkin();
		skin.name = "MainMenuSkin";

		// Both branches wire the same links between activator, buttons and flashlight. Only the
		// web pair also gets a credits point and an escape key texture.
		if (web)
		{
			CursorActivatorWeb activator = camera.AddComponent<CursorActivatorWeb>();
			MenuButtonsWeb buttons = camera.AddComponent<MenuButtonsWeb>();
			flashlight.AddComponent<LightControllerWeb>();
			activator.lightTransform = flashlight.transform;
			activator.menuButtons = buttons;
			activator.aboutPoint = aboutPoint;
			activator.loadPoint = loadPoint;
			activator.settingsPoint = settingsPoint;
			activator.creditsPoint = Point("CreditsPoint", new Vector3(0, 2, 0), 0);
			buttons.cursorActivator = activator;
			buttons.gSkin = skin;
			buttons.arrowKeys = Placeholder("ArrowKeys");
			buttons.interactKey = Placeholder("InteractKey");
			buttons.escKey = Placeholder("EscKey");
			buttons.cursor = Placeholder("Cursor");
			buttons.inputTexture = Placeholder("InputWindow");
		}
		else
		{
			CursorActivator activator = camera.AddComponent<CursorActivator>();
			MenuButtons buttons = camera.AddComponent<MenuButtons>();
			flashlight.AddComponent<LightController>();
			activator.lightTransform = flashlight.transform;
			activator.menuButtons = buttons;
			activator.aboutPoint = aboutPoint;
			activator.loadPoint = loadPoint;
			activator.settingsPoint = settingsPoint;
			buttons.cursorActivator = activator;
			buttons.gSkin = skin;
			buttons.arrowKeys = Placeholder("ArrowKeys");
			buttons.interactKey = Placeholder("InteractKey");
			buttons.cursor = Placeholder("Cursor");
			buttons.inputTexture = Placeholder("InputWindow");
		}

		string[] names = { "Play", "Load", "About", "Settings", "Exit" };
		GameObject[] items = new GameObject[names.Length];
		for (int i = 0; i < items.Length; i++)
		{
			GameObject item = items[i] = new GameObject(names[i]);
			// x = -3 + 1.5i puts the items at -3, -1.5, 0, 1.5 and 3, all at y = -1.2 and z = 6.
			item.transform.position = new Vector3(-3 + 1.5f * i, -1.2f, 6);
			item.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
			Animation animation = item.AddComponent<Animation>();
			// Each item gets a one-second clip named after it, such as "PlayGlow". It is also
			// added under that same name, because Animation.Play looks states up by name and
			// returns false if none matches.
			animation.clip = new AnimationClip(names[i] + "Glow", 1);
			animation.AddClip(animation.clip, animation.clip.name);
			item.AddComponent<MenuAnimationActivator>().myAnimation = animation;
		}
		// Main ignores the returned items.
		return items;
	}
}
