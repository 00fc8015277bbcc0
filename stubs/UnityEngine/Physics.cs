// Stand-in for the Unity engine: ray casts against the enabled box and sphere colliders of the active objects
// (boxes are taken as axis-aligned; nothing is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Engine.FindObjects(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled) continue;
				float d;
				if (Hit(c, ray, out d) && d <= maxDistance)
				{
					// Only the collider is filled in: the distance found is dropped and the hit
					// has no point or normal, while Unity's hits carry all three.
					RaycastHit h = new RaycastHit();
					h.collider = c;
					hits.Add(h);
				}
			}
			return hits.ToArray();
		}

		private static bool Hit(Collider c, Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 scale = c.transform.lossyScale;
			BoxCollider box = c as BoxCollider;
			if (box != null)
			{
				Vector3 center = c.transform.TransformPoint(box.center);
				Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
				float tmin = float.NegativeInfinity;
				float tmax = float.PositiveInfinity;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
				float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { center.x - Math.Abs(half.x), center.y - Math.Abs(half.y), center.z - Math.Abs(half.z) };
				float[] hi = { center.x + Math.Abs(half.x), center.y + Math.Abs(half.y), center.z + Math.Abs(half.z) };
				for (int i = 0; i < 3; i++)
				{
					if (d[i] == 0f)
					{
						if (o[i] < lo[i] || o[i] > hi[i]) return false;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i];
					float t2 = (hi[i] - o[i]) / d[i];
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmax < tmin || tmax < 0f) return false;
				// A ray that starts inside the box hits it at distance 0, while Unity's ray casts
				// leave out colliders that the ray starts inside.
				distance = Math.Max(tmin, 0f);
				return true;
			}
			SphereCollider sphere = c as SphereCollider;
			if (sphere != null)
			{
				Vector3 center = c.transform.TransformPoint(sphere.center);
				float r = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
				Vector3 oc = ray.origin - center;
				float b = Vector3.Dot(oc, ray.direction);
				float disc = b * b - (oc.sqrMagnitude - r * r);
				if (disc < 0f) return false;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f) t = -b + (float)Math.Sqrt(disc);
				if (t < 0f) return false;
				distance = t;
				return true;
			}
			return false;
		}
	}
}
