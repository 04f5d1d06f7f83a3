/*
 * Runs the map-selection screen. It turns touches and the Escape key into picking a map, opening a
 * sliding menu, store or harbor button panel, loading a fishing scene, or returning to scene 1.
 * The touch handlers set mode flags such as bSelected, bMenu, bStore and bHarbor, and call Back,
 * Launch, Menu, Store or Harbor. Update then finishes each transition by polling menuButton and
 * mapInfoUI until their animations end. GlobalData's GameStatus and GuiStatus carry the chosen
 * screen between this class and the UI frame objects.
 */
using UnityEngine;
public class MapSelectManager : MonoBehaviour
{
	public MapSelectCamera	cam;
	public GameObject		sceneRoot;
	public GameObject		uiBack;
	public UILayOut			layOut;
	public UIMenuButton		menuButton;
	public UIMapInfo		mapInfoUI;
	/// <summary>
	/// Indexed by map number. Entries 0 to 4 are the maps cycled by the arrows, and Back resets
	/// entries 5 and 6 when the store or harbor panel closes.
	/// </summary>
	public MapPointer[]		mapPointer;
	public GameObject		popupPrefab;
	public AudioSource		backMusic;
	public GameObject		loading;
	public FullVersionButton fullVersion;
	
	UIPopupMessage			popupMsg;
	
	/// <summary>
	/// Finger that pressed the current button. Releases from any other finger are ignored by
	/// TouchEnded and CheckTouchMenu.
	/// </summary>
	int			fingerId;
	/// <summary>
	/// Map shown while bSelected is true. The arrows keep it within 0 to 4, and Launch loads scene
	/// selectedIndex + 4.
	/// </summary>
	int			selectedIndex;
	/// <summary>
	/// Panel button pressed on touch begin (0 to 3), or -1 when the press hit none. A release acts
	/// only when it lands on this same button.
	/// </summary>
	int			menuSelect;
	bool		bSelected;
	bool		bSelectOut;
	bool		bBackSelect;
	bool		bMenuSelect;
	bool		bMenu;
	bool		bStore;
	bool		bHarbor;
	/// <summary>
	/// True while the panel slides out. Update waits for menuButton.MoveOutEnd before it restores
	/// the map screen or opens the chosen screen.
	/// </summary>
	bool		checkMenuBack;
	bool		checkMenuIn;
	/// <summary>
	/// Set when a panel button chose a screen, so that Back and Update open that screen instead of
	/// returning to the map list.
	/// </summary>
	bool		startUI;
	bool		bPopup;
	/// <summary>
	/// Read through MapSelecting. It is false while a map, the menu, the store or the harbor is
	/// open.
	/// </summary>
	bool		mapSelectEnable;
	/// <summary>
	/// Set at the end of each Update. The touch handlers return at once while it is false and clear
	/// it when they run through, which limits touch handling to one pass per frame.
	/// </summary>
	bool		bCheckTouch;
	
	/// <summary>
	/// Once set, Update does nothing but remove the loading overlay.
	/// </summary>
	bool		bLoading;
	AsyncOperation		async;
	GameObject			loadingObject;
	
	TutorialManager		tutorial;
	/// <summary>
	/// Time of the last Escape action, used to space repeated presses 0.5 seconds apart.
	/// </summary>
	float				backBtnTouchTime;
	
	void
	Start()
	{
		if (GlobalData.freeVersion) {
			TapJoy.GetTapPoints();
			TapJoy.HideDisplayAd();
		}
		uiBack.active = false;
		mapSelectEnable = true;
		layOut.HideArrow();
		backMusic.volume = GlobalData.Instance().option.musicVolume;
		GlobalData.Instance().BackMusic = backMusic;
		layOut.ShowTitle();
		if (GlobalData.freeVersion) {
			layOut.ShowTapjoy();
		} else {
			fullVersion.HideButton();
		}
		tutorial = GlobalData.Instance().tutorial;
		// Tutorial 0 is shown first. Only after it has ended does tutorial 1 appear, always
		// together with tutorial 2.
		if (!tutorial.IsEnded(0)) {
			tutorial.ViewTutorial(0);
		} else if (!tutorial.IsEnded(1)) {
			tutorial.ViewTutorial(1);
			tutorial.ViewTutorial(2);
		}
		GlobalData.Instance().fileIO.DataSave();
		// Starting the timer here means an Escape press held from the previous scene is not acted
		// on for the first 0.5 seconds.
		backBtnTouchTime = Time.time;
	}
	
