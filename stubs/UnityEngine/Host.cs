// A stand-in for the Unity engine (4.x API): the engine's own part. It holds the scene, runs the
// frame loop in the engine's order and calls the scripts' message methods by name. The example and
// the tests use it to build a scene in code, hold keys, step frames and read what was drawn, loaded
// or quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
			public int yieldFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<KeyCode> nextHeld = new HashSet<KeyCode>();
		static int frame;

		// What OnGUI drew in the last frame.
		public static readonly List<Drawn> drawn = new List<Drawn>();
		// Debug.Log lines, errors and the exceptions that scripts threw.
		public static readonly List<string> log = new List<string>();
		// The levels loaded, in order.
		public static readonly List<string> loadedLevels = new List<string>();
		public static bool quitRequested;

		// An empty scene of the level loadedLevel, out of the build's list of levels.
		public static void Reset(string loadedLevel, params string[] levels)
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			touching.Clear();
			Physics.ignored.Clear();
			Shader.globalColors.Clear();
			drawn.Clear();
			log.Clear();
			loadedLevels.Clear();
			quitRequested = false;
			nextHeld.Clear();
			Input.held.Clear();
			Input.previous.Clear();
			Event.current = null;
			Time.time = 0;
			frame = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.levels = new List<string>(levels);
			Application.loadedLevelName = loadedLevel;
			Application.pendingLevel = null;
		}

		public static void UsePrefsFile(string file)
		{
			PlayerPrefs.UseFile(file);
		}

		// Keeps the object out of the scene, as a prefab asset is.
		public static void MakePrefab(GameObject g)
		{
			g.prefab = true;
		}

		// The keys held from the next frame on, until Hold is called again.
		public static void Hold(params KeyCode[] keys)
		{
			nextHeld = new HashSet<KeyCode>(keys);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Input.mouse = position;
		}

		public static void Step(int frames, float deltaTime)
		{
			for (int i = 0; i < frames; i++)
				Step(deltaTime);
		}

		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.previous = Input.held;
			Input.held = new HashSet<KeyCode>(nextHeld);

			foreach (Behaviour b in Running<Behaviour>())
				if (!b.started)
				{
					b.started = true;
					b.EngineStart();
					Call(b, "Start");
				}
			Send("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (frame > r.yieldFrame && Time.time >= r.resumeAt - 1e-4f && !Advance(r))
					routines.Remove(r);
			}
			// Animations are evaluated between Update and LateUpdate, so LateUpdate can override
			// what they set.
			foreach (Animation a in Running<Animation>())
				a.Advance(deltaTime);
			Send("LateUpdate");

			// Rigidbodies move once per frame by the frame's time, and trigger messages follow,
			// both after LateUpdate; Unity steps physics at a fixed timestep ahead of Update and
			// sends trigger messages from that step.
			foreach (Rigidbody body in Live<Rigidbody>())
				body.Step(deltaTime);
			Triggers();
			foreach (AudioSource s in Running<AudioSource>())
				s.Advance(deltaTime);

			drawn.Clear();
			// The frame's one GUI event: a key that went down, else a key that came up.
			Event.current = new Event();
			foreach (KeyCode k in Input.previous)
				if (Input.GetKeyUp(k))
				{
					Event.current.isKey = true;
					Event.current.keyCode = k;
					Event.current.type = EventType.KeyUp;
				}
			foreach (KeyCode k in Input.held)
				if (Input.GetKeyDown(k))
				{
					Event.current.isKey = true;
					Event.current.keyCode = k;
					Event.current.type = EventType.KeyDown;
				}
			Send("OnGUI");

			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time + 1e-4f)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				// Only the old scene's root objects go away, and the new level brings no objects
				// of its own here, whereas Unity builds the loaded scene's objects.
				foreach (GameObject g in objects.ToArray())
					if (g.inScene && ReferenceEquals(g.transform.parent, null))
						DestroyNow(g);
				routines.Clear();
				destroys.Clear();
				touching.Clear();
				Application.loadedLevelName = level;
				loadedLevels.Add(level);
			}
		}

		static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in objects.ToArray())
				if (g.inScene && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is T && !c.destroyed)
							found.Add((T)c);
			return found;
		}

		static List<T> Running<T>() where T : Behaviour
		{
			return Live<T>().FindAll(delegate(T b) { return b.running; });
		}

		internal static List<Collider> Colliders()
		{
			return Live<Collider>().FindAll(delegate(Collider c) { return c.live; });
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Running<MonoBehaviour>())
				if (b.started && b.running)
					Call(b, message);
		}

		static void SendTo(Collider target, string message, Collider other)
		{
			foreach (Component c in target.gameObject.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).running)
					Call(c, message, other);
		}

		// Pairs that overlap where one is a trigger: enter, then stay; exit when they part or one
		// of them is gone.
		static void Triggers()
		{
			List<Collider> all = Colliders();
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Overlapping bounds are enough when one collider is a trigger, with no
					// Rigidbody needed; Unity sends trigger messages only when one of the pair has
					// a Rigidbody or a CharacterController.
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && !Physics.Ignores(a, b) && a.bounds.Intersects(b.bounds))
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			List<KeyValuePair<Collider, Collider>> before = touching;
			touching = now;
			foreach (KeyValuePair<Collider, Collider> p in now)
			{
				string message = before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				if (p.Key.live && p.Value.live)
					SendTo(p.Key, message, p.Value);
				if (p.Key.live && p.Value.live)
					SendTo(p.Value, message, p.Key);
			}
			foreach (KeyValuePair<Collider, Collider> p in before)
				if (!now.Contains(p))
				{
					if (p.Key.live)
						SendTo(p.Key, "OnTriggerExit", p.Value);
					if (p.Value.live)
						SendTo(p.Value, "OnTriggerExit", p.Key);
				}
		}

		// Calls the named message method, private or not, as the engine does. An exception is
		// logged and the frame goes on.
		internal static bool Call(Component target, string name, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), name, args.Length);
			if (m == null)
				return false;
			try
			{
				// A Start that returns IEnumerator is invoked, but its body never runs here, since
				// nothing hands the enumerator to a coroutine; Unity runs such a Start as a
				// coroutine.
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				log.Add("Exception: " + e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters)
						found = m;
			methods[key] = found;
			return found;
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null)
				return;
			b.awake = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		// Runs a change that may turn objects on or off, then gives OnEnable / OnDisable (and a
		// first Awake) to the behaviours whose objects changed.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(root.transform, tree);
			List<bool> before = tree.ConvertAll(delegate(GameObject g) { return g.inScene && g.activeInHierarchy; });
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool on = tree[i].inScene && tree[i].activeInHierarchy;
				if (on == before[i])
					continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed)
						continue;
					if (on && !b.awake)
						Wake(b);
					else if (b.enabled)
						Call(b, on ? "OnEnable" : "OnDisable");
				}
			}
		}

		static void Subtree(Transform t, List<GameObject> tree)
		{
			tree.Add(t.gameObject);
			foreach (Transform child in t.children)
				Subtree(child, tree);
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			if (!ReferenceEquals(obj, null))
				destroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component part in g.components.ToArray())
					Disable(part);
				foreach (Component part in g.components)
					part.destroyed = true;
				if (g.transform.parentTransform != null)
					g.transform.parentTransform.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (c != null && !(c is Transform))
			{
				Disable(c);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awake && b.running)
				Call(b, "OnDisable");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			if (Advance(r))
				routines.Add(r);
		}

		// Runs the coroutine to its next yield; false when it has ended.
		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				log.Add("Exception: " + e);
				Console.Error.WriteLine(e);
				return false;
			}
			// Any yielded value other than WaitForSeconds, such as another coroutine, resumes on
			// the next frame here; Unity waits for a yielded coroutine to finish.
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			r.yieldFrame = frame;
			return true;
		}

		// Copies a prefab (or a scene object) and its children; references inside it point to the
		// copy's own parts. Scripts keep their public fields, as the engine serializes them.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform))
					CopyFields((Component)p.Key, (Component)p.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			List<GameObject> tree = new List<GameObject>();
			Subtree(copy.transform, tree);
			foreach (GameObject g in tree)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						Wake(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component part = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.Duplicate();
				part.go = copy;
				copy.components.Add(part);
				map[c] = part;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			bool script = source is MonoBehaviour;
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!script || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly))
						f.SetValue(copy, Remap(f.GetValue(source), map));
			Behaviour b = copy as Behaviour;
			if (b != null)
				b.awake = b.started = false;
			copy.AfterClone();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null && map.ContainsKey(o))
				return map[o];
			Object[] array = value as Object[];
			if (array == null)
				return value;
			Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++)
				copy.SetValue(Remap(array[i], map), i);
			return copy;
		}
	}
}
