using UnityEngine;

/// <summary>
/// The map-selection popup over a map scene; hidden until ShowMapSelect.
/// </summary>
public class UIMapSelectPopup : MonoBehaviour
{
	GameObject popup;

	void Awake()
	{
		popup = UILayOut.Piece(transform, "MapSelectPopup", 0, 0, true, null);
		popup.active = false;
	}

	public void HideAll()		{ popup.active = false; }
	public void ShowMapSelect()	{ popup.active = true; }
}