	void
	Update()
	{
		if (bLoading) {
			// The loading overlay stays up until the asynchronous scene load reports done.
			if (loadingObject != null && async.isDone) {
				Destroy(loadingObject);
				loadingObject = null;
			}
			return;
		}
		
		// GetKey is true on every frame the key is held, so the 0.5 second gap is what stops one
		// press from stepping back several screens. For example, an action at t=10.2 blocks the
		// next until after t=10.7.
		if (Input.GetKey(KeyCode.Escape) && (Time.time - backBtnTouchTime > 0.5f)) {
			backBtnTouchTime = Time.time;
			{
				UIFrameProcess objFrameProcess
					= (FindObjectOfType(typeof(UIFrameProcess))) as UIFrameProcess;
				// While the reel-modify screen is open, Escape first closes its popup and then the
				// screen itself, and leaves this manager's state alone.
				if (objFrameProcess.frameStatOption.IsModifyReel == true) {
					if (objFrameProcess.frameStatOption.IsPopup == true) {
						objFrameProcess.frameStatOption.destoryPopup();
					} else {
						objFrameProcess.frameStatOption.ModifyReelEnd();
					}
				} else {
					// While this manager's own popup is open, Escape is ignored; the popup closes
					// only through its buttons in TouchBegin.
					if (bPopup == false) {
						Back();
						audio.volume = GlobalData.Instance().option.soundVolume;
						audio.Play();
					}
				}
			}
	    }
		
		// During the slide-out, the backdrop fades by 0.01 alpha per frame, but only when
		// returning to the map list (GameStatus MENU). Starting from 0.8, it reaches zero after 80
		// frames.
		if (checkMenuBack) {
			if (GlobalData.Instance().GameStatus == OBJ_STATE.MENU) {
				Color c = uiBack.renderer.material.color;
				c.a -= 0.01f;
				uiBack.renderer.material.color = c;
			}
			if (menuButton.MoveOutEnd) {
				checkMenuBack = false;
				if (GlobalData.Instance().GameStatus == OBJ_STATE.MENU) {
					uiBack.active = false;
					Color c = uiBack.renderer.material.color;
					// Alpha is reset to 0.8 so the next opening of the backdrop starts at full
					// strength.
					c.a = 0.8f;
					uiBack.renderer.material.color = c;
					mapSelectEnable = true;
				}
				if (startUI) {
					if (GlobalData.Instance().GuiStatus == GUI_STATE.EXIT_MENU) {
						// The exit choice loads scene 11 additively only after the panel has
						// finished sliding out.
						Application.LoadLevelAdditive(11);
					}
					startUI = false;
				}
			}
			// Returning here skips setting bCheckTouch, so touches are ignored for the whole panel
			// animation.
			return;
		} else if (checkMenuIn) {
			if (menuButton.MoveInEnd) {
				checkMenuIn = false;
			}
			return;
		} else if (bSelectOut) {
			if (GlobalData.Instance().GameStatus != OBJ_STATE.FISHING) {
				Color c = uiBack.renderer.material.color;
				c.a -= 0.01f;
				uiBack.renderer.material.color = c;
			}
			// Waits until the map info panel has finished sliding out. Launch and Back both set
			// bSelectOut, and GameStatus tells the two cases apart.
			if (!mapInfoUI.InfoOut) {
				bSelectOut = false;
				if (GlobalData.Instance().GameStatus == OBJ_STATE.FISHING) {
					DestroyScene();
					// The map scene replaces this one, and scene 3 is added on top. For example,
					// map 2 loads scene 6.
					async = Application.LoadLevelAsync(selectedIndex + 4);
					Application.LoadLevelAdditiveAsync(3);
					//-------------------------
					bLoading = true;
					loadingObject = Instantiate(loading) as GameObject;
					//-------------------------
					uiBack.active = false;
					GlobalData.Instance().fileIO.DataSave();
				} else {
					// Back to the map list: the backdrop is hidden and its alpha restored.
					Color c = uiBack.renderer.material.color;
					uiBack.gameObject.active = false;
					c.a = 0.8f;
					uiBack.renderer.material.color = c;
					mapSelectEnable = true;
				}
			}
		}
		
		
		bCheckTouch = true;
	}
	
