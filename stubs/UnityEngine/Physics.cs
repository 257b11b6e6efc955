// A stand-in for the Unity engine (4.x API): colliders as plain boxes around their transforms, box
// raycasts, and rigidbodies that move by their velocity. No physics solver.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Half the box's size in the object's own units.
		internal virtual Vector3 halfSize
		{
			get { return new Vector3(0.5f, 0.5f, 0.5f); }
		}

		internal Bounds bounds
		{
			get
			{
				Vector3 scale = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent)
					scale = Vector3.Scale(scale, t.localScale);
				Vector3 h = Vector3.Scale(halfSize, scale);
				// The box sits on the transform's position and ignores any center offset and the
				// rotation, whereas Unity's Collider.bounds is the world box around the rotated
				// shape.
				return new Bounds(transform.position, new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z)) * 2);
			}
		}

		internal bool live
		{
			get { return enabled && !destroyed && go.inScene && go.activeInHierarchy; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 halfSize
		{
			get { return size * 0.5f; }
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;

		/// <summary>
		/// A capsule is treated as an upright box here, whereas Unity's raycasts meet its rounded
		/// shape.
		/// </summary>
		internal override Vector3 halfSize
		{
			get { return new Vector3(radius, Mathf.Max(height / 2, radius), radius); }
		}
	}

	public class CharacterController : CapsuleCollider
	{
		public void Move(Vector3 motion)
		{
			// The motion is applied as given, whereas Unity's CharacterController stops the move
			// at colliders in its path.
			transform.position += motion;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		internal Vector3 velocity = Vector3.zero;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		// Only the VelocityChange mode is used: the force, in the body's own axes, is added to its
		// velocity.
		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			velocity += transform.TransformDirection(force);
		}

		internal void Step(float dt)
		{
			if (useGravity)
				velocity += new Vector3(0, -9.81f, 0) * dt;
			transform.position += velocity * dt;
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add(new KeyValuePair<Collider, Collider>(a, b));
		}

		internal static bool Ignores(Collider a, Collider b)
		{
			foreach (KeyValuePair<Collider, Collider> p in ignored)
				if ((p.Key == a && p.Value == b) || (p.Key == b && p.Value == a))
					return true;
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Cast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		// The nearest box that the ray enters within the distance; a box around the ray's origin is
		// not hit, as in the engine.
		static bool Cast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in Host.Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				if (Enters(ray, c.bounds, out t) && t <= best)
				{
					best = t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Enters(Ray ray, Bounds b, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z };
			float[] hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						t = 0;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			t = near;
			return near <= far && near >= 0;
		}
	}
}
