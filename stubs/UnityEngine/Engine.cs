// Stand-in for the Unity engine's player loop and clock, which no registry serves: Engine is the stand-in's
// own entry point, through which the example and the tests load a scene and run it frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }

		public static float fixedTime
		{
			get { return time; }
		}
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		private static readonly List<Component> toStart = new List<Component>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static bool loading;

		/// <summary>
		/// Runs build, which creates the scene's objects and sets their fields, then brings the scene alive:
		/// Awake and OnEnable on every active object, in the order they were made; Start comes with the next frame.
		/// </summary>
		public static void LoadScene(Action build)
		{
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent is null) Refresh(go);
			}
		}

		/// <summary>One frame of dt seconds: pending Starts, due Invokes, Update, LateUpdate, then the frame's destroys.</summary>
		public static void RunFrame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;

			while (toStart.Count > 0)
			{
				Component[] batch = toStart.ToArray();
				toStart.Clear();
				foreach (Component c in batch)
				{
					if (c.started || !Runs(c)) continue;
					c.started = true;
					Call(c, "Start");
				}
			}

			foreach (var due in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				invokes.Remove(due);
				if (due.target != null) Call(due.target, due.method);
			}

			foreach (string phase in new[] { "Update", "LateUpdate" })
			{
				foreach (Component c in objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToList())
				{
					if (c.started && Runs(c)) Call(c, phase);
				}
			}

			FlushDestroys();
		}

		/// <summary>Destroys every object and clears the clock, so that a new scene starts afresh.</summary>
		public static void Reset()
		{
			toDestroy.AddRange(objects.Where(go => go.transform.parent is null));
			FlushDestroys();
			toStart.Clear();
			invokes.Clear();
			Time.time = 0f;
		}

		private static bool Runs(Component c)
		{
			return !c.destroyed && c.isEnabled && c.gameObject.activeInHierarchy;
		}

		private static void FlushDestroys()
		{
			Object[] batch = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (Object o in batch)
			{
				if (o is Component c)
				{
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else if (o is GameObject go && !go.destroyed)
				{
					go.destroyed = true;
					Refresh(go);
					foreach (GameObject part in Subtree(go))
					{
						part.destroyed = true;
						part.components.ForEach(k => k.destroyed = true);
						objects.Remove(part);
					}
					go.transform.Attach(null);
				}
			}
		}

		private static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
			{
				list.AddRange(list[i].transform.children.Select(t => t.gameObject));
			}
			return list;
		}

		/// <summary>Tells the components of root and its children of each change to their activeInHierarchy.</summary>
		internal static void Refresh(GameObject root)
		{
			if (loading) return;
			foreach (GameObject go in Subtree(root))
			{
				bool active = go.activeInHierarchy;
				if (active == go.notified) continue;
				go.notified = active;
				foreach (Component c in go.components.ToArray())
				{
					Notify(c, active);
				}
			}
		}

		internal static void Notify(Component c, bool active)
		{
			if (active)
			{
				if (!c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake");
				}
				if (c.isEnabled)
				{
					Call(c, "OnEnable");
					if (!c.started) toStart.Add(c);
				}
			}
			else if (c.awoken && c.isEnabled)
			{
				Call(c, "OnDisable");
			}
		}

		/// <summary>A copy of source with its children and components, each keeping activeSelf, not yet alive.</summary>
		internal static GameObject Copy(GameObject source, Transform parent)
		{
			var go = new GameObject(source.name) { active = source.active };
			go.transform.Attach(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)c.Clone();
				copy.gameObject = go;
				copy.awoken = copy.started = false;
				go.components.Add(copy);
			}
			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, go.transform);
			}
			return go;
		}

		/// <summary>Calls the named method at any access level, with value when it takes one; false when there is none.</summary>
		internal static bool Call(object target, string name, object value = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[(type, name)] = method;
			}
			if (method == null) return false;
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}
}