	void
	DestroyScene()
	{
		Destroy(sceneRoot);
		Destroy(gameObject);
	}
	
	
	void TouchBegin(Touch touch) {
		// Called per touch phase. If the frame's touch check has already run, the touch is
		// dropped.
		if (!bCheckTouch) return;
		
		Vector3 v = touch.position;
		if (bSelected) {
			// While a popup is open, only its buttons respond. Any button index above 0 closes it
			// and calls Back to return to the map list.
			if (bPopup) {
				int index = popupMsg.CheckButtonTouch(v);
				if (index > 0) {
					popupMsg.DestroyPopup();
					Destroy(popupMsg.gameObject.transform.parent.gameObject);
					popupMsg = null;
					bPopup = false;
					Back();
				}
				return;
			}
			// Screen.width / 3 is integer division. At a width of 1024 it gives 341, so the next
			// arrow covers x > 683 within 180 pixels above or below the vertical center.
			float  width = Screen.width / 3;
			if (v.x > Screen.width - width && v.y > Screen.height * 0.5f - 180f && v.y < Screen.height * 0.5f + 180f) {
				// If mapInfoUI refuses the change, the selection and camera stay put.
				if (!mapInfoUI.NextMap()) {
					return;
				}
				mapPointer[selectedIndex].AnimReset();
				selectedIndex++;
				// Wraps forward from map 4 to map 0.
				if (selectedIndex > 4) selectedIndex = 0;
				cam.SetSelectMap(selectedIndex);
				mapPointer[selectedIndex].AnimStart();
			} else if (v.x < width && v.y > Screen.height * 0.5f - 180f && v.y < Screen.height * 0.5f + 180f) {
				if (!mapInfoUI.PrevMap()) {
					return;
				}
				mapPointer[selectedIndex].AnimReset();
				selectedIndex--;
				// Wraps back from map 0 to map 4.
				if (selectedIndex < 0) selectedIndex = 4;
				cam.SetSelectMap(selectedIndex);
				mapPointer[selectedIndex].AnimStart();
			} else if (v.x > Screen.width * 0.5f - width * 0.5f && v.x < Screen.width * 0.5f + width * 0.5f
				&& v.y > Screen.height * 0.5f - 150f && v.y < Screen.height * 0.5f + 150f ) {
				// The center box, one third of the screen wide and 300 pixels tall around the
				// center, launches the shown map.
				Launch();
			}
		} else if (bMenu || bStore || bHarbor) {
			CheckTouchMenu(touch);
		} else {
			// The menu and free-version buttons do not respond while a quest sub-screen is open.
			if (GlobalData.Instance().GameStatus != OBJ_STATE.QUEST) {
				Vector3 vv = v;
				// The menu button is hit-tested in TouchManager's converted coordinates, while the
				// free-version button below uses the raw screen position.
				TouchManager.TouchPoint(ref vv.x, ref vv.y, true);

				if (layOut.CheckMenuButton(vv)) {
					fingerId = touch.fingerId;
					layOut.SetMenuButtonState(true);
					bMenuSelect = true;
				} else if (layOut.CheckTapjoyTouch(v)) {
					fingerId = touch.fingerId;
					layOut.SetTapjoyButtonState(true);
					bTapjoySelect = true;
				}
			}
		}
		// The back button is checked in every mode, after the others, so it takes over fingerId
		// when it is hit.
		TouchManager.TouchPoint(ref v.x, ref v.y, true);
		if (layOut.CheckBackButton(v)) {
			fingerId = touch.fingerId;
			layOut.SetBackButtonState(true);
			bBackSelect = true;
		}	
		bCheckTouch = false;
	}
	
