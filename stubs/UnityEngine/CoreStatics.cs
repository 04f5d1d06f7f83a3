// Part of the engine stand-in (not Unity): Time, Input/Touch, Application, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Time
	{
		internal static double now;
		internal static int frames;
		internal static float levelStart;
		public static float deltaTime { get { return 0.02f * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return (float)now; } }
		public static float fixedTime { get { return (float)now; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float realtimeSinceStartup { get { return (float)now; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get; set; } = 1f;
		internal static void Reset() { now = 0; frames = 0; levelStart = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly Queue<KeyValuePair<string, bool>> keyEvents = new Queue<KeyValuePair<string, bool>>();
		internal static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		static Touch[] current = new Touch[0];
		static Vector3 mouse;

		internal static string Norm(string s) { return s.Replace(" ", "").ToLowerInvariant(); }
		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); axes.Clear(); keyEvents.Clear(); touchFrames.Clear();
			current = new Touch[0];
			mouse = Vector3.zero;
		}
		internal static void NextFrame()
		{
			down.Clear(); up.Clear();
			while (keyEvents.Count > 0) {
				var e = keyEvents.Dequeue();
				if (e.Value) { if (held.Add(e.Key)) down.Add(e.Key); }
				else if (held.Remove(e.Key)) up.Add(e.Key);
			}
			current = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
			if (current.Length > 0) mouse = current[0].position;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(Norm(key.ToString())); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Norm(key.ToString())); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(Norm(key.ToString())); }
		public static bool GetKey(string name) { return held.Contains(Norm(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Norm(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(Norm(name)); }
		public static bool GetButton(string buttonName) { return held.Contains(Norm(buttonName)); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(Norm(buttonName)); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(Norm(buttonName)); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(Norm(axisName), out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool anyKey { get { return held.Count > 0 || GetMouseButton(0); } }
		public static bool anyKeyDown { get { return down.Count > 0 || GetMouseButtonDown(0); } }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Vector3 mousePosition { get { return mouse; } }
		static bool Any(Func<TouchPhase, bool> f) { foreach (var t in current) if (f(t.phase)) return true; return false; }
		public static bool GetMouseButton(int button) { return button == 0 && Any(p => p != TouchPhase.Ended && p != TouchPhase.Canceled); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Any(p => p == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Any(p => p == TouchPhase.Ended); }
	}

	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, Unknown = 42 }

	public sealed class Application
	{
		internal static int level = -1;
		internal static string levelName = "";
		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return levelName; } }
		public static int levelCount { get { return Engine.scenes.Count; } }
		public static bool isLoadingLevel { get { return Engine.loads.Count > 0; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string dataPath { get { return "."; } }
		public static string persistentDataPath { get { Directory.CreateDirectory("save"); return "./save"; } }
		public static string temporaryCachePath { get { return persistentDataPath; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index, false); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.IndexOf(name), false); }
		public static void LoadLevelAdditive(int index) { Engine.RequestLoad(index, true); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(Engine.IndexOf(name), true); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, false, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.IndexOf(name), false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.RequestLoad(index, true, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(Engine.IndexOf(name), true, true); }
		public static void Quit()
		{
			if (Engine.Quitting) return;
			foreach (var mb in Engine.Behaviours()) if (mb.awoken) Engine.Call(mb, "OnApplicationQuit", null);
			Engine.Quitting = true;
		}
		public static void OpenURL(string url) { }
	}

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		public static void LogException(Exception exception) { Log(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}
}
