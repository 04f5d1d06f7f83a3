//This script tests creating and drawing a spline, either in a VectorLine or VectorPoints object.

using UnityEngine;

[System.Serializable]
public class lineTest : MonoBehaviour {
	public int numberOfSpheres = 9;
	public int segments = 250;
	public bool loop = true;
	public bool usePoints = false;	//Set true to try spline in points instead
			
	/// <summary>
	/// Only the field chosen by usePoints at Start is assigned, and Update casts according to the
	/// current value of usePoints.
	/// </summary>
	public object line;
	public object splinePoints;
	
	public void Start () {
		// Prints the segment counts of a continuous and a discrete line of 50 points; these lines
		// play no part in the spline.
		var line1 = new VectorLine ("Line1", new Vector2[50], null, 1f, LineType.Continuous);
		var line2 = new VectorLine ("Line1", new Vector2[50], null, 1f, LineType.Discrete);
		print (Vector.GetSegmentNumber(line1) + " " + Vector.GetSegmentNumber(line2));
		
		var sphereTrans = new Transform[numberOfSpheres];
		for (var i = 0; i < numberOfSpheres; i++) {
			// GameObject.Find returns null for a missing name, so reading .transform then throws.
			GameObject sphere = GameObject.Find ("Sphere"+(i+1));
			sphereTrans[i] = sphere.transform;
		}
		var points = new Vector3[sphereTrans.Length];
		for (var i = 0; i < sphereTrans.Length; i++) {
			points[i] = sphereTrans[i].position;
		}
		
		if (usePoints) {
			// A spline of segments pieces needs segments + 1 points.
			var spline = new VectorPoints ("Spline", new Vector3[segments+1], null, 2f);
			Vector.MakeSplineInLine (spline, points, segments, loop);
			Vector.DrawPoints (spline);
			splinePoints = spline;
		}
		else {
			line = new VectorLine ("Spline", new Vector3[segments+1], null, 2f, LineType.Continuous);
			Vector.MakeSplineInLine ((VectorLine)line, points, segments, loop);
			Vector.DrawLine3D ((VectorLine)line);
		}
	}
	
	public void Update () {
		// The spheres are looked up again each frame and their current positions are read into a
		// fresh array.
		var sphereTrans = new Transform[numberOfSpheres];
		for (var i = 0; i < numberOfSpheres; i++) {
			GameObject sphere = GameObject.Find ("Sphere"+(i+1));
			sphereTrans[i] = sphere.transform;
		}
		var points = new Vector3[sphereTrans.Length];
		for (var i = 0; i < sphereTrans.Length; i++) {	
			points[i] = sphereTrans[i].position;
		}
		
		// The spline is rewritten into the same VectorPoints or VectorLine that Start created.
		if (usePoints) {
			Vector.MakeSplineInLine ((VectorPoints)splinePoints, points, segments, loop);
			Vector.DrawPoints ((VectorPoints)splinePoints);
		}
		else {
			Vector.MakeSplineInLine ((VectorLine)line, points, segments, loop);
			Vector.DrawLine3D ((VectorLine)line);
		}
	}
}