	void TouchEnded(Touch touch) {
		if (!bCheckTouch) return;
		
		if (GlobalData.freeVersion) {
			TapJoy.GetTapPoints();
			TapJoy.HideDisplayAd();
		}
		
		// Panel touches go to CheckTouchMenu before the finger check here, because that method
		// does its own finger check.
		if (bMenu || bStore || bHarbor) {
			CheckTouchMenu(touch);
		}
		
		// Only the finger that pressed a button can release it.
		if (fingerId != touch.fingerId) return;
		
		if (GlobalData.freeVersion){
			fullVersion.CheckTouchButton(touch);
		}
		
		// A button fires only if the release still lies over it. Sliding off the button cancels it
		// and just clears the highlight.
		if (bBackSelect) {
			layOut.SetBackButtonState(false);
			bBackSelect = false;
			
			Vector3 v = touch.position;
			TouchManager.TouchPoint(ref v.x, ref v.y, true);
			if (layOut.CheckBackButton(v)) {
				Back();
				audio.volume = GlobalData.Instance().option.soundVolume;
				audio.Play();
			}
		} else if (bMenuSelect) {
			layOut.SetMenuButtonState(false);
			bMenuSelect = false;

			Vector3 v = touch.position;
			TouchManager.TouchPoint(ref v.x, ref v.y, true);
			if (layOut.CheckMenuButton(v)) {
				Menu();
				audio.volume = GlobalData.Instance().option.soundVolume;
				audio.Play();
			}
		} else if (GlobalData.freeVersion && bTapjoySelect) {
			layOut.SetTapjoyButtonState(false);
			bTapjoySelect = false;
		
			Vector3 v = touch.position;
			if (layOut.CheckTapjoyTouch(v)) {	
				SelectTapJoy();
			}
		}
		else {
			if (bBackSelect) {
				layOut.SetBackButtonState(false);
				bBackSelect = false;
			}
			if (bMenuSelect) {
				layOut.SetMenuButtonState(false);
				bMenuSelect = false;
			}
			if (GlobalData.freeVersion) {
				if (bTapjoySelect) {
					layOut.SetTapjoyButtonState(false);
					bTapjoySelect = false;
				}
			}
		}
		
		bCheckTouch = false;
	}
	
