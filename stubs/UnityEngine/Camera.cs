// Stand-in for the Unity engine: orthographic cameras and box colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;
		public int cullingMask = -1;
		float? aspect_;

		/// <summary>Width over height of the camera's part of the screen, unless set.</summary>
		public float aspect
		{
			get { return aspect_ ?? rect.width * Screen.width / (rect.height * Screen.height); }
			set { aspect_ = value; }
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Component c in Engine.components)
					if (c is Camera && !c.destroyed && ((Camera)c).enabled && c.gameObject.activeInHierarchy) list.Add((Camera)c);
				return list.ToArray();
			}
		}
		/// <summary>
		/// Unity's Camera.main gives the first enabled camera tagged MainCamera; this stub has no
		/// tags and gives the first of allCameras, or null when none runs.
		/// </summary>
		public static Camera main { get { Camera[] all = allCameras; return all.Length > 0 ? all[0] : null; } }

		/// <summary>
		/// Orthographic and unrotated only: unlike Unity, the camera's rotation and any perspective
		/// projection are ignored.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f,
				(w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 w = ViewportToWorld((s.x / Screen.width - rect.x) / rect.width, (s.y / Screen.height - rect.y) / rect.height);
			w.z = transform.position.z + s.z;
			return w;
		}
		public Ray ViewportPointToRay(Vector3 v) { return new Ray(ViewportToWorld(v.x, v.y), Vector3.forward); }

		Vector3 ViewportToWorld(float vx, float vy)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (vx - 0.5f) * 2 * orthographicSize * aspect, p.y + (vy - 0.5f) * 2 * orthographicSize, p.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The ray against the box, in the box's own space (position and scale only).</summary>
		public override bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			if (!enabled) return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 s = transform.lossyScale;
			float[] org = { o.x, o.y, o.z }, dir = { ray.direction.x / s.x, ray.direction.y / s.y, ray.direction.z / s.z };
			float[] half = { size.x / 2, size.y / 2, size.z / 2 };
			float tmin = 0, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				half[i] = System.Math.Abs(half[i]);
				if (dir[i] == 0) { if (org[i] < -half[i] || org[i] > half[i]) return false; continue; }
				float t1 = (-half[i] - org[i]) / dir[i], t2 = (half[i] - org[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin > distance) return false;
			hit.distance = tmin;
			hit.point = ray.origin + ray.direction * tmin;
			return true;
		}
	}
}
