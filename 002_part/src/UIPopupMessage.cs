using UnityEngine;

/// <summary>
/// A message popup, child 0 of the popup prefab; callers destroy the prefab root after
/// DestroyPopup(). Pieces sit in the centred layout space around this object. The buttons form one
/// row 60 units above the bottom edge of the panel; hit tests take raw screen pixels.
/// </summary>
public class UIPopupMessage : MonoBehaviour
{
	// Panel size of each popup type: 0 quest, 1 message, 2 large, 3 upgrade, 4 prize.
	static readonly Vector2[] panelSize = {
		new Vector2(500, 360), new Vector2(500, 360), new Vector2(540, 600), new Vector2(540, 480), new Vector2(560, 720)
	};
	const float BUTTON_W = 200.0f;
	const float BUTTON_H = 90.0f;
	const float ARROW_SIZE = 80.0f;

	float buttonY;
	int layout;
	GameObject message;
	GameObject message01;
	GameObject yesButton;
	GameObject noButton;
	GameObject upArrow;
	GameObject downArrow;
	GameObject digits;
	GameObject prize;

	void Update()
	{
		if(prize != null)
			prize.transform.Rotate(0, 2, 0);
	}

	public void CreatePopup(int type)
	{
		GameObject panel = UILayOut.Piece(transform, "Panel", 0, 0, true, null);
		panel.transform.localScale = new Vector3(panelSize[type].x, panelSize[type].y, 1);
		buttonY = -panelSize[type].y * 0.5f + 60;
	}

	public void PopupMessage(int msgId, Vector3 pos)
	{
		PopupMessage(GlobalData.Instance().textSetup.GetString(msgId), pos);
	}

	public void PopupMessage(string text, Vector3 pos)
	{
		message = Label(message, "Message", text, pos);
	}

	/// <summary>
	/// A second line in its own colour.
	/// </summary>
	public void PopupMessage01(string text, Vector3 pos, Color color)
	{
		message01 = Label(message01, "Message01", text, pos);
		message01.GetComponent<SpriteText>().SetColor(color);
	}

	GameObject Label(GameObject label, string name, string text, Vector3 pos)
	{
		if(label == null)
			label = UILayOut.Piece(transform, name, 0, 0, false, text);
		label.transform.localPosition = pos;
		label.GetComponent<SpriteText>().Text = text;
		return label;
	}

	/// <summary>
	/// 1 Yes and No; 4 a single OK; 5 a single wide OK (prize and ticket popups).
	/// </summary>
	public void PopupButton(int type)
	{
		layout = type;
		if(type == 1)
		{
			yesButton = UILayOut.Piece(transform, "YesButton", -120, buttonY, true, null);
			noButton = UILayOut.Piece(transform, "NoButton", 120, buttonY, true, null);
		}
		else
		{
			yesButton = UILayOut.Piece(transform, "OkButton", 0, buttonY, true, null);
		}
	}

	/// <summary>
	/// 0 none, 1 Yes or OK, 2 No.
	/// </summary>
	public int CheckButtonTouch(Vector2 screenPos)
	{
		Vector2 p = UILayOut.LayoutPoint(screenPos);
		float w = layout == 5 ? BUTTON_W * 1.5f : BUTTON_W;
		if(yesButton != null && UILayOut.Hit(yesButton, p, w, BUTTON_H))
			return 1;
		if(noButton != null && UILayOut.Hit(noButton, p, w, BUTTON_H))
			return 2;
		return 0;
	}

	/// <summary>
	/// The quantity stepper, 100 units below the centre: down arrow left, up arrow right.
	/// </summary>
	public void CreateQuantity()
	{
		digits = UILayOut.Piece(transform, "Quantity", 0, -100, false, "");
		upArrow = UILayOut.Piece(transform, "UpArrow", 110, -100, true, null);
		downArrow = UILayOut.Piece(transform, "DownArrow", -110, -100, true, null);
	}

	public void SetDigitNumber(int number)
	{
		digits.GetComponent<SpriteText>().Text = number.ToString();
	}

	/// <summary>
	/// 0 none, 1 up, 2 down.
	/// </summary>
	public int CheckArrowTouch(Vector2 screenPos)
	{
		if(upArrow == null)
			return 0;
		Vector2 p = UILayOut.LayoutPoint(screenPos);
		if(UILayOut.Hit(upArrow, p, ARROW_SIZE, ARROW_SIZE))
			return 1;
		if(UILayOut.Hit(downArrow, p, ARROW_SIZE, ARROW_SIZE))
			return 2;
		return 0;
	}

	/// <summary>
	/// Shows a prize model (0 rod, 1 lure, 2 line) turning in the middle of the popup.
	/// </summary>
	public void SetObject(int kind, GameObject obj)
	{
		prize = obj;
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0, 0, -50);
		if(kind == 0)
			obj.transform.rotation = Quaternion.Euler(0, 0, 45);
	}

	public void ShowLevelMark(int rank)
	{
		UILayOut.Piece(transform, "LevelMark", 0, 40, true, rank.ToString());
	}

	public void DestroyPopup()
	{
		gameObject.SetActiveRecursively(false);
	}
}
