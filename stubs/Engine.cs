// Host side of the Unity engine stand-in: it holds the live scene, builds and wakes the scenes that
// the host registers, runs frames (Start, Update, Invoke, scene loads, Destroy) and quits. example/
// drives it as the engine would; the tests reset it between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double time, repeat;
		}

		internal static readonly List<Object> all = new List<Object>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static readonly List<(GameObject target, double time)> destroys = new List<(GameObject, double)>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static double now;
		internal static bool building, quitRequested;

		/// <summary>
		/// Assets that Resources.Load gives, by path.
		/// </summary>
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		public static bool QuitRequested { get { return quitRequested; } }
		public static IEnumerable<GameObject> Objects { get { return objects; } }
		public static IEnumerable<Component> Components { get { return components; } }
		public static IEnumerable<Object> AllObjects { get { return all.Where(o => !o.destroyed); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		/// <summary>
		/// Takes a hierarchy built in a scene out of it: an asset that never wakes, for Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (var go in Tree(root))
			{
				go.asset = true;
				objects.Remove(go);
				components.RemoveAll(c => c.gameObject == go);
			}
			return root;
		}

		/// <summary>
		/// Destroys the current scene's objects (not the DontDestroyOnLoad ones), builds the named
		/// scene and wakes its objects together.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (var root in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
				DestroyNow(root);
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				if (behaviour.gameObject.activeInHierarchy)
					AwakeEnable(behaviour);
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now = After(Time.deltaTime);
			keysDown.UnionWith(keysPressed);
			keysPressed.Clear();
			var live = components.OfType<MonoBehaviour>().ToList();
			foreach (var behaviour in live)
				if (behaviour.enabledState && !behaviour.started && !behaviour.destroyed)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			foreach (var behaviour in live)
				if (behaviour.enabledState && behaviour.started && !behaviour.destroyed)
					Call(behaviour, "Update");
			for (Invocation due; (due = invokes.Where(i => i.time <= now).OrderBy(i => i.time).FirstOrDefault()) != null;)
			{
				if (due.repeat > 0)
					due.time += due.repeat;
				else
					invokes.Remove(due);
				Call(due.target, due.method);
			}
			foreach (var load in loads.ToList())
			{
				if (load.progress < 0.9f)
					load.progress = Math.Min(0.9f, load.progress + 0.3f);
				else if (load.allowSceneActivation)
				{
					loads.Remove(load);
					LoadScene(load.sceneName);
					load.progress = 1f;
					load.isDone = true;
				}
			}
			keysDown.Clear();
			foreach (var destroy in destroys.Where(d => d.time <= now).ToList())
			{
				destroys.Remove(destroy);
				DestroyNow(destroy.target);
			}
		}

		/// <summary>
		/// Quits as the engine does: OnDisable on the live objects, then the prefs are saved.
		/// </summary>
		public static void Quit()
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				Disable(behaviour);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Destroys everything, so that no object, singleton or listener outlives a test, and starts
		/// the clock and the prefs anew.
		/// </summary>
		public static void Reset()
		{
			foreach (var root in objects.Where(g => g.transform.parent == null).ToList())
				DestroyNow(root);
			all.ForEach(o => o.destroyed = true);
			all.Clear();
			objects.Clear();
			components.Clear();
			invokes.Clear();
			destroys.Clear();
			loads.Clear();
			scenes.Clear();
			resources.Clear();
			keysPressed.Clear();
			now = 0;
			Time.timeScale = 1f;
			quitRequested = false;
			PlayerPrefs.Unload();
		}

		/// <summary>
		/// Finds a method by name and parameter count, whatever its access, in the type or its bases.
		/// </summary>
		public static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			if (!methods.TryGetValue((type, name, parameterCount), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
				methods[(type, name, parameterCount)] = method;
			}
			return method;
		}

		/// <summary>
		/// Calls a message method if the target has one; an exception in it is printed, as the
		/// engine's console would, and the frame goes on.
		/// </summary>
		internal static bool Call(object target, string name, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), name, args.Length) ?? FindMethod(target.GetType(), name, 0);
			if (method == null)
				return false;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static void Attach(GameObject go, Component component)
		{
			component.gameObject = go;
			go.components.Add(component);
			if (go.asset)
				return;
			components.Add(component);
			if (!building && component is MonoBehaviour behaviour && go.activeInHierarchy)
				AwakeEnable(behaviour);
		}

		/// <summary>
		/// Runs a change of activity or parent, then wakes, enables or disables each behaviour whose
		/// activity in the hierarchy it changed.
		/// </summary>
		internal static void ChangeActivity(GameObject go, Action change)
		{
			if (go.asset || building)
			{
				change();
				return;
			}
			var affected = Behaviours(Tree(go));
			change();
			foreach (var behaviour in affected)
				if (behaviour.gameObject.activeInHierarchy)
					AwakeEnable(behaviour);
				else
					Disable(behaviour);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, time = After(time), repeat = repeat });
		}

		internal static void Destroy(GameObject go, float delay) { destroys.Add((go, After(delay))); }

		/// <summary>
		/// The game time that many seconds from now, rounded as the clock is.
		/// </summary>
		internal static double After(float seconds) { return Math.Round(now + seconds, 6); }

		internal static AsyncOperation LoadAsync(string sceneName)
		{
			var load = new AsyncOperation { sceneName = sceneName };
			loads.Add(load);
			return load;
		}

		/// <summary>
		/// Clones the whole hierarchy into the scene, points references inside it at the clone's own
		/// objects, gives each event its own listener list and wakes the clone.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(original, null, map);
			building = wasBuilding;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						if (value is Object o && map.TryGetValue(o, out Object inClone))
							value = inClone;
						else if (value is UnityEventBase unityEvent)
							value = unityEvent.Copy();
						field.SetValue(pair.Value, value);
					}
			copy.name = original.name + "(Clone)";
			if (!building)
				foreach (var behaviour in map.Values.OfType<MonoBehaviour>())
					if (behaviour.gameObject.activeInHierarchy)
						AwakeEnable(behaviour);
			return copy;
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var to = new GameObject(from.name) { active = from.active, tag = from.tag };
			to.transform.SetParent(parent);
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localScale = from.transform.localScale;
			map[from] = to;
			map[from.transform] = to.transform;
			foreach (var component in from.components)
			{
				var clone = (Component)Activator.CreateInstance(component.GetType());
				map[component] = clone;
				Attach(to, clone);
			}
			foreach (var child in from.transform.children)
				CloneTree(child.gameObject, to.transform, map);
			return to;
		}

		static List<GameObject> Tree(GameObject root)
		{
			var tree = new List<GameObject> { root };
			foreach (var child in root.transform.children)
				tree.AddRange(Tree(child.gameObject));
			return tree;
		}

		static List<MonoBehaviour> Behaviours(List<GameObject> tree)
		{
			return components.OfType<MonoBehaviour>().Where(b => tree.Contains(b.gameObject)).ToList();
		}

		static void AwakeEnable(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (!behaviour.enabledState && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.enabledState = true;
				Call(behaviour, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour behaviour)
		{
			if (behaviour.enabledState)
			{
				behaviour.enabledState = false;
				Call(behaviour, "OnDisable");
			}
		}

		static void DestroyNow(GameObject root)
		{
			if (root.destroyed)
				return;
			var tree = Tree(root);
			foreach (var behaviour in Behaviours(tree))
				Disable(behaviour);
			foreach (var go in tree)
			{
				go.destroyed = go.transform.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
				objects.Remove(go);
			}
			components.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(i => i.target.destroyed);
			root.transform.parent?.children.Remove(root.transform);
		}
	}
}