	void CheckTouchMenu(Touch touch) {
		Vector3 v = touch.position;
		float	w = Screen.width * 0.5f;
		float	h = Screen.height * 0.5f;
		TouchManager.TouchPoint(ref v.x, ref v.y, true);
		if (touch.phase == TouchPhase.Began) {
			fingerId = touch.fingerId;
			menuSelect = -1;
			// Panel buttons sit at x within plus or minus 180, in four y bands 100 units tall, in
			// TouchManager coordinates. For example, y=100 hits button 1.
			if (v.x > -180 && v.x < 180) {
				if (v.y > 200 && v.y < 300) {
					menuButton.ButtonSelect(0, true);
					menuSelect = 0;
				} else if (v.y > 50 && v.y < 150) {
					menuButton.ButtonSelect(1, true);
					menuSelect = 1;
				} else if (!bHarbor && v.y > -100 && v.y < 0) {
					menuButton.ButtonSelect(2, true);
					menuSelect = 2;
				} else if (!bHarbor && v.y > -250 && v.y < -150) {
					menuButton.ButtonSelect(3, true);
					menuSelect = 3;
				}
			}
		} else if (touch.phase == TouchPhase.Ended) {
			// Ignores releases from a finger other than the one that pressed.
			if (fingerId != touch.fingerId) return;
			if (v.x > -180 && v.x < 180) {
				if (v.y > 200 && v.y < 300) {
					// A release on a different button than the one pressed only removes the
					// pressed button's highlight.
					if (menuSelect != 0) {
						menuButton.ButtonSelect(menuSelect, false);
						return;
					}
					menuButton.ButtonSelect(0, false);
					// Button 0 opens NEWGAME_MENU from the menu, STORE_FISH from the store and
					// HARBOR_MONEY from the harbor. QUEST and startUI make Back open that screen
					// instead of the map list.
					if (bMenu) {
						GlobalData.Instance().GuiStatus = GUI_STATE.NEWGAME_MENU;
					} else if (bStore) {
						GlobalData.Instance().GuiStatus = GUI_STATE.STORE_FISH;
					} else {
						GlobalData.Instance().GuiStatus = GUI_STATE.HARBOR_MONEY;
					}
					GlobalData.Instance().GameStatus = OBJ_STATE.QUEST;
					
					startUI = true;
					audio.volume = GlobalData.Instance().option.soundVolume;
					print("aaaaaaaa");
					Back();
					audio.Play();
				} else if (v.y > 50 && v.y < 150) {
					if (menuSelect != 1) {
						menuButton.ButtonSelect(menuSelect, false);
						return;
					}
					menuButton.ButtonSelect(1, false);
					startUI = true;
					GlobalData.Instance().GameStatus = OBJ_STATE.QUEST;
					if (bMenu) {
						GlobalData.Instance().GuiStatus = GUI_STATE.LOADGAME_MENU;
					} else if (bStore) {
						GlobalData.Instance().GuiStatus = GUI_STATE.STORE_LURE;
					} else {
						GlobalData.Instance().GuiStatus = GUI_STATE.HARBOR_ITEM;
					}
					Back();
					audio.volume = GlobalData.Instance().option.soundVolume;
					audio.Play();
				} else if (!bHarbor && v.y > -100 && v.y < 0) {
					if (menuSelect != 2) {
						menuButton.ButtonSelect(menuSelect, false);
						return;
					}
					menuButton.ButtonSelect(2, false);
					startUI = true;
					GlobalData.Instance().GameStatus = OBJ_STATE.QUEST;
					// Only the menu and store reach this branch, because the band test excludes
					// the harbor, so the else case is the store.
					if (bMenu) {
						GlobalData.Instance().GuiStatus = GUI_STATE.LOADGAME_RESUME;
					} else {
						GlobalData.Instance().GuiStatus = GUI_STATE.HARBOR_REEL;
					}
					print("ccccccccc");
					Back();
					audio.volume = GlobalData.Instance().option.soundVolume;
					audio.Play();
				} else if (!bHarbor && v.y > -250 && v.y < -150) {
					if (menuSelect != 3) {
						menuButton.ButtonSelect(menuSelect, false);
						return;
					}
					menuButton.ButtonSelect(3, false);
					// Button 3 gives EXIT_MENU from the menu and HARBOR_CHAPTER from the store.
					if (bMenu) {
						GlobalData.Instance().GuiStatus = GUI_STATE.EXIT_MENU;
					} else {
						GlobalData.Instance().GuiStatus = GUI_STATE.HARBOR_CHAPTER;
					}
					GlobalData.Instance().GameStatus = OBJ_STATE.QUEST;
					
					startUI = true;
					print("ddddddddd");
					Back();
					audio.volume = GlobalData.Instance().option.soundVolume;
					audio.Play();
				} else {
					// A release outside all bands, or outside the x range below, just removes the
					// highlight.
					menuButton.ButtonSelect(menuSelect, false);
				}
			} else {
				menuButton.ButtonSelect(menuSelect, false);
			}
		}
	}
	
	public void SetMapSelected(int index) {
		// Ignored while anything is already open or a panel is still animating.
		if (bSelected || bMenu || bStore || bHarbor) return;
		if (checkMenuBack || checkMenuIn) return;
		
		if (!GlobalData.freeVersion && index != 5 && index != 6) {
			TapJoy.HideTapJoyBanner();
		}
		
		// Indices 5 and 6 are the store and harbor pointers. They open a panel instead of
		// selecting a map.
		if (index == 5) {
			if (GlobalData.freeVersion) {
				layOut.HideTapjoy();
				fullVersion.HideButton();
				TapJoy.ShowTapJoyBanner(false);
			}
			
			Store();
			return;
		} else if (index == 6) {
			layOut.HideMenuButton();
			if (GlobalData.freeVersion) {
				layOut.HideTapjoy();
				fullVersion.HideButton();
				TapJoy.ShowTapJoyBanner(false);
			}
			
			Harbor();
			return;
		}
		
		// Selects a real map: the camera moves to it, the info panel fills in, and the arrows
		// appear.
		bSelected = true;
		selectedIndex = index;
		cam.SetSelectMap(index);
		uiBack.active = true;
		mapInfoUI.SelectMap(index);
		layOut.HideMenuButton();
		if (GlobalData.freeVersion) {
			layOut.HideTapjoy();
			fullVersion.HideButton();
		}
		layOut.ShowArrow();
		mapSelectEnable = false;
		
		tutorial.HideTutorial();
	}
	
