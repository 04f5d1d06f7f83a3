using UnityEngine;
using System.Collections;

/// <summary>
/// The quest detail popup: title, fish picture, text, goal, reward, and two buttons (1 the quest
/// action: accept, abandon or claim; 2 close). The popup's world y is its scroll value, 0 to 160.
/// CheckButtonTouch takes raw screen pixels.
/// </summary>
public class QuestInfoPopup : MonoBehaviour
{
	const float ScrollMax = 160f;
	static readonly string[] actionName = { "Accept", "Abandon", "Claim" };

	GameObject fishImage;
	GameObject[] buttons = new GameObject[2];
	SpriteText title, info, goal, reward, action;
	bool scrolling;
	float scrollTarget;
	float vel;

	public void CreateInfoPopup()
	{
		float s = GlobalData.Instance().HalfCamerHeight / 480f;
		transform.position = new Vector3(0f, 0f, transform.position.z);
		Part("PopupBack", 0, -80 * s, null);
		title = Label("TitleText", 250 * s);
		fishImage = Part("FishImage", 0, 150 * s, null);
		info = Label("InfoText", 30 * s);
		goal = Label("GoalText", -110 * s);
		reward = Label("RewardText", -230 * s);
		buttons[0] = Part("ActionButton", -130, -420 * s, "");
		action = buttons[0].GetComponent<SpriteText>();
		buttons[1] = Part("CloseButton", 130, -420 * s, "Close");
	}

	GameObject Part(string name, float x, float y, string text)
	{
		return UILayOut.Piece(transform, name, x, y, true, text);
	}

	SpriteText Label(string name, float y)
	{
		return UILayOut.Piece(transform, name, 0, y, false, "").GetComponent<SpriteText>();
	}

	void Update()
	{
		if(!scrolling)
			return;

		Vector3 pos = transform.position;
		pos.y = Mathf.SmoothDamp(pos.y, scrollTarget, ref vel, 0.15f);
		if(Mathf.Abs(pos.y - scrollTarget) < 0.5f) {
			pos.y = scrollTarget;
			scrolling = false;
		}
		transform.position = pos;
	}

	public void ClosePopup()
	{
		scrolling = false;
		SetButtonState(0, false);
		SetButtonState(1, false);
		Vector3 pos = transform.position;
		pos.y = 0f;
		transform.position = pos;
	}

	public void SetQuestInfo(string title, string info, string goal, string reward, Material mat)
	{
		this.title.Text = title;
		this.info.Text = info;
		this.goal.Text = goal;
		this.reward.Text = reward;
		fishImage.renderer.material = mat;
	}

	// 0 accept, 1 in progress (abandon), 2 completed (claim)
	public void SetButtonText(int type)
	{
		action.Text = actionName[type];
	}

	// 1 action, 2 close, 0 none
	public int CheckButtonTouch(Vector2 pos)
	{
		pos = UILayOut.LayoutPoint(pos);
		for(int i = 0; i < 2; i++) {
			if(UILayOut.Hit(buttons[i], pos, 220, 90))
				return i + 1;
		}
		return 0;
	}

	public void SetButtonState(int button, bool pressed)
	{
		UILayOut.Press(buttons[button], pressed);
	}

	public void MovePopup(float dy)
	{
		scrolling = false;
		Vector3 pos = transform.position;
		pos.y = Mathf.Clamp(pos.y + dy, 0f, ScrollMax);
		transform.position = pos;
	}

	// A fling up (positive) settles at the top of the range, anything else at the bottom.
	public void Scrolling(float delta)
	{
		scrollTarget = delta > 0 ? ScrollMax : 0f;
		scrolling = true;
		vel = 0f;
	}
}
