using UnityEngine;

/// <summary>
/// A marker on the map-select scene: 0-4 the maps, 5 the store, 6 the harbor. It is tagged
/// TouchObject; a touch that begins and ends within 60 layout units of the marker's point on the
/// screen, while the overview is free, selects it. The selection is made in LateUpdate, after every
/// object has had this frame's touch.
/// </summary>
public class MapPointer : MonoBehaviour
{
	public int index;
	public MapSelectManager manager;

	const float TOUCH_RADIUS = 60.0f;

	Vector3 baseScale;
	bool anim;
	float animTime;
	bool pressed;
	bool selected;
	int fingerId;

	void Awake()
	{
		baseScale = transform.localScale;
	}

	void Update()
	{
		if(anim)
		{
			animTime += Time.deltaTime;
			transform.localScale = baseScale * (1.0f + Mathf.PingPong(animTime, 0.2f));
		}
	}

	void LateUpdate()
	{
		if(selected)
		{
			selected = false;
			AnimStart();
			manager.SetMapSelected(index);
		}
	}

	public void AnimStart()
	{
		anim = true;
		animTime = 0;
	}

	public void AnimReset()
	{
		anim = false;
		transform.localScale = baseScale;
	}

	bool Touched(Touch touch)
	{
		Vector3 p = manager.cam.camera.WorldToScreenPoint(transform.position);
		float r = TOUCH_RADIUS * Screen.width / 640.0f;
		float dx = touch.position.x - p.x;
		float dy = touch.position.y - p.y;
		return p.z > 0 && dx * dx + dy * dy < r * r;
	}

	void TouchBegin(Touch touch)
	{
		if(pressed)
			return;
		pressed = manager.MapSelecting && Touched(touch);
		fingerId = touch.fingerId;
	}

	void TouchEnded(Touch touch)
	{
		if(!pressed || touch.fingerId != fingerId)
			return;
		pressed = false;
		selected = manager.MapSelecting && Touched(touch);
	}
}
