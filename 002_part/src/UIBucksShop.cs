/*
 * Shows a shop menu of four buy buttons, plus a fifth offers button in the free version, each with
 * an icon and a price label parented under it. Awake builds all sprites hidden at x = 700 and
 * deactivates the sprite manager's object. ShowMenu starts a staggered slide-in and HideMenu a
 * slide-out; Update animates either one. When TouchBegin and TouchEnded are called, a press and a
 * release over the same button open a confirm popup. Accepting it moves a small purchase state
 * machine that Update advances through CheckPurchase until a result popup is shown and then closed
 * by the next touch release.
 */
using UnityEngine;

public class UIBucksShop : MonoBehaviour
{
	public RF_SpriteManager spMan;
	public GameObject popupPrefab;
	
	/// <summary>
	/// The three arrays hold five slots, but index 4 is filled only in the free version, so every
	/// use of slot 4 is guarded by GlobalData.freeVersion.
	/// </summary>
	Sprite[] menuButton;
	Sprite[] bucksIcon;
	Sprite[] bucksDollar;
	
	/// <summary>
	/// purchaseState moves NONE to REQUEST in PurchaseBucks, REQUEST to BUY and BUY to END in
	/// CheckPurchase, and END back to NONE when the result popup is closed in TouchEnded.
	/// </summary>
	const int PURCHASE_NONE = 0;
	const int PURCHASE_REQUEST = 1;
	const int PURCHASE_BUY = 2;
	const int PURCHASE_END = 3;
	const int PURCHASE_FAILE = 4;
	
	UIPopupMessage popupMsg;
	
	/// <summary>
	/// At most one of these is true: ShowMenu clears bMoveOut, and Update clears each flag when its
	/// slide finishes.
	/// </summary>
	bool bMoveIn;
	bool bMoveOut;
	
	/// <summary>
	/// Per-button velocity carried between frames by Mathf.SmoothDamp; it is reset at the start of
	/// each slide.
	/// </summary>
	float[] fVelocity;
	float moveStartTime;
	
	/// <summary>
	/// Index of the button pressed in TouchBegin, or -1; CheckPurchase later uses it to choose what
	/// to buy.
	/// </summary>
	int selectButton = -1;
	int purchaseState;
	
	bool bPopup;
	
	/// <summary>
	/// Only the first finger down is tracked; later touches are ignored until that finger is
	/// released.
	/// </summary>
	int fingerId;
	bool bTouched;
	
	bool bFreeLimit;
	bool bFreeLimitPopup;
	
	/// <summary>
	/// True once the slide-in has finished, or when none has been started.
	/// </summary>
	public bool MoveInEnd 
	{ 
		get { return !bMoveIn; }
	}	
	public bool MoveOutEnd 
	{ 
		get { return !bMoveOut; }
	}	

	void Awake ()
	{
        menuButton = new Sprite[5];
        bucksIcon = new Sprite[5];
        bucksDollar = new Sprite[5];
        fVelocity = new float[5];
		CreateMenu();			
		// The menu stays inactive until ShowMenu switches the sprite manager's object back on.
		spMan.gameObject.active = false;
	}

	void Start()
	{
		if( GlobalData.freeVersion )
			TapJoy.HideTapJoyBanner();
	}

