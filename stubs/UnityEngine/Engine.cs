// Stand-in for the Unity player loop: the one place where the host plays the engine. It keeps the
// live objects, runs frames (Start, FixedUpdate and physics, Update, Invoke, coroutines,
// LateUpdate, end of frame, destruction), loads the registered build list and Resources, and takes
// the input of a frame. Everything else in stubs/UnityEngine is Unity's own public surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invoke_Entry
		{
			public MonoBehaviour owner;
			public string method;
			public float fire_at, repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Invoke_Entry> invokes = new List<Invoke_Entry> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, float>> pending_destroy = new List<KeyValuePair<Object, float>> ();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		static readonly Dictionary<string, Func<Object>> resource_makers = new Dictionary<string, Func<Object>> ();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		static List<MonoBehaviour> loading;
		static float fixed_time;
		internal static bool Building_Asset;
		internal static int active_scene = -1, pending_scene = -1;
		internal static readonly List<AsyncOperation> scene_operations = new List<AsyncOperation> ();

		/// <summary>Set by Application.Quit; the host ends its loop.</summary>
		public static bool Quit_Requested;

		public static int Scene_Count { get { return scenes.Count; } }
		internal static string Scene_Name (int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : ""; }

		public static void Register_Scene (string name, Action build) { scenes.Add (new KeyValuePair<string, Action> (name, build)); }

		/// <summary>A Resources entry, made on its first Load as an asset (no lifecycle, not in any scene).</summary>
		public static void Register_Resource (string path, Func<Object> make) { resource_makers[path] = make; }

		internal static Object Load_Resource (string path)
		{
			Object found;
			if (resources.TryGetValue (path, out found)) return found;
			Func<Object> make;
			if (!resource_makers.TryGetValue (path, out make)) return null;
			bool was = Building_Asset;
			Building_Asset = true;
			try { found = make (); } finally { Building_Asset = was; }
			resources[path] = found;
			return found;
		}

		/// <summary>Forgets every object, timer, scene and resource, for a fresh start.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) if (go.transform.parent == null) Destroy_Now (go);
			objects.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			pending_destroy.Clear ();
			scenes.Clear ();
			resource_makers.Clear ();
			resources.Clear ();
			scene_operations.Clear ();
			active_scene = pending_scene = -1;
			fixed_time = 0f;
			Quit_Requested = false;
			Time.Reset ();
			Input.Reset ();
		}

		public static void Load_Scene (int index)
		{
			foreach (GameObject go in objects.ToArray ()) if (!go.destroyed && go.transform.parent == null && !go.persistent) Destroy_Now (go);
			active_scene = index;
			Time.timeSinceLevelLoad = 0f;
			loading = new List<MonoBehaviour> ();
			try { scenes[index].Value (); } finally {
				List<MonoBehaviour> woken = loading;
				loading = null;
				foreach (MonoBehaviour mb in woken) if (mb && mb.gameObject.activeInHierarchy) Wake (mb);
			}
		}

		public static void Frame () { Frame (1f / 60f); }
		public static void Frame (float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			// Keys released since the last frame are up during this one, as in Unity.
			Input.End_Frame ();
			if (pending_scene >= 0) {
				int index = pending_scene;
				pending_scene = -1;
				Load_Scene (index);
				foreach (AsyncOperation op in scene_operations) op.isDone = true;
				scene_operations.Clear ();
			}
			Run_Starts ();
			fixed_time += Time.deltaTime;
			float frame_delta = Time.deltaTime;
			// Every whole fixed step owed runs here with no cap, so one long dt runs as many
			// FixedUpdate and physics passes as it holds (dt 1 with a fixedDeltaTime of 0.02 gives
			// 50). Unity, by contrast, limits the catch-up through Time.maximumDeltaTime.
			while (fixed_time >= Time.fixedDeltaTime) {
				fixed_time -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Running ()) Call (mb, "FixedUpdate");
				Physics.Simulate (Time.fixedDeltaTime);
			}
			Time.deltaTime = frame_delta;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour mb in Running ()) Call (mb, "Update");
			foreach (Invoke_Entry entry in invokes.ToArray ()) {
				if (!invokes.Contains (entry) || Time.time < entry.fire_at) continue;
				if (entry.repeat >= 0f) entry.fire_at += Mathf.Max (entry.repeat, 0.0001f); else invokes.Remove (entry);
				if (entry.owner) Call (entry.owner, entry.method);
			}
			Run_Coroutines (false);
			foreach (MonoBehaviour mb in Running ()) Call (mb, "LateUpdate");
			Run_Coroutines (true);
			foreach (KeyValuePair<Object, float> d in pending_destroy.ToArray ()) {
				if (Time.time < d.Value) continue;
				pending_destroy.Remove (d);
				if (d.Key) Destroy_Now (d.Key);
			}
		}

		public static void Frames (int count) { for (int i = 0; i < count && !Quit_Requested; i++) Frame (); }

		public static void Release_Key (KeyCode key) { Input.next_keys_up.Add (key); }
		public static void Set_Mouse (float x, float y) { Input.mousePosition = new Vector3 (x, y, 0f); }
		public static void Set_Touches (int count) { Input.touchCount = count; }

		internal static IEnumerable<GameObject> Live_Objects () { return objects.Where (g => !g.destroyed).ToArray (); }

		internal static IEnumerable<Object> Find_Objects (Type type)
		{
			foreach (GameObject go in Live_Objects ()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType (go)) yield return go;
				foreach (Component c in go.components.ToArray ()) if (type.IsInstanceOfType (c) && c) yield return c;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return Live_Objects ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		static IEnumerable<MonoBehaviour> Running ()
		{
			foreach (MonoBehaviour mb in Behaviours ()) if (mb && mb.started && mb.isActiveAndEnabled) yield return mb;
		}

		static void Run_Starts ()
		{
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (!mb || mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				IEnumerator routine = Call (mb, "Start") as IEnumerator;
				if (routine != null) Start_Coroutine (mb, routine);
			}
		}

		// Lifecycle --------------------------------------------------------------------------------

		internal static void Component_Added (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.is_asset) return;
			if (loading != null) loading.Add (mb);
			else if (c.gameObject.activeInHierarchy) Wake (mb);
		}

		static void Wake (MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				Call (mb, "Awake");
			}
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy && !mb.enable_called) {
				mb.enable_called = true;
				Call (mb, "OnEnable");
			}
		}

		static void Sleep (MonoBehaviour mb)
		{
			if (!mb.enable_called) return;
			mb.enable_called = false;
			Call (mb, "OnDisable");
		}

		internal static void Activation_Changed (GameObject go, bool became_active)
		{
			if (go.is_asset) return;
			foreach (MonoBehaviour mb in Hierarchy (go).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ()) {
				if (became_active) {
					if (!mb.gameObject.activeInHierarchy) continue;
					if (loading != null) { if (!loading.Contains (mb)) loading.Add (mb); } else Wake (mb);
				} else {
					Sleep (mb);
					foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.stopped = true;
				}
			}
			// As in Unity, a deactivated object's audio stops.
			if (!became_active) foreach (AudioSource source in Hierarchy (go).SelectMany (g => g.components.OfType<AudioSource> ())) source.Stop ();
		}

		internal static void Enabled_Changed (Behaviour b, bool became_enabled)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.gameObject.is_asset || loading != null || !mb.awoken) return;
			if (became_enabled) Wake (mb); else Sleep (mb);
		}

		static IEnumerable<GameObject> Hierarchy (GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray ()) foreach (GameObject g in Hierarchy (child.gameObject)) yield return g;
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo> ();

		static MethodInfo Find_Method (Type type, string name, int arguments)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string> (type, name + "/" + arguments);
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == arguments);
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name as Unity does; an exception is logged and the frame goes on.</summary>
		internal static object Call (MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Find_Method (mb.GetType (), name, args.Length);
			if (m == null) {
				if (args.Length == 0) return null;
				m = Find_Method (mb.GetType (), name, 0);
				if (m == null) return null;
				args = new object[0];
			}
			try {
				return m.Invoke (mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		internal static void Send_Message (GameObject go, string method, object arg)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) if (mb) Call (mb, method, arg);
		}

		internal static void Add_Invoke (MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add (new Invoke_Entry { owner = owner, method = method, fire_at = Time.time + time, repeat = repeat });
		}

		// Coroutines -------------------------------------------------------------------------------

		internal static Coroutine Start_Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (co);
			Step (co);
			return co;
		}

		static bool Alive (Coroutine co)
		{
			return !co.stopped && co.owner && co.owner.gameObject.activeInHierarchy;
		}

		static void Step (Coroutine co)
		{
			if (!Alive (co)) { Finish (co); return; }
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) { Finish (co); return; }
			object current = co.routine.Current;
			co.waiting_for = current;
			co.wait_frame = Time.frameCount;
			WaitForSeconds seconds = current as WaitForSeconds;
			if (seconds != null) co.wait_until = Time.time + seconds.seconds;
			IEnumerator nested = current as IEnumerator;
			if (nested != null) co.waiting_for = Start_Coroutine (co.owner, nested);
		}

		static void Finish (Coroutine co)
		{
			co.done = true;
			coroutines.Remove (co);
		}

		static bool Ready (Coroutine co, bool end_of_frame)
		{
			object w = co.waiting_for;
			if (w is WaitForEndOfFrame) return end_of_frame;
			if (end_of_frame) return false;
			if (w is WaitForSeconds) return Time.time >= co.wait_until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return co.wait_frame < Time.frameCount;
		}

		static void Run_Coroutines (bool end_of_frame)
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (!Alive (co)) { Finish (co); continue; }
				if (Ready (co, end_of_frame)) Step (co);
			}
		}

		// Destruction ------------------------------------------------------------------------------

		internal static void Destroy_Later (Object obj, float t) { pending_destroy.Add (new KeyValuePair<Object, float> (obj, Time.time + t)); }

		internal static void Destroy_Now (Object obj)
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray ()) Destroy_Now (child.gameObject);
				foreach (Component comp in go.components.ToArray ()) Destroy_Component (comp);
				if (go.transform.parent_t != null) go.transform.parent_t.children.Remove (go.transform);
				go.destroyed = true;
				objects.Remove (go);
			} else if (c != null) {
				// Destroying a Transform is silently ignored here, whereas Unity refuses it with a
				// logged error.
				if (c is Transform) return;
				Destroy_Component (c);
				c.gameObject.components.Remove (c);
			} else {
				obj.destroyed = true;
			}
		}

		static void Destroy_Component (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !c.gameObject.is_asset) {
				Sleep (mb);
				if (mb.awoken) Call (mb, "OnDestroy");
				invokes.RemoveAll (i => i.owner == (object)mb);
				foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.stopped = true;
			}
			c.destroyed = true;
		}

		// Instantiate ------------------------------------------------------------------------------

		static readonly MethodInfo memberwise_clone = typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Instantiate: a copy of the object's hierarchy at the root, placed where given or where the original stands.</summary>
		internal static Object Clone (Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<GameObject> sources = Hierarchy (root).ToList ();
			foreach (GameObject go in sources) {
				map[go] = memberwise_clone.Invoke (go, null);
				foreach (Component comp in go.components) map[comp] = memberwise_clone.Invoke (comp, null);
			}
			foreach (KeyValuePair<object, object> pair in map.ToArray ()) Copy_Fields (pair.Key, pair.Value, map);
			GameObject clone = (GameObject)map[root];
			Transform t = clone.transform, source = root.transform;
			t.parent_t = null;
			if (placed) {
				t.position = position;
				t.rotation = rotation;
			} else {
				t.localPosition = source.position;
				t.localRotation = source.rotation;
				t.localScale = source.lossyScale;
			}
			clone.name = root.name + "(Clone)";
			List<GameObject> clones = sources.Select (g => (GameObject)map[g]).ToList ();
			foreach (GameObject go in clones) {
				go.Renew ();
				go.persistent = false;
				go.is_asset = Building_Asset;
				foreach (Component comp in go.components) {
					comp.Renew ();
					MonoBehaviour mb = comp as MonoBehaviour;
					if (mb != null) mb.awoken = mb.started = mb.enable_called = false;
				}
				if (!go.is_asset) objects.Add (go);
			}
			if (!clone.is_asset)
				foreach (MonoBehaviour mb in clones.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ()) {
					if (!mb.gameObject.activeInHierarchy) continue;
					if (loading != null) loading.Add (mb); else Wake (mb);
				}
			return original is GameObject ? clone : (Object)map[original];
		}

		static void Copy_Fields (object source, object copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType (); t != null && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof (string)) f.SetValue (copy, Copy_Value (f.GetValue (source), map));
		}

		static object Copy_Value (object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType ().IsValueType) return value;
			object mapped;
			if (map.TryGetValue (value, out mapped)) return mapped;
			if (value is Object) return value;
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++) copy.SetValue (Copy_Value (array.GetValue (i), map), i);
				return copy;
			}
			Type type = value.GetType ();
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) {
				IList list = (IList)Activator.CreateInstance (type);
				foreach (object item in (IList)value) list.Add (Copy_Value (item, map));
				return list;
			}
			// Only serializable classes declared in the global namespace are deep-copied. An
			// instance of any other class, including a serializable one inside a namespace, stays
			// shared between original and clone, whereas Unity copies serializable class values
			// wherever their type is declared.
			if (type.IsSerializable && type.Namespace == null) {
				object copy = memberwise_clone.Invoke (value, null);
				map[value] = copy;
				Copy_Fields (value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
