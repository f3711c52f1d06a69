// Stand-in for the Unity engine: scene objects, components, transforms and their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string name_ = string.Empty;
		public virtual string name { get { return name_; } set { name_ = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { if ((object)o != null) Engine.toDestroy.Add(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		/// <summary>
		/// Empty: this stub has no scene loading, while Unity marks the object to survive a load.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }

		public static Object FindObjectOfType(Type t)
		{
			foreach (Component c in Engine.components)
				if (!c.destroyed && t.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
			return null;
		}

		/// <summary>Copies the tree of a GameObject (or of a component's object) with the public
		/// fields of its components; references inside the tree point to the copies.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(src, null, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
			copy.Refresh();
			return map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			// Unity names a copy after its original with "(Clone)" added; this stub keeps the name
			// unchanged.
			var g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.layer = src.layer;
			g.activeSelf_ = src.activeSelf;
			g.transform.parent_ = parent;
			if (parent != null) parent.children.Add(g.transform);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = g.Add(c.GetType(), false);
			foreach (Transform t in src.transform.children) Clone(t.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled_ = ((Behaviour)from).enabled_;
			if (from is Collider) ((Collider)to).enabled = ((Collider)from).enabled;
			// Only public writable fields are copied, and other reference values such as lists
			// stay shared with the original; Unity also copies private fields marked for
			// serialization and gives the copy its own lists.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsInitOnly) continue;
				object v = f.GetValue(from);
				if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
				else if (v is Object[])
				{
					var a = (Object[])((Array)v).Clone();
					for (int i = 0; i < a.Length; i++)
						if ((object)a[i] != null && map.ContainsKey(a[i])) a[i] = map[a[i]];
					v = a;
				}
				f.SetValue(to, v);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set { if (enabled_ == value) return; enabled_ = value; if (this is MonoBehaviour) ((MonoBehaviour)this).Refresh(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		internal bool Running { get { return !destroyed && enabled_ && go.activeInHierarchy; } }

		// Awake once the object is active in the hierarchy, then OnEnable or OnDisable as the
		// behaviour comes to run or stops running.
		internal void Refresh()
		{
			if (destroyed) return;
			if (!awoken && go.activeInHierarchy) { awoken = true; Engine.Call(this, "Awake"); }
			if (!awoken || destroyed) return;
			bool now = enabled_ && go.activeInHierarchy;
			if (now == live) return;
			live = now;
			Engine.Call(this, now ? "OnEnable" : "OnDisable");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		readonly Transform transform_;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform_ = (Transform)Add(typeof(Transform), false);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform_; t != null; t = t.parent_)
					if (!t.gameObject.activeSelf_ || t.gameObject.destroyed) return false;
				return true;
			}
		}

		internal Component Add(Type t, bool refresh)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
			if (refresh && c is MonoBehaviour) ((MonoBehaviour)c).Refresh();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T), true); }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			Refresh();
		}

		internal void Refresh()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Refresh();
			foreach (Transform t in transform_.children.ToArray()) t.gameObject.Refresh();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(list);
			return list.ToArray();
		}
		void Collect<T>(List<T> list)
		{
			if (!activeSelf_) return;
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform t in transform_.children) t.gameObject.Collect(list);
		}

		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
	}

	public class Transform : Component
	{
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parent_; }
			set
			{
				// As in Unity, the object keeps its place and size in the world.
				Vector3 p = position, s = lossyScale;
				if (parent_ != null) parent_.children.Remove(this);
				parent_ = value;
				if (value != null) value.children.Add(this);
				position = p;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				gameObject.Refresh();
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Matches direct children by exact name only; Unity's Find also walks a path such as
		/// "a/b".
		/// </summary>
		public Transform FindChild(string n)
		{
			foreach (Transform t in children) if (t.name == n) return t;
			return null;
		}

		public Vector3 lossyScale
		{
			get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		/// <summary>
		/// No rotation: Unity applies the transform's rotation too, this stub only scale and
		/// position.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 d = w - position, s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}
	}
}