	void Update ()
	{
		Vector3 pos;			
		if( bMoveIn == true )
		{
			// Zero marks a slide that has not started yet; the first frame records the start time,
			// and each later button starts 0.1 s after the one before it.
			if( moveStartTime == 0.0f )
				moveStartTime = Time.time;
			pos = menuButton[0].clientTransform.position;
			// Targets alternate between 0 and -1, each with a 0.2 s smooth time; the -1 targets
			// let the end test below, x < 0, become true.
			pos.x = Mathf.SmoothDamp( pos.x, 0f, ref fVelocity[0], 0.2f );		
			menuButton[0].clientTransform.position = pos;
			
			if(Time.time - moveStartTime > 0.1f )
			{
				pos = menuButton[1].clientTransform.position;
				pos.x = Mathf.SmoothDamp( pos.x, -1f, ref fVelocity[1], 0.2f );		
				menuButton[1].clientTransform.position = pos;
			}
			
			if(Time.time - moveStartTime > 0.2f )
			{			
				pos = menuButton[2].clientTransform.position;
				pos.x = Mathf.SmoothDamp( pos.x, 0f, ref fVelocity[2], 0.2f );		
				menuButton[2].clientTransform.position = pos;
			}
			
			if(Time.time - moveStartTime > 0.3f )
			{
				pos = menuButton[3].clientTransform.position;
				pos.x = Mathf.SmoothDamp( pos.x, -1f, ref fVelocity[3], 0.2f );		
				menuButton[3].clientTransform.position = pos;	
			}
			
			if( GlobalData.freeVersion == true )
			{
				if(Time.time - moveStartTime > 0.4f )
				{
					pos = menuButton[4].clientTransform.position;
					pos.x = Mathf.SmoothDamp( pos.x, -1f, ref fVelocity[4], 0.2f );		
					menuButton[4].clientTransform.position = pos;	
				}			
			}

			// The slide-in ends when the last button (index 3, or 4 in the free version) passes x
			// = 0. The return skips CheckPurchase during that frame.
			if( GlobalData.freeVersion == false )
			{			
				if( menuButton[3].clientTransform.position.x < 0.0f )
					bMoveIn = false;
			}
			else
			{
				if( menuButton[4].clientTransform.position.x < 0.0f )
					bMoveIn = false;
			}
			return;
		}
		else if( bMoveOut == true )
		{
			// The slide-out uses the same stagger, with every button moving back toward x = 700.
			if( moveStartTime == 0.0f )
				moveStartTime = Time.time;
			pos = menuButton[0].clientTransform.position;
			pos.x = Mathf.SmoothDamp( pos.x, 700f, ref fVelocity[0], 0.2f );		
			menuButton[0].clientTransform.position = pos;
			
			if(Time.time - moveStartTime > 0.1f )
			{
				pos = menuButton[1].clientTransform.position;
				pos.x = Mathf.SmoothDamp( pos.x, 700f, ref fVelocity[1], 0.2f );		
				menuButton[1].clientTransform.position = pos;
			}
						
			if(Time.time - moveStartTime > 0.2f )
			{			
				pos = menuButton[2].clientTransform.position;
				pos.x = Mathf.SmoothDamp( pos.x, 700f, ref fVelocity[2], 0.2f );		
				menuButton[2].clientTransform.position = pos;
			}
			
			if(Time.time - moveStartTime > 0.3f )
			{
				pos = menuButton[3].clientTransform.position;
				pos.x = Mathf.SmoothDamp( pos.x, 700f, ref fVelocity[3], 0.2f );		
				menuButton[3].clientTransform.position = pos;	
			}
			
			if( GlobalData.freeVersion == true )
			{
				if(Time.time - moveStartTime > 0.4f )
				{
					pos = menuButton[4].clientTransform.position;
					pos.x = Mathf.SmoothDamp( pos.x, 700f, ref fVelocity[4], 0.2f );		
					menuButton[4].clientTransform.position = pos;	
				}			
			}
			
			int check;
			if( GlobalData.freeVersion == true )
				check = 4;
			else check = 3;			
			// SmoothDamp only approaches 700, so the test uses 699. Once the last button passes
			// it, all sprites are hidden and the sprite manager's object is deactivated.
			if( menuButton[check].clientTransform.position.x > 699f )
			{
				bMoveOut = false;
				menuButton[0].hidden = true;
				menuButton[1].hidden = true;
				menuButton[2].hidden = true;
				menuButton[3].hidden = true;
				if( GlobalData.freeVersion == true )
					menuButton[4].hidden = true;
				bucksIcon[0].hidden = true;
				bucksIcon[1].hidden = true;
				bucksIcon[2].hidden = true;
				bucksIcon[3].hidden = true;
				if( GlobalData.freeVersion == true )
					bucksIcon[4].hidden = true;
				bucksDollar[0].hidden = true;
				bucksDollar[1].hidden = true;
				bucksDollar[2].hidden = true;
				bucksDollar[3].hidden = true;
				if( GlobalData.freeVersion == true )
					bucksDollar[4].hidden = true;									
				spMan.gameObject.active = false;
			}
		}
		
		CheckPurchase();
	}
	
