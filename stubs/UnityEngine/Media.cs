// Part of the engine stand-in (not Unity): audio, rendering, assets, IMGUI and Gizmos, kept as values only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length = 0) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// volume is stored as given, unlike Unity, which clamps it to 0..1.
		/// </summary>
		public AudioClip clip; public float volume = 1, pitch = 1;
		public bool loop;
		bool playing, paused; float started, at;
		// A clip with a length stops by itself unless it loops.
		public bool isPlaying => playing && !paused && (loop || clip == null || clip.length <= 0 || time < clip.length);
		public float time { get => playing ? (paused ? at : at + (Time.time - started) * Math.Abs(pitch)) : 0; set { at = value; started = Time.time; } }
		public void Play() { playing = true; paused = false; at = 0; started = Time.time; }
		public void Stop() { playing = paused = false; }
	}

	public class Texture : Object
	{
		public int width, height;
		public Texture() { }
		public Texture(int width, int height) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height) { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name gives a shader, made on first request, unlike Unity, which returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { if (!all.TryGetValue(name, out var s)) all[name] = s = new Shader { name = name }; return s; }
	}

	public class Material : Object
	{
		internal Renderer owner;
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures);
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string prop, Color c) => colors[prop] = c;
		public Color GetColor(string prop) => colors.TryGetValue(prop, out var c) ? c : Color.white;
		public void SetTexture(string prop, Texture t) => textures[prop] = t;
		public Texture GetTexture(string prop) => textures.TryGetValue(prop, out var t) ? t : null;
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes; }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		public static TextAsset FromFile(string path) => new TextAsset(File.ReadAllBytes(path)) { name = Path.GetFileNameWithoutExtension(path) };
		public byte[] bytes => data;
		public string text => Encoding.UTF8.GetString(data);
		public override string ToString() => text;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { var m = mats.Length == 0 ? new Material[1] : (Material[])mats.Clone(); m[0] = value; mats = m; } }
		// Like Unity: the first read makes this renderer its own copy of the shared material.
		public Material material { get => Own(0); set => sharedMaterial = value; }
		Material Own(int i)
		{
			if (i >= mats.Length || mats[i] == null) return null;
			if (mats[i].owner != this) { var m = (Material[])mats.Clone(); m[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this }; mats = m; }
			return mats[i];
		}
	}

	public class MeshRenderer : Renderer { }

	public class GUIStyle
	{
		public GUIStyle() { }
	}

	public class GUISkin : Object
	{
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
	}

	// Immediate-mode GUI: nothing is drawn and nothing is pressed.
	public static class GUI
	{
		static GUISkin sk;
		public static GUISkin skin { get => sk ?? (sk = new GUISkin()); set => sk = value; }
		public static float VerticalScrollbar(Rect r, float value, float size, float top, float bottom) => value;
	}

	public static class Gizmos
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
