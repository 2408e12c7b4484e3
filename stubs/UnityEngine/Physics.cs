// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// No physics simulation: rays hit the enabled colliders of active objects on the masked layers, a box as
	// its axis-aligned box, a character controller as its upright cylinder; spheres overlap nothing.
	public class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// the hits, nearest first
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			System.Collections.Generic.List<Found> hits = new System.Collections.Generic.List<Found>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float t = c.enabled ? Hit(c, ray) : -1f;
					if (t >= 0f && t <= distance)
						hits.Add(new Found(t, new RaycastHit { point = ray.GetPoint(t), collider = c }));
				}
			}
			// The hits are sorted nearest first here, while Unity's RaycastAll returns them in no
			// set order.
			hits.Sort((a, b) => a.T.CompareTo(b.T));
			return hits.ConvertAll(h => h.Hit).ToArray();
		}

		struct Found
		{
			public float T;
			public RaycastHit Hit;
			public Found(float t, RaycastHit hit) { T = t; Hit = hit; }
		}

		// how far along the ray it enters the collider, or -1
		static float Hit(Collider c, Ray ray)
		{
			Vector3 s = c.transform.lossyScale, o = ray.origin, d = ray.direction;
			CharacterController cc = c as CharacterController;
			if (cc != null)
			{
				Vector3 centre = c.transform.position + Vector3.Scale(cc.center, s);
				float r = cc.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)), half = cc.height * Mathf.Abs(s.y) / 2f;
				float best = -1f;
				// the top and bottom
				if (Mathf.Abs(d.y) > 1e-6f)
					foreach (float y in new float[] { centre.y + half, centre.y - half })
					{
						float t = (y - o.y) / d.y;
						Vector3 p = ray.GetPoint(t);
						if (t >= 0f && (p.x - centre.x) * (p.x - centre.x) + (p.z - centre.z) * (p.z - centre.z) <= r * r && (best < 0f || t < best))
							best = t;
					}
				// the side
				float a = d.x * d.x + d.z * d.z, b = (o.x - centre.x) * d.x + (o.z - centre.z) * d.z;
				float k = (o.x - centre.x) * (o.x - centre.x) + (o.z - centre.z) * (o.z - centre.z) - r * r;
				if (a > 1e-12f && b * b - a * k >= 0f)
				{
					float t = (-b - Mathf.Sqrt(b * b - a * k)) / a;
					float y = o.y + d.y * t;
					if (t >= 0f && y >= centre.y - half && y <= centre.y + half && (best < 0f || t < best))
						best = t;
				}
				return best;
			}
			BoxCollider box = c as BoxCollider;
			if (box == null)
				return -1f;
			Vector3 min = c.transform.position + Vector3.Scale(box.center - box.size / 2f, s), max = c.transform.position + Vector3.Scale(box.center + box.size / 2f, s);
			// Starting near at 0 makes a ray whose origin lies inside a box report a hit at
			// distance 0; Unity's raycasts do not report a collider the ray starts inside.
			float near = 0f, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float lo = Mathf.Min(At(min, i), At(max, i)), hi = Mathf.Max(At(min, i), At(max, i)), oi = At(o, i), di = At(d, i);
				if (Mathf.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi)
						return -1f;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far ? near : -1f;
		}

		static float At(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
	}
}
