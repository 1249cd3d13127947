// Headless stand-in for the game engine: the application, resources, saved preferences, time, input,
// screen and log. The host and the tests drive it with RegisterLevel, RegisterPrefab and Frame/Step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Runs engine services with no device: frames advance only when Frame or Step is called, Step
	/// running 1/30 s frames until the span ends or a quit is asked, and preferences live in a JSON
	/// file under persistentDataPath.
	/// </summary>
	public static class Application
	{
		internal static string s_loadedLevelName = string.Empty;

		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int loadedLevel { get { return Engine.s_levelOrder.IndexOf(s_loadedLevelName); } }
		public static bool isPlaying { get { return true; } }
		public static bool isQuitRequested;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// The folder the environment variable GAME_DATA_PATH names (tests point it at a temporary folder).
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Unity ends the player; here Quit only sets isQuitRequested, which stops Step, and writes
		/// the preferences.
		/// </summary>
		public static void Quit()
		{
			isQuitRequested = true;
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.s_levelOrder.Count) { Debug.LogError("Level " + index + " is not in the build"); return; }
			LoadLevel(Engine.s_levelOrder[index]);
		}

		// The host's scene layouts, in build order: each builds the scene's root objects.
		public static void RegisterLevel(string name, Action build)
		{
			if (!Engine.s_levels.ContainsKey(name)) Engine.s_levelOrder.Add(name);
			Engine.s_levels[name] = build;
		}

		public static void Frame() { Frame(1f / 30f); }
		public static void Frame(float seconds) { Engine.Frame(seconds); }
		public static void Step(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f && !isQuitRequested; t += 1f / 30f) Frame(1f / 30f);
		}

		// Destroys every object, the kept ones too, as a new start of the program does; registrations stay.
		public static void Restart() { Engine.Restart(); }
	}

	public static class Resources
	{
		static Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> s_templates = new Dictionary<string, GameObject>();

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_prefabs[path] = build;
			s_templates.Remove(path);
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				{
					if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
					TextAsset ta = new TextAsset(File.ReadAllBytes(file));
					ta.name = Path.GetFileName(full);
					return ta;
				}
			}
			GameObject template;
			if (s_templates.TryGetValue(path, out template)) return template;
			Func<GameObject> build;
			if (!s_prefabs.TryGetValue(path, out build)) return null;
			template = Engine.BuildTemplate(build);
			s_templates[path] = template;
			return template;
		}

		/// <summary>
		/// Does nothing here; Unity frees assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_values;
		static string s_path;
		static bool s_dirty;

		static Dictionary<string, JsonElement> values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (s_values == null || s_path != path)
				{
					s_path = path;
					s_values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
						: new Dictionary<string, JsonElement>();
				}
				return s_values;
			}
		}

		static void set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			s_dirty = true;
		}

		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			int v;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_dirty |= values.Remove(key); }
		public static void DeleteAll() { values.Clear(); s_dirty = true; }
		public static void Save() { s_dirty = true; Flush(); }

		/// <summary>
		/// Runs at the end of every frame, so changes reach the file without Save; Unity writes
		/// them on Save or at quit.
		/// </summary>
		internal static void Flush()
		{
			if (!s_dirty || s_values == null) return;
			s_dirty = false;
			File.WriteAllText(s_path, JsonSerializer.Serialize(s_values));
		}
	}

	public static class Debug
	{
		static List<string> s_log = new List<string>();

		public static void Log(object message) { lock (s_log) s_log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception e) { Engine.LogException("Exception", e); }

		// What was logged since the last call.
		public static List<string> TakeLog()
		{
			lock (s_log)
			{
				List<string> taken = new List<string>(s_log);
				s_log.Clear();
				return taken;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Equals deltaTime here; Unity smooths it over frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Advances by each frame's given step, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}
	}

	public static class Input
	{
		static HashSet<KeyCode> s_pressed = new HashSet<KeyCode>(), s_keys = new HashSet<KeyCode>();
		static bool s_pendingTap, s_tap;
		static Vector3 s_tapPosition;

		public static Vector3 mousePosition { get; private set; }

		// The host presses a key or taps: down and up during the next frame.
		public static void PressKey(KeyCode key) { s_pressed.Add(key); }
		public static void Tap(float x, float y)
		{
			s_pendingTap = true;
			s_tapPosition = new Vector3(x, y, 0);
		}

		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		/// <summary>
		/// True in the same frame as GetKey and GetKeyUp; Unity reports down and up on separate
		/// frames.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keys.Contains(key); }
		public static bool anyKeyDown { get { return s_keys.Count > 0 || s_tap; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_tap; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_tap; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_tap; }

		internal static void BeginFrame()
		{
			s_keys = s_pressed;
			s_pressed = new HashSet<KeyCode>();
			s_tap = s_pendingTap;
			s_pendingTap = false;
			if (s_tap) mousePosition = s_tapPosition;
		}
		internal static void EndFrame() { s_keys.Clear(); s_tap = false; }
		internal static void Clear() { s_pressed.Clear(); s_keys.Clear(); s_tap = s_pendingTap = false; }
	}

	public static class Screen
	{
		public static int width { get { return 1067; } }
		public static int height { get { return 640; } }
	}

	// Drawing does nothing: there is no renderer.
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
	}
}
