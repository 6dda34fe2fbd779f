// Stand-in for the Unity engine (a host program, not rebuilt): time, input, screen, application,
// logging, scenes, coroutine yields, Resources (files under Resources/) and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
	}

	/// <summary>Fed by the host: keys pressed for the next frame, the mouse, the touches of the next frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static List<Touch> nextTouches = new List<Touch>(), touches = new List<Touch>();
		static bool held, wasHeld, mouseDown, mouseUp;
		public static Vector3 mousePosition { get; set; }

		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static void SetMouse(Vector3 position, bool buttonHeld) { mousePosition = position; held = buttonHeld; }
		public static void Touch(params Touch[] frameTouches) { nextTouches.AddRange(frameTouches); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(pressed); pressed.Clear();
			touches = new List<Touch>(nextTouches); nextTouches.Clear();
			mouseDown = held && !wasHeld; mouseUp = !held && wasHeld; wasHeld = held;
		}
		internal static void EndFrame() { down.Clear(); touches.Clear(); mouseDown = mouseUp = false; }
		internal static void Reset() { EndFrame(); pressed.Clear(); nextTouches.Clear(); held = wasHeld = false; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>Made on first use, as the player makes it.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set { dataPath = value; } }
		public static string streamingAssetsPath { get; set; } = "StreamingAssets";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Every URL the game asked the system to open.</summary>
		public static List<string> OpenedURLs = new List<string>();
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		internal static void Reset() { OpenedURLs.Clear(); targetFrameRate = -1; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Host.Log.Add(line);
			if (Host.Echo) Console.WriteLine(line);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal object wait;
		internal int readyFrame;
		internal float readyTime;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	/// <summary>Reads Resources/&lt;path&gt;.png (Sprite, Texture2D) or .wav (AudioClip) under Root; null where no file is.</summary>
	public static class Resources
	{
		public static string Root = "Resources";
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			string ext = typeof(T) == typeof(AudioClip) ? ".wav" : ".png";
			string file = Path.Combine(Root, path + ext);
			if (!loaded.TryGetValue(typeof(T).Name + file, out Object asset))
			{
				if (!File.Exists(file)) return null;
				byte[] bytes = File.ReadAllBytes(file);
				string name = Path.GetFileName(path);
				if (typeof(T) == typeof(AudioClip))
				{
					asset = new AudioClip { name = name, length = WavSeconds(bytes) };
				}
				else
				{
					Texture2D texture = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) { name = name };
					asset = typeof(T) == typeof(Texture2D) ? (Object)texture : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
					asset.name = name;
				}
				loaded[typeof(T).Name + file] = asset;
			}
			return asset as T;
		}

		public static AsyncOperation UnloadUnusedAssets() { loaded.Clear(); return new AsyncOperation { isDone = true, progress = 1f }; }
		internal static void Reset() { loaded.Clear(); }

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
		static float WavSeconds(byte[] b)
		{
			int byteRate = 0, data = 0;
			for (int at = 12; at + 8 <= b.Length; at += 8 + BitConverter.ToInt32(b, at + 4))
			{
				string id = System.Text.Encoding.ASCII.GetString(b, at, 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, at + 16);
				if (id == "data") { data = BitConverter.ToInt32(b, at + 4); break; }
			}
			return byteRate == 0 ? 0f : (float)data / byteRate;
		}
	}

	/// <summary>A real HTTP GET through HttpClient, which honours http_proxy.</summary>
	public class WWW : YieldInstruction
	{
		volatile bool done;
		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public string text { get; private set; } = "";

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpClient client = new HttpClient())
					using (HttpResponseMessage response = await client.GetAsync(url))
					{
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) { error = e.Message; }
				done = true;
			});
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static string active = "";
		/// <summary>The swap happens at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
		/// <summary>progress stops at 0.9 while allowSceneActivation is false.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.RequestSceneAsync(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = active }; }
	}
}
