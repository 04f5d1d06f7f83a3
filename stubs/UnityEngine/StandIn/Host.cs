// Part of the engine stand-in (not Unity): the input feed and the host's command loop (run/hold/tap/show...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.StandIn
{
	/// <summary>Input the host feeds in; it takes effect at the start of the next frame.</summary>
	public static class Feed
	{
		public static void Hold(string keyOrButton) { Input.keyEvents.Enqueue(new KeyValuePair<string, bool>(Input.Norm(keyOrButton), true)); }
		public static void Release(string keyOrButton) { Input.keyEvents.Enqueue(new KeyValuePair<string, bool>(Input.Norm(keyOrButton), false)); }
		public static void Axis(string name, float value) { Input.axes[Input.Norm(name)] = value; }
		public static void Tap(float x, float y)
		{
			var p = new Vector2(x, y);
			Touch(p, p, TouchPhase.Began);
			Touch(p, p, TouchPhase.Ended);
		}
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
			Touch(a, a, TouchPhase.Began);
			Touch(b, a, TouchPhase.Moved);
			Touch(b, b, TouchPhase.Ended);
		}
		static void Touch(Vector2 p, Vector2 from, TouchPhase phase)
		{
			Input.touchFrames.Enqueue(new[] { new Touch { fingerId = 0, position = p, deltaPosition = p - from, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } });
		}
	}

	public static class Host
	{
		/// <summary>What an object shows besides an enabled Renderer; a non-null result is shown.</summary>
		public static readonly List<Func<GameObject, string>> Describers = new List<Func<GameObject, string>>();

		public static int Run(string[] args, Action register, string defaultScene)
		{
			string scene = defaultScene;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--screen" && i + 1 < args.Length) {
					var wh = args[++i].Split('x', 'X');
					Screen.SetResolution(int.Parse(wh[0]), int.Parse(wh[1]), Screen.fullScreen);
				} else scene = args[i];
			}
			Engine.Reset();
			register();
			Engine.LoadScene(scene);
			string line;
			while (!Engine.Quitting && (line = Console.In.ReadLine()) != null) Command(line);
			Application.Quit();
			return 0;
		}

		/// <summary>Runs one host command line.</summary>
		public static void Command(string line)
		{
			var w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
			switch (w[0]) {
			case "run": Engine.Run(w.Length > 1 ? int.Parse(w[1]) : 1); break;
			case "hold": Feed.Hold(Rest(w, 1)); break;
			case "release": Feed.Release(Rest(w, 1)); break;
			case "axis": Feed.Axis(w[1], f(2)); break;
			case "tap": Feed.Tap(f(1), f(2)); break;
			case "drag": Feed.Drag(f(1), f(2), f(3), f(4)); break;
			case "show": Console.Out.Write(Show(Rest(w, 1))); break;
			case "seed": Random.seed = int.Parse(w[1]); break;
			case "quit": Application.Quit(); break;
			default: Console.Error.WriteLine("unknown command: " + line); break;
			}
		}
		static string Rest(string[] w, int i) { return string.Join(" ", w, i, w.Length - i); }

		/// <summary>One line per active object that shows something: "path (x, y, z): what".</summary>
		public static string Show(string filter)
		{
			var sb = new StringBuilder();
			foreach (var go in Engine.Objects) {
				if (!Engine.Active(go)) continue;
				var path = go.name;
				for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
				if (!string.IsNullOrEmpty(filter) && !path.Contains(filter)) continue;
				var what = new List<string>();
				var r = go.GetComponent<Renderer>();
				if (r != null && r.enabled) what.Add("renderer");
				foreach (var d in Describers) { var s = d(go); if (s != null) what.Add(s); }
				if (what.Count == 0) continue;
				var p = go.transform.position;
				sb.Append(path).Append(" (").Append(N(p.x)).Append(", ").Append(N(p.y)).Append(", ").Append(N(p.z)).Append("): ")
					.Append(string.Join(", ", what)).Append('\n');
			}
			return sb.ToString();
		}
		static string N(float v)
		{
			var r = Math.Round((double)v, 2);
			return (r == 0 ? 0 : r).ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
