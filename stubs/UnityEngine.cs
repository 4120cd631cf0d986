// Stand-in for the Unity engine's scripting API (UnityEngine): only the members that the project's
// scripts call, each doing its plain work. Engine.cs is the host side that runs scenes and frames;
// nothing here renders, plays sound or reads a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public Object()
		{
			Engine.all.Add(this);
		}

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// A destroyed object compares equal to null, as in the engine.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static GameObject Instantiate(GameObject original) { return Engine.Clone(original); }
		/// <summary>
		/// Casts to GameObject, so passing a component throws InvalidCastException in this stub,
		/// unlike Unity, which removes just that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy((GameObject)obj, t); }
		/// <summary>
		/// Passing a component throws InvalidCastException here, whereas Unity keeps that
		/// component's GameObject across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).persistent = true; }
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, persistent, asset;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { Engine.ChangeActivity(this, () => active = value); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					AddComponent(required.type);
			var component = (Component)Activator.CreateInstance(type);
			Engine.Attach(this, component);
			return component;
		}

		/// <summary>
		/// Calls the method of that name on each component that has one.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(behaviour, methodName, value == null ? new object[0] : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			// World position is only the parent's position plus localPosition. Parent rotation and
			// scale are ignored, unlike Unity, which applies the parent's full transform. The
			// setter likewise subtracts only the parent's position.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Keeps the world position, as the engine does by default.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			Engine.ChangeActivity(gameObject, () =>
			{
				parentTransform?.children.Remove(this);
				parentTransform = newParent;
				newParent?.children.Add(this);
			});
			position = world;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, enabledState, started;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		/// <summary>
		/// The rotation whose forward axis points along forward with world up kept: a turn about y,
		/// then a tilt about x. A zero vector gives no rotation.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			double length = Math.Sqrt(forward.x * forward.x + forward.y * forward.y + forward.z * forward.z);
			if (length == 0)
				return new Quaternion(0, 0, 0, 1);
			double yaw = Math.Atan2(forward.x, forward.z) / 2, pitch = Math.Asin(-forward.y / length) / 2;
			return new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
				(float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
		}
	}

	/// <summary>
	/// Game time, advanced by Engine.Frame and scaled by timeScale.
	/// </summary>
	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>
		/// Where saves and prefs live; the host and the tests set it.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.GetFullPath("save");

		/// <summary>
		/// Only prints the URL, unlike Unity, which opens it in the device's browser or mail app.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

		/// <summary>
		/// Only prints and sets a flag for the host to read, unlike a Unity player build, which
		/// shuts the application down.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("[Application] Quit");
			Engine.quitRequested = true;
		}
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		/// <summary>
		/// True during the frame after the host pressed the key.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName + " (" + RuntimeInformation.OSArchitecture + ")"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public class WWW
	{
		/// <summary>
		/// Percent-encodes text for a URL, spaces as '+'.
		/// </summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	/// <summary>
	/// Held in memory; Save writes them to a file in Application.persistentDataPath, and they are read
	/// back from the folder that is set when they are first used.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string folder;

		static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (store == null || folder != Application.persistentDataPath)
				{
					folder = Application.persistentDataPath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { Prefs.ints[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.floats.TryGetValue(key, out float value) ? value : defaultValue; }
		public static void SetFloat(string key, float value) { Prefs.floats[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.strings.TryGetValue(key, out string value) ? value : defaultValue; }
		public static void SetString(string key, string value) { Prefs.strings[key] = value; }
		public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key); }

		public static void Save()
		{
			string json = JsonSerializer.Serialize(Prefs);
			Directory.CreateDirectory(folder);
			File.WriteAllText(FilePath, json);
		}

		internal static void Unload() { store = null; }
	}

	public static class Resources
	{
		/// <summary>
		/// Gives the asset that the host registered under that path, or null.
		/// </summary>
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object asset) ? asset : null; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	/// <summary>
	/// A device stand-in: it prints what it plays, and is playing for the clip's length of game time.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float spatialBlend;
		double playingUntil = -1;

		public bool isPlaying { get { return Engine.now < playingUntil; } }

		public void Play()
		{
			playingUntil = loop ? double.MaxValue : Engine.After(clip.length);
			Console.WriteLine("[Audio] " + name + " plays " + clip.name + (loop ? " (looping)" : ""));
		}

		public void Stop()
		{
			playingUntil = -1;
			Console.WriteLine("[Audio] " + name + " stops");
		}

		public void PlayOneShot(AudioClip clip)
		{
			playingUntil = Math.Max(playingUntil, Engine.After(clip.length));
			Console.WriteLine("[Audio] " + name + " plays " + clip.name + " once");
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("[Audio] plays " + clip.name + " at " + position);
		}
	}

	public class Canvas : Component
	{
		public int sortingOrder;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
	}

	public class AsyncOperation
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