	/// <summary>
	/// Buttons start off-screen at x = 700 and scale 1.2, spaced 160 units apart from y = 250 down
	/// to -390. Each icon and price label is placed in world space and then parented to its button,
	/// so it moves with the button during the slides.
	/// </summary>
	void CreateMenu()
	{
		GameObject obj;		
		
		obj = new GameObject( "MenuButton00" );
		obj.transform.position = new Vector3( 700f, 250f, 0.0f );
		obj.transform.localScale = Vector3.one * 1.2f;
		obj.transform.parent = transform;
		obj.layer = 8;		// UI GUILayer
		menuButton[0] = spMan.AddSprite( obj, 374, 130, 510, 398, 374, 130 );
		menuButton[0].hidden = true;
		
		obj = new GameObject( "BucksIcon00");
		obj.transform.position = new Vector3( 610f, 250f, 0.0f );
		// Parenting keeps the world position (610, 250), so the icon stays 90 units left of the
		// button's centre.
		obj.transform.parent = menuButton[0].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksIcon[0] = spMan.AddSprite( obj, 148, 112, 512, 112, 148, 112 );
		bucksIcon[0].hidden = true;
		
		obj = new GameObject( "BucksDolla00");
		obj.transform.position = new Vector3( 768f, 250f, 0.0f );
		obj.transform.parent = menuButton[0].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksDollar[0] = spMan.AddSprite( obj, 160, 48, 808, 48, 160, 48 );
		bucksDollar[0].hidden = true;

		
		obj = new GameObject( "MenuButton01" );
		obj.transform.position = new Vector3( 700f, 90f, 0.0f );
		obj.transform.localScale = Vector3.one * 1.2f;
		obj.transform.parent = transform;
		obj.layer = 8;		// UI GUILayer
		menuButton[1] = spMan.AddSprite( obj, 374, 130, 510, 398, 374, 130 );
		menuButton[1].hidden = true;
		
		obj = new GameObject( "BucksIcon01");
		obj.transform.position = new Vector3( 610f, 90f, 0.0f );
		obj.transform.parent = menuButton[1].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksIcon[1] = spMan.AddSprite( obj, 148, 112, 660, 112, 148, 112 );
		bucksIcon[1].hidden = true;
		
		obj = new GameObject( "BucksDolla01");
		obj.transform.position = new Vector3( 768f, 90f, 0.0f );
		obj.transform.parent = menuButton[1].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksDollar[1] = spMan.AddSprite( obj, 160, 48, 808, 96, 160, 48 );
		bucksDollar[1].hidden = true;

		
		obj = new GameObject( "MenuButton02" );
		obj.transform.position = new Vector3( 700f, -70f, 0.0f );
		obj.transform.localScale = Vector3.one * 1.2f;
		obj.transform.parent = transform;
		obj.layer = 8;		// UI GUILayer
		menuButton[2] = spMan.AddSprite( obj, 374, 130, 510, 398, 374, 130 );
		menuButton[2].hidden = true;
		
		obj = new GameObject( "BucksIcon02");
		obj.transform.position = new Vector3( 610f, -70f, 0.0f );
		obj.transform.parent = menuButton[2].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksIcon[2] = spMan.AddSprite( obj, 148, 112, 512, 224, 148, 112 );
		bucksIcon[2].hidden = true;
		
		obj = new GameObject( "BucksDolla02");
		obj.transform.position = new Vector3( 768f, -70f, 0.0f );
		obj.transform.parent = menuButton[2].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksDollar[2] = spMan.AddSprite( obj, 160, 48, 808, 144, 160, 48 );
		bucksDollar[2].hidden = true;
		
		
		obj = new GameObject( "MenuButton03" );
		obj.transform.position = new Vector3( 700f, -230f, 0.0f );
		obj.transform.localScale = Vector3.one * 1.2f;
		obj.transform.parent = transform;
		obj.layer = 8;		// UI GUILayer
		menuButton[3] = spMan.AddSprite( obj, 374, 130, 510, 398, 374, 130 );
		menuButton[3].hidden = true;
		
		obj = new GameObject( "BucksIcon03");
		obj.transform.position = new Vector3( 610f, -230f, 0.0f );
		obj.transform.parent = menuButton[3].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksIcon[3] = spMan.AddSprite( obj, 148, 112, 660, 224, 148, 112 );
		bucksIcon[3].hidden = true;
		
		obj = new GameObject( "BucksDolla03");
		obj.transform.position = new Vector3( 768f, -230f, 0.0f );
		obj.transform.parent = menuButton[3].clientTransform;
		obj.layer = 8;		// UI GUILayer
		bucksDollar[3] = spMan.AddSprite( obj, 160, 48, 808, 192, 160, 48 );
		bucksDollar[3].hidden = true;

		// The fifth button uses its own sizes and offsets for its icon and label.
		if( GlobalData.freeVersion == true )
		{
			obj = new GameObject( "MenuButton04" );
			obj.transform.position = new Vector3( 700f, -390f, 0.0f );
			obj.transform.localScale = Vector3.one * 1.2f;
			obj.transform.parent = transform;
			obj.layer = 8;		// UI GUILayer
			menuButton[4] = spMan.AddSprite( obj, 374, 130, 510, 398, 374, 130 );
			menuButton[4].hidden = true;
			
			obj = new GameObject( "BucksIcon04");
			obj.transform.position = new Vector3( 553f, -372.6f, 0.0f );
			obj.transform.parent = menuButton[4].clientTransform;
			obj.layer = 8;		// UI GUILayer
			bucksIcon[4] = spMan.AddSprite( obj, 94, 94, 407, 101, 94, 94 );
			bucksIcon[4].hidden = true;
			
			obj = new GameObject( "BucksDolla04");
			obj.transform.position = new Vector3( 698.7f, -390f, 0.0f );
			obj.transform.parent = menuButton[4].clientTransform;
			obj.layer = 8;		// UI GUILayer
			bucksDollar[4] = spMan.AddSprite( obj, 256, 48, 520, 268, 256, 48 );
			bucksDollar[4].hidden = true;
		}
	}
	
