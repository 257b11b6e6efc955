// A stand-in for the Unity engine (4.x API): input from the keys that the host holds, the immediate
// GUI (recorded, not drawn), time, screen, application, PlayerPrefs in a file, and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	// Numbered as the engine numbers them, since (int)KeyCode is saved in PlayerPrefs.
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		internal static Vector3 mouse;

		// The project's input settings: the buttons that GetButtonDown knows, and their keys.
		static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode> { { "Interact", KeyCode.Space } };

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && previous.Contains(key); }
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetButtonDown(string buttonName)
		{
			KeyCode key;
			if (!buttons.TryGetValue(buttonName, out key))
				throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			return GetKeyDown(key);
		}

		// The default axes: Horizontal from left/right and a/d, Vertical from down/up and s/w.
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal")
				return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical")
				return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static float GetAxis(string axisName)
		{
			// Returns the raw value with no smoothing, so it jumps straight between -1, 0 and 1;
			// Unity's GetAxis moves toward the keys' value over time by the axis's sensitivity and
			// gravity.
			return GetAxisRaw(axisName);
		}

		static float Axis(KeyCode a, KeyCode b)
		{
			return held.Contains(a) || held.Contains(b) ? 1 : 0;
		}
	}

	public enum EventType
	{
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7
	}

	// isKey holds for a key going down and for a key coming up, as in the engine; type tells them
	// apart.
	public class Event
	{
		public static Event current;
		public bool isKey;
		public KeyCode keyCode;
		public EventType type = EventType.Repaint;
	}

	public class GUIStyle
	{
		public string name;

		public static implicit operator GUIStyle(string styleName)
		{
			GUIStyle s = new GUIStyle();
			s.name = styleName;
			return s;
		}
	}

	// One thing that OnGUI asked to draw.
	public class Drawn
	{
		public string kind;
		public Rect position;
		public string text;
		public Texture image;
		public string style;

		public override string ToString()
		{
			string what = image != null ? image.name : text == null ? "" : "\"" + text.Replace("\n", "\\n") + "\"";
			return kind + " " + what + (style == kind ? "" : " [" + style + "]");
		}
	}

	public static class GUI
	{
		public static GUISkin skin;

		static void Record(string kind, Rect position, string text, Texture image, GUIStyle style)
		{
			Drawn d = new Drawn();
			d.kind = kind;
			d.position = position;
			d.text = text;
			d.image = image;
			d.style = style == null ? kind : style.name;
			Host.drawn.Add(d);
		}

		public static void Label(Rect position, string text) { Record("label", position, text, null, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, null, style); }
		public static void Box(Rect position, string text) { Record("box", position, text, null, null); }
		public static void Box(Rect position, Texture image) { Record("box", position, null, image, null); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, null, image, null); }

		// Nothing clicks: a button is never pressed and a slider keeps its value.
		public static bool Button(Rect position, string text)
		{
			Record("button", position, text, null, null);
			return false;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Record("slider", position, value.ToString("0.00", CultureInfo.InvariantCulture) + " of " + leftValue + ".." + rightValue, null, null);
			return value;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

	public static class Application
	{
		internal static List<string> levels = new List<string>();
		internal static string pendingLevel;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";

		public static int loadedLevel
		{
			get { return levels.IndexOf(loadedLevelName); }
		}

		// The level is loaded at the end of the frame; one not in the build's list is refused.
		public static void LoadLevel(string name)
		{
			if (levels.Contains(name))
				pendingLevel = name;
			else
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < levels.Count)
				LoadLevel(levels[index]);
			else
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Quit()
		{
			Host.quitRequested = true;
		}

		// A blank placeholder image: nothing is rendered here.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
		}
	}

	// Kept in a file, written on each change, so that values outlast the program.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		static PlayerPrefs()
		{
			UseFile("PlayerPrefs.txt");
		}

		internal static void UseFile(string file)
		{
			path = file;
			values.Clear();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
						values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in values)
				lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			// A value saved with SetInt also reads back here, since its text parses as a float;
			// Unity keeps ints and floats apart and gives the default for a key stored as the
			// other type.
			return values.ContainsKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.log.Add("Error: " + message); }
	}
}
