using UnityEngine;

/// <summary>
/// One quad of an RF_SpriteManager: width by height units centred on its client transform.
/// A billboarded quad keeps facing the camera, so only its turn about the view axis is applied.
/// </summary>
public class Sprite
{
	public Transform clientTransform;
	public float width;
	public float height;
	public bool hidden;
	public bool billboarded;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	public Vector3[] vertices = new Vector3[4];
	public Color color = Color.white;

	public Sprite(Transform client, float w, float h, bool billboard)
	{
		clientTransform = client;
		width = w;
		height = h;
		billboarded = billboard;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	/// <summary>
	/// Rebuilds the quad corners (lower-left, upper-left, upper-right, lower-right) in world space.
	/// </summary>
	public void Transform()
	{
		float w = width * 0.5f;
		float h = height * 0.5f;
		Vector3[] corner = { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
		for(int i = 0; i < 4; i++)
		{
			if(billboarded)
			{
				Vector3 s = clientTransform.lossyScale;
				Vector3 c = new Vector3(corner[i].x * s.x, corner[i].y * s.y, 0);
				vertices[i] = clientTransform.position + Quaternion.Euler(0, 0, clientTransform.eulerAngles.z) * c;
			}
			else
			{
				vertices[i] = clientTransform.TransformPoint(corner[i]);
			}
		}
	}
}