	public void SetMapBack() {
		// Does nothing unless a map is selected. It resets that map's pointer animation and
		// returns the camera to the overview.
		if (!bSelected) return;
		mapPointer[selectedIndex].AnimReset();
		bSelected = false;
		selectedIndex = 0;
		cam.ResetCamera();
	}
	
	void Launch() {
		if (GlobalData.Instance().GameStatus == OBJ_STATE.FISHING) {
			return;
		}
		if (!bSelected) return;
		// SelectOut runs before the lure, rod and ticket checks, so it is called even when a popup
		// then stops the launch.
		if (!mapInfoUI.SelectOut()) return;
		
		// Launching needs a selected lure and at least one lure in stock; otherwise a popup is
		// shown and bPopup blocks further input.
		if( Player.Instance().SelectLure < 0 || Player.Instance().GetLureCount() == 0 )
		{
			GameObject popup = Instantiate(popupPrefab) as GameObject;
			popupMsg = popup.transform.GetChild(0).GetComponent<UIPopupMessage>();
			popupMsg.CreatePopup(2);
			popupMsg.PopupMessage(20, new Vector3(0.0f, -25.0f, -10.0f));
			popupMsg.PopupButton(4);
			bPopup = true;
			return;
		}
		
		// A selected rod with a CurDuration below 1 also blocks the launch.
		if( Player.Instance().GetSelectRodData().CurDuration < 1.0f )
		{
			GameObject popup = Instantiate(popupPrefab) as GameObject;
			popupMsg = popup.transform.GetChild(0).GetComponent<UIPopupMessage>();
			popupMsg.CreatePopup(2);
			popupMsg.PopupMessage(21, new Vector3(0.5f, 0.5f, -10.0f));
			popupMsg.PopupButton(4);
			bPopup = true;
			return;
		}
		
		// Map 0 needs no ticket. Any other map first uses up a PASS_11 item, and otherwise a
		// ticket whose item id is group. Maps 1 and 2 use 0, map 3 uses 1 and map 4 uses 2.
		// boatName names the missing ticket in the popup.
		if (selectedIndex != 0) {
			int group;
			string boatName = string.Empty;
			if (selectedIndex == 1 || selectedIndex == 2) {
				group = 0;
				boatName = "Sea Boat Ticket";
			} else {
				group = selectedIndex - 2;
				if (selectedIndex == 3) {
					boatName = "Luxury Boat Ticket";
				} else {
					boatName = "Icebreaker Ticket";
				}
			}
			int index = Player.Instance().FindItem((int)ItemNameManager._ItemName.PASS_11);
			if (index >= 0) {
				Player.Instance().RemoveItem(index, 1);
			} else {
				index = Player.Instance().FindItem(group);
				if (index >= 0) {
					Player.Instance().RemoveItem(index, 1);
				} else {
					GameObject popup = Instantiate(popupPrefab) as GameObject;
					popupMsg = popup.transform.GetChild(0).GetComponent<UIPopupMessage>();
					popupMsg.CreatePopup(2);
					popupMsg.PopupButton(5);
					popupMsg.PopupMessage(4, new Vector3(0.5f, -71.72f, -10.0f));
					popupMsg.PopupMessage01(boatName, new Vector3(0.5f, 68.0f, -10.0f), Color.blue);		
					bPopup = true;
					return;
				}
			}
		}
		
		// bSelectOut together with the FISHING status lets Update load the map scene once the info
		// panel has slid out.
		layOut.HideArrow();
		bSelectOut = true;
		cam.ResetCamera();
		
		GlobalData.Instance().GameStatus = OBJ_STATE.FISHING;
	}
	
