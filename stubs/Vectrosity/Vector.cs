// Stand-in for the Vectrosity line library's static Vector class and VectorManager: only the members the tank game calls.
// Shapes are written into the line's points; drawing only places the line, nothing is rendered.
using System.Buffers.Binary;
using UnityEngine;

public static class Vector {
	static Color lineColor = Color.white;
	static Material lineMaterial;
	static float lineWidth = 1;
	static int lineDepth;
	static LineType lineType = LineType.Discrete;
	public static Camera cam;

	public static void SetCamera (Camera camera) { cam = camera; }

	public static void SetLineParameters (Color color, Material material, float width, float capLength, int depth, LineType type, Joins joins) {
		lineColor = color; lineMaterial = material; lineWidth = width; lineDepth = depth; lineType = type;
	}

	public static VectorLine MakeLine (string name, Vector3[] points) { return Make(name, null, points, null); }
	public static VectorLine MakeLine (string name, Vector2[] points) { return Make(name, points, null, null); }
	public static VectorLine MakeLine (string name, Vector2[] points, Color[] colors) { return Make(name, points, null, colors); }
	public static VectorLine MakeLine (string name, Vector2[] points, Color color) {
		var line = Make(name, points, null, null);
		SetColor(line, color);
		return line;
	}

	static VectorLine Make (string name, Vector2[] p2, Vector3[] p3, Color[] colors) {
		var line = new VectorLine(name, p2, p3, colors, lineMaterial, lineWidth, lineType);
		line.depth = lineDepth;
		if (colors == null) SetColor(line, lineColor);
		return line;
	}

	public static int GetSegmentNumber (VectorLine line) { return line.segmentCount; }

	public static void SetColor (VectorLine line, Color color) {
		for (var i = 0; i < line.colors.Length; i++) line.colors[i] = color;
	}

	public static void SetColors (VectorLine line, Color[] colors) {
		for (var i = 0; i < colors.Length && i < line.colors.Length; i++) line.colors[i] = colors[i];
	}

	public static Vector3[] BytesToVector3Array (byte[] bytes) {
		var v = new Vector3[bytes.Length/12];
		for (var i = 0; i < v.Length; i++) v[i] = new Vector3(F(bytes, i*12), F(bytes, i*12+4), F(bytes, i*12+8));
		return v;
	}

	public static Vector2[] BytesToVector2Array (byte[] bytes) {
		var v = new Vector2[bytes.Length/8];
		for (var i = 0; i < v.Length; i++) v[i] = new Vector2(F(bytes, i*8), F(bytes, i*8+4));
		return v;
	}

	static float F (byte[] b, int at) { return BinaryPrimitives.ReadSingleLittleEndian(new System.ReadOnlySpan<byte>(b, at, 4)); }

	// Writes a path of points into the line from index: as they are in a continuous line, as pairs in a discrete one.
	static void Put (VectorLine line, Vector3[] path, int index) {
		for (var i = 0; i < path.Length; i++) {
			if (line.lineType == LineType.Continuous) Set(line, index+i, path[i]);
			else if (i > 0) {
				Set(line, index + (i-1)*2, path[i-1]);
				Set(line, index + (i-1)*2 + 1, path[i]);
			}
		}
	}

	static void Set (VectorLine line, int i, Vector3 p) {
		if (line.points2 != null) line.points2[i] = new Vector2(p.x, p.y);
		else line.points3[i] = p;
	}

	public static void MakeRectInLine (VectorLine line, Vector2 topLeft, Vector2 bottomRight, int index) {
		Put(line, new Vector3[]{topLeft, new Vector2(bottomRight.x, topLeft.y), bottomRight, new Vector2(topLeft.x, bottomRight.y), topLeft}, index);
	}

	public static void MakeCircleInLine (VectorLine line, Vector3 origin, float radius, int segments, int index) {
		var path = new Vector3[segments+1];
		for (var i = 0; i <= segments; i++) {
			float a = i * Mathf.PI * 2 / segments;
			path[i] = origin + new Vector3(Mathf.Sin(a), Mathf.Cos(a), 0) * radius;
		}
		Put(line, path, index);
	}

	// A Catmull-Rom curve through the points, written into the line's first segments+1 points.
	public static void MakeSplineInLine (VectorLine line, Vector3[] points, int segments, bool loop) {
		int n = points.Length, sections = loop ? n : n-1;
		for (var i = 0; i <= segments; i++) {
			float t = (float)i / segments * sections;
			int k = Mathf.Min((int)t, sections-1);
			float u = t - k;
			Vector3 p0 = P(points, k-1, loop), p1 = P(points, k, loop), p2 = P(points, k+1, loop), p3 = P(points, k+2, loop);
			Set(line, i, (p1*2 + (p2-p0)*u + (p0*2 - p1*5 + p2*4 - p3)*(u*u) + (p1*3 - p0 - p2*3 + p3)*(u*u*u)) * 0.5f);
		}
	}

	static Vector3 P (Vector3[] points, int i, bool loop) {
		int n = points.Length;
		return points[loop ? (i%n + n)%n : Mathf.Clamp(i, 0, n-1)];
	}

	// Keeps the text and sizes the line to it: one small box (four segments) per character that is not a space.
	public static void MakeTextInLine (VectorLine line, string text, Vector2 startPos, float size) {
		var color = line.colors.Length > 0 ? line.colors[0] : lineColor;
		line.text = text;
		int count = text.Replace(" ", "").Length, k = 0;
		int points = line.lineType == LineType.Continuous ? count*5 : count*8;
		if (line.points2 != null) System.Array.Resize(ref line.points2, points);
		else System.Array.Resize(ref line.points3, points);
		line.colors = new Color[line.segmentCount];
		SetColor(line, color);
		for (var i = 0; i < text.Length; i++) {
			if (text[i] == ' ') continue;
			var topLeft = startPos + new Vector2(i*size, 0);
			MakeRectInLine(line, topLeft, topLeft + new Vector2(size*0.8f, -size), k);
			k += line.lineType == LineType.Continuous ? 5 : 8;
		}
	}

	public static void DrawLine (VectorLine line) {}
	public static void DrawLine3D (VectorLine line) {}
	public static void DrawPoints (VectorPoints points) {}

	// Draws the line with the transform's pose.
	public static void DrawLine (VectorLine line, Transform transform) {
		var t = line.vectorObject.transform;
		t.position = transform.position;
		t.rotation = transform.rotation;
		t.localScale = transform.localScale;
	}
}

public static class VectorManager {
	// Lines of set-up objects are drawn with their transform: the line's object becomes the object's child. A second call replaces the first.
	public static void ObjectSetup (GameObject go, VectorLine line, Visibility visibility, Brightness brightness) {
		var t = line.vectorObject.transform;
		for (var i = go.transform.GetChildCount()-1; i >= 0; i--) {
			var child = go.transform.GetChild(i);
			if (child != t && child.GetComponent<VectorObject>()) Object.Destroy(child.gameObject);
		}
		t.parent = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	// Full brightness up to 250 units from the camera, fading to none at 500.
	public static float GetBrightnessValue (Vector3 position) {
		if (Vector.cam == null) return 1;
		float d = Vector3.Distance(position, Vector.cam.transform.position);
		return Mathf.Clamp((500 - d) / 250, 0, 1);
	}
}
