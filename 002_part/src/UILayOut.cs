using UnityEngine;

/// <summary>
/// Screen furniture shared by the title and map-select screens: the title text, the back and menu
/// buttons at the top corners, the map arrows at the sides and the offer-wall button at the bottom
/// right. Pieces are placed in the centred 640-wide layout space (TouchManager.TouchPoint half).
/// </summary>
public class UILayOut : MonoBehaviour
{
	/// <summary>Text id of title 0; titles 0-8 are the ids following it.</summary>
	public const int TITLE_TEXT_ID = 60;
	const float BUTTON_W = 120.0f;
	const float BUTTON_H = 90.0f;

	GameObject title;
	GameObject back;
	GameObject menu;
	GameObject leftArrow;
	GameObject rightArrow;
	GameObject tapjoy;

	void Awake()
	{
		float h = GlobalData.Instance().HalfCamerHeight;
		title = Piece(transform, "TitleText", 0, h - 60, false, "");
		back = Piece(transform, "BackButton", -250, h - 60, true, null);
		menu = Piece(transform, "MenuButton", 250, h - 60, true, null);
		leftArrow = Piece(transform, "LeftArrow", -270, 0, true, null);
		rightArrow = Piece(transform, "RightArrow", 270, 0, true, null);
		tapjoy = Piece(transform, "TapjoyButton", 250, -h + 70, true, null);
		tapjoy.active = false;
		SetTitleText(0);
	}

	public void ShowTitle()		{ title.active = true; }
	public void HideTitle()		{ title.active = false; }
	public void ShowBack()		{ back.active = true; }
	public void HideBack()		{ back.active = false; }
	public void ShowMenuButton()	{ menu.active = true; }
	public void HideMenuButton()	{ menu.active = false; }
	public void ShowTapjoy()	{ tapjoy.active = true; }
	public void HideTapjoy()	{ tapjoy.active = false; }

	public void ShowArrow()
	{
		leftArrow.active = true;
		rightArrow.active = true;
	}

	public void HideArrow()
	{
		leftArrow.active = false;
		rightArrow.active = false;
	}

	/// <summary>
	/// 0 map select, 1 menu, 2 stats, 3 equip, 4 store, 5 options, 6 harbor, 7 quests, 8 fish sales.
	/// </summary>
	public void SetTitleText(int id)
	{
		title.GetComponent<SpriteText>().Text = GlobalData.Instance().textSetup.GetString(TITLE_TEXT_ID + id);
	}

	public bool CheckBackButton(Vector2 pos)		{ return Hit(back, pos, BUTTON_W, BUTTON_H); }
	public bool CheckMenuButton(Vector2 pos)		{ return Hit(menu, pos, BUTTON_W, BUTTON_H); }
	public bool CheckTapjoyTouch(Vector2 screenPos)	{ return Hit(tapjoy, LayoutPoint(screenPos), BUTTON_W, BUTTON_H); }

	public void SetBackButtonState(bool pressed)	{ Press(back, pressed); }
	public void SetMenuButtonState(bool pressed)	{ Press(menu, pressed); }
	public void SetTapjoyButtonState(bool pressed)	{ Press(tapjoy, pressed); }

	//------------------------------------------------
	// Pieces shared by the UI widgets
	//------------------------------------------------

	/// <summary>
	/// A child on the UI layer at (x, y) under parent: with a placeholder renderer when shape is
	/// set, and a label when text is not null.
	/// </summary>
	public static GameObject Piece(Transform parent, string name, float x, float y, bool shape, string text)
	{
		GameObject obj = new GameObject(name);
		obj.layer = 8;
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, 0.0f);
		if(shape)
			obj.AddComponent<MeshRenderer>();
		if(text != null)
			obj.AddComponent<SpriteText>().Text = text;
		return obj;
	}

	/// <summary>Moves a frame from 640 right of home in (or back out) over 0.4 s; true once the move is over.</summary>
	public static bool Slide(Transform frame, Vector3 home, ref float moveTime, bool outward)
	{
		moveTime += Time.deltaTime;
		float t = Mathf.Clamp01(moveTime / 0.4f);
		Vector3 off = home + new Vector3(640f, 0, 0);
		frame.localPosition = outward ? Vector3.Lerp(home, off, t) : Vector3.Lerp(off, home, t);
		if(t < 1f)
			return false;
		moveTime = -1f;
		return true;
	}

	/// <summary>
	/// True when the piece is shown and pos lies in the w by h box centred on it.
	/// </summary>
	public static bool Hit(GameObject piece, Vector2 pos, float w, float h)
	{
		Vector3 c = piece.transform.position;
		return piece.active && new Rect(c.x - w * 0.5f, c.y - h * 0.5f, w, h).Contains(pos);
	}

	/// <summary>
	/// Raw screen pixels to the centred layout space.
	/// </summary>
	public static Vector2 LayoutPoint(Vector2 screenPos)
	{
		TouchManager.TouchPoint(ref screenPos.x, ref screenPos.y, true);
		return screenPos;
	}

	public static void Press(GameObject piece, bool pressed)
	{
		piece.transform.localScale = Vector3.one * (pressed ? 1.2f : 1.0f);
	}
}
