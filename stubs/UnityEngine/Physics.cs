// Stand-in for the game engine's physics queries: rays and lines against the colliders' world boxes, and layers.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.rigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(null, ray, out hitInfo, distance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask); }

		// Nearest hit first; a box that holds the ray's origin is not hit; inactive objects and disabled colliders are skipped.
		internal static bool Cast(Collider only, Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			List<Collider> colliders = new List<Collider>();
			if (only != null) colliders.Add(only);
			else
				foreach (GameObject go in EngineHost.LiveObjects())
					if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
						foreach (Component c in go.components)
							if (c is Collider && !c.destroyed) colliders.Add((Collider)c);
			foreach (Collider c in colliders)
			{
				float t;
				// Only each collider's world bounds box is tested here, while Unity tests the
				// collider's own shape, so a sphere or mesh collider is also hit in the corners of
				// its box.
				if (!c.enabled || !Intersect(c.bounds, ray, out t) || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = ray.GetPoint(t);
			}
			return found;
		}

		static bool Intersect(Bounds b, Ray ray, out float enter)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { enter = 0f; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float k = t1; t1 = t2; t2 = k; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
			}
			enter = tmin;
			return tmin <= tmax && tmin >= 0f;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		// The built-in layers keep their numbers; each other name gets the next free one.
		public static int NameToLayer(string layerName)
		{
			// A name that is not yet listed, the empty name included, is added here as a new layer
			// and gets its number, while Unity's NameToLayer returns -1 for a layer that is not
			// defined.
			int i = names.IndexOf(layerName);
			if (i >= 0 && layerName != "") return i;
			names.Add(layerName);
			return names.Count - 1;
		}
	}
}
