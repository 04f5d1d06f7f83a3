using UnityEngine;

/// <summary>
/// The map-select camera: it glides to the view of a map and back to the overview it started at.
/// </summary>
public class MapSelectCamera : MonoBehaviour
{
	/// <summary>Camera position viewing each map 0-4.</summary>
	public Vector3[] mapPosition;

	const float MOVE_TIME = 0.5f;

	Vector3 overview;
	Vector3 from;
	Vector3 to;
	float moveTime;
	bool moving;

	void Awake()
	{
		overview = transform.position;
	}

	void Update()
	{
		if(!moving)
			return;
		moveTime += Time.deltaTime;
		float t = Mathf.Clamp01(moveTime / MOVE_TIME);
		transform.position = Vector3.Lerp(from, to, t);
		moving = t < 1;
	}

	public void SetSelectMap(int index)
	{
		MoveTo(mapPosition[index]);
	}

	public void ResetCamera()
	{
		MoveTo(overview);
	}

	void MoveTo(Vector3 pos)
	{
		from = transform.position;
		to = pos;
		moveTime = 0;
		moving = true;
	}
}
