/*
 * Runs the title screen: the top menu, its submenus, the back key, the quit popup, swipe paging
 * through the how-to strip and the async load into the game scene. TouchBegin, TouchMoved and
 * TouchEnded are message receivers that TouchManager calls for each touch. nSelectedMenu holds the
 * current screen: 0 is the top menu, and i+1 means menu button i was chosen. The BackToTitle
 * methods raise bBack, and Update turns that back into 0. bLoading and bPopup block other input
 * while a scene loads or the quit popup is open.
 */
using UnityEngine;
using System.Collections;

public class TitleControl : MonoBehaviour {
	// for UI
	public UITitleSprite titleSprite;
	public UILayOut titleLayOut;
	public Transform howTo;
	public Camera mainCam;
	public GameObject loading;
	
	// for Logic
	int nSelectedMenu;
	/// <summary>
	/// Set when a touch begins on the back button, so that TouchEnded releases the button's pressed
	/// look.
	/// </summary>
	bool bSelectBack;
	/// <summary>
	/// Raised when leaving a submenu. Update resets nSelectedMenu only once titleSprite.IsStart is
	/// false, and TouchEnded ignores touches until then.
	/// </summary>
	bool bBack;
	
	//location change
	bool bHowToMove = false;
	/// <summary>
	/// Snap target x for the how-to strip. MoveHowTo sets it to 0 or to a negative multiple of the
	/// page width.
	/// </summary>
	int nNextHowtoPos;
	float velocity;
	/// <summary>
	/// Raw pixel x where the current how-to drag began.
	/// </summary>
	float firstTouchPos;

	//load Scene variable
	bool bLoading = false;
	bool bPopup = false;
	AsyncOperation async = null;
	GameObject loadingObject;
	PopupManager popupMan;
	
	void Awake(){
		howTo.gameObject.SetActiveRecursively(false);
	}
	// Use this for initialization
	void Start (){
		bPopup = false;
		
		//로고 타이틀, 애니
		titleLayOut.HideTitle();
		titleLayOut.HideMenuButton();
		titleLayOut.HideBack();
		titleLayOut.HideArrow();
		// Registers this object's AudioSource as the global background music, at the saved music
		// volume.
		audio.volume = GlobalData.Instance().option.musicVolume;
		GlobalData.Instance().BackMusic = audio;
		// Starts the back-key debounce clock, so Escape is ignored during the first half second.
		nowTime = Time.time;
		
		//전역 배경음 끄기
		GlobalData.Instance().DestroyLogo();
		
		pressBackButton = false;
		
		titleSprite.ShowRENMENEXZoneIcon(true);
		
		// bannerSetUp becomes true after Delay has run once, so later title visits only show the
		// banner that is already configured.
		if(GlobalData.bannerSetUp){
			if(GlobalData.freeVersion){
				TapJoy.ShowTapJoyBanner(false);
			}
		}else{
			if(GlobalData.freeVersion){
				StartCoroutine("Delay");
			}
		}
	}
	
	/// <summary>
	/// Runs once per session: after it sets GlobalData.bannerSetUp, later Starts only show the banner
	/// instead of configuring it again.
	/// </summary>
	IEnumerator Delay(){
		yield return new WaitForSeconds(1f);
		GlobalData.bannerSetUp = true;
		
		
		// Requests ad content size 1 on a screen exactly 800 high and size 2 otherwise.
		if(GlobalData.scrHeight == 800f){
			TapJoy.SetDisplayAdContentSize(1);
		}else{
			TapJoy.SetDisplayAdContentSize(2);
		}
		
		if(GlobalData.freeVersion){
			TapJoy.ShowTapJoyBanner(false);
			TapJoy.RefreshDisplayAd(true);
			TapJoy.GetDisplayAd();
		}
	}
	
