// Stand-in for Unity's physics: box colliders as world boxes, rigidbodies moved by their velocity, overlap and ray queries, collision messages.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Live { get { return enabled && !destroyed && gameObject.InWorld && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 half = Vector3.Scale(transform.lossyScale, size) / 2;
				Quaternion r = transform.rotation;
				Vector3 x = r * new Vector3(half.x, 0, 0), y = r * new Vector3(0, half.y, 0), z = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
				return new Bounds(transform.TransformPoint(center), extents * 2);
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;

		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		private static List<Collider> Colliders(int layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.Live())
				if ((layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is Collider col && col.Live) found.Add(col);
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) {
			return Colliders(layerMask).FindAll(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in Colliders(layerMask)) {
				Bounds b = c.bounds;
				if (b.Contains(ray.origin)) continue;
				float near = 0, far = maxDistance;
				int axis = -1;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++) {
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z;
					float hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Mathf.Abs(d) < 1e-8f) { missed = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > near) { near = t1; axis = i; }
					far = Mathf.Min(far, t2);
					missed = near > far;
				}
				if (missed || axis < 0 || (hit && near >= hitInfo.distance)) continue;
				float sign = -Mathf.Sign(axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z);
				hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = c,
					normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign) };
				hit = true;
			}
			return hit;
		}

		internal static void Step(float deltaTime) {
			List<Collider> all = Colliders(-1);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (GameObject go in Engine.Live()) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || !go.activeInHierarchy) continue;
				body.velocity *= Mathf.Clamp01(1 - body.drag * deltaTime);
				go.transform.position += body.velocity * deltaTime;
				Collider own = go.GetComponent<Collider>();
				if (own == null || !own.Live) continue;
				foreach (Collider other in all)
					if (other.gameObject != go && own.bounds.Intersects(other.bounds)) now.Add((own, other));
			}
			foreach (var pair in now)
				if (!contacts.Contains(pair)) Send(pair, "OnCollisionEnter");
			foreach (var pair in contacts)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "OnCollisionExit");
			contacts = now;
		}

		private static void Send((Collider, Collider) pair, string message) {
			pair.Item1.SendMessage(message, new Collision { gameObject = pair.Item2.gameObject, collider = pair.Item2 });
			pair.Item2.SendMessage(message, new Collision { gameObject = pair.Item1.gameObject, collider = pair.Item1 });
		}
	}
}
