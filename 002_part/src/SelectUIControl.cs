using UnityEngine;

/// <summary>
/// Shows or hides the map selection view by toggling this object's renderer together with the
/// popup.
/// </summary>
public class SelectUIControl : MonoBehaviour
{
	public UIMapSelectPopup popupUI;

	// Use this for initialization
	void Start ()
	{
		// The select view starts hidden until ShowSelectUI is called.
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void HideSelectUI()
	{
		renderer.enabled = false;
		popupUI.HideAll();		
	}
	
	public void ShowSelectUI()
	{
		renderer.enabled = true;
		popupUI.ShowMapSelect();
	}	
}