	public void Back() {
		// Ignored while a panel is sliding in or out.
		if (checkMenuBack || checkMenuIn) return;
		
		// From a selected map, it slides the info panel out, and Update then fades and hides the
		// backdrop.
		if (bSelected) {
			if (!mapInfoUI.SelectOut()) return;
			layOut.HideArrow();
			bSelectOut = true;
			
			SetMapBack();
			layOut.ShowMenuButton();
			if (GlobalData.freeVersion) {
				layOut.ShowTapjoy();
				fullVersion.ShowButton();
				TapJoy.HideTapJoyBanner();
			}
		} else if (bMenu) {
			menuButton.MoveOut();
			bMenu = false;
			checkMenuBack = true;
			if (startUI) {
				if (GlobalData.Instance().GuiStatus == GUI_STATE.EXIT_MENU) {
					layOut.HideTitle();
				} else {
					UIFrameProcess.Instance().FrameStart();
					if (GlobalData.Instance().GuiStatus == GUI_STATE.NEWGAME_MENU) {
						layOut.SetTitleText(2);
					} else if (GlobalData.Instance().GuiStatus == GUI_STATE.LOADGAME_MENU) {
						layOut.SetTitleText(3);
					} else if (GlobalData.Instance().GuiStatus == GUI_STATE.LOADGAME_RESUME) {
						layOut.SetTitleText(5);
					}
				}
			} else {
				layOut.SetTitleText(0);
				layOut.ShowMenuButton();
				if (GlobalData.freeVersion) {
					layOut.ShowTapjoy();
					fullVersion.ShowButton();
					TapJoy.HideTapJoyBanner();
				}
			}
		} else if (bStore) {
			menuButton.MoveOut();
			bStore = false;
			checkMenuBack = true;
			if (startUI) {
				UIFrameProcess.Instance().FrameStart();
				if (GlobalData.Instance().GuiStatus == GUI_STATE.STORE_FISH) {
					layOut.SetTitleText(8);
				} else {
					layOut.SetTitleText(4);
				}
			} else {
				mapPointer[5].AnimReset();
				layOut.SetTitleText(0);
				layOut.ShowMenuButton();
				if (GlobalData.freeVersion) {
					layOut.ShowTapjoy();
					fullVersion.ShowButton();
					TapJoy.HideTapJoyBanner();
				}
			}
		} else if (bHarbor) {
			menuButton.MoveOut();
			bHarbor = false;
			checkMenuBack = true;
			if (startUI) {
				if (GlobalData.Instance().GuiStatus == GUI_STATE.HARBOR_MONEY) {
					UIFrameProcess.Instance().FrameStart();
				} else {
					// Harbor choices other than money load scene 12 additively.
					Application.LoadLevelAdditiveAsync(12);
					layOut.SetTitleText(7);
				}
			} else {
				mapPointer[6].AnimReset();
				layOut.SetTitleText(0);
				layOut.ShowMenuButton();
				if (GlobalData.freeVersion) {
					layOut.ShowTapjoy();
					fullVersion.ShowButton();
					TapJoy.HideTapJoyBanner();
				}
			}
		} else if (GlobalData.Instance().GameStatus == OBJ_STATE.QUEST) {
			if (GlobalData.Instance().GuiStatus == GUI_STATE.EXIT_MENU) {
				FishNetManager manager
					= (FishNetManager)FindObjectOfType(typeof(FishNetManager));
				Destroy(manager.gameObject);
				layOut.ShowTitle();
			} else if (GlobalData.Instance().GuiStatus == GUI_STATE.HARBOR_ITEM) {
				QuestSceneManager quest = (QuestSceneManager)FindObjectOfType(typeof(QuestSceneManager));
				if (!quest.SceneClose()) {
					return;
				}
			} else {
				UIFrameProcess frameProcess
					= (UIFrameProcess)FindObjectOfType(typeof(UIFrameProcess));
				if (!frameProcess.FrameShow) {
					return;
				}
				if (!frameProcess.HideUIFrame()) {
					return;
				}
			}
			// Restores the status saved before the quest, re-enables the scene and reopens the
			// panel that started it.
			GlobalData.Instance().GameStatus = GlobalData.Instance().PreGameStatus;
			Enable();
			if (GlobalData.Instance().GuiStatus == GUI_STATE.HARBOR_ITEM || GlobalData.Instance().GuiStatus == GUI_STATE.HARBOR_MONEY) {
				Harbor();
			} else if (GlobalData.Instance().GuiStatus != GUI_STATE.STORE_FISH && GlobalData.Instance().GuiStatus <= GUI_STATE.LOADGAME_MENU) {
				Menu();
			} else {
				Store();
			}
			GlobalData.Instance().fileIO.DataSave();
		} else {					
			// When nothing is open, Back leaves the screen by replacing it with scene 1.
			DestroyScene();
			async = Application.LoadLevelAsync(1);
			//-------------------------
			bLoading = true;
			loadingObject = Instantiate(loading) as GameObject;
			
			GlobalData.Instance().tutorial.HideTutorial();
			//-------------------------
		}
	}
	
