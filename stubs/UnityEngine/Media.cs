// Part of the engine stand-in (not Unity): audio, rendering, assets, IMGUI and Gizmos, kept as values only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length; public int frequency = 44100, channels = 1;
		public int samples => (int)(length * frequency);
		public AudioClip() { }
		public AudioClip(string name, float length = 0) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip; public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500, panLevel = 1;
		public bool loop, mute, playOnAwake = true;
		bool playing, paused; float started, at;
		// A clip with a length stops by itself unless it loops.
		public bool isPlaying => playing && !paused && (loop || clip == null || clip.length <= 0 || time < clip.length);
		public float time { get => playing ? (paused ? at : at + (Time.time - started) * Math.Abs(pitch)) : 0; set { at = value; started = Time.time; } }
		public void Play() { playing = true; paused = false; at = 0; started = Time.time; }
		public void Play(ulong delay) => Play();
		public void Stop() { playing = paused = false; }
		public void Pause() { if (playing && !paused) { at = time; paused = true; } }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1; public static bool pause;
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
		public static Shader Find(string name) { if (!all.TryGetValue(name, out var s)) all[name] = s = new Shader { name = name }; return s; }
	}

	public class Material : Object
	{
		internal Renderer owner;
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures); floats = new Dictionary<string, float>(source.floats);
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string prop, Color c) => colors[prop] = c;
		public Color GetColor(string prop) => colors.TryGetValue(prop, out var c) ? c : Color.white;
		public void SetTexture(string prop, Texture t) => textures[prop] = t;
		public Texture GetTexture(string prop) => textures.TryGetValue(prop, out var t) ? t : null;
		public void SetFloat(string prop, float f) => floats[prop] = f;
		public float GetFloat(string prop) => floats.TryGetValue(prop, out var f) ? f : 0;
		public bool HasProperty(string prop) => colors.ContainsKey(prop) || textures.ContainsKey(prop) || floats.ContainsKey(prop);
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(byte[] bytes) { data = bytes; }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		public static TextAsset FromFile(string path) => new TextAsset(File.ReadAllBytes(path)) { name = Path.GetFileNameWithoutExtension(path) };
		public byte[] bytes => data;
		public string text => Encoding.UTF8.GetString(data);
		public override string ToString() => text;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int vertexCount => vertices.Length;
		public void Clear() { vertices = normals = new Vector3[0]; uv = uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b;
		}
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public int lightmapIndex = -1;
		Material[] mats = new Material[0];
		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { var m = mats.Length == 0 ? new Material[1] : (Material[])mats.Clone(); m[0] = value; mats = m; } }
		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
		// Like Unity: the first read makes this renderer its own copy of the shared material.
		public Material material { get => Own(0); set => sharedMaterial = value; }
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set => mats = (Material[])value.Clone();
		}
		Material Own(int i)
		{
			if (i >= mats.Length || mats[i] == null) return null;
			if (mats[i].owner != this) { var m = (Material[])mats.Clone(); m[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this }; mats = m; }
			return mats[i];
		}
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class MeshRenderer : Renderer { }

	public class GUIStyle
	{
		public string name = ""; public int fontSize; public bool wordWrap;
		public Texture background;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; wordWrap = other.wordWrap; background = other.background; }
		public static GUIStyle none => new GUIStyle();
	}

	public class GUIContent
	{
		public string text = "", tooltip = ""; public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(),
			verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle(), horizontalScrollbar = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
	}

	// Immediate-mode GUI: nothing is drawn and nothing is pressed.
	public static class GUI
	{
		static GUISkin sk;
		public static GUISkin skin { get => sk ?? (sk = new GUISkin()); set => sk = value; }
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static void Label(Rect r, GUIContent content) { }
		public static void Box(Rect r, string text) { }
		public static void Box(Rect r, string text, GUIStyle style) { }
		public static void DrawTexture(Rect r, Texture image) { }
		public static bool Button(Rect r, string text) => false;
		public static bool Button(Rect r, string text, GUIStyle style) => false;
		public static bool Button(Rect r, Texture image) => false;
		public static bool Button(Rect r, Texture image, GUIStyle style) => false;
		public static float VerticalScrollbar(Rect r, float value, float size, float top, float bottom) => value;
		public static float VerticalScrollbar(Rect r, float value, float size, float top, float bottom, GUIStyle style) => value;
		public static float HorizontalScrollbar(Rect r, float value, float size, float left, float right) => value;
		public static float HorizontalScrollbar(Rect r, float value, float size, float left, float right, GUIStyle style) => value;
	}

	public static class Gizmos
	{
		public class Shape { public string kind; public Vector3 a, b; public float radius; public Color color; public Matrix4x4 matrix; }
		/// <summary>Every shape drawn, in order, with the colour and matrix of the moment.</summary>
		public static readonly List<Shape> Drawn = new List<Shape>();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static void Add(string k, Vector3 a, Vector3 b, float r = 0) => Drawn.Add(new Shape { kind = k, a = a, b = b, radius = r, color = color, matrix = matrix });
		public static void DrawLine(Vector3 from, Vector3 to) => Add("Line", from, to);
		public static void DrawRay(Vector3 from, Vector3 dir) => Add("Line", from, from + dir);
		public static void DrawWireCube(Vector3 center, Vector3 size) => Add("WireCube", center, size);
		public static void DrawCube(Vector3 center, Vector3 size) => Add("Cube", center, size);
		public static void DrawWireSphere(Vector3 center, float radius) => Add("WireSphere", center, Vector3.zero, radius);
		public static void DrawSphere(Vector3 center, float radius) => Add("Sphere", center, Vector3.zero, radius);
	}
}
