// Stand-in for Unity's cameras and physics: perspective projection, colliders' bounds, raycasts,
// moving rigidbodies (stopped by colliders without one) and their trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				return Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
			}
		}

		float Tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (Mathf.Abs(local.z) < 1e-6f) local.z = 1e-6f;
			float vx = local.x / (local.z * Tan * aspect), vy = local.y / (local.z * Tan);
			return new Vector3(vx * 0.5f + 0.5f, vy * 0.5f + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var local = new Vector3((v.x * 2f - 1f) * Tan * aspect * v.z, (v.y * 2f - 1f) * Tan * v.z, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			var far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}

	/// <summary>
	/// Every collider here is a box with its own center and size, which in Unity only BoxCollider
	/// has, so a CharacterController is also measured and hit as a box.
	/// </summary>
	public class Collider : Component
	{
		bool enabledValue = true;
		/// <summary>
		/// This property can only be set here, while Unity's Collider.enabled can also be read.
		/// </summary>
		public bool enabled { set { enabledValue = value; } }
		public bool isTrigger;
		/// Local box: centre and size before the object's scale (a unit cube by default).
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		/// World-axis bounds of the box: its eight corners through the transform.
		public Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					b.Encapsulate(transform.TransformPoint(corner));
				}
				return b;
			}
		}
		internal bool Live { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
	}
	public class BoxCollider : Collider { }

	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion)
		{
			// The controller here moves by the whole motion through any collider and always
			// reports None, unlike Unity, whose Move stops and slides against colliders and
			// returns the sides it touched.
			transform.position += motion;
			return CollisionFlags.None;
		}
	}
	public enum CollisionFlags { None = 0 }
	public class ControllerColliderHit
	{
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// This starts as false in this stub, while a new Unity Rigidbody uses gravity by default.
		/// </summary>
		public bool useGravity;
		public bool freezeRotation;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignored.Contains(layer1 < layer2 ? (layer1, layer2) : (layer2, layer1));
		}

		internal static void Reset() { touching.Clear(); }

		static IEnumerable<Collider> Colliders() { return Engine.SceneComponents().OfType<Collider>().Where(c => c.Live).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			float best = maxDistance;
			// Each ray is tested against a collider's world-axis bounds, so a rotated box is hit
			// where its enclosing box is, unlike Unity, which tests the collider's own shape.
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// As in Unity, a collider the ray starts inside is not hit.
				if (c.bounds.IntersectRay(ray, out float d) && d >= 0f && d <= best)
				{
					best = d; hit = true;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		}

		/// Moves each rigidbody by its velocity, then sends enter and exit messages for the
		/// overlaps that a rigidbody's colliders start or stop.
		internal static void Simulate()
		{
			var all = Colliders().ToList();
			// Colliders without a Rigidbody do not move here, so their bounds are taken once.
			var statics = all.Where(c => !c.isTrigger && c.attachedRigidbody == null).Select(c => (c, c.bounds)).ToList();
			foreach (var rb in Engine.SceneComponents().OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy).ToList())
			{
				if (rb.useGravity) rb.velocity += gravity * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
				// Bodies are pushed back only from colliders without a Rigidbody, so two
				// rigidbodies pass through each other here and only get messages, unlike Unity,
				// which keeps them apart.
				StopAtStatic(rb, statics);
			}
			var box = all.ToDictionary(c => c, c => c.bounds);
			var moving = all.Where(c => c.attachedRigidbody != null).ToHashSet();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in moving)
			{
				foreach (var b in all)
				{
					if (a == b || a.gameObject == b.gameObject) continue;
					if (moving.Contains(b) && b.GetInstanceID() < a.GetInstanceID()) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if (box[a].Intersects(box[b])) now.Add((a, b));
				}
			}
			foreach (var pair in now) if (!touching.Contains(pair)) Contact(pair, "Enter");
			foreach (var pair in touching.ToList()) if (!now.Contains(pair) && pair.Item1 && pair.Item2) Contact(pair, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		/// A body's solid collider that moved into a solid collider without a Rigidbody is put back
		/// out by the shortest way along an axis, and stops moving that way (no bounce, no friction).
		static void StopAtStatic(Rigidbody rb, List<(Collider c, Bounds bounds)> statics)
		{
			foreach (var a in rb.GetComponents<Collider>())
			{
				if (!a.Live || a.isTrigger) continue;
				foreach (var (b, q) in statics)
				{
					if (b.gameObject == a.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					Bounds p = a.bounds;
					if (!p.Intersects(q)) continue;
					int axis = 0; float best = float.MaxValue;
					for (int i = 0; i < 3; i++)
						foreach (float d in new[] { q.max[i] - p.min[i], q.min[i] - p.max[i] })
							if (Mathf.Abs(d) < Mathf.Abs(best)) { best = d; axis = i; }
					// a millimetre of overlap stays, so the contact goes on as within Unity's contact offset
					var move = Vector3.zero;
					move[axis] = best - Mathf.Sign(best) * Mathf.Min(Mathf.Abs(best), 0.001f);
					rb.transform.position += move;
					var v = rb.velocity;
					if (v[axis] * best < 0) { v[axis] = 0; rb.velocity = v; }
				}
			}
		}

		static void Contact((Collider a, Collider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
			{
				if (!self) continue;
				object arg = trigger ? (object)other : new Collision { collider = other };
				foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
					if (mb.isActiveAndEnabled) Messages.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
			}
		}
	}
}