	// Update is called once per frame
	float nowTime;
	bool flag2 = false, pressBackButton = false;
	void Update (){
		// title animation sequence
		
		if(bBack && titleSprite.IsStart == false)	{
			nSelectedMenu = 0;
			bBack = false;
		}
		
		// moving main frame
		if(nSelectedMenu == 3 && bHowToMove){
			Vector3 howToPos = howTo.position;
			howToPos.x = Mathf.SmoothDamp( howToPos.x, nNextHowtoPos, ref velocity, 0.2f);
			
			howTo.position = howToPos;

			// Stops within one unit of the target and snaps exactly onto it. For example, with
			// target -640 and x at -639.4, the strip ends at -640 and the movement stops.
			if( howToPos.x > nNextHowtoPos-1 && howToPos.x < nNextHowtoPos+1){
				bHowToMove = false;
				howToPos.x = nNextHowtoPos;
				howTo.position = howToPos;
			}
		}

		// GetKey is true on every frame the key is held, so the half-second check allows at most
		// one back action per 0.5 s.
		if((!bLoading) && (Input.GetKey(KeyCode.Escape))){
			if((Time.time - nowTime) > 0.5f){
				processBackBtn();
				nowTime = Time.time;
			}
		}
	}
	
	void processBackBtn(){
		// On the top menu, back opens the quit popup once. In a submenu, back leaves it unless a
		// return is already under way.
		if(nSelectedMenu == 0){
			if(!bPopup){
				popupMan = new PopupManager();
				popupMan.ShowPopup(0, 1, 48, new Vector3(0.0f,-25.0f,-10.0f));
				bPopup = true;
				titleSprite.ShowRENMENEXZoneIcon(false);
			}
		}else{
			if(!bBack){
					// In options, back first closes the reel-edit popup or ends reel editing. Only
					// when neither is active does it leave the options frame.
					if(nSelectedMenu == 2){
						UIFrameProcess uiframe = FindObjectOfType(typeof(UIFrameProcess)) as UIFrameProcess;
			
						if(uiframe.frameStatOption.IsModifyReel){
							if(uiframe.frameStatOption.IsPopup){
								uiframe.frameStatOption.destoryPopup();
							}else{
								uiframe.frameStatOption.ModifyReelEnd();
							}
						}else{
							BackToTitle2();
						}
					}else if(nSelectedMenu == 3){
						BackToTitle3();
					}else if(nSelectedMenu == 4){
						BackToTitle4();
					}
			}
		}
	}

	/// <summary>
	/// Returns false, and stays in options, when the frame refuses to hide. Otherwise it brings
	/// back the menu and turns the main camera on again, which entering options had turned off.
	/// </summary>
	bool BackToTitle2()
	{
		// back to menu
		UIFrameProcess uiframe = FindObjectOfType(typeof(UIFrameProcess)) as UIFrameProcess;
		
		// UIFrameProcess.cs -> FrameActionUp()
		if( !uiframe.HideUIFrame())
			return false;

		titleSprite.ShowMenu();
		titleLayOut.HideTitle();		
		titleLayOut.HideBack();
		
		mainCam.gameObject.active = true;
		bBack = true;
		titleSprite.ShowRENMENEXZoneIcon(true);
		return true;
	}
	
	/// <summary>
	/// Hides the how-to strip and parks it at x 0 with target 0, so the next visit starts on the
	/// first page.
	/// </summary>
	void BackToTitle3()
	{
		howTo.gameObject.SetActiveRecursively(false);
		titleLayOut.HideBack();		
		titleSprite.ShowMenu();
		
		nNextHowtoPos = 0;
		
		Vector3 howToPos = howTo.position;
		howToPos.x = 0;
		howTo.position = howToPos;
		
		bBack = true;
		titleSprite.ShowRENMENEXZoneIcon(true);
	}
	
	/// <summary>
	/// Destroys the GameObject of the FishNetManager found in the scene, then returns to the menu.
	/// </summary>
	void BackToTitle4()
	{
		FishNetManager net = FindObjectOfType(typeof(FishNetManager)) as FishNetManager;
		Destroy(net.gameObject);
		titleLayOut.HideBack();
		titleSprite.ShowMenu();
		
		bBack = true;
		titleSprite.ShowRENMENEXZoneIcon(true);
	}
	
