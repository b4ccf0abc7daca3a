/*
 * Runs the game from a console. Main fixes the culture, Start resets the Engine, registers scenes
 * and tracks and loads scene 0, and frames are stepped until scene 1 is active. After that each
 * line of standard input is one command for Execute. Commands reach the scene through reflection:
 * Find_Type resolves a type name, Target finds its component, and Walk follows a dotted member
 * path. Parse turns text into a value of the needed type, and Show prints values back. Errors
 * inside a command are caught and printed, so the input loop goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for the game. It registers the build list and the Resources,
/// loads scene 0, and reads one command a line from standard input (see README).
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		// Both the default for new threads and the current thread use the invariant culture, so
		// numbers parse and print with a dot whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Start ();
		// Waits for the main menu for at most 600 frames; if scene 1 has not loaded by then,
		// commands are read anyway.
		for (int i = 0; i < 600 && UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex != 1; i++) Engine.Frame ();
		string line;
		// The loop ends at end of input or when quit sets Quit_Requested. Blank lines and lines
		// starting with # are skipped, and every other line is echoed after "> " before it runs.
		while (!Engine.Quit_Requested && (line = Console.ReadLine ()) != null) {
			if (line.Trim ().Length == 0 || line.TrimStart ().StartsWith ("#")) continue;
			Console.WriteLine ("> " + line.Trim ());
			Execute (line);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>Registers the build list and the Resources, and loads scene 0.</summary>
	public static void Start ()
	{
		Engine.Reset ();
		Scenes.Register ();
		Tracks.Register ();
		Engine.Load_Scene (0);
	}

	/// <summary>Runs one command; a bad one prints why, and the host goes on.</summary>
	public static void Execute (string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so "frames
		// 10" gives two words.
		string[] words = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try {
			switch (words[0]) {
			case "frames":
				// With no count, one frame is run.
				Engine.Frames (words.Length > 1 ? int.Parse (words[1], CultureInfo.InvariantCulture) : 1);
				break;
			case "click":
				Click (words[1], words.Skip (2).ToArray ());
				break;
			case "set":
				// The value text is rejoined with single spaces, so "set T.Name a   b" stores "a
				// b".
				Set (words[1], string.Join (" ", words.Skip (2)));
				break;
			case "get":
				Console.WriteLine (words[1] + " = " + Show (Get (words[1])));
				break;
			case "key":
				// Key names are matched without regard to case, and one frame follows so the
				// release is seen.
				Engine.Release_Key ((KeyCode)Enum.Parse (typeof (KeyCode), words[1], true));
				Engine.Frame ();
				break;
			case "mouse":
				Engine.Set_Mouse (float.Parse (words[1], CultureInfo.InvariantCulture), float.Parse (words[2], CultureInfo.InvariantCulture));
				break;
			case "touches":
				Engine.Set_Touches (int.Parse (words[1], CultureInfo.InvariantCulture));
				break;
			case "scene":
				UnityEngine.SceneManagement.SceneManager.LoadScene (int.Parse (words[1], CultureInfo.InvariantCulture));
				Engine.Frame ();
				break;
			case "new":
				New (words.Skip (1).ToArray ());
				break;
			case "prefs":
				// Sorted by ordinal comparison, so the listing does not depend on culture.
				foreach (var pair in PlayerPrefs.All ().OrderBy (p => p.Key, StringComparer.Ordinal)) Console.WriteLine (pair.Key + " = " + Show (pair.Value));
				break;
			case "quit":
				PlayerPrefs.Save ();
				Engine.Quit_Requested = true;
				break;
			default:
				Console.WriteLine ("unknown command: " + words[0] + " (frames, click, set, get, key, mouse, touches, scene, new, prefs, quit)");
				break;
			}
		} catch (Exception e) {
			// Exceptions thrown inside an invoked handler arrive wrapped, so the inner one is
			// shown. A missing word, such as words[1], shows up as IndexOutOfRangeException and is
			// printed as a missing argument.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine ("error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
		}
	}

	static Type Find_Type (string name)
	{
		// The three assemblies are searched in this order. The first public type whose simple name
		// matches wins, and namespaces are ignored.
		foreach (Assembly a in new[] { typeof (Program).Assembly, typeof (UI_Manager).Assembly, typeof (Engine).Assembly }) {
			Type t = a.GetTypes ().FirstOrDefault (x => x.Name == name && x.IsPublic);
			if (t != null) return t;
		}
		throw new ArgumentException ("no type " + name);
	}

	/// <summary>The scene's component of that type (an active one first), or null for a static class.</summary>
	static object Target (Type type)
	{
		// A type that is not a component returns null, which is the target for static members.
		if (!typeof (Component).IsAssignableFrom (type)) return null;
		UnityEngine.Object found = UnityEngine.Object.FindObjectOfType (type);
		// FindObjectOfType only sees active objects, so this falls back to every scene object,
		// inactive ones included.
		if (found == null) found = Scene_Objects ().SelectMany (g => g.GetComponents (type)).FirstOrDefault ();
		if (found == null) throw new ArgumentException ("no " + type.Name + " in the scene");
		return found;
	}

	/// <summary>Type or Object:Type: the scene's component of that type, or the one on that scene object.</summary>
	static object Target (string spec, Type type)
	{
		// "Ball:Rigidbody" names an object and a type; plain "Rigidbody" takes any scene component
		// of that type. The first object with that name is used.
		int colon = spec.IndexOf (':');
		if (colon < 0) return Target (type);
		GameObject go = Scene_Objects ().FirstOrDefault (g => g.name == spec.Substring (0, colon));
		object owner = go == null ? null : go.GetComponent (type);
		if (owner == null) throw new ArgumentException ("no " + type.Name + " on a scene object " + spec.Substring (0, colon));
		return owner;
	}

	static GameObject[] Scene_Objects ()
	{
		// The roots of all active transforms are joined with the active scene's own roots. This
		// also catches objects outside that scene's root list, such as ones kept across loads.
		// Each root is then expanded to all its descendants.
		return With_Children (UnityEngine.Object.FindObjectsOfType<Transform> ().Select (t => t.root.gameObject)
			.Concat (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().GetRootGameObjects ()).Distinct ()).ToArray ();
	}

	static System.Collections.Generic.IEnumerable<GameObject> With_Children (System.Collections.Generic.IEnumerable<GameObject> roots)
	{
		// The true flag includes inactive children, and the root itself comes first.
		foreach (GameObject root in roots) foreach (Transform t in root.GetComponentsInChildren<Transform> (true)) yield return t.gameObject;
	}

	static void Click (string handler, string[] args)
	{
		// The method name follows the last dot; everything before it is the target spec, with an
		// optional "Object:" prefix before the type.
		int dot = handler.LastIndexOf ('.');
		string spec = handler.Substring (0, dot);
		Type type = Find_Type (spec.Substring (spec.IndexOf (':') + 1));
		string name = handler.Substring (dot + 1);
		// Overloads are told apart only by name and parameter count, and the first match is taken.
		MethodInfo m = type.GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == args.Length);
		if (m == null) throw new ArgumentException ("no public handler " + handler + " taking " + args.Length + " argument(s)");
		object target = m.IsStatic ? null : Target (spec, type);
		// A dimmed button (its CanvasGroup, or one above it, not interactable) takes no tap.
		for (Transform t = target is Component ? ((Component)target).transform : null; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup> ();
			if (group != null && !group.interactable) {
				Console.WriteLine ("refused " + handler + ": " + t.name + " is not interactable");
				return;
			}
		}
		object[] values = m.GetParameters ().Select ((p, i) => Parse (p.ParameterType, args[i])).ToArray ();
		object result = m.Invoke (target, values);
		Console.WriteLine (m.ReturnType == typeof (void) ? "clicked " + handler : handler + " -> " + Show (result));
		Engine.Frame ();
	}

	static MemberInfo Member (Type type, string name)
	{
		// A public field is preferred over a property of the same name, instance or static alike.
		MemberInfo m = (MemberInfo)type.GetField (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			?? type.GetProperty (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
		if (m == null) throw new ArgumentException (type.Name + " has no public member " + name);
		return m;
	}

	static object Read (MemberInfo m, object target)
	{
		return m is FieldInfo ? ((FieldInfo)m).GetValue (target) : ((PropertyInfo)m).GetValue (target);
	}

	static void Write (MemberInfo m, object target, object value)
	{
		if (m is FieldInfo) ((FieldInfo)m).SetValue (target, value); else ((PropertyInfo)m).SetValue (target, value);
	}

	static void Walk (string path, out object owner, out MemberInfo member)
	{
		// For "Input_Control.Ball.position", parts[0] gives the component. Ball is read from it,
		// and position becomes the member, with the Transform as its owner.
		string[] parts = path.Split ('.');
		Type type = Find_Type (parts[0].Substring (parts[0].IndexOf (':') + 1));
		owner = Target (parts[0], type);
		member = null;
		for (int i = 1; i < parts.Length; i++) {
			if (member != null) {
				owner = Read (member, owner);
				// The Unity check also stops at a destroyed object, which compares as false even
				// though the reference is not null.
				if (owner == null || (owner is UnityEngine.Object && !(UnityEngine.Object)owner)) throw new ArgumentException (string.Join (".", parts, 0, i) + " is null");
				type = owner.GetType ();
			}
			member = Member (type, parts[i]);
		}
		// A path of only a type, such as "Ball_Follow", names no member.
		if (member == null) throw new ArgumentException ("name a member: " + path + ".Member");
	}

	public static object Get (string path)
	{
		object owner;
		MemberInfo member;
		Walk (path, out owner, out member);
		return Read (member, owner);
	}

	static void Set (string path, string text)
	{
		object owner;
		MemberInfo member;
		Walk (path, out owner, out member);
		Type type = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
		object value = Parse (type, text);
		Write (member, owner, value);
		Console.WriteLine (path + " = " + Show (Read (member, owner)));
		// A member of a struct (transform.position.y) was set on a copy: the copy goes back to its holder.
		for (string p = path; owner != null && owner.GetType ().IsValueType; ) {
			value = owner;
			p = p.Substring (0, p.LastIndexOf ('.'));
			Walk (p, out owner, out member);
			Write (member, owner, value);
		}
	}

	static object Parse (Type type, string text)
	{
		// Checked in order: string as is, bool, enum without regard to case, then any primitive
		// through Convert with the invariant culture.
		if (type == typeof (string)) return text;
		if (type == typeof (bool)) return bool.Parse (text);
		if (type.IsEnum) return Enum.Parse (type, text, true);
		if (type.IsPrimitive) return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
		// A list or array: comma-separated values (scene objects' names), none for an empty one.
		Type item = type.IsArray ? type.GetElementType () : type.IsGenericType && type.GetGenericTypeDefinition () == typeof (System.Collections.Generic.List<>) ? type.GetGenericArguments ()[0] : null;
		if (item != null) {
			// Blank items are dropped, so "a, ,b" gives two items and empty text gives an empty
			// collection. A List is built by passing the typed array to its constructor.
			object[] values = text.Split (',').Select (s => s.Trim ()).Where (s => s.Length > 0).Select (s => Parse (item, s)).ToArray ();
			Array items = Array.CreateInstance (item, values.Length);
			Array.Copy (values, items, values.Length);
			return type.IsArray ? items : Activator.CreateInstance (type, items);
		}
		// A Material is made fresh with no shader, and only its name comes from the text.
		if (type == typeof (Material)) return new Material ((Shader)null) { name = text };
		if (type == typeof (GameObject) || typeof (Component).IsAssignableFrom (type)) {
			// Objects and components are found by the name of a scene object, the first match
			// winning. For a component type the result is what GetComponent returns on it.
			GameObject go = Scene_Objects ().FirstOrDefault (g => g.name == text);
			if (go == null) throw new ArgumentException ("no scene object " + text);
			return type == typeof (GameObject) ? (object)go : go.GetComponent (type);
		}
		throw new ArgumentException ("can't read a " + type.Name + " from text");
	}

	static string Show (object value)
	{
		// Floats print with up to three decimals, so 0.30000001 shows as 0.3 and 25 as 25.
		if (value is float) return ((float)value).ToString ("0.###", CultureInfo.InvariantCulture);
		if (value is UnityEngine.Object && !(UnityEngine.Object)value) return "null";
		if (value is GameObject) return ((GameObject)value).name + (((GameObject)value).activeSelf ? " (active)" : " (inactive)");
		if (value is string) return "\"" + value + "\"";
		// Transform is excluded because it enumerates its children. Items of other collections are
		// shown one by one through Show.
		if (value is IEnumerable && !(value is string) && !(value is Transform)) return "[" + string.Join (", ", ((IEnumerable)value).Cast<object> ().Select (Show)) + "]";
		return value == null ? "null" : Convert.ToString (value, CultureInfo.InvariantCulture);
	}

	/// <summary>new Name [tag] Component…: an object for the level-editing tools, wired like a scene's.</summary>
	static void New (string[] words)
	{
		// words[0] is the name. words[1] becomes the tag only if it is not a component type, so
		// "new Spot ball Rigidbody" tags Spot as ball. Any later unknown word throws before the
		// object is made.
		string tag = null;
		var types = new System.Collections.Generic.List<Type> ();
		for (int i = 1; i < words.Length; i++) {
			Type t = null;
			try { t = Find_Type (words[i]); } catch (ArgumentException) { }
			if (t != null && typeof (Component).IsAssignableFrom (t)) types.Add (t);
			else if (i == 1) tag = words[i];
			else throw new ArgumentException ("no component type " + words[i]);
		}
		GameObject go = new GameObject (words[0]);
		if (tag != null) go.tag = tag;
		foreach (Type t in types) go.AddComponent (t);
		Wiring.Fill_Empty (go);
		// No frame here: as in the editor, fields are set before the next frame runs Start.
		Console.WriteLine ("made " + words[0] + (tag != null ? " [" + tag + "]" : "") + (types.Count > 0 ? " with " + string.Join (", ", types.Select (t => t.Name)) : ""));
	}
}