	public void ShowMenu()
	{
				
		// The object is turned back on before any sprite is shown.
		spMan.gameObject.active = true;
		menuButton[0].hidden = false;
		menuButton[1].hidden = false;
		menuButton[2].hidden = false;
		menuButton[3].hidden = false;
		if( GlobalData.freeVersion == true )
		{
			menuButton[4].hidden = false;
			bucksIcon[4].hidden = false;
			bucksDollar[4].hidden = false;
		}
		bucksIcon[0].hidden = false;
		bucksIcon[1].hidden = false;
		bucksIcon[2].hidden = false;
		bucksIcon[3].hidden = false;
		bucksDollar[0].hidden = false;
		bucksDollar[1].hidden = false;
		bucksDollar[2].hidden = false;
		bucksDollar[3].hidden = false;
		
		// Zero makes the next Update record a new start time for the staggered slide-in.
		moveStartTime = 0.0f;
		// The velocities left over from the previous move are cleared, and a slide-out still
		// running is dropped.
		System.Array.Clear( fVelocity, 0, fVelocity.Length );
		bMoveOut = false;
		bMoveIn = true;		
	}
	
	/// <summary>
	/// Returns false and starts nothing while a popup is open or a purchase is still in progress;
	/// otherwise it starts the slide-out and returns true.
	/// </summary>
	public bool HideMenu()
	{
		if( bPopup == true || purchaseState != PURCHASE_NONE )
			return false;
		
		moveStartTime = 0.0f;
		System.Array.Clear( fVelocity, 0, fVelocity.Length );
		bMoveOut = true;	
		return true;
	}	
	
