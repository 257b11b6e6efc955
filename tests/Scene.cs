using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts keep state in statics, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene of level Floor_00 for each test, with its own PlayerPrefs file, stepped at 50
/// frames a second. A script's exception fails the test.
/// </summary>
public abstract class Scene : IDisposable
{
	protected const float dt = 0.02f;
	protected readonly string prefsFile = Path.GetTempFileName();

	protected Scene()
	{
		Host.Reset("Floor_00", "MainMenu", "MainMenuWeb", "Floor_00", "Floor_01", "Floor_02", "Floor_03", "Floor_04");
		Host.UsePrefsFile(prefsFile);
		UnityEngine.Random.seed = 1;
		SetStatic(typeof(CustomInput), "initialized", false);
		SetStatic(typeof(PlayerDeath), "deathActive", false);
		TimeTrial.ghostsKilled = TimeTrial.witchesKilled = 0;
		Kongregate.totals.Clear();
		PlayerController.enemySpeed = 1;
		InteractionDialog.inDialog = false;
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
		Assert.DoesNotContain(Host.log, line => line.StartsWith("Exception"));
	}

	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	// The program starting again: PlayerPrefs and the key binds are read anew from the file.
	protected void Restart()
	{
		Host.UsePrefsFile(prefsFile);
		SetStatic(typeof(CustomInput), "initialized", false);
	}

	protected static void Step(int frames = 1)
	{
		Host.Step(frames, dt);
	}

	protected static void Hold(int frames, params KeyCode[] keys)
	{
		Host.Hold(keys);
		Step(frames);
		Host.Hold();
	}

	// One press and release of a key.
	protected static void Press(KeyCode key)
	{
		Hold(1, key);
		Step();
	}

	protected static List<string> Texts()
	{
		return Host.drawn.ConvertAll(d => d.text);
	}

	protected static GameObject Make(string name, Vector3 position, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		g.tag = tag;
		return g;
	}

	protected static T Trigger<T>(string name, Vector3 position, float size) where T : Component, new()
	{
		GameObject g = Make(name, position);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = Vector3.one * size;
		return g.AddComponent<T>();
	}

	protected static PlayerController Player(Vector3 position)
	{
		GameObject g = Make("Player", position, "Player");
		g.AddComponent<CharacterController>();
		return g.AddComponent<PlayerController>();
	}

	// Held item models under the player, the HUD and an inventory holding them.
	protected static PlayerInventory Inventory(PlayerController player, params string[] items)
	{
		GameInterface hud = Make("HUD", Vector3.zero).AddComponent<GameInterface>();
		hud.shadow = Picture("Shadow");
		hud.noItem = Picture("NoItemIcon");
		hud.vacuum = Picture("VacuumIcon");
		hud.bucket = Picture("BucketIcon");
		hud.circuitBreaker = Picture("BreakerIcon");
		PlayerInventory inventory = player.gameObject.AddComponent<PlayerInventory>();
		inventory.items = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			inventory.items[i] = Make(items[i], player.transform.position);
			inventory.items[i].transform.parent = player.transform;
		}
		return inventory;
	}

	protected static Camera MainCamera(Vector3 position, Quaternion rotation)
	{
		GameObject g = Make("Main Camera", position, "MainCamera");
		g.transform.rotation = rotation;
		return g.AddComponent<Camera>();
	}

	protected static Animation Clips(GameObject g, params string[] names)
	{
		Animation a = g.AddComponent<Animation>();
		foreach (string n in names)
			a.AddClip(new AnimationClip(n, 1), n);
		a.clip = new AnimationClip(names[0], 1);
		return a;
	}

	protected static AudioClip Sound(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	// A room whose corners run counter-clockwise seen from above; a wall runs from one corner to
	// the next. It holds a floor renderer.
	protected static Cell Room(string name, Bounds bounds, params Vector3[] corners)
	{
		GameObject g = Make(name, bounds.center, "Cell");
		Cell cell = g.AddComponent<Cell>();
		cell.boundingVolume = bounds;
		cell.walls = new Cell.Wall[corners.Length];
		for (int i = 0; i < corners.Length; i++)
		{
			GameObject vert = Make(name + " vert " + i, corners[i]);
			vert.AddComponent<Vert>();
			vert.transform.parent = g.transform;
			cell.walls[i] = new Cell.Wall();
			cell.walls[i].vert = vert.transform;
		}
		GameObject floor = Make(name + " floor", bounds.center);
		floor.transform.parent = g.transform;
		floor.AddComponent<MeshRenderer>();
		return cell;
	}

	protected static void Join(Cell a, int wallOfA, Cell b, int wallOfB)
	{
		a.walls[wallOfA].isPortal = b.walls[wallOfB].isPortal = true;
		a.walls[wallOfA].connectedCell = b;
		b.walls[wallOfB].connectedCell = a;
	}

	// The light cone's caster on the floor at the given point, facing +z, its flashlight a unit
	// above, and the main camera straight above both.
	protected static LightCaster Flashlight(Vector3 at)
	{
		MainCamera(at + new Vector3(0, 20, 0), Quaternion.Euler(90, 0, 0));
		Make("Cells", Vector3.zero).AddComponent<CellManager>();
		GameObject caster = Make("Light Cone", at);
		caster.AddComponent<MeshFilter>();
		caster.AddComponent<MeshRenderer>();
		LightCaster light = caster.AddComponent<LightCaster>();
		light.lightTransform = Make("Flashlight", at + Vector3.up).transform;
		return light;
	}

	protected static Texture Picture(string name)
	{
		Texture t = new Texture();
		t.name = name;
		return t;
	}
}
