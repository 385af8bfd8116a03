// Stand-in for the engine's platform side: Input (set by the host), Screen, Application,
// PlayerPrefs (kept in a file under persistentDataPath), RenderSettings and the immediate-mode GUI
// (what it draws is kept as text). Settings come from environment variables (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		P = 112,
		UpArrow = 273,
		DownArrow = 274,
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8,
		Android = 11,
		FlashPlayer = 15,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public sealed class Input
	{
		private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		// For each button, key or mouse button: the frames it is held from and to (inclusive).
		private static readonly Dictionary<string, int[]> s_presses = new Dictionary<string, int[]>();
		private static int s_frame;
		internal static Vector3 s_mousePosition = Vector3.zero;
		internal static Vector3 s_acceleration = Vector3.zero;

		internal static void Reset()
		{
			s_axes.Clear();
			s_presses.Clear();
			s_frame = 0;
			s_mousePosition = Vector3.zero;
			s_acceleration = Vector3.zero;
		}

		internal static void BeginFrame(int frame) { s_frame = frame; }

		internal static void SetAxis(string name, float value) { s_axes[name] = value; }

		// Held down for the next `frames` frames, released in the one after.
		internal static void Press(string name, int frames)
		{
			s_presses[name] = new int[] { s_frame + 1, s_frame + frames };
		}

		private static bool Held(string name)
		{
			int[] p;
			return s_presses.TryGetValue(name, out p) && s_frame >= p[0] && s_frame <= p[1];
		}

		private static bool Down(string name)
		{
			int[] p;
			return s_presses.TryGetValue(name, out p) && s_frame == p[0];
		}

		private static bool Up(string name)
		{
			int[] p;
			return s_presses.TryGetValue(name, out p) && s_frame == p[1] + 1;
		}

		public static float GetAxis(string axisName)
		{
			// An axis name that was never set gives 0 here, unlike Unity, which throws for a name
			// not defined in its input settings.
			float value;
			return s_axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButton(string buttonName) { return Held(buttonName); }
		public static bool GetButtonDown(string buttonName) { return Down(buttonName); }
		public static bool GetButtonUp(string buttonName) { return Up(buttonName); }
		public static bool GetKey(KeyCode key) { return Held("key:" + key); }
		public static bool GetKeyDown(KeyCode key) { return Down("key:" + key); }
		public static bool GetMouseButton(int button) { return Held("mouse:" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse:" + button); }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static Vector3 acceleration { get { return s_acceleration; } }
	}

	public sealed class Screen
	{
		public static int width { get { return Settings.Int("SCREEN_WIDTH", 640); } }
		public static int height { get { return Settings.Int("SCREEN_HEIGHT", 1136); } }
	}

	internal static class Settings
	{
		internal static string Text(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		internal static int Int(string name, int fallback)
		{
			int value;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
		}
	}

	public sealed class Application
	{
		public static bool isPlaying { get { return Engine.Playing; } }

		public static RuntimePlatform platform
		{
			get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Settings.Text("UNITY_PLATFORM", "Android")); }
		}

		public static NetworkReachability internetReachability
		{
			get { return (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Settings.Text("INTERNET_REACHABILITY", "ReachableViaLocalAreaNetwork")); }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Settings.Text("PERSISTENT_DATA_PATH",
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game"));
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Settings.Text("STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); }
		}

		public static void OpenURL(string url)
		{
			// The URL is only logged in this stub; Unity opens it with the system's browser or
			// handler.
			Debug.Log("[Application] OpenURL " + url);
		}

		// Scenes are not loaded here: the operation completes on the next frame and says so (never
		// in the frame that asked for it, as the engine loads in the background).
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			int askedIn = Engine.FrameCount;
			Action complete = null;
			complete = delegate
			{
				if (Engine.FrameCount <= askedIn)
				{
					Engine.OnNextFrame(complete);
					return;
				}
				Debug.Log("[Application] Loaded level " + levelName);
				op.m_done = true;
			};
			Engine.OnNextFrame(complete);
			return op;
		}

		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, WWW.BlankPng(Screen.width, Screen.height));
		}
	}

	public sealed class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> s_prefs;
		private static string s_loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static Dictionary<string, JsonElement> All
		{
			get
			{
				string file = FilePath;
				if (s_prefs == null || s_loadedFrom != file)
				{
					s_loadedFrom = file;
					s_prefs = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
						: new Dictionary<string, JsonElement>();
				}
				return s_prefs;
			}
		}

		private static void Set(string key, JsonElement value)
		{
			All[key] = value;
			// Each set rewrites the whole file at once in this stub; Unity keeps changes in memory
			// until PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_prefs));
		}

		public static int GetInt(string key)
		{
			JsonElement value;
			return All.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }

		public static string GetString(string key)
		{
			JsonElement value;
			return All.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : "";
		}

		public static void SetInt(string key, int value) { Set(key, JsonSerializer.SerializeToElement(value)); }
		public static void SetString(string key, string value) { Set(key, JsonSerializer.SerializeToElement(value)); }
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
	}

	// The immediate-mode GUI: what a frame's OnGUI draws is kept as lines of text.
	public class GUILayout
	{
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text) { Engine.FrameGui.Add(text); }
	}

	public class GUI
	{
		public static void Label(Rect position, string text) { Engine.FrameGui.Add(text); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Engine.FrameGui.Add("[slider " + value + " in " + leftValue + ".." + rightValue + "]");
			return value;
		}
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
	}
}