	/// <summary>
	/// 1.4 highlights a pressed button; 1.2 restores the scale set in CreateMenu.
	/// </summary>
	void ButtonSelect( int index, bool on )
	{
		if( on == true )
		{	
			print( "222222222" );
			menuButton[index].clientTransform.localScale = Vector3.one * 1.4f;
		}
		else
		{	
			print( "333333333" );
			menuButton[index].clientTransform.localScale = Vector3.one * 1.2f;
		}
	}   

    void TouchBegin( Touch touch )
    {
		// The finger id is recorded even while a popup is open, so TouchEnded can match the
		// release that closes the popup.
		if( bTouched == true )
			return;
		
		fingerId = touch.fingerId;
		bTouched = true;
		
		if( bPopup == true )
			return;
		
		Vector2 pos = touch.position;
		
		// The touch is converted in place before it is compared with the buttons' world positions.
		TouchManager.TouchPoint( ref pos.x, ref pos.y, true );
		
		selectButton = -1;
		int length;
		if( GlobalData.freeVersion == true )
			length = 5;
		else length = 4;
		
		for( int i = 0; i < length; i++ )
		{
			Vector2 compPos = menuButton[i].clientTransform.position;
			// A hit is a box 360 wide and 120 high around the button's centre; the first button
			// that matches is highlighted and kept.
			if( pos.x > compPos.x - 180.0f && pos.x < compPos.x + 180.0f 
			 	&& pos.y > compPos.y - 60.0f && pos.y < compPos.y + 60.0f )
			{
				ButtonSelect( i, true );
				selectButton = i;
				break;
			}
		}
    }

    void TouchMoved( Touch touch )
    {
        Vector2 screenPosition = touch.position;
    }

    /// <summary>
    /// Only the release of the tracked finger counts. While a popup is open, the release goes to
    /// the popup and not to the menu buttons.
    /// </summary>
    void TouchEnded( Touch touch )
    {
		if( bTouched == false )
			return;
		if( fingerId != touch.fingerId )
			return;
		
		Vector2 screenPosition = touch.position;
		
		bTouched = false;
		
		if( bPopup == true )
		{
			// Once a purchase has ended, any release closes the result popup and returns the state
			// to NONE.
			if( purchaseState == PURCHASE_END )
			{
				popupMsg.DestroyPopup();
				// popupMsg was taken from child 0 of the instantiated prefab, so its parent is the
				// prefab instance, and the whole instance is destroyed.
				Destroy( popupMsg.gameObject.transform.parent.gameObject );
				popupMsg = null;
				bPopup = false;
				purchaseState = PURCHASE_NONE;
			}
			else
			{
				// The popup is checked with the raw touch position, before the TouchPoint
				// conversion used for the menu.
				int button = popupMsg.CheckButtonTouch( screenPosition );
				if( button > 0 )
				{
					popupMsg.DestroyPopup();
					Destroy( popupMsg.gameObject.transform.parent.gameObject );
					popupMsg = null;
					bPopup = false;
					
					// Button 1 accepts the confirm popup and starts the purchase for the button
					// pressed earlier; any other positive value only closes the popup.
					if( button == 1 )
						PurchaseBucks( selectButton );
				}				
			}
			return;
		}
		
		
		TouchManager.TouchPoint( ref screenPosition.x, ref screenPosition.y, true );
		
		// The release counts only if the press in TouchBegin hit a button.
		if( selectButton < 0 )
			return;
		
		int length = 4;
		if( GlobalData.freeVersion == true )
			length = 5;
		
		// The pressed button returns to normal scale. Releasing over a different button clears the
		// selection, and releasing outside every button leaves it as it is.
		for( int i = 0; i < length; i++ )
		{	
			ButtonSelect( selectButton, false );
		
			Vector2 compPos = menuButton[i].clientTransform.position;
			if( screenPosition.x > compPos.x - 180.0f && screenPosition.x < compPos.x + 180.0f 
			 	&& screenPosition.y > compPos.y - 60.0f && screenPosition.y < compPos.y + 60.0f )
			{			
				if( selectButton == i )
				{
					// Index 4 opens TapJoy offers instead of a purchase, so only indices 0 to 3
					// reach the purchase flow and the bucks table in CheckPurchase.
					if( i != 4 )
						PurchaseConfirm( i );
	                if( GlobalData.freeVersion == true && i == 4 )	
					{
	                    TapJoy.ShowOffers();
					}					
				}
				else selectButton = -1;
				break;
			}
		}				
    }  
	