	/// <summary>
	/// Only highlights the button being pressed; acting on the choice happens in TouchEnded. The
	/// popup check comes before the coordinate conversion.
	/// </summary>
	void TouchBegin( Touch touch)
	{	
		if(bLoading)
			return;
		
		Vector2 touchPos = touch.position;
		
		if(bPopup)
			return;
		
		TouchManager.TouchPoint(ref touchPos.x, ref touchPos.y, true);
		
		if(nSelectedMenu != 0){
			// 하위 메뉴를 보는 중일 때 또는 각 세부 항목들
			if(titleLayOut.CheckBackButton(touchPos)){	//back버튼 
				titleLayOut.SetBackButtonState(true);
				bSelectBack = true;
			}else if(nSelectedMenu == 3){
				// Kept in raw pixels, because TouchMoved compares it with unconverted touch
				// positions.
				firstTouchPos = touch.position.x;							
			}
		}else{
			// 최상위 메뉴를 보고있을 때			
			if(titleSprite.CheckFacebook(touchPos)){
				titleSprite.FacebookState(true);
			}
			
			// Highlights at most one of the four menu buttons, the first one that is hit.
			for (int i=0, nEnd = 4 ; i < nEnd ; i++)
			{
				if( titleSprite.CheckMenuButton(i, touchPos ) )
				{
					titleSprite.MenuButtonState(i, true);
					break;
				}
			}
		}
	}
	
	void TouchMoved(Touch touch)
	{
		if(bPopup)
			return;
		
		Vector2 touchPos = touch.position;
		
		if(nSelectedMenu == 3)
		{
			// Drags the strip by the finger's offset from the snap target. The result is clamped
			// between 0 and the last page, at -1920 (-2160 on iPad), which is three page widths of
			// 640 or 720.
			float distance = touchPos.x - firstTouchPos;
			Vector3 howToPos = howTo.position;
			howToPos.x = nNextHowtoPos + distance;
			
			int lastHowToPos = 1920;
			
			//ipad 버전
			if(GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.IPAD)				 
				lastHowToPos = 2160;
			
			//펑션키 사용법 마지막 - 마지막 맵으로 위치 제한
			if(howToPos.x > 0){
				howToPos.x = 0;
			}else if(howToPos.x < -lastHowToPos){
				howToPos.x = -lastHowToPos;
			}								
			howTo.position = howToPos;
		}
	}
	
