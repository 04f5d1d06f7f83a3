using UnityEngine;
using System.Collections;

/// <summary>
/// The three quest boards, stacked top to bottom. The board's world y is the scroll value, 0 to
/// 160, which the scene reads back for its scrollbar; it slides in from x 640 and out to -640.
/// CheckBoardTouch takes TouchManager.TouchPoint(half:false) space, so a board's rect is its UI
/// position moved by (320, half camera height).
/// </summary>
public class QuestBoardProcess : MonoBehaviour
{
	public Material[] fishTextures;

	const float ScrollMax = 160f;
	const float BoardWidth = 520f;
	const float BoardHeight = 260f;
	static readonly float[] boardY = { 90f, -190f, -470f };

	GameObject[] boards = new GameObject[3];
	GameObject[] fish = new GameObject[3];
	GameObject[] marks = new GameObject[3];
	SpriteText[] typeText = new SpriteText[3];
	SpriteText[] markText = new SpriteText[3];

	bool moveIn;
	bool moveOut;
	float moveTime;
	bool scrolling;
	float scrollTarget;
	float vel;

	public bool MoveIn {
		get { return moveIn; }
		set { moveIn = value; moveTime = 0f; }
	}

	public bool MoveOut {
		get { return moveOut; }
		set { moveOut = value; moveTime = 0f; }
	}

	void Awake()
	{
		float scale = GlobalData.Instance().HalfCamerHeight / 480f;
		transform.position = new Vector3(640f, 0f, transform.position.z);
		for(int i = 0; i < 3; i++) {
			boards[i] = UILayOut.Piece(transform, "Board" + i, 0, boardY[i] * scale, true, null);
			typeText[i] = UILayOut.Piece(boards[i].transform, "TypeText", 0, 90, false, "").GetComponent<SpriteText>();
			fish[i] = UILayOut.Piece(boards[i].transform, "Fish", -150, 0, true, null);
			marks[i] = UILayOut.Piece(boards[i].transform, "Mark", 200, 90, true, "");
			markText[i] = marks[i].GetComponent<SpriteText>();
		}
	}

	void Update()
	{
		Vector3 pos = transform.position;
		if(moveIn || moveOut) {
			moveTime += Time.deltaTime;
			float t = Mathf.Clamp01(moveTime / 0.4f);
			pos.x = moveIn ? Mathf.Lerp(640f, 0f, t) : Mathf.Lerp(0f, -640f, t);
			transform.position = pos;
			if(t >= 1f) {
				moveIn = false;
				moveOut = false;
			}
		} else if(scrolling) {
			pos.y = Mathf.SmoothDamp(pos.y, scrollTarget, ref vel, 0.15f);
			if(Mathf.Abs(pos.y - scrollTarget) < 0.5f) {
				pos.y = scrollTarget;
				scrolling = false;
			}
			transform.position = pos;
		}
	}

	// A fling up (positive) settles at the top of the range, anything else at the bottom.
	public void Scrolling(float delta)
	{
		scrollTarget = delta > 0 ? ScrollMax : 0f;
		scrolling = true;
		vel = 0f;
	}

	public void Reset()
	{
		scrolling = false;
		Vector3 pos = transform.position;
		pos.y = 0f;
		transform.position = pos;
		for(int i = 0; i < 3; i++)
			SelectBoard(i, false);
	}

	public void MoveBoard(float dy)
	{
		scrolling = false;
		Vector3 pos = transform.position;
		pos.y = Mathf.Clamp(pos.y + dy, 0f, ScrollMax);
		transform.position = pos;
	}

	public int CheckBoardTouch(Vector2 pos)
	{
		pos -= new Vector2(320f, GlobalData.Instance().HalfCamerHeight);
		for(int i = 0; i < 3; i++) {
			if(UILayOut.Hit(boards[i], pos, BoardWidth, BoardHeight))
				return i;
		}
		return -1;
	}

	public void SelectBoard(int slot, bool pressed)
	{
		UILayOut.Press(boards[slot], pressed);
	}

	// type 0 offered, 1 accepted, 2 empty
	public void SetBoardType(int slot, int type)
	{
		SetBoardType(slot, type, false);
	}

	public void SetBoardType(int slot, int type, bool completed)
	{
		if(type == 0)
			typeText[slot].Text = "Quest";
		else if(type == 1)
			typeText[slot].Text = completed ? "Completed" : "Accepted";
		else
			typeText[slot].Text = "Empty";
	}

	// fish id below 50, 50 for the shared picture, -1 for none
	public void SetBoardFishType(int slot, int fishId, int type)
	{
		fish[slot].renderer.enabled = fishId >= 0;
		if(fishId >= 0)
			fish[slot].renderer.material = fishTextures[fishId];
	}

	// 0 none, 1 NEW, 2 plain
	public void SetBoardMarkType(int slot, int mark)
	{
		marks[slot].renderer.enabled = mark != 0;
		markText[slot].Text = mark == 1 ? "NEW" : "";
	}
}
