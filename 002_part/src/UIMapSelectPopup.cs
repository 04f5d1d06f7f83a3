using UnityEngine;

/// <summary>
/// The map-selection popup over a map scene; hidden until ShowMapSelect. Three stacked buttons in
/// the centred layout space: map select, equipment, close.
/// </summary>
public class UIMapSelectPopup : MonoBehaviour
{
	const float BUTTON_W = 360.0f;
	const float BUTTON_H = 100.0f;
	static readonly string[] buttonNames = { "MapSelectButton", "EquipButton", "CloseButton" };

	GameObject popup;
	GameObject[] buttons = new GameObject[3];

	void Awake()
	{
		popup = UILayOut.Piece(transform, "MapSelectPopup", 0, 0, true, null);
		for(int i = 0; i < 3; i++)
			buttons[i] = UILayOut.Piece(popup.transform, buttonNames[i], 0, 150 - 150 * i, true, null);
		popup.SetActiveRecursively(false);
	}

	public void HideAll()		{ popup.SetActiveRecursively(false); }
	public void ShowMapSelect()	{ popup.SetActiveRecursively(true); }

	/// <summary>
	/// 0 none, 1 map select, 2 equipment, 3 close; screenPos in raw screen pixels.
	/// </summary>
	public int CheckButtonTouch(Vector2 screenPos)
	{
		Vector2 p = UILayOut.LayoutPoint(screenPos);
		for(int i = 0; i < 3; i++)
			if(UILayOut.Hit(buttons[i], p, BUTTON_W, BUTTON_H))
				return i + 1;
		return 0;
	}
}