	void TouchEnded( Touch touch)
	{
		// Touches are ignored while a scene loads or while a return to the menu is pending.
		if(bLoading || bBack){
			return;
		}
		
		Vector2 touchPos = touch.position;
		
		// With the quit popup open, button 1 quits the app and button 2 closes the popup; any
		// other touch is dropped.
		if(bPopup){
			int btn = popupMan.CheckTouchButton(touchPos);
			if(btn == 1){		//ok button
				Application.Quit();
			}else if(btn == 2){	//cancel button
				popupMan.ClosePopup();
				popupMan = null;
				bPopup = false;
				titleSprite.ShowRENMENEXZoneIcon(true);
			}

			return;
		}
		
		if(bSelectBack){
			titleLayOut.SetBackButtonState(false);
		}
		
		if(nSelectedMenu == 2) // option
		{
			TouchManager.TouchPoint(ref touchPos.x, ref touchPos.y, true);
						
			if(titleLayOut.CheckBackButton(touchPos))
			{	
				// back button
				BackToTitle2();
			}
		}
		else if(nSelectedMenu == 3) // how 2 play
		{
			TouchManager.TouchPoint(ref touchPos.x, ref touchPos.y, true);
			
			if(titleLayOut.CheckBackButton(touchPos))
			{	
				// back button
				BackToTitle3();
			}	
			else
			{
				//how to play의 이동상황
				MoveHowTo();
				// MoveHowTo has just chosen the page; Update's SmoothDamp then glides the strip
				// there.
				bHowToMove = true;
			}	
		}
		else if(nSelectedMenu == 4)
		{
			TouchManager.TouchPoint(ref touchPos.x, ref touchPos.y, true);
						
			if(titleLayOut.CheckBackButton(touchPos))
			{	
				// back button
				BackToTitle4();
			}
		}
		else
		{	
			TouchManager.TouchPoint(ref touchPos.x, ref touchPos.y, true);
		
			// Clears every button highlight and acts on the first button under the touch. Button i
			// becomes nSelectedMenu i+1.
			for (int i=0, nEnd = 4 ; i < nEnd ; i++)
			{
				titleSprite.MenuButtonState(i, false);
							
				if( titleSprite.CheckMenuButton(i, touchPos) )
				{
					switch(i)
					{
						case 0 : // GAME START				
							// Destroy takes effect only at the end of the frame, so the rest of
							// this case and the loop still run.
							Destroy(gameObject);
							titleSprite.ShowRENMENEXZoneIcon(false);
							// Starts the async load of scene 2. bLoading then blocks touch and
							// back-key input.
							async = Application.LoadLevelAsync(2);
							bLoading = true;
							loadingObject = Instantiate(loading) as GameObject;
							break;
						
						case 1 : // PARAMETER
							titleSprite.HideMenu();
							GlobalData.Instance().GuiStatus = (int)_GuiStatus.GUI_OPTION;
							UIFrameProcess.Instance().FrameStart();
							titleLayOut.ShowTitle();
							titleLayOut.ShowBack();
							titleLayOut.SetTitleText(5); // parameter
							// The main camera stays off while the options frame is shown;
							// BackToTitle2 turns it back on.
							mainCam.gameObject.active = false;
							break;
			
						case 2 :
							titleSprite.HideMenu();
							howTo.gameObject.SetActiveRecursively(true);
							titleLayOut.ShowBack();
							break;
						
						case 3 :
							titleSprite.HideMenu();
							GlobalData.Instance().GuiStatus = 10;
							// Loads scene 11 additively, which keeps the title scene loaded.
							Application.LoadLevelAdditive(11);
							titleLayOut.ShowBack();
							break;
					}
					
					nSelectedMenu = i+1;
					
					// Button 0 has already hidden the icon in its own case.
					if(i != 0)
						titleSprite.ShowRENMENEXZoneIcon(false);
					
					break;
				}
			}	
			
			// Facebook and the icon zone are checked after the menu loop, so they also fire for
			// touches that miss every menu button.
			titleSprite.FacebookState(false);
			
			if(titleSprite.CheckFacebook(touchPos)){
				Support.FacebookLogin();
			}
			
			if(titleSprite.CheckRENMENEXZone(touchPos)){
				Support.ShowRENMENEXZone();
			}
		}
	}

	
	/// <summary>
	/// Snaps to the next page in the swipe direction. Pages sit at 0, -gab, -2gab and -3gab, with
	/// gab 640 (720 on iPad). For example, a strip dragged left from target 0 to x -100 gets target
	/// -640, and a strip dragged right from -1280 to -1000 gets -640. A strip exactly on its target
	/// stops.
	/// </summary>
	void MoveHowTo(){
		Vector3 howToPos = howTo.position;
		int gab = 640;

		//ipad 버전
		if(GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.IPAD){				 
			gab = 720;	
		}
		
		//가장 가까운 곳, 호출시에는 destination에 위치, 플라이 및 뒤로가기에는 다음동작할 위치
		if(nNextHowtoPos > howToPos.x){
			if(howToPos.x > -gab){
				nNextHowtoPos = -gab;
			}else if(howToPos.x > -gab*2 ){
				nNextHowtoPos = -gab*2;
			}else{
				nNextHowtoPos = -gab*3;
			}	
		}else if(nNextHowtoPos < howToPos.x){
			if(howToPos.x < -gab*2 ){
				nNextHowtoPos = -gab*2;
			}else if(howToPos.x < -gab){
				nNextHowtoPos = -gab;
			}else{
				nNextHowtoPos = 0;
			}
		}else{
			bHowToMove = false;
		}
	}
}
