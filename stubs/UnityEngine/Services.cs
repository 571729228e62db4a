// Stand-in for Unity's static services: Time (virtual), Debug, Application, Screen, PlayerPrefs
// (kept in a file under persistentDataPath), Resources (blank assets by path) and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Simulates Unity's static services with fixed values and a virtual clock: Time moves one step
	/// per Advance, Debug writes to stderr and raises Application's log event, PlayerPrefs keeps a
	/// JSON file under persistentDataPath, Resources hands out cached blank objects for any path,
	/// and SceneManager applies a requested scene only in ProcessPending.
	/// </summary>
	public static class Time
	{
		static float now, startReal;
		/// <summary>
		/// Fixed at 1/30 s whatever the frame took, and timeScale never scales it, unlike Unity's
		/// measured, scaled frame time; realtimeSinceStartup also reads this clock, not wall time.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get { return now; } }
		public static float unscaledTime { get { return now; } }
		public static float timeSinceLevelLoad { get { return now - startReal; } }
		public static float realtimeSinceStartup { get { return now; } }
		public static int frameCount { get { return Host.frame; } }
		internal static void Advance() { now += deltaTime; }
		internal static void Reset() { now = 0; startReal = 0; }
		internal static void LevelLoaded() { startReal = now; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Plain logs are printed only when the environment setting UNITY_LOG is 1; warnings and errors always go to stderr.</summary>
		static bool Verbose { get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; } }
		static void Write(LogType type, string text)
		{
			if (type != LogType.Log || Verbose) Console.Error.WriteLine("[" + type + "] " + text);
			Application.Raise(text, type);
		}
		public static void Log(object message) { Write(LogType.Log, message?.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString()); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString()); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Write(LogType.Exception, e.ToString()); }
		/// <summary>
		/// A failed assertion is logged as an Error here, where Unity logs it as LogType.Assert.
		/// </summary>
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static bool isDebugBuild { get { return false; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Japanese = 22, English = 10 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// The stack trace argument is always empty here; Unity passes the message's trace.
		/// </summary>
		internal static void Raise(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

		/// <summary>The environment setting PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "puzzle-game");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		/// <summary>
		/// Gives the same folder as persistentDataPath, unlike Unity, where it is the game's data
		/// folder.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
		public static int targetFrameRate = 30;
		public static bool runInBackground;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string version { get { return "1.0.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>Lines that OpenURL and Quit printed, newest last.</summary>
		public static readonly List<string> requests = new List<string>();
		/// <summary>
		/// OpenURL and Quit only record and print a line here; Unity opens the link or closes the
		/// player.
		/// </summary>
		public static void OpenURL(string url) { Tell("OpenURL " + url); }
		public static void Quit() { Tell("Quit"); }
		static void Tell(string line) { requests.Add(line); Console.WriteLine(line); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
		public static float dpi = 326;
		public static int sleepTimeout;
		public static bool fullScreen = true;
	}

	public static class SystemInfo { public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } } public static string deviceModel { get { return "Stand-in"; } } }

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class QualitySettings { public static int vSyncCount; public static int antiAliasing; }

	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				var f = File;
				if (loadedFrom != f)
				{
					loadedFrom = f;
					values = System.IO.File.Exists(f)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(f))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		static bool Get(string key, JsonValueKind kind, out JsonElement e) { return Values.TryGetValue(key, out e) && e.ValueKind == kind; }

		public static void SetInt(string key, int value) { Set(key, new Dictionary<string, int> { { "i", value } }); }
		public static void SetFloat(string key, float value) { Set(key, new Dictionary<string, float> { { "f", value } }); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, JsonValueKind.Object, out var e) && e.TryGetProperty("i", out var v) ? v.GetInt32() : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(key, JsonValueKind.Object, out var e) && e.TryGetProperty("f", out var v) ? v.GetSingle() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, JsonValueKind.String, out var e) ? e.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Only Save writes the file; Unity also writes preferences when the application quits.
		/// </summary>
		public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values)); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, Type> scriptables;
		internal static void Clear() { loaded.Clear(); }
		/// <summary>Called with each blank asset when first made: the host fills in what the asset would hold (prefab data).</summary>
		public static Action<string, Object> assetMade;

		static Type ScriptableNamed(string name)
		{
			if (scriptables == null)
			{
				scriptables = new Dictionary<string, Type>();
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (var t in types)
						if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract) scriptables[t.Name] = t;
				}
			}
			scriptables.TryGetValue(name, out var found);
			return found;
		}

		/// <summary>The same blank asset for the same path: a ScriptableObject of the type named like the
		/// path's last segment, the asked asset type, or else a blank prefab named like that segment.</summary>
		public static Object Load(string path, Type type)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			bool component = typeof(Component).IsAssignableFrom(type);
			if (type == typeof(Object)) type = ScriptableNamed(last) ?? typeof(GameObject);
			string key = (component ? typeof(GameObject) : type).Name + ":" + path;
			// A path with no asset still yields a new blank object here, where Unity's Load
			// returns null.
			if (!loaded.TryGetValue(key, out var o) || o == null)
			{
				if (type == typeof(GameObject) || component) o = new GameObject(last, null, true);
				else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
				else o = Blank.Asset(type, last);
				o.name = last;
				loaded[key] = o;
				assetMade?.Invoke(path, o);
			}
			if (component && o is GameObject go) return go.GetComponent(type);
			return o;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object[] LoadAll(string path, Type type)
		{
			// Returns a fixed number of blank items, unlike Unity, which returns what the folder
			// holds.
			var list = new Object[folderSizes.TryGetValue(path, out var n) ? n : LoadAllCount];
			for (int i = 0; i < list.Length; i++) list[i] = Load(path + "/" + i, type);
			return list;
		}
		/// <summary>How many blank items LoadAll returns: enough for the indexes callers read.</summary>
		public static int LoadAllCount = 64;
		/// <summary>How many items a folder holds, where the host says (code that copies LoadAll into a fixed array needs the art's count).</summary>
		public static readonly Dictionary<string, int> folderSizes = new Dictionary<string, int>();
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Blank assets: what missing art and sound become.</summary>
	internal static class Blank
	{
		internal static Object Asset(Type type, string name)
		{
			Object o;
			if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(4, 4);
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get { return name != null; } }
		public int buildIndex { get { return 0; } }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static string active = "";
		static string pending;
		static AsyncOperation pendingOp;
		/// <summary>Builds the named scene's objects; set by the Player and the tests (the scene table).</summary>
		public static Action<string> buildScene;
		/// <summary>Called after each scene change with its name.</summary>
		public static event Action<string> sceneLoaded;

		internal static void Reset() { active = ""; pending = null; pendingOp = null; }
		public static Scene GetActiveScene() { return new Scene { name = active }; }
		public static void LoadScene(string sceneName) { pending = sceneName; pendingOp = null; }
		/// <summary>
		/// The mode is ignored, so Additive also destroys the current roots, unlike Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
		/// <summary>
		/// Does nothing, whereas Unity loads the scene at that build index.
		/// </summary>
		public static void LoadScene(int index) { }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return pendingOp = new AsyncOperation();
		}
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

		/// <summary>Loads the scene asked for in the frame before: every root not kept by DontDestroyOnLoad goes, then the host builds the scene.</summary>
		internal static void ProcessPending()
		{
			if (pending == null) return;
			if (pendingOp != null && !pendingOp.allowSceneActivation) return;
			string name = pending; var op = pendingOp;
			pending = null; pendingOp = null;
			foreach (var r in Host.roots.ToList()) if (!r.gameObject.keepOnLoad) Host.DestroyNow(r.gameObject);
			active = name;
			Time.LevelLoaded();
			buildScene?.Invoke(name);
			if (op != null) op.done = true;
			sceneLoaded?.Invoke(name);
		}
	}
}
