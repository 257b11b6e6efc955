// A stand-in for the Unity engine (4.x API): renderers, materials, meshes, cameras, animation, audio
// and particles. Nothing is drawn or heard: each keeps the state that the scripts set, and animation
// and audio time advance with the frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		/// <summary>
		/// Reading a property that was never set throws KeyNotFoundException here. Unity's material
		/// getters return a default value instead.
		/// </summary>
		public Vector4 GetVector(string propertyName) { return (Vector4)properties[propertyName]; }
		public float GetFloat(string propertyName) { return (float)properties[propertyName]; }

		internal Material Copy()
		{
			Material m = new Material();
			m.name = name;
			foreach (KeyValuePair<string, object> p in properties)
				m.properties[p.Key] = p.Value;
			return m;
		}
	}

	public static class Shader
	{
		internal static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();

		public static void SetGlobalColor(string propertyName, Color color) { globalColors[propertyName] = color; }
		/// <summary>
		/// A colour never set throws here rather than giving a default value as Unity does.
		/// </summary>
		public static Color GetGlobalColor(string propertyName) { return globalColors[propertyName]; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A plain shared field here. In Unity, reading renderer.materials hands back the
		/// renderer's own material instances.
		/// </summary>
		public Material[] materials = { new Material() };

		internal override void AfterClone()
		{
			materials = System.Array.ConvertAll(materials, delegate(Material m) { return m.Copy(); });
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 lo = vertices[0], hi = vertices[0];
			foreach (Vector3 v in vertices)
			{
				lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
				hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
			}
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class GUISkin : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	// A perspective camera; its aspect follows the screen.
	public class Camera : Behaviour
	{
		/// <summary>
		/// Fixed at 60 here. Unity's Camera.fieldOfView is a settable property that only starts at
		/// 60.
		/// </summary>
		const float fieldOfView = 60;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float halfHeight(float depth)
		{
			return depth * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
		}

		// x and y in pixels from the bottom left, z the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = halfHeight(p.z), w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeight(local.z), w = h * Screen.width / Screen.height;
			return new Vector3((local.x / w + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}
	}

	public class AnimationClip : Object
	{
		public readonly float length;

		// The host makes the clips that a scene's animations hold.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		public float speed = 1;
		public float time;

		public float normalizedTime
		{
			get { return time / clip.length; }
			set { time = value * clip.length; }
		}
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = new AnimationState();
			s.clip = clip;
			states[newName] = s;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		public bool IsPlaying(string name)
		{
			return this[name] != null && this[name].playing;
		}

		// The named state plays and the others stop; a state already playing is not rewound.
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if (target == null)
				return false;
			foreach (AnimationState s in states.Values)
				if (s != target)
				{
					s.playing = false;
					s.time = 0;
				}
			target.playing = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// fadeLength is ignored and the switch happens at once with no blending, unlike Unity's
		/// CrossFade, which fades between the states over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		// The default clip plays from the start.
		internal override void EngineStart()
		{
			if (clip != null)
				Play(clip.name);
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
				if (s.playing)
					s.time += s.speed * dt;
		}

		internal override void AfterClone()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> p in states)
			{
				AnimationState s = new AnimationState();
				s.clip = p.Value.clip;
				s.speed = p.Value.speed;
				copy[p.Key] = s;
			}
			states = copy;
		}
	}

	public class AudioClip : Object
	{
		public int samples;
		public int frequency;

		public float length { get { return (float)samples / frequency; } }

		/// <summary>
		/// channels and stream are ignored, so the clip's length comes only from the sample count
		/// divided by frequency.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.frequency = frequency;
			return c;
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip currentClip;
		bool playing, paused;
		public float volume = 1;
		public bool loop;
		public float time;
		// Each PlayOneShot, as the clip and the volume it was played at.
		public readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

		public AudioClip clip
		{
			get { return currentClip; }
			set
			{
				currentClip = value;
				Stop();
			}
		}

		public bool isPlaying { get { return playing && !paused && currentClip != null; } }

		public int timeSamples { get { return currentClip == null ? 0 : (int)(time * currentClip.frequency); } }

		// A paused source goes on from where it was; otherwise the clip starts over.
		public void Play()
		{
			if (!paused)
				time = 0;
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			paused = playing;
		}

		public void Stop()
		{
			playing = paused = false;
			time = 0;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			oneShots.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale));
		}

		internal void Advance(float dt)
		{
			if (!isPlaying)
				return;
			time += dt;
			if (time >= currentClip.length)
			{
				if (loop)
					time %= currentClip.length;
				else
					Stop();
			}
		}
	}

	public struct Particle
	{
		public Vector3 position;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Particle[] particles = new Particle[0];
	}
}
