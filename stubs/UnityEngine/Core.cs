// Stand-in for Unity's object model (UnityEngine): Object, GameObject, components, behaviours and
// the transform hierarchy, with Unity's lifecycle rules as shared/DESIGN.md lists them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string object_name;
		internal bool destroyed;
		static int next_id;
		int id = ++next_id;

		internal void Renew () { destroyed = false; id = ++next_id; }

		public string name
		{
			get { Component c = this as Component; return c != null && c.game_object != null ? c.game_object.name : object_name; }
			set { Component c = this as Component; if (c != null && c.game_object != null) c.game_object.name = value; else object_name = value; }
		}
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }
		public override bool Equals (object other) { return ReferenceEquals (this, other) || (other == null && destroyed); }
		public override int GetHashCode () { return id; }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool a_null = ReferenceEquals (a, null) || a.destroyed, b_null = ReferenceEquals (b, null) || b.destroyed;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static Object Instantiate (Object original) { return Engine.Clone (original, false, default (Vector3), default (Quaternion)); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, true, position, rotation); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate ((Object)original, position, rotation); }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.Destroy_Later (obj, t); }
		public static void DestroyImmediate (Object obj) { if (obj) Engine.Destroy_Now (obj); }
		/// <summary>
		/// Here allowDestroyingAssets is ignored; in Unity, only true lets an asset be destroyed.
		/// </summary>
		public static void DestroyImmediate (Object obj, bool allowDestroyingAssets) { DestroyImmediate (obj); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type type) { return Engine.Find_Objects (type).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return Engine.Find_Objects (typeof (T)).Cast<T> ().ToArray (); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active_self = true, persistent, is_asset;
		/// <summary>
		/// Here any string is accepted, unlike Unity, which throws when the tag is not defined in
		/// the tag manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Here any int is kept, while Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			is_asset = Engine.Building_Asset;
			Transform t = types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
			Attach (t);
			if (!is_asset) Engine.objects.Add (this);
			foreach (Type type in types) if (type != typeof (RectTransform) && type != typeof (Transform)) AddComponent (type);
		}

		internal void Attach (Component c)
		{
			c.game_object = this;
			components.Add (c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy { get { return active_self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag (string tag) { return this.tag == tag; }
		/// <summary>
		/// Here this is always the active scene, unlike Unity, which gives the scene the object
		/// belongs to.
		/// </summary>
		public UnityEngine.SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene (); } }

		public void SetActive (bool value)
		{
			if (value == active_self) return;
			bool was = activeInHierarchy;
			active_self = value;
			if (was != activeInHierarchy) Engine.Activation_Changed (this, !was);
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			Engine.Component_Added (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c) && c); }
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public T[] GetComponents<T> () { return components.Where (c => c is T && c).Cast<T> ().ToArray (); }
		public Component[] GetComponents (Type type) { return components.Where (c => type.IsInstanceOfType (c) && c).ToArray (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> found = new List<T> ();
			Collect (this, includeInactive, found);
			return found.ToArray ();
		}
		static void Collect<T> (GameObject go, bool include_inactive, List<T> found)
		{
			if (!include_inactive && !go.activeInHierarchy) return;
			found.AddRange (go.GetComponents<T> ());
			foreach (Transform child in go.transform.children.ToArray ()) Collect (child.gameObject, include_inactive, found);
		}


		/// <summary>
		/// Here only an exact object name matches, while Unity also takes a slash-separated path.
		/// </summary>
		public static GameObject Find (string name) { return Engine.Live_Objects ().FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }
		/// <summary>
		/// Here a tag that is not defined gives null, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Live_Objects ().FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		internal GameObject game_object;

		public GameObject gameObject { get { return game_object; } }
		public Transform transform { get { return game_object.transform; } }
		public string tag { get { return game_object.tag; } set { game_object.tag = value; } }
		public bool CompareTag (string tag) { return game_object.tag == tag; }
		public Component GetComponent (Type type) { return game_object.GetComponent (type); }
		public T GetComponent<T> () { return game_object.GetComponent<T> (); }
		public T[] GetComponents<T> () { return game_object.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return game_object.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return game_object.GetComponentsInChildren<T> (includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool enabled_self = true;
		public bool enabled
		{
			get { return enabled_self; }
			set {
				if (value == enabled_self) return;
				bool was = isActiveAndEnabled;
				enabled_self = value;
				if (was != isActiveAndEnabled) Engine.Enabled_Changed (this, !was);
			}
		}
		public bool isActiveAndEnabled { get { return enabled_self && game_object.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enable_called;

		public void Invoke (string methodName, float time) { Engine.Add_Invoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.Add_Invoke (this, methodName, time, repeatRate); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == (object)this && i.method == methodName); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.Start_Coroutine (this, routine); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_t;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parent_t; } set { SetParent (value, true); } }
		public Transform root { get { return parent_t == null ? this : parent_t.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		public int GetSiblingIndex () { return parent_t == null ? 0 : parent_t.children.IndexOf (this); }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parent_t != null) parent_t.children.Remove (this);
			parent_t = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
		}
		static float Div (float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 position
		{
			get { return parent_t == null ? localPosition : parent_t.TransformPoint (localPosition); }
			set { localPosition = parent_t == null ? value : parent_t.InverseTransformPoint (value); }
		}
		public Quaternion rotation
		{
			get { return parent_t == null ? localRotation : parent_t.rotation * localRotation; }
			set { localRotation = parent_t == null ? value : Quaternion.Inverse (parent_t.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parent_t == null ? localScale : Vector3.Scale (parent_t.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale (localScale, p) + localPosition;
			return parent_t == null ? local : parent_t.TransformPoint (local);
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (parent_t != null) p = parent_t.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (Div (v.x, localScale.x), Div (v.y, localScale.y), Div (v.z, localScale.z));
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		public void Translate (float x, float y, float z) { position += TransformDirection (new Vector3 (x, y, z)); }
		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation (d);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2 (100f, 100f);
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool stopped, done;
		internal object waiting_for;
		internal float wait_until;
		internal int wait_frame;
	}

	/// <summary>
	/// Here the header text is dropped, while Unity keeps it in a public header field.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// Here the limits are dropped, while Unity keeps them as public min and max fields.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage (AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
