using UnityEngine;
using System.Collections;

/// <summary>
/// Root of the fish net scene (11): the fish kept in the player's tank, one at a time, with the
/// name from the fish data, its weight and value. The net frame's arrows page through them; its lock
/// mark shows a fish kept from sale, and tapping the mark locks or unlocks it. Back belongs to the
/// title or map screen, which destroys this object. Hit rects are in TouchManager.TouchPoint(half)
/// space, on the net frame's arrows (x +-266) and lock (205, -125).
/// </summary>
public class FishNetManager : MonoBehaviour
{
	public UI_FishNetFrame netFrame;

	int index;
	GameObject picture;
	SpriteText countText, nameText, infoText;

	void Awake()
	{
		gameObject.tag = "TouchObject";
		float h = GlobalData.Instance().HalfCamerHeight;
		countText = Label("FishCount", h - 140);
		picture = UILayOut.Piece(transform, "FishPicture", 0, 40, true, null);
		nameText = Label("FishName", -h * 0.55f);
		infoText = Label("FishInfo", -h * 0.7f);
	}

	SpriteText Label(string name, float y)
	{
		return UILayOut.Piece(transform, name, 0, y, false, "").GetComponent<SpriteText>();
	}

	// The net frame builds its lock mark in its own Start, so the first fish waits a frame.
	IEnumerator Start()
	{
		yield return null;
		ShowFish();
	}

	void ShowFish()
	{
		Player p = Player.Instance();
		int count = p.GetTotalFishCount();
		countText.Text = (count == 0 ? 0 : index + 1) + " / " + count;
		picture.active = count > 0;
		if(count == 0) {
			nameText.Text = string.Empty;
			infoText.Text = string.Empty;
			netFrame.FishLock(false);
			return;
		}

		Player.Fish f = p.GetFish(index);
		nameText.Text = GlobalData.Instance().fishObject.objectList[f.id].GetComponent<FishData>().Fishname;
		infoText.Text = f.weight.ToString("0.0") + " lbs   " + f.coins + " coins";
		netFrame.FishLock(f.locked);
	}

	bool Box(Vector2 p, float x, float y, float w, float h)
	{
		return new Rect(x - w * 0.5f, y - h * 0.5f, w, h).Contains(p);
	}

	void TouchEnded(Touch touch)
	{
		int count = Player.Instance().GetTotalFishCount();
		if(count == 0)
			return;

		Vector2 p = UILayOut.LayoutPoint(touch.position);
		if(Box(p, 266, 0, 100, 140)) {
			index = (index + 1) % count;
		} else if(Box(p, -266, 0, 100, 140)) {
			index = (index + count - 1) % count;
		} else if(Box(p, 205, -125, 100, 100)) {
			Player.Fish f = Player.Instance().GetFish(index);
			f.locked = !f.locked;
			GlobalData.Instance().fileIO.DataSave();
		} else {
			return;
		}
		ShowFish();
	}
}
