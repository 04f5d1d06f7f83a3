/*
 * Builds a result popup from sprites of two sprite managers and shows or hides it as one unit.
 * Start creates two buttons, each with an icon and a text label parented under the button's
 * transform, plus an info panel, an info text and a mark placed from the camera height; everything
 * starts hidden. ShowResult reveals all nine sprites and picks the info text's texture region from
 * the result type. SetButtonState scales a visible button and applies the change to its child
 * sprites. Start must run before the other methods, because every sprite field stays null until
 * then.
 */
using UnityEngine;

public class PopupDisplay : MonoBehaviour
{
	/// <summary>
	/// Supplies only the fish mark sprite; all other sprites in this popup come from
	/// spritePopupMan.
	/// </summary>
	public RF_SpriteManager spriteMan;
	public RF_SpriteManager spritePopupMan;
	
	Sprite button1;
	Sprite button2;
	Sprite icon1;
	Sprite icon2;
	Sprite text_catch;
	Sprite text_release;
	Sprite infoBack;
	Sprite text_FishInfo;
    Sprite fishMark;

	// Use this for initialization
	void Start ()
	{
		GameObject obj = new GameObject();
		obj.name = "UI_Button01";
		obj.transform.position = new Vector3( -135.0f, -410.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;	
		obj.layer = 8;								// UI GUILayer
		// The buttons are created first because the icons and labels below are parented to their
		// client transforms.
		button1 = spritePopupMan.AddSprite( obj, 262.0f, 120.0f, 0, 360, 262, 120 );	
		
		obj = new GameObject();
		obj.name = "UI_Button02";
		obj.transform.position = new Vector3( 135.0f, -410.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;	
		obj.layer = 8;								// UI GUILayer
		button2 = spritePopupMan.AddSprite( obj, 262.0f, 120.0f, 0, 360, 262, 120 );	
				
		obj = new GameObject();
		obj.name = "UI_Icon01";
		obj.transform.position = new Vector3( -215.0f, -412.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;	
		// The world position is set before parenting, so the icon keeps (-215, -412) and then
		// scales with button 1.
		obj.transform.parent = button1.clientTransform;
		obj.layer = 8;								// UI GUILayer
		icon1 = spritePopupMan.AddSprite( obj, 88.0f, 88.0f, 264, 448, 88, 88 );	
													
		obj = new GameObject();
		obj.name = "UI_Icon02";
		obj.transform.position = new Vector3( 55.0f, -412.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;	
		obj.transform.parent = button2.clientTransform;
		obj.layer = 8;								// UI GUILayer
		icon2 = spritePopupMan.AddSprite( obj, 88.0f, 88.0f, 352, 448, 88, 88 );	

		obj = new GameObject();
		obj.name = "UI_Catch";
		obj.transform.position = new Vector3( -115.0f, -425.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;	
		obj.transform.parent = button1.clientTransform;
		obj.layer = 8;								// UI GUILayer
		text_catch = spritePopupMan.AddSprite( obj, 140.0f, 28.0f, 722, 28, 140, 28 );	
				
		obj = new GameObject();
		obj.name = "UI_Release";
		obj.transform.position = new Vector3( 165.0f, -425.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;	
		obj.transform.parent = button2.clientTransform;
		obj.layer = 8;								// UI GUILayer
		text_release = spritePopupMan.AddSprite( obj, 140.0f, 28.0f, 722, 56, 140, 28 );	

		obj = new GameObject();
		obj.name = "UI_InfoBack";
		obj.transform.position = new Vector3( 0.0f, -225.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;		
		obj.layer = 8;								// UI GUILayer
		infoBack = spritePopupMan.AddSprite( obj, 490.0f, 240.0f, 0, 240, 490, 240 );		

		
		obj = new GameObject();
		obj.name = "UI_FishInfo";
		obj.transform.position = new Vector3( -120.0f, -140.0f, 0.0f );
		obj.transform.rotation = Quaternion.identity;		
		obj.layer = 8;								// UI GUILayer
		// Created with pixel coordinates (512, 48), the same region ShowResult selects for type 0.
		text_FishInfo = spritePopupMan.AddSprite( obj, 210.0f, 48.0f, 512, 48, 210, 48 );	
        
		
		GameObject fishMarkObj = new GameObject( "fishMark");
		// The mark sits 38.7 units below HalfCamerHeight, so its height follows the camera rather
		// than a fixed value.
		fishMarkObj.transform.position = new Vector3(
			-278.3f,
			(GlobalData.Instance().HalfCamerHeight - 38.7f), 
			0f);
		fishMarkObj.layer = 8; // GUILayer
		fishMarkObj.transform.parent = transform;
		fishMark = spriteMan.AddSprite(fishMarkObj, 80.0f, 80.0f, 940, 608, 80, 80);	
		
		// Every sprite starts hidden until ShowResult is called.
		HideAll();		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void HideAll()
	{
		button1.hidden = true;
		button2.hidden = true;
		icon1.hidden = true;
		icon2.hidden = true;
		text_catch.hidden = true;
		text_release.hidden = true;	
		infoBack.hidden = true;
		text_FishInfo.hidden = true;
        fishMark.hidden = true;
	}

	/// <summary>
	/// Type 0 selects the texture region at pixel (512, 48); any other value, such as 1 or -1,
	/// selects (512, 96).
	/// </summary>
	public void ShowResult( int type )
	{
		button1.hidden = false;
		button2.hidden = false;
		icon1.hidden = false;
		icon2.hidden = false;
		text_catch.hidden = false;
		text_release.hidden = false;	
		infoBack.hidden = false;
		text_FishInfo.hidden = false;
        fishMark.hidden = false;
		if( type == 0 )
			text_FishInfo.lowerLeftUV = spritePopupMan.PixelCoordToUVCoord( 512, 48 );		// fail
		else
			text_FishInfo.lowerLeftUV = spritePopupMan.PixelCoordToUVCoord( 512, 96 );		// success		
	}

	/// <summary>
	/// Returns the world position of the button's transform, which also carries its icon and label.
	/// </summary>
	public Vector3 getButton1Pos()
	{
		return button1.clientTransform.position;
	}

	public Vector3 getButton2Pos()
	{	
		return button2.clientTransform.position;
	}

	/// <summary>
	/// Index 1 selects button 1 and any other index selects button 2; on sets scale 1.2 and off
	/// sets 1. A hidden button is left unchanged, so scaling only happens while ShowResult's popup
	/// is visible. Transform is then called on the button and on both sprites under it, so all
	/// three follow the new scale.
	/// </summary>
	public void SetButtonState( int index, bool on )
	{
		if( on == true )
		{
			if( index == 1 )
			{
				if( button1.hidden == true )
					return;
				button1.clientTransform.localScale = Vector3.one * 1.2f;
				button1.Transform();
				icon1.Transform();
				text_catch.Transform();
			}
			else
			{
				if( button2.hidden == true )
					return;
				button2.clientTransform.localScale = Vector3.one * 1.2f;
				button2.Transform();
				icon2.Transform();
				text_release.Transform();
			}
		}
		else
		{
			if( index == 1 )
			{
				if( button1.hidden == true )
					return;
				button1.clientTransform.localScale = Vector3.one;
				button1.Transform();
				icon1.Transform();
				text_catch.Transform();
			}
			else
			{
				if( button2.hidden == true )
					return;
				button2.clientTransform.localScale = Vector3.one;
				button2.Transform();
				icon2.Transform();
				text_release.Transform();
			}			
		}		
	}
}
