// Stand-in for Unity's static services (UnityEngine, UnityEngine.SceneManagement): Time, Input,
// Screen, Application, Debug, PlayerPrefs kept in a file, Resources and SceneManager fed by the
// host's registries (Engine), WWW over real HTTP, AsyncOperation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime, timeSinceLevelLoad;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static int frameCount;

		internal static void Reset ()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Only five keys exist in this stub, while Unity's KeyCode has many more.
	/// </summary>
	public enum KeyCode { None, Backspace, Space, End, F }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> next_keys_up = new HashSet<KeyCode> (), keys_up = new HashSet<KeyCode> ();
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get; internal set; }
		public static bool multiTouchEnabled = true;

		public static bool GetKeyUp (KeyCode key) { return keys_up.Contains (key); }

		internal static void End_Frame ()
		{
			keys_up.Clear ();
			keys_up.UnionWith (next_keys_up);
			next_keys_up.Clear ();
		}

		internal static void Reset ()
		{
			keys_up.Clear ();
			next_keys_up.Clear ();
			mousePosition = Vector3.zero;
			touchCount = 0;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// This stub uses a fixed 1280 by 720 that code may overwrite, while Unity reports the real
		/// screen size through read-only properties.
		/// </summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static string version = "1.0";
		public static bool isEditor;
		public static string persistentDataPath = Environment.GetEnvironmentVariable ("GAME_DATA_DIR") ?? Path.Combine (Path.GetTempPath (), "minigolf_data");

		/// <summary>
		/// This stub prints the URL to the console instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("application: open " + url); }
		public static void Quit ()
		{
			Console.WriteLine ("application: quit");
			// This stub only prints a line and sets a flag for the host, while Unity closes the
			// player.
			Engine.Quit_Requested = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("error: " + message); }
		public static void LogException (Exception exception)
		{
			// This stub logs only the first line of the stack trace, while Unity logs the whole
			// trace.
			Console.WriteLine ("exception: " + exception.GetType ().Name + ": " + exception.Message + " " + exception.StackTrace?.Split ('\n')[0]?.Trim ());
		}
	}

	/// <summary>Keys and values in one file under Application.persistentDataPath, read on first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		/// <summary>
		/// This stub keeps the values in a text file, while Unity uses platform storage such as the
		/// registry on Windows.
		/// </summary>
		static string File_Path { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get {
				if (values != null) return values;
				values = new Dictionary<string, object> ();
				if (!File.Exists (File_Path)) return values;
				foreach (string line in File.ReadAllLines (File_Path)) {
					string[] parts = line.Split ('\t');
					if (parts.Length != 3) continue;
					string value = Uri.UnescapeDataString (parts[2]);
					values[Uri.UnescapeDataString (parts[1])] = parts[0] == "int" ? int.Parse (value, CultureInfo.InvariantCulture)
						: parts[0] == "float" ? (object)float.Parse (value, CultureInfo.InvariantCulture) : value;
				}
				return values;
			}
		}

		/// <summary>Drops what is in memory, so that the next use reads the (maybe new) folder's file.</summary>
		public static void Reload () { values = null; }

		public static IEnumerable<KeyValuePair<string, object>> All () { return Values; }

		public static int GetInt (string key, int defaultValue = 0) { object v; return Values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { object v; return Values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { object v; return Values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt (string key, int value) { Values[key] = value; }
		public static void SetFloat (string key, float value) { Values[key] = value; }
		public static void SetString (string key, string value) { Values[key] = value; }

		public static void Save ()
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in Values) {
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add (type + "\t" + Uri.EscapeDataString (pair.Key) + "\t" + Uri.EscapeDataString (Convert.ToString (pair.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines (File_Path, lines);
		}
	}

	public static class Resources
	{
		public static Object Load (string path) { return Engine.Load_Resource (path); }
		public static T Load<T> (string path) where T : Object { return Engine.Load_Resource (path) as T; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>A real HTTP GET, done in the background; a coroutine that yields it waits for the end.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task<byte[]> task;

		public WWW (string url)
		{
			task = client.GetByteArrayAsync (url);
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error
		{
			get {
				if (!task.IsCompleted) return null;
				return task.IsFaulted ? task.Exception.GetBaseException ().Message : task.IsCanceled ? "timed out" : null;
			}
		}
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }
		public Texture2D texture
		{
			get {
				Texture2D t = new Texture2D (2, 2);
				t.LoadImage (bytes);
				return t;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get { return Engine.Scene_Name (buildIndex); } }
		/// <summary>The scene's root objects, inactive ones too; not those kept by DontDestroyOnLoad.</summary>
		public GameObject[] GetRootGameObjects () { return System.Linq.Enumerable.ToArray (System.Linq.Enumerable.Where (Engine.Live_Objects (), g => g.transform.parent == null && !g.persistent)); }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene () { return new Scene { buildIndex = Engine.active_scene }; }

		public static void LoadScene (int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.Scene_Count) {
				Debug.LogError ("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build list");
				return;
			}
			Engine.pending_scene = sceneBuildIndex;
		}
		public static void LoadScene (string sceneName)
		{
			for (int i = 0; i < Engine.Scene_Count; i++) if (Engine.Scene_Name (i) == sceneName) { LoadScene (i); return; }
			Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded: it is not in the build list");
		}
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex)
		{
			AsyncOperation op = new AsyncOperation ();
			Engine.scene_operations.Add (op);
			LoadScene (sceneBuildIndex);
			return op;
		}
	}
}
