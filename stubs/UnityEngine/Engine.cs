// Stand-in for the Unity engine: the player loop that runs frames, coroutines, deferred destroys,
// the back key and the application's pause and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		class Routine { public MonoBehaviour owner; public IEnumerator it; public float until; }

		/// <summary>True once the game has called Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>Every live object of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { foreach (GameObject g in objects.ToArray()) if (!g.destroyed) yield return g; }
		}

		/// <summary>Calls a method by name at any visibility, with the argument when it takes one.
		/// Returns whether the object has such a method.</summary>
		internal static bool Call(object target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name, arg);
			if (m == null) return false;
			m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			return true;
		}

		static MethodInfo Find(Type type, string name, object arg)
		{
			string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
					{ found = m; break; }
				}
			methods[key] = found;
			return found;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			if (Step(r)) routines.Add(r);
		}

		// Runs a coroutine to its next yield; false once it has ended.
		static bool Step(Routine r)
		{
			if (!r.it.MoveNext()) return false;
			var wait = r.it.Current as WaitForSeconds;
			r.until = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}

		public static void PressKey(KeyCode k) { keysDown.Add(k); }

		/// <summary>One frame: Start for the new behaviours, Update, coroutines, LateUpdate, then
		/// the pending destroys. Game time then moves on by one frame.</summary>
		public static void Frame()
		{
			bool more = true;
			while (more)
			{
				more = false;
				foreach (Component c in components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b == null || b.started || !b.awoken || !b.Running) continue;
					b.started = true;
					more = true;
					Call(b, "Start");
				}
			}
			Each("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.until > Time.time) continue;
				if (!Step(r)) routines.Remove(r);
			}
			Each("LateUpdate");
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				Kill(o);
			}
			keysDown.Clear();
			Time.time += FrameTime;
		}

		static void Each(string method)
		{
			foreach (Component c in components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && b.started && b.Running) Call(b, method);
			}
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
				foreach (Component c in g.components.ToArray()) Kill(c);
				g.destroyed = true;
				objects.Remove(g);
				if (g.transform.parent_ != null) g.transform.parent_.children.Remove(g.transform);
				return;
			}
			var b = o as MonoBehaviour;
			if (b != null)
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
			}
			o.destroyed = true;
			var comp = (Component)o;
			comp.go.components.Remove(comp);
			components.Remove(comp);
		}

		/// <summary>Sends OnApplicationPause to every running behaviour, as when the phone puts the
		/// app in the background or brings it back.</summary>
		public static void Pause(bool paused) { Send("OnApplicationPause", paused); }

		/// <summary>Ends the application: OnApplicationQuit to every running behaviour, then the
		/// preferences are written.</summary>
		public static void Quit()
		{
			Send("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static void Send(string method, object arg)
		{
			foreach (Component c in components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method, arg);
			}
		}
	}
}
