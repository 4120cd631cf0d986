// The start: plays the engine's part for the project's scripts. It opens MainMenuScene, then takes
// one command a line from standard input (README.md lists them) until the input ends or the game
// quits, and then quits as the engine does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Every access level, instance and static. FlattenHierarchy adds public and protected statics
	/// of base types, so set and member paths also reach inherited members, though not private ones
	/// declared on a base type.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
	/// <summary>
	/// Short type names are looked up here in this order: the example assembly, the game scripts'
	/// assembly, then the engine's. The first match wins when two share a name.
	/// </summary>
	static readonly Type[] types = typeof(Scenes).Assembly.GetTypes().Concat(typeof(LorneVex.InventoryManager).Assembly.GetTypes()).Concat(typeof(Engine).Assembly.GetTypes()).ToArray();

	public static void Main(string[] args)
	{
		// With no argument, saves go to a folder named save under the working directory, made
		// absolute.
		Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
		// Registering must come first, because LoadScene looks the scene's builder up by name.
		Scenes.Register();
		Engine.LoadScene("MainMenuScene");
		// A frame of no length runs Start on the menu's behaviours before the first command is
		// read.
		Engine.Frame(0);
		string line;
		// QuitRequested is tested before reading, so no further line is taken once a command has
		// made the game quit.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped with no echo and no frame.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				// Reflection wraps a script's exception in TargetInvocationException, so the inner
				// message is shown. Any failure is only printed and the next line is read.
				Console.WriteLine("error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
			}
		}
		// Runs on end of input as well as on quit, so OnDisable and the prefs save happen either
		// way.
		Engine.Quit();
	}

	/// <summary>
	/// Runs one command; each but wait and show is followed by one frame of no length.
	/// </summary>
	static void Run(string line)
	{
		Match match;
		if (line == "show")
		{
			// The roots are copied to a list first. Show skips each inactive root together with
			// its subtree.
			foreach (var root in Engine.Objects.Where(g => g.transform.parent == null).ToList())
				Show(root, 0);
			return;
		}
		if (line.StartsWith("wait "))
		{
			// The seconds become that many tenths, each a 0.1 s frame, scaled by Time.timeScale in
			// Frame. For example, "wait 2.5" gives 25 frames and "wait 0.04" rounds to none. The
			// loop stops early on quit.
			for (int i = (int)Math.Round(float.Parse(line.Substring(5), CultureInfo.InvariantCulture) * 10); i > 0 && !Engine.QuitRequested; i--)
				Engine.Frame(0.1f);
			return;
		}
		// The name must match a KeyCode member exactly. The key is moved into the held set at the
		// start of the trailing Frame(0) and cleared within that frame.
		if (line.StartsWith("key "))
			Engine.PressKey(Enum.Parse<KeyCode>(line.Substring(4).Trim()));
		else if (line.StartsWith("click "))
		{
			// Only an object active in the hierarchy can be clicked. First throws when no such
			// object has the name, and the loop prints that as an error.
			var button = Engine.Objects.First(g => g.name == line.Substring(6).Trim() && g.activeInHierarchy).GetComponent<Button>();
			// Listeners are invoked directly, and the frame that follows then runs their effects'
			// Start and Update.
			if (button.interactable)
				button.onClick.Invoke();
			else
				Console.WriteLine("not interactable");
		}
		else if ((match = Regex.Match(line, @"^set (.+)\.(\w+)\s*=\s*(.*)$")).Success)
		{
			// For a GameObject target, its components are tried in the order they were added and
			// then the object itself. The first owner with a field or property of that name is
			// set. If none has one, nothing is set and nothing is printed.
			foreach (object owner in Owners(Target(match.Groups[1].Value)))
			{
				Type type = owner as Type ?? owner.GetType();
				// A Type owner stands for its statics, so the field or property is set with a null
				// instance.
				object target = owner is Type ? null : owner;
				MemberInfo member = type.GetMember(match.Groups[2].Value, Members).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
				if (member is FieldInfo field)
					field.SetValue(target, Convert(match.Groups[3].Value, field.FieldType));
				else if (member is PropertyInfo property)
					property.SetValue(target, Convert(match.Groups[3].Value, property.PropertyType));
				else
					continue;
				// Stops after the first owner, so a member of the same name on a later component
				// or on the GameObject is left unchanged.
				break;
			}
		}
		else if ((match = Regex.Match(line, @"^(.+)\.(\w+)\((.*)\)$")).Success)
		{
			// Arguments split on every comma, with no quoting, so a string argument cannot hold a
			// comma. Empty or blank parentheses give zero arguments. For example, "(1, x)" gives
			// "1" and " x", and Convert trims each.
			string[] args = match.Groups[3].Value.Trim().Length == 0 ? new string[0] : match.Groups[3].Value.Split(',');
			// The owner is the first one whose type, or a base of it, has a method of that name
			// taking exactly that many arguments, whatever its access. First throws when none has
			// one.
			object owner = Owners(Target(match.Groups[1].Value)).First(o => Engine.FindMethod(o as Type ?? o.GetType(), match.Groups[2].Value, args.Length) != null);
			MethodInfo method = Engine.FindMethod(owner as Type ?? owner.GetType(), match.Groups[2].Value, args.Length);
			// When several overloads have the same count, FindMethod takes the first one declared
			// in the most derived type that has any. Each argument text is converted to its
			// parameter's type by position.
			object result = method.Invoke(owner is Type ? null : owner, method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
			if (method.ReturnType != typeof(void))
				Console.WriteLine("= " + Describe(result));
		}
		else
			throw new ArgumentException("unknown command");
		// Runs new behaviours' Start, then Update, Invokes now due, scene-load progress and due
		// Destroys, all without advancing the clock.
		Engine.Frame(0);
	}

	/// <summary>
	/// A live component by its type name, a live GameObject by its name, a type for its statics (or
	/// its singleton, where a static method gives one), or a member of another target.
	/// </summary>
	static object Target(string name)
	{
		// A component type name wins over a GameObject name. Scenes name most objects after their
		// component, so "InventoryManager" gives the component, while "Player" gives the
		// GameObject. Among matches, an active one comes first, then the earliest added, because
		// OrderBy keeps that order.
		var component = Engine.Components.Where(c => c.GetType().Name == name).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (component != null)
			return component;
		var go = Live(name);
		if (go != null)
			return go;
		Type type = types.FirstOrDefault(t => t.Name == name);
		if (type != null)
			return type.GetMethods(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(m => m.ReturnType == type && m.GetParameters().Length == 0)?.Invoke(null, null) ?? type;
		// Only a name that matched nothing as a whole is split at its last dot. For example,
		// "GamePlayManager.settingPanel" resolves GamePlayManager recursively and then reads its
		// settingPanel member.
		int dot = name.LastIndexOf('.');
		if (dot < 0)
			throw new ArgumentException("no target " + name);
		object owner = Target(name.Substring(0, dot));
		Type ownerType = owner as Type ?? owner.GetType();
		// First throws when the owner has no field or property of that name.
		MemberInfo member = ownerType.GetMember(name.Substring(dot + 1), Members).First(m => m is FieldInfo || m is PropertyInfo);
		object instance = owner is Type ? null : owner;
		return member is FieldInfo field ? field.GetValue(instance) : ((PropertyInfo)member).GetValue(instance);
	}

	/// <summary>
	/// A live GameObject by its name, an active one first.
	/// </summary>
	static GameObject Live(string name)
	{
		return Engine.Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
	}

	/// <summary>
	/// Where a target's members are looked up: a GameObject's components, then the GameObject.
	/// </summary>
	static IEnumerable<object> Owners(object target)
	{
		// Any target other than a GameObject is its own only owner.
		return target is GameObject go ? Engine.Components.Where(c => c.gameObject == go).Cast<object>().Append(go) : new[] { target };
	}

	static object Convert(string text, Type type)
	{
		text = text.Trim();
		if (type == typeof(string))
			return text.Trim('"');
		if (type.IsEnum)
			return Enum.Parse(type, text);
		if (type.IsPrimitive)
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		if (type == typeof(GameObject))
			return Live(text) ?? throw new ArgumentException("no GameObject " + text);
		if (typeof(Component).IsAssignableFrom(type))
			return Engine.Components.First(c => type.IsInstanceOfType(c) && c.name == text);
		if (typeof(Object).IsAssignableFrom(type))
			return Engine.AllObjects.First(o => type.IsInstanceOfType(o) && o.name == text);
		// Any other type is built with the first public constructor whose parameter count fits.
		// One parameter takes the whole text, and otherwise the text splits on spaces. For
		// example, "1 2 3" fits a three-parameter constructor such as Vector3's, and empty text
		// fits a parameterless one.
		foreach (var constructor in type.GetConstructors())
		{
			var parameters = constructor.GetParameters();
			string[] values = parameters.Length == 1 ? new[] { text } : text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parameters.Length == values.Length)
				return constructor.Invoke(parameters.Select((p, i) => Convert(values[i], p.ParameterType)).ToArray());
		}
		throw new ArgumentException("cannot make a " + type.Name + " from " + text);
	}

	static string Describe(object value)
	{
		if (value is Object o)
			return o.name;
		// Null prints as "null". Strings and primitives use ToString, so a bool prints as True or
		// False.
		if (value == null || value is string || value.GetType().IsPrimitive)
			return value?.ToString() ?? "null";
		// Other values are written as JSON including their fields, with reference cycles dropped
		// rather than failing.
		return JsonSerializer.Serialize(value, new JsonSerializerOptions { IncludeFields = true, ReferenceHandler = ReferenceHandler.IgnoreCycles });
	}

	/// <summary>
	/// Prints each object active in the hierarchy, indented by depth, with what its UI shows.
	/// </summary>
	static void Show(GameObject go, int depth)
	{
		// An inactive object hides its whole subtree, since its children are never visited.
		if (!go.activeSelf)
			return;
		string line = new string(' ', depth * 2) + go.name;
		// Each UI component adds what it shows. For example, an Image fill of 0.333 prints as 0.33
		// and a fill of 1 prints as 1, and a RawImage without a texture prints none. Other
		// components add nothing.
		foreach (var component in Engine.Components.Where(c => c.gameObject == go))
			line += component is Text text ? " text=\"" + text.text + "\""
				: component is Image image ? " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)
				: component is RawImage rawImage ? " texture=" + (rawImage.texture ? rawImage.texture.name : "none")
				: component is Button button ? " interactable=" + button.interactable
				: component is Canvas canvas ? " sortingOrder=" + canvas.sortingOrder : "";
		// Scale is printed only when it differs from (1, 1, 1).
		if (!go.transform.localScale.Equals(Vector3.one))
			line += " scale=" + go.transform.localScale;
		Console.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; i++)
			Show(go.transform.GetChild(i).gameObject, depth + 1);
	}
}
