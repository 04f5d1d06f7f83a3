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
		/// <summary>
		/// A fixed 0.02 seconds per frame scaled by timeScale, unlike Unity, where deltaTime is the
		/// measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)now; } }
		public static float timeScale { get; set; } = 1f;
		internal static void Reset() { now = 0; frames = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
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
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly Queue<KeyValuePair<string, bool>> keyEvents = new Queue<KeyValuePair<string, bool>>();
		internal static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		static Touch[] current = new Touch[0];

		internal static string Norm(string s) { return s.Replace(" ", "").ToLowerInvariant(); }
		internal static void Reset()
		{
			held.Clear(); down.Clear(); axes.Clear(); keyEvents.Clear(); touchFrames.Clear();
			current = new Touch[0];
		}
		internal static void NextFrame()
		{
			down.Clear();
			while (keyEvents.Count > 0) {
				var e = keyEvents.Dequeue();
				if (e.Value) { if (held.Add(e.Key)) down.Add(e.Key); }
				else held.Remove(e.Key);
			}
			current = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return held.Contains(Norm(key.ToString())); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Norm(key.ToString())); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(Norm(buttonName)); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(Norm(axisName), out v) ? v : 0f; }
		public static bool anyKeyDown { get { return down.Count > 0 || GetMouseButtonDown(0); } }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		static bool Any(Func<TouchPhase, bool> f) { foreach (var t in current) if (f(t.phase)) return true; return false; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Any(p => p == TouchPhase.Began); }
	}

	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, Unknown = 42 }

	public sealed class Application
	{
		internal static int level = -1;
		public static int loadedLevel { get { return level; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }
		/// <summary>
		/// A local save folder, created on each read, instead of Unity's platform-specific data
		/// path.
		/// </summary>
		public static string persistentDataPath { get { Directory.CreateDirectory("save"); return "./save"; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index, false); }
		public static void LoadLevelAdditive(int index) { Engine.RequestLoad(index, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.RequestLoad(index, true, true); }
		public static void Quit()
		{
			if (Engine.Quitting) return;
			foreach (var mb in Engine.Behaviours()) if (mb.awoken) Engine.Call(mb, "OnApplicationQuit", null);
			Engine.Quitting = true;
		}
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture)); }
	}
}
