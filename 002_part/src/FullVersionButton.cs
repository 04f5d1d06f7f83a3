using UnityEngine;

/// <summary>
/// The free version's "full version" button at the bottom left of the map-select screen, 120 by 90
/// layout units. A tap asks the store for the upgrade; the answer does not change the build here.
/// </summary>
public class FullVersionButton : MonoBehaviour
{
	/// <summary>Store item of the full-version upgrade, after the bucks packs 0-3.</summary>
	public const int UPGRADE_ITEM = 4;

	GameObject button;

	void Awake()
	{
		button = UILayOut.Piece(transform, "FullVersionButton", -250, -GlobalData.Instance().HalfCamerHeight + 70, true, null);
	}

	public void ShowButton()	{ button.active = true; }
	public void HideButton()	{ button.active = false; }

	/// <summary>
	/// Called on a touch's end, raw screen pixels.
	/// </summary>
	public void CheckTouchButton(Touch touch)
	{
		if(UILayOut.Hit(button, UILayOut.LayoutPoint(touch.position), 120, 90))
			Support.PurchaseItem(UPGRADE_ITEM);
	}
}
