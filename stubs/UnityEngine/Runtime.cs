// Stand-in for the Unity engine's static services: Time (fixed steps from the player loop),
// Application (scene loads, paths, Quit, OpenURL that prints the address), Input (keys and mouse
// set by the host), Screen and Cursor (keep what is set), Debug, WWW over local files and
// AsyncOperation. Written from Unity's documented behaviour.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum CursorMode { Auto, ForceSoftware }
	public enum CursorLockMode { None, Locked, Confined }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// This is the same clock as time, so it is not reset when a scene loads, unlike Unity,
		/// which counts from the last load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// No smoothing is done here: it equals deltaTime, whereas Unity averages over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get { return Engine.FrameCount; } }

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			unscaledDeltaTime = step;
			time += deltaTime;
			unscaledTime += step;
			realtimeSinceStartup += step;
		}
		internal static void Reset()
		{
			timeScale = 1f;
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
		}
	}

	public static class Application
	{
		/// <summary>The folder that stands for the game's data folder; StreamingAssets lies in the host's own folder.</summary>
		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

		public static RuntimePlatform platform { get { return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return DataFolder; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string persistentDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }
		public static string productName { get { return "Game"; } }
		public static string companyName { get { return ""; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static int loadedLevel { get { return Engine.SceneIndex(Engine.SceneName); } }

		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneAt(index)); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name, progress = 0.9f };
			Engine.pendingOperation = op;
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneAt(index)); }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Only prints the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public int priority { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Always zero, so no touch input can reach the game in this stub.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool anyKeyDown { get { return pressed.Count > 0; } }

		/// <summary>The host presses a key: it is down for the next frame.</summary>
		public static void Press(KeyCode key) { queued.Add(key); }
		internal static void BeginFrame()
		{
			pressed.Clear();
			pressed.UnionWith(queued);
			queued.Clear();
		}
		internal static void Reset() { pressed.Clear(); held.Clear(); queued.Clear(); mousePosition = Vector3.zero; }

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKey(KeyCode key) { return pressed.Contains(key) || held.Contains(key); }
		/// <summary>
		/// Key-up, every mouse button and every axis always read false or 0 here, unlike Unity,
		/// which reads the devices; only keys queued through Press are ever seen.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height; }
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static bool fullScreen;
		public static float dpi { get { return 96f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution { width = 1024, height = 768, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
			}
		}
		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
		/// <summary>
		/// The preferred refresh rate is ignored and currentResolution still reports 60.
		/// </summary>
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
	}

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
		/// <summary>The texture last set; null is the system cursor.</summary>
		public static Texture2D current { get; private set; }
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.LogError(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Engine.LogException(exception); }
		/// <summary>
		/// Both draw calls do nothing, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	public class WWW : IDisposable
	{
		readonly byte[] data;
		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// The file is read at once in the constructor, so it is always done with full progress;
		/// Unity loads asynchronously and reports progress while loading.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		/// <summary>Reads a file:// address (or a plain path) at once; other addresses fail, as there is no network.</summary>
		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }
	}
}