	/// <summary>
	/// Opens a two-button confirm popup; the message argument is 49 plus the index, so button 2
	/// passes 51. Setting bPopup routes the next touch release to this popup.
	/// </summary>
	void PurchaseConfirm( int index )
	{
		print( "PurchaseConfirm" );
		print( "index = " + index );
		
		GameObject prefab = Instantiate( popupPrefab ) as GameObject;
		popupMsg = prefab.transform.GetChild(0).GetComponent<UIPopupMessage>();		
		popupMsg.CreatePopup( 2 );
		popupMsg.PopupMessage( 49+index, new Vector3( 0.5f, -15f, -10.0f) );
		popupMsg.PopupButton( 1 );
		bPopup = true;			
	}
	
	/// <summary>
	/// The purchase request is only recorded here; the next call to CheckPurchase from Update sends
	/// it.
	/// </summary>
	void PurchaseBucks( int index )
	{	
		print( "PurchaseBucks" );
		purchaseState = PURCHASE_REQUEST;
			
		GameObject prefab = Instantiate( popupPrefab ) as GameObject;
		popupMsg = prefab.transform.GetChild(0).GetComponent<UIPopupMessage>();		
		popupMsg.CreatePopup( 2 );
		popupMsg.PopupMessage( 32, new Vector3( 0.5f, 0.55f, -10.0f) );
		bPopup = true;		
	}
	
	
	/// <summary>
	/// Runs once per Update frame, outside the slide-in. It sends the request once, then polls
	/// Support.GetPurchaseState; values other than 3 and 4 leave the state at BUY, so polling
	/// continues.
	/// </summary>
	void CheckPurchase()
	{
		if( purchaseState == PURCHASE_NONE )
			return;
		
		if( purchaseState == PURCHASE_REQUEST )
		{
			Support.PurchaseItem( selectButton );
			purchaseState = PURCHASE_BUY;
		}
		// 유저가 구입했다.
		else if( purchaseState == PURCHASE_BUY )
		{
			if( Support.GetPurchaseState() == 3 )	// 구입을 마침
			{
				// Bucks granted per button; for example, button 2 adds 375 to player.Bucks before
				// the data is saved.
				int[] bucks = { 20, 110, 375, 1600 };
				Player player = Player.Instance();				
				
				Support.SendLog( selectButton, 0 );
				popupMsg.PopupMessage( 33, new Vector3( 0.5f, 0.55f, -10.0f) );
				player.Bucks = player.Bucks + bucks[selectButton];
				purchaseState = PURCHASE_END;
				
				GlobalData.Instance().fileIO.DataSave();
			}
			else if( Support.GetPurchaseState() == 4 )	// 구입을 마침
			{
				// A result of 4 shows a different message, grants no bucks and saves nothing, but
				// still ends the purchase.
				popupMsg.PopupMessage( 34, new Vector3( 0.5f, 0.55f, -10.0f) );
				Player player = Player.Instance();
				
				purchaseState = PURCHASE_END;
			}
		}
	}
	
	/// <summary>
	/// Opens a one-button popup with the given message and sets bFreeLimitPopup rather than bPopup.
	/// </summary>
	void OpenFreeLimitPopup( int msg )
	{
		GameObject prefab = Instantiate( popupPrefab ) as GameObject;
		popupMsg = prefab.transform.GetChild(0).GetComponent<UIPopupMessage>();
		popupMsg.CreatePopup( 1 );
		popupMsg.PopupMessage( msg, new Vector3( 00.0f, -33.72f, -10.0f) );
		popupMsg.PopupButton( 1 );
		bFreeLimitPopup = true;
	}	
}
