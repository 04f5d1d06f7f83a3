using UnityEngine;

/// <summary>
/// Opens a message popup built in code, for screens without a popup prefab: a "Popup" root with
/// the UIPopupMessage on its child 0, like the prefab.
/// </summary>
public class PopupManager
{
	GameObject popup;
	UIPopupMessage popupMsg;

	public void ShowPopup(int popupType, int buttonType, int msgId, Vector3 pos)
	{
		popup = new GameObject("Popup");
		GameObject obj = new GameObject("PopupMessage");
		obj.layer = 8;
		obj.transform.parent = popup.transform;
		popupMsg = obj.AddComponent<UIPopupMessage>();
		popupMsg.CreatePopup(popupType);
		popupMsg.PopupButton(buttonType);
		popupMsg.PopupMessage(msgId, pos);
	}

	/// <summary>
	/// 0 none, 1 OK, 2 cancel; screenPos in raw screen pixels.
	/// </summary>
	public int CheckTouchButton(Vector2 screenPos)
	{
		return popupMsg.CheckButtonTouch(screenPos);
	}

	public void ClosePopup()
	{
		popupMsg.DestroyPopup();
		Object.Destroy(popup);
	}
}
