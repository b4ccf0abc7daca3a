using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene file would hold: objects made from the real classes, and the inspector's references
/// filled by one generic step.
/// </summary>
public static class Wiring
{
	/// <summary>A scene object with these components; under parent when given.</summary>
	public static GameObject Make (string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject (name, components);
		if (parent != null) go.transform.SetParent (parent, false);
		return go;
	}

	public static GameObject Make (string name, params Type[] components) { return Make (name, null, components); }

	public static GameObject Tagged (string tag, GameObject go)
	{
		go.tag = tag;
		return go;
	}

	static IEnumerable<GameObject> Hierarchy (GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform) foreach (GameObject g in Hierarchy (child.gameObject)) yield return g;
	}

	/// <summary>
	/// Fills every empty serialized field of the components under roots: a field whose type is a
	/// component that the scene holds once gets that instance; a field named like a scene object
	/// gets it; any other empty GameObject or engine component gets a blank placeholder (a child of
	/// the component's object); empty lists, arrays, strings and serializable classes become empty
	/// ones, as Unity's loader leaves them.
	/// </summary>
	public static void Wire (IEnumerable<GameObject> roots)
	{
		List<GameObject> scene = roots.SelectMany (Hierarchy).ToList ();
		foreach (GameObject go in scene.ToArray ())
			foreach (Component c in go.GetComponents<Component> ())
				if (c is MonoBehaviour) Wire (c, scene);
	}

	/// <summary>An object made by the host's `new`: only the empty lists, arrays and strings that an inspector holds.</summary>
	public static void Fill_Empty (GameObject go)
	{
		foreach (Component c in go.GetComponents<Component> ())
			if (c is MonoBehaviour) Wire (c, null);
	}

	static void Wire (Component c, List<GameObject> scene)
	{
		for (Type t = c.GetType (); t != typeof (MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
				if (f.GetValue (c) != null && !(f.GetValue (c) is UnityEngine.Object && !(UnityEngine.Object)f.GetValue (c))) continue;
				object value = Value_For (f.FieldType, f.Name, c, scene);
				if (value != null) f.SetValue (c, value);
			}
	}

	static object Value_For (Type type, string name, Component owner, List<GameObject> scene)
	{
		if (type == typeof (string)) return "";
		if (type.IsArray) return Array.CreateInstance (type.GetElementType (), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) return Activator.CreateInstance (type);
		if (scene == null) return null;
		if (type == typeof (GameObject)) {
			GameObject named = scene.FirstOrDefault (g => g.name == name);
			return named ?? Placeholder (name, owner, scene);
		}
		if (typeof (Component).IsAssignableFrom (type)) {
			Component named = scene.Where (g => g.name == name).Select (g => g.GetComponent (type)).FirstOrDefault (x => x != null);
			if (named != null) return named;
			if (type.Assembly != typeof (Component).Assembly) {
				Component[] all = scene.SelectMany (g => g.GetComponents (type)).ToArray ();
				return all.Length == 1 ? all[0] : null;
			}
			if (type.IsAbstract) return null;
			return Placeholder (name, owner, scene, type).GetComponent (type);
		}
		if (type.IsClass && type.IsSerializable && type.Namespace == null && type.GetConstructor (Type.EmptyTypes) != null) return Activator.CreateInstance (type);
		return null;
	}

	static GameObject Placeholder (string name, Component owner, List<GameObject> scene, params Type[] components)
	{
		GameObject go = new GameObject (name, components);
		go.transform.SetParent (owner.transform, false);
		scene.Add (go);
		return go;
	}
}