	void Menu() {
		// Opens panel type 0 with the backdrop. checkMenuIn makes Update block touches until the
		// panel finishes sliding in.
		uiBack.active = true;
		menuButton.CreateButton(0);
		menuButton.MoveButton();
		layOut.SetTitleText(1);
		layOut.HideMenuButton();
		if (GlobalData.freeVersion) {
			layOut.HideTapjoy();
			fullVersion.HideButton();
		}
		bMenu = true;
		checkMenuIn = true;
		mapSelectEnable = false;
		
		tutorial.HideTutorial();
		
		TapJoy.HideDisplayAd();
	}
	
	void Store() {
		// Opens panel type 1 the same way as Menu, with the store title.
		uiBack.active = true;
		menuButton.CreateButton(1);
		menuButton.MoveButton();
		layOut.SetTitleText(4);
		layOut.HideMenuButton();
		if (GlobalData.freeVersion) {
			layOut.HideTapjoy();
			fullVersion.HideButton();
			TapJoy.ShowTapJoyBanner(false);
		}
		bStore = true;
		checkMenuIn = true;
		mapSelectEnable = false;
		
		tutorial.HideTutorial();
		TapJoy.ShowTapJoyBanner(false);
	}
	
	void Harbor() {
		// Opens panel type 2, the harbor panel, which has two buttons in CheckTouchMenu.
		uiBack.active = true;
		menuButton.CreateButton(2);
		menuButton.MoveButton();
		layOut.SetTitleText(6);
		layOut.HideMenuButton();
		if (GlobalData.freeVersion) {
			layOut.HideTapjoy();
			fullVersion.HideButton();
			TapJoy.ShowTapJoyBanner(false);
		}
		bHarbor = true;
		checkMenuIn = true;
		mapSelectEnable = false;
		tutorial.HideTutorial();
	}
	
	public void Disable() {
		// Hides or shows the whole map scene, for example while a quest sub-screen is open; Back
		// calls Enable when that screen closes.
		sceneRoot.SetActiveRecursively(false);
	}
	
	public void Enable() {
		sceneRoot.SetActiveRecursively(true);
		mapInfoUI.FishNameClear();
	}
	
	/// <summary>
	/// True only while the plain map list is showing with nothing selected or open.
	/// </summary>
	public bool MapSelecting {
		get { return mapSelectEnable; }
	}
	
	public void SetSoundVolume() {
		backMusic.volume = GlobalData.Instance().option.musicVolume;
	}
	
	void 
	ResetTapPoints()
	{
		queryingTapPoints = true;
	}
	
	public void 
	SelectTapJoy()
	{
		// Reached from TouchEnded when the free-version button is released over it.
		if (GlobalData.freeVersion) {
			TapJoy.HideTapJoyBanner();
			TapJoy.ShowOffers();
		}
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();
		queryingEarnedCurrency = true;
	}
	
	//------------------------------------------------
	// Tapjoy
	//------------------------------------------------
	bool bTapjoySelect;
	
	bool queryingEarnedCurrency;
	bool queryingTapPoints;
	int prvTotalBuck;
	int nexTotalBuck;
}
