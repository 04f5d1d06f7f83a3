// Stand-in for the Vectrosity line library's VectorLine and VectorPoints (and its enums): only the members the tank game calls.
// A line keeps its points, colours, depth and text on a `vectorObject` with a Renderer; nothing is rendered.
using UnityEngine;

public enum LineType { Continuous, Discrete }
public enum Joins { Fill, Weld, None }
public enum Visibility { Dynamic, Static }
public enum Brightness { Fog, None }

public class VectorLine {
	public string name;
	public Vector2[] points2;
	public Vector3[] points3;
	public Color[] colors;
	public Material material;
	public float lineWidth;
	public int depth;
	public LineType lineType;
	public string text;
	public GameObject vectorObject;

	public VectorLine (string name, Vector2[] points, Material material, float width, LineType lineType) : this(name, points, null, null, material, width, lineType) {}
	public VectorLine (string name, Vector3[] points, Material material, float width, LineType lineType) : this(name, null, points, null, material, width, lineType) {}

	public VectorLine (string name, Vector2[] points2, Vector3[] points3, Color[] colors, Material material, float width, LineType lineType) {
		this.name = name;
		this.points2 = points2;
		this.points3 = points3;
		this.material = material;
		lineWidth = width;
		this.lineType = lineType;
		this.colors = colors ?? new Color[segmentCount];
		if (colors == null) for (var i = 0; i < this.colors.Length; i++) this.colors[i] = Color.white;
		vectorObject = new GameObject(name);
		vectorObject.AddComponent<MeshRenderer>();
		vectorObject.AddComponent<VectorObject>().line = this;
	}

	public int pointCount {
		get { return points2 != null ? points2.Length : points3.Length; }
	}

	public int segmentCount {
		get { return lineType == LineType.Continuous ? Mathf.Max(0, pointCount-1) : pointCount/2; }
	}
}

public class VectorPoints : VectorLine {
	public VectorPoints (string name, Vector2[] points, Color[] colors, Material material, float width) : base(name, points, null, colors, material, width, LineType.Continuous) {}
	public VectorPoints (string name, Vector3[] points, Material material, float width) : base(name, null, points, null, material, width, LineType.Continuous) {}
}

// Sits on a line's vectorObject so the host can tell what the line shows.
public class VectorObject : MonoBehaviour {
	public VectorLine line;

	public string Describe () {
		if (!renderer.enabled) return null;
		return line.text ?? line.pointCount + " points";
	}
}
