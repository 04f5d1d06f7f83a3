/*
 * Drives one persistent full-screen menu that has several modes: stats and options, fish sales, a
 * premium shop, and a 3D item carousel used to equip, buy, sell and repair rods, lines, lures and
 * other items. ShowUIFrame records the mode in frameType and prepares the matching sub-frame, and
 * FrameStart starts it. Update then waits for the entry animation, runs the carousel slide, the
 * animated balance count and the model spin, and after HideUIFrame waits for the exit animation.
 * Taps go to an open popup, the arrows, the centre model or the tab buttons; confirming a popup
 * runs PopupClose, which changes Player data, sets coinTarget for CoinCount and saves. The
 * uiObject array holds the centre, next and previous models and is shared by every carousel
 * method.
 */
using UnityEngine;


public class UIFrameProcess : MonoBehaviour {

	/// <summary>
	/// The values index the soundEffect array, so the clips assigned to soundEffect must be in the
	/// same order as these members.
	/// </summary>
	private enum _Effect {
		snd_Button_Ok = 0,				// 기본 확인 버튼 터치	
		snd_Button_Cancel,				// 기본 취소 버튼 터치
		snd_Purchase,					// 구입
        snd_Comp_Quest,					// 퀘스트 성공
        snd_Equip,						// 장착 변경
        snd_Upgrade_success,			// 업그레이드 성공
        snd_Upgrade_Failed,				// 업그레이드 실패
        snd_Lottery_Open,				// 복주머니 개봉
        snd_Item_Move,					// 아이템 이동 줌
	};

    /// <summary>
    /// Cached by Instance() on the first call and returned on every later call.
    /// </summary>
    private static UIFrameProcess s_Instance = null;

	public UIFrameObject frameObject;			// 프레임 내 레벨작 오브젝트들
	public UI_FrameStatOption frameStatOption;	// 캐릭터 스탯/옵션 프레임
	public UISalesManager frameSalesFish;		// 생선 판매 프레임
	public UIBucksShop bucksShop;				// 판테온 상점 프레임

	public ObjectSetup rodObject;				// 낚시대 프리팹 묶음
	public ObjectSetup lineObject;				// 낚시줄 프리팹 묶음
	public ObjectSetup itemObject;				// 아이템 프리팹 묶음

	public BackPlaneControl backPlane;			// 프레임 안 배경
	public ItemNameManager itemName;			// 아이템이름 처리

	public Transform objRoot;					// 오브젝트들의 부모
	public Transform[] rodPos;					// 낚시대 위치 정보
	public Transform[] lurePos;					// 루어 위치 정보
	public Transform[] linePos;					// 낚시줄 위치 정보
	public Transform[] itemPos;					// 아이템 위치 정보

	public GameObject frameRoot;				// 아이템함 오브젝트 전체
	public GameObject objectCamera;				// 아이템모델(아이템함 오브젝트)전용 카메라
	public GameObject mainCamera;				// 프레임(UI) 전용 카메라
	public GameObject upCamera;					// 전체 UI 카메라

	public GameObject popupPrefab;				// 팝업 프리팹s

	public AudioClip[] soundEffect;				// 효과음

	/// <summary>
	/// The open popup's message component sits on the first child of an instance of popupPrefab;
	/// TouchEnded destroys that instance's root when a popup button is hit.
	/// </summary>
	private UIPopupMessage popupMsg;			// 팝업
	/// <summary>
	/// Recorded by TouchBegin only while bTouched is false, so the first finger down owns the
	/// gesture and TouchEnded ignores releases from any other finger.
	/// </summary>
	private int fingerId;						// 터치 아이디
	private bool bTouched;						// 터치판정

	/// <summary>
	/// Holds a _GuiStatus value. Several checks use frameType &gt;= GUI_INVENTORY to mean the
	/// carousel modes and SelectItem uses &lt;= GUI_INVENTORY, so these checks depend on the
	/// numeric order of the _GuiStatus members.
	/// </summary>
	private int frameType;						// 0:캐릭터 스탯, 1:환경설정, 3:판테온 상점, 5:생선판매, 6:장착, 7: 상점 아이템구입, 8: 상점 아이템판매, 9: 상점 아이템수리
	/// <summary>
	/// Also the tab number passed to ChangeTab. TouchBegin and TouchEnded treat values below 2 as
	/// the rod and line tabs, which are the only tabs with repair and upgrade buttons.
	/// </summary>
	private int selectTab;						// 0:낚시대, 1:낚시줄, 2:루어, 3:기타아이템

	/// <summary>
	/// In GUI_SHOP this is an index into GlobalData's catalogue ObjectSetup lists. In the other
	/// carousel modes it is a position in the player's own list, which GetRodID, GetLineID,
	/// GetLureID or GetItemID turn into an object id.
	/// </summary>
	private int itemIndex;						// 선택 중인 아이템의 index
	/// <summary>
	/// The balance that CoinCount moves Player.Coins, or Player.Bucks when bucksCount is true,
	/// towards a little at a time on each frame.
	/// </summary>
	private int coinTarget;						// 코인/판테온 족보값
	/// <summary>
	/// Set by SelectItem from the chosen item's id. TouchEnded uses it to decide whether the popup
	/// has quantity arrows and which currency limits the maximum.
	/// </summary>
	private int selectItemId;					// 선택 중인 기타 아이템의 ID

	/// <summary>
	/// Written at the end of SetRodData, SetLineData, SetLureData and SetItemData with the 10000000
	/// bucks offset removed. PopupClose adds it to coins for rod and line sales and multiplies it
	/// by quantity for lure sales.
	/// </summary>
	private int itemCost;						// 선택한 아이템을 구매/판매할 경우의 가격
	/// <summary>
	/// Kept between 1 and the computed maximum by the popup arrows in TouchEnded, and reset to 1
	/// whenever SelectItem opens a popup with quantity controls.
	/// </summary>
	private int quantity;						// 루어 수량 변경용

	/// <summary>
	/// Carousel slots: 0 is the centre model, 1 the next entry and 2 the previous entry. Each slot
	/// takes its pose from the same index of rodPos, linePos, lurePos or itemPos.
	/// </summary>
	GameObject[] uiObject;						// UI 오브젝트들

	/// <summary>
	/// SmoothDamp velocity state for the outgoing centre model (vel1) and the incoming model
	/// (vel2). Both are reset to zero when a slide ends or MoveStop snaps it, so the next slide
	/// starts from rest.
	/// </summary>
	float vel1 = 0;	// MoveTo용 변수
	float vel2 = 0;

	private bool bStart = false;				// 시작했는가?
	private bool frameShow = false;				// 프레임을 표시하고있는가?
	private bool frameHide = false;				// 프레임을 숨기고있는가?

	/// <summary>
	/// At most one slide runs at a time, because MoveNext clears movePrev and MovePrev clears
	/// moveNext before either sets its own flag.
	/// </summary>
	private bool moveNext = false;				// 아이템 좌우 이동
	private bool movePrev = false;
	/// <summary>
	/// While true, TouchEnded sends every release to the popup, Update stops the spin, and
	/// HideUIFrame refuses to close the frame.
	/// </summary>
	private bool bPopup = false;				// 팝업중인가
	/// <summary>
	/// Marks the prize popup opened by LotteryPrize. Its button only closes the popup and does not
	/// run PopupClose again.
	/// </summary>
	private bool bLottery = false;				// 복주머니 오픈
	/// <summary>
	/// While true, Update calls CoinCount on each frame and SelectItem ignores taps on the centre
	/// model. ChangeTab and HideUIFrame end the count early by assigning coinTarget directly.
	/// </summary>
	private bool bCoinCount = false;			// 코인/판테온 카운트 중인가
	/// <summary>
	/// Chooses the balance that CoinCount moves. PopupClose sets it to false at the start of every
	/// confirmed action and sets it to true again only for purchases priced in bucks.
	/// </summary>
	private bool bucksCount = false;			// 카운트 대상이 판테온인가
	/// <summary>
	/// Recomputed whenever item info is refreshed. It stops the spin and makes a centre tap open
	/// the disabled-item popup in the inventory, or do nothing in the shop modes.
	/// </summary>
	private bool bItemDisable = false;			// 이 아이템은 구매/판매/수리/강화/장착이 불가능한가
	/// <summary>
	/// bSelectRepair and bSelectUpgrade are set in TouchBegin when the press lands on the matching
	/// button. PopupClose clears them when the popup is answered and uses them to choose its
	/// inventory branch.
	/// </summary>
	private bool bSelectRepair = false;			// 수리 선택 중인가
	private bool bSelectUpgrade = false;		// 강화 선택 중인가
	/// <summary>
	/// Set by NoBucks, so that confirming the not-enough-bucks popup only closes it.
	/// </summary>
	private bool bNobucks = false;				// 선택한 아이템을 구매할 판테온이 없는가

	/// <summary>
	/// Saved rotations of the item-tab models. PopupClose uses index 0 to restore the centre item's
	/// rotation when it returns the item to its slot.
	/// </summary>
	Quaternion[] itemRot;						// 화살표 이동시의 주사위, 생선 모델 imsi rotation 값 저장

	/// <summary>
	/// Update sets this only after the show phase, the hide phase and the mode check have all
	/// passed. Both touch handlers return at once while it is false, so touches that arrive before
	/// Update reaches that point are ignored.
	/// </summary>
	private bool bCheckTouch = false;			// 프레임 실행후 한번 터치를 무시하기 위해

	/// <summary>
	/// Scales the x limits of the arrow hit zones in TouchEnded. Awake sets it to 0.889 for one
	/// device model reported by GlobalData; for example, the right-arrow limit of 220 then becomes
	/// 195.58.
	/// </summary>
	float xRatio = 1.0f;                        // Galaxy Tab 해상도 이슈
    /// <summary>
    /// Set by ShowUIFrame in shop mode from the tutorial's decision. While true, TouchEnded only
    /// checks the tutorial button and HideUIFrame refuses to close the frame.
    /// </summary>
    private bool bEquipHelp;

    /// <summary>
    /// True from the end of the entry animation until FrameHideUpdate finishes the exit.
    /// </summary>
    public bool FrameShow
    {
        get
        {
            return frameShow;
        }
    }

	/// <summary>
	/// Returns the cached instance if there is one. Otherwise it looks for a UIFrameProcess in the
	/// loaded scene, and if none exists it adds the component to a new GameObject; the result is
	/// cached for later calls.
	/// </summary>
	public static UIFrameProcess Instance() {
		if (s_Instance == null) {
			s_Instance = FindObjectOfType(typeof(UIFrameProcess)) as UIFrameProcess;

			if (s_Instance == null) {
				GameObject container = new GameObject("UIFrameProcess");
				s_Instance = container.AddComponent(typeof(UIFrameProcess)) as UIFrameProcess;
			}
		}
		
		return s_Instance;
	}

	/// <summary>
	/// Allocates three carousel slots and three saved rotations, and turns all three cameras off
	/// until a frame is shown. It also marks the object DontDestroyOnLoad, so this instance and its
	/// state survive scene loads.
	/// </summary>
	void Awake() {
		Debug.Log("UIFrameProcess");
		uiObject = new GameObject[3];
		objectCamera.active = false;
		mainCamera.active = false;
		upCamera.active = false;

		itemRot = new Quaternion[3];

		// 씬이 전환되어도 파괴 되지 않도록 한다.
		DontDestroyOnLoad(gameObject);

        if (GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.GALAXY_TAB)
            xRatio = 0.889f;
	}

	// Use this for initialization
	void Start () {
		// Hides every sub-frame, the frame root and the back plane, so nothing is visible before
		// ShowUIFrame runs. The volume set here is set again before each sound is played below.
		frameObject.gameObject.SetActiveRecursively(false);
		frameStatOption.gameObject.SetActiveRecursively(false);
		bucksShop.gameObject.SetActiveRecursively(false);
		frameRoot.SetActiveRecursively(false);
		backPlane.gameObject.active = false;

		audio.volume = GlobalData.Instance().option.soundVolume;
	}
	
	// Update is called once per frame
	void Update () {

		// Nothing runs until bStart is set. While frameShow is false Update only polls the entry
		// animation, and while frameHide is true it only polls the exit animation; only carousel
		// modes get past these checks to the count, slide and spin steps.
		if(!bStart)
			return;

		if(!frameShow) {
			FrameShowUpdate();
			return;
		}
		if(frameHide) {
			FrameHideUpdate();
			return;
		}

		// Modes below GUI_INVENTORY are run by their own sub-frame components; this class only
		// waits for their animations to end.
		if(frameType < (int)_GuiStatus.GUI_INVENTORY)
			return;

		if(bCoinCount)
			CoinCount();

		// Only one branch can be active, because MoveNext and MovePrev clear each other's flag.
		if(moveNext) {
			MoveNextUpdate();
		} else if(movePrev) {
			MovePrevUpdate();
		}

		bCheckTouch = true;

		// 아이템 회전
		if(!bPopup && !bItemDisable) {
			// Turns objRoot by 2 degrees around Y on each frame. Only the centre model is parented
			// to objRoot, so it is the only model that spins.
			objRoot.Rotate(0, 2, 0);
		}
	}

	/// <summary>
	/// Tracks the first finger. In the inventory, on the rod or line tab, a press on the repair or
	/// upgrade button highlights that button and plays a sound; the action itself runs only if
	/// TouchEnded sees the release over the same button.
	/// </summary>
	void TouchBegin(Touch touch) {
		if(!bCheckTouch) return;

		if(!bTouched) {
			fingerId = touch.fingerId;
			bTouched = true;

			// 수리는 버튼을 누르는 동안 아이콘 표시
            if(frameType == (int)_GuiStatus.GUI_INVENTORY && selectTab < 2) {
                // The position is passed by reference to TouchManager.TouchPoint, so the button
                // hit tests use the coordinates that call produces.
                Vector2 pos = touch.position;
                TouchManager.TouchPoint(ref pos.x, ref pos.y, true);
				if(frameObject.CheckTouchRepair(pos)) {
					frameObject.SelectRepair(true);
					bSelectRepair = true;
					audio.clip = soundEffect[(int)_Effect.snd_Button_Ok];
					audio.volume = GlobalData.Instance().option.soundVolume;
					audio.Play();
				}
				// 강화도 버튼을 누르는 동안 아이콘 표시
                else if(frameObject.CheckTouchUpgrade(pos)) {
					frameObject.SelectUpgrade(true);
					bSelectUpgrade = true;
					audio.clip = soundEffect[(int)_Effect.snd_Button_Ok];
					audio.volume = GlobalData.Instance().option.soundVolume;
					audio.Play();
				}
			}
		}
		bCheckTouch = false;
	}

	void TouchMoved(Touch touch) {

	}

	/// <summary>
	/// Handles a release in a fixed order: the tutorial overlay first, then an open popup, then the
	/// arrows and the centre model, then a held repair or upgrade button, and finally the tab
	/// buttons. Each stage returns before the later ones are tried.
	/// </summary>
	void TouchEnded(Touch touch) {
		if(!bCheckTouch) return;

		if(!bTouched) return;

		if(fingerId == touch.fingerId) {
            Vector2 pos = touch.position;

			// 장비구매 도우미 중이라면
			if(bEquipHelp) {
				// The tutorial check uses the raw screen position; only the arrow and button tests
				// further down use the converted position.
				if(GlobalData.Instance().tutorial.CheckButton(pos)) {
					GlobalData.Instance().tutorial.CloseEquipHelp();
					bEquipHelp = false;
				}
				return;
			}

			if(bEquipHelp) return;

			// 팝업 처리
			if(bPopup) {
				// 수량 처리
				if(frameType != (int)_GuiStatus.GUI_INVENTORY) {
					// Quantity arrows exist only for lures and for items whose id is below 3 or
					// equals PHEROMONE_7. This matches the popups that SelectItem builds with
					// CreateQuantity.
					if(selectTab == (int)_SelectType.SelectType_Lure || (selectTab == (int)_SelectType.SelectType_Item && (selectItemId < 3 || selectItemId == (int)ItemNameManager._ItemName.PHEROMONE_7))) {	// 루어 및 판테온/퍼어몬 알약 거래는 수량 처리
						int arrow = popupMsg.CheckArrowTouch(pos);
						// The upper limit starts at 99. In the shop it is the balance divided by
						// itemCost, capped at 99, where lures past catalogue index 27 and items
						// with id 3 or higher use bucks and everything else uses coins; for
						// example, 250 coins and itemCost 60 give a limit of 4. In sales the limit
						// is the number of that lure owned, also capped at 99.
						int max = 99;

						// 구매는 소지금, 판매는 보유량에 따라 최대치 변경
						if(frameType == (int)_GuiStatus.GUI_SHOP) {
							int money;
							if(selectTab == (int)_SelectType.SelectType_Lure && itemIndex > 27 || (selectTab == (int)_SelectType.SelectType_Item && selectItemId >= 3)) {
								money = Player.Instance().Bucks;
							} else {
								money = Player.Instance().Coins;
							}
							if(itemCost != 0)
								max = money/itemCost;
							if(max > 99)
								max = 99;
						} else if(frameType == (int)_GuiStatus.GUI_SALES) {
							max = Player.Instance().GetLureData(itemIndex).Quantity;
							if(max > 99)
								max = 99;
						}

						// The arrows wrap around. With a limit of 4, pressing up at 4 gives 5,
						// which is over the limit and becomes 1; pressing down at 1 gives 0, which
						// becomes 4.
						if(arrow == 1) {		// 증가
							quantity++;
							if(quantity > max)
								quantity = 1;
						} else if(arrow == 2) {	// 감소
							quantity--;
							if(quantity < 1)
								quantity = max;
						}
						popupMsg.SetDigitNumber(quantity);
					}
				}

				// 버튼 처리
				int button = popupMsg.CheckButtonTouch(pos);
				// Any button number above zero closes the popup by destroying the whole prefab
				// instance. bPopup is cleared before PopupClose runs, so a popup that PopupClose
				// opens itself (LotteryPrize, NoBucks) stays marked as open.
				if(button > 0) {
					popupMsg.DestroyPopup();
					Destroy(popupMsg.gameObject.transform.parent.gameObject);
					popupMsg = null;
					bPopup = false;

					// 1번째는 복주머니를 체크
					if(bLottery) {
						// The lottery prize popup was itself opened from PopupClose, so its button
						// only closes it.
						bLottery = false;
						return;
					}

					// 복주머니가 아니라면 팝업 종료 체크
					PopupClose(button);
				}

				// Releases that do not hit a popup button leave the popup open and wait for the
				// next tap.
				bTouched = false;
				return;
			}


            // 화살표 터치 처리
			pos = touch.position;
            // The converted coordinates are centred on the carousel, so the hit zones below are
            // measured from 0,0.
            TouchManager.TouchPoint(ref pos.x, ref pos.y, true);

            // The right arrow is x above 220 times xRatio. The left arrow is x between -200 and
            // -120 times xRatio. The centre model is a square of ±80. All three zones require y
            // within ±80, and a tap outside them falls through to the buttons.
            if (pos.x > 220 * xRatio && pos.y > -80 && pos.y < 80) {
                MoveNext();
            } else if (pos.x < -120 * xRatio && pos.x > -200 * xRatio && pos.y > -80 && pos.y < 80) {
                MovePrev();
            // 정중앙 터치는 아이템 선택
            } else if (pos.x < 80f && pos.x > -80f && pos.y > -80f && pos.y < 80f) {
                SelectItem();
            // Button 터치 처리
            } else {
                // 아이템 보유 창이면서 수리도중
                if (frameType == (int)_GuiStatus.GUI_INVENTORY && selectTab < 2) {
					// 수리 버튼 처리
					if(bSelectRepair) {
						// Repair runs only if the release is still over the repair button. The
						// highlight is cleared in both cases and the tap ends here; upgrade below
						// works the same way.
						if(frameObject.CheckTouchRepair(pos)) {
							SelectRepaire();
						}
						frameObject.SelectRepair(false);
						return;
					// 강화 버튼 처리
					} else if(bSelectUpgrade) {
						if(frameObject.CheckTouchUpgrade(pos)) {
							SelectUpgrade();
						}
						frameObject.SelectUpgrade(false);									
						return;
					}
				}
            
				// Tabs 0 to 3 are tested in order. The tab highlight moves only when ChangeTab
				// accepts the switch, and ChangeTab refuses the current tab, any switch during a
				// slide, and tabs the mode forbids.
				for(int i=0; i<4; i++) {
					if(frameObject.CheckButtonTouch(i,pos) && ChangeTab(i)) {
						frameObject.SelectButton(i);
						return;
					}
				}
            
            }

			bTouched = false;
		}
		bCheckTouch = false;
	}

	/// <summary>
	/// The mode comes from GlobalData.GuiStatus. Update then enters its show phase, because
	/// frameShow is false both after Awake and after FrameHideUpdate.
	/// </summary>
	public void FrameStart() {
		ShowUIFrame(GlobalData.Instance().GuiStatus);
        mainCamera.active = true;
        bStart = true;
	}

	// 프레임 등장 연출
	private void FrameShowUpdate() {
		// Checks the move-in flag of the sub-frame that the current mode uses, and sets frameShow
		// once that flag reports the animation is done, which ends the show phase.
		print("FrameShowUpdate");

		// 스탯이나 환경설정 모드라면
		if(frameType == (int)_GuiStatus.GUI_STATINFO || frameType == (int)_GuiStatus.GUI_OPTION) {
			if(frameStatOption.MoveInEnd) {
				frameShow = true;
			}
		}
		// 생선판매
		else if(frameType == (int)_GuiStatus.GUI_FISHSALES) {
			if(frameSalesFish.IsMoveInEnd) {
				frameShow = true;
			}
		}
		// 판테온 상점
		else if(frameType == (int)_GuiStatus.GUI_BUCKSSHOP) {
			if(bucksShop.MoveInEnd) {
				frameShow = true;
			}
		}
		// 기본 UI 모드라면
        else if(frameType >= (int)_GuiStatus.GUI_INVENTORY) {
			// Once the carousel's entry animation ends, the reduced set of models that ShowUIFrame
			// built (the centre only, or the centre and next in the shop) is destroyed and
			// replaced with all three slots.
			if(frameObject.MoveEnd) {
				frameShow = true;
				backPlane.bShow = false;

				// When coming from MY_BASEMENT, the scene's MapSelectManager is disabled while the
				// frame is open; this relies on FindObjectOfType finding one.
				if(GlobalData.Instance().PreGameStatus == (int)_PreGameStatus.MY_BASEMENT) {
					MapSelectManager inst = FindObjectOfType(typeof(MapSelectManager)) as MapSelectManager;
					inst.Disable();
				}
				// 덤으로 선택창에 임시로 생성했던 아이템을 모두 파기
				Destroy(uiObject[0]);
				// The slots are set to null after Destroy so that the list builders below start
				// from empty slots.
				Destroy(uiObject[1]);
				Destroy(uiObject[2]);
				uiObject[0] = null;
				uiObject[1] = null;
				uiObject[2] = null;

				// The shop shows both arrows because its catalogue wraps around. The other modes
				// show them only when the player owns more than one rod.
				if(frameType == (int)_GuiStatus.GUI_SHOP) {		// 상점에서는 기본 프리팹을 생성
					SetShopRodList(false);
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				} else {									// 상점 외에서는 보유 아이템을 생성
					SetInventoryRodList(false);
					if(Player.Instance().GetRodCount() > 1) {
						frameObject.ShowNextButton(true);
						frameObject.ShowPrevButton(true);
					}
					else {
						frameObject.ShowNextButton(false);
						frameObject.ShowPrevButton(false);
					}
				}
			}
		}
	}

	// 프레임 퇴장 연출
	private void FrameHideUpdate() {
		// Waits for the sub-frame's exit flag, then clears bStart, frameShow and frameHide, so
		// Update stays idle until FrameStart runs again.
		if(frameType == (int)_GuiStatus.GUI_STATINFO || frameType == (int)_GuiStatus.GUI_OPTION) {
			if(frameStatOption.Destroyed) {
				frameStatOption.gameObject.active = false;
				mainCamera.active = false;
				bStart = false;
				frameHide = false;
				frameShow = false;
			}
		}

		if(frameType == (int)_GuiStatus.GUI_FISHSALES) {
			if(frameSalesFish.IsMoveOutEnd) {
				mainCamera.active = false;
				bStart = false;
				frameHide = false;
				frameShow = false;
				frameSalesFish.gameObject.SetActiveRecursively(false);
			}
		}
		else if(frameType == (int)_GuiStatus.GUI_BUCKSSHOP) {
			if(bucksShop.MoveOutEnd) {
				bucksShop.gameObject.SetActiveRecursively(false);
				mainCamera.active = false;
				bStart = false;
				frameHide = false;
				frameShow = false;
			}
		}
        else if (frameType >= (int)_GuiStatus.GUI_INVENTORY) {
			// For carousel modes, the back plane is also made fully transparent and deactivated,
			// and the frame root and all three cameras are turned off.
			if(frameObject.MoveBackEnd) {
				frameHide = false;
				backPlane.bHide = false;
				backPlane.SetOpacity(0.0f);
				backPlane.gameObject.active = false;
				frameRoot.SetActiveRecursively(false);
				mainCamera.active = false;
				objectCamera.active = false;
				upCamera.active = false;
				bStart = false;
				frameShow = false;
			}
		}
	}

	// 화살표 모션
	private void MoveNextUpdate() {
		// The centre model (slot 0) eases towards slot 2's x while the next model (slot 1) eases
		// towards slot 0's x. Both aim 0.2 past their target because SmoothDamp only ever
		// approaches its target; aiming past it guarantees the incoming model crosses slot 0's x,
		// which ends the slide.
		float fx = 0;
		if(selectTab == (int)_SelectType.SelectType_Rod) {
			fx = rodPos[2].position.x;
			Vector3 vNow = uiObject[0].transform.position;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[1].transform.position;
			fx = rodPos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel2, 0.2f);
			uiObject[1].transform.position = vNow;

			// When the slide ends, the old centre becomes the previous model and the incoming
			// model becomes the centre, moved under objRoot so it spins. A new next model is built
			// for itemIndex + 1, which MoveNext has already advanced; for example, with 10
			// catalogue rods and itemIndex 9, the new next model is entry 0.
			if(vNow.x < fx) {	// end
				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < GlobalData.Instance().rodObject.ObjectCount) {
						SetRodObject(itemIndex+1, 1);
					} else {
						SetRodObject(0, 1);
					}
				} else {
					// Outside the shop, list positions are turned into object ids through GetRodID
					// before the model is built.
					if(itemIndex+1 < Player.Instance().GetRodCount()) {
						SetRodObject(Player.Instance().GetRodID(itemIndex+1), 1);
					} else {
						SetRodObject(Player.Instance().GetRodID(0), 1);
					}
				}
				// Velocities are reset so that the next slide starts from rest.
				vel2 = vel1 = 0;
				moveNext = false;
			}
		} else if(selectTab == (int)_SelectType.SelectType_Line) {
			fx = linePos[2].position.x;
			Vector3 vNow = uiObject[0].transform.position;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[1].transform.position;
			fx = linePos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel2, 0.2f);
			uiObject[1].transform.position = vNow;

			if(vNow.x < fx) {	// end
				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < lineObject.ObjectCount) {
						SetLineObject(itemIndex+1, 1);
					} else {
						SetLineObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetLineCount()) {
						SetLineObject(Player.Instance().GetLineID(itemIndex+1), 1);
					} else {
						SetLineObject(Player.Instance().GetLineID(0), 1);
					}
				}

				vel2 = vel1 = 0;
				moveNext = false;
			}
		} else if(selectTab == (int)_SelectType.SelectType_Lure) {
			fx = lurePos[2].position.x;
			Vector3 vNow = uiObject[0].transform.position;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[1].transform.position;
			fx = lurePos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel2, 0.2f);
			uiObject[1].transform.position = vNow;

			if(vNow.x < fx) {	// end
				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < GlobalData.Instance().lureObject.ObjectCount) {
						SetLureObject(itemIndex+1, 1);
					} else {
						SetLureObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetLureCount()) {
						SetLureObject(Player.Instance().GetLureID(itemIndex+1), 1);
					} else {
						SetLureObject(Player.Instance().GetLureID(0), 1);
					}
				}
				vel2 = vel1 = 0;
				moveNext = false;
			}
		} else if(selectTab == (int)_SelectType.SelectType_Item) {
			fx = itemPos[2].position.x;
			Vector3 vNow = uiObject[0].transform.position;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[1].transform.position;
			fx = itemPos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx - 0.2f, ref vel2, 0.2f);
			uiObject[1].transform.position = vNow;

			if(vNow.x < fx) {	// end
				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;

				// For the item tab, the rotations of the new previous and centre models are saved,
				// because SetItemObject does not copy a rotation from the slot.
				itemRot[2] = uiObject[2].transform.rotation;
				itemRot[0] = uiObject[0].transform.rotation;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < itemObject.ObjectCount) {
						SetItemObject(itemIndex+1, 1);
					} else {
						SetItemObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetItemCount()) {
						SetItemObject(Player.Instance().GetItemID(itemIndex+1), 1);
					} else {
						SetItemObject(Player.Instance().GetItemID(0), 1);
					}
				}
				vel2 = vel1 = 0;
				moveNext = false;
			}
		}
	}
	
	// 화살표 모션
	private void MovePrevUpdate() {
		// Mirrors MoveNextUpdate. The centre model eases towards slot 1 and the previous model
		// (slot 2) towards slot 0, both aiming 0.2 to the right, and the slide ends once the
		// incoming model's x passes slot 0's x.
		float fx = 0;

		Vector3 vNow = uiObject[0].transform.position;
		if(selectTab == (int)_SelectType.SelectType_Rod) {
			fx = rodPos[1].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[2].transform.position;
			fx = rodPos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel2, 0.2f);
			uiObject[2].transform.position = vNow;

			// When the slide ends, the old centre becomes the next model and the incoming model
			// becomes the centre. A new previous model is built for itemIndex - 1, wrapping to the
			// last entry (ObjectCount - 1 in the shop, count - 1 otherwise).
			if(vNow.x > fx) {	// end
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];

				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetRodObject(itemIndex-1, 2);
					} else {
						SetRodObject(GlobalData.Instance().rodObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetRodObject(Player.Instance().GetRodID(itemIndex-1), 2);
					} else {
						SetRodObject(Player.Instance().GetRodID(Player.Instance().GetRodCount()-1), 2);
					}
				}
				vel2 = vel1 = 0;
				movePrev = false;
			}
		} else if(selectTab == (int)_SelectType.SelectType_Line) {
			fx = linePos[1].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[2].transform.position;
			fx = linePos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel2, 0.2f);
			uiObject[2].transform.position = vNow;

			if(vNow.x > fx) {	// end
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];

				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetLineObject(itemIndex-1, 2);
					} else {
						SetLineObject(lineObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetLineObject(Player.Instance().GetLineID(itemIndex-1), 2);
					} else {
						SetLineObject(Player.Instance().GetLineID(Player.Instance().GetLineCount()-1), 2);
					}
				}
				vel2 = vel1 = 0;
				movePrev = false;
			}
		} else if(selectTab == (int)_SelectType.SelectType_Lure) {
			fx = lurePos[1].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[2].transform.position;
			fx = lurePos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel2, 0.2f);
			uiObject[2].transform.position = vNow;

			if(vNow.x > fx) {	// end
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];

				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetLureObject(itemIndex-1, 2);
					} else {
						SetLureObject(GlobalData.Instance().lureObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetLureObject(Player.Instance().GetLureID(itemIndex-1), 2);
					} else {
						SetLureObject(Player.Instance().GetLureID(Player.Instance().GetLureCount()-1), 2);
					}
				}
				
				vel2 = vel1 = 0;
				movePrev = false;
			}
		} else if(selectTab == (int)_SelectType.SelectType_Item) {
			fx = itemPos[1].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel1, 0.2f);
			uiObject[0].transform.position = vNow;

			vNow = uiObject[2].transform.position;
			fx = itemPos[0].position.x;
			vNow.x = Mathf.SmoothDamp(vNow.x, fx + 0.2f, ref vel2, 0.2f);
			uiObject[2].transform.position = vNow;

			if(vNow.x > fx) {	// end
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];

				uiObject[0].transform.parent = objRoot;

				// Saves the rotations of the new next and centre item models, for the same reason
				// as in MoveNextUpdate.
				itemRot[1] = uiObject[1].transform.rotation;
				itemRot[0] = uiObject[0].transform.rotation;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetItemObject(itemIndex-1, 2);
					} else {
						SetItemObject(itemObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetItemObject(Player.Instance().GetItemID(itemIndex-1), 2);
					} else {
						SetItemObject(Player.Instance().GetItemID(Player.Instance().GetItemCount()-1), 2);
					}
				}
				
				vel2 = vel1 = 0;
				movePrev = false;
			}
		}
	}

	// 탭전환
	private bool ChangeTab(int tab) {
		// Returns false and changes nothing if the tab is already selected or a slide is running.
		// It returns true only after the new tab's models and info have been built.
		if(tab == selectTab || moveNext || movePrev) return false;

		// 수리에서는 루어/기타아이템 선택불가, 판매에서는 기타아이템 선택불가
		if((tab == (int)_SelectType.SelectType_Lure || tab == (int)_SelectType.SelectType_Item) && (frameType == (int)_GuiStatus.GUI_LEVELUP)) return false;
		if(tab == (int)_SelectType.SelectType_Item && (frameType == (int)_GuiStatus.GUI_SALES)) return false;

		// 코인카운트 도중이었다면
		if(bCoinCount) {
			// A running count is finished at once by assigning coinTarget, followed by the same
			// achievement check and display refresh that CoinCount does when it reaches the
			// target.
			bCoinCount = false;
			if(!bucksCount) {	// 코인
				Player.Instance().Coins = coinTarget;
				print(Player.Instance().Coins);
				Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Coin, Player.Instance().Coins);
			} else {			// 판테온
				Player.Instance().Bucks = coinTarget;
				Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Bucks, Player.Instance().Bucks);
			}
			UpdateCoinBucks();
		}

		// All three models of the old tab are destroyed and the slots set to null, so MoveNext and
		// MovePrev find empty slots until the list builders below fill them.
		Destroy(uiObject[0]);
		Destroy(uiObject[1]);
		Destroy(uiObject[2]);
		uiObject[0] = null;
		uiObject[1] = null;
		uiObject[2] = null;

		selectTab = tab;
		// itemIndex is reset to 0. Outside the shop, the rod, line and lure list builders then
		// overwrite it with the equipped index, so those tabs open on the equipped entry; the item
		// tab opens on list entry 0.
		itemIndex = 0;
		
		switch(tab)
		{
		case (int)_SelectType.SelectType_Rod:
		{
			// Outside the shop, the arrows are shown only when the player owns more than one
			// entry. In the shop the arrow visibility is left unchanged.
			if(frameType != (int)_GuiStatus.GUI_SHOP) {
				SetInventoryRodList(false);
				if(Player.Instance().GetRodCount() > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}
			} else {
				SetShopRodList(false);
			}

			frameObject.SetTextPos(0);
			SetRodData(itemIndex);

			break;
		}
		case (int)_SelectType.SelectType_Line:
		{
			if(frameType != (int)_GuiStatus.GUI_SHOP) {
				SetInventoryLineList();
				if(Player.Instance().GetLineCount() > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}
			} else {
				SetShopLineList();
			}

			frameObject.SetTextPos(0);
			SetLineData(itemIndex);

			break;
		}
		case (int)_SelectType.SelectType_Lure:
		{
			if(frameType != (int)_GuiStatus.GUI_SHOP) {
				SetInventoryLureList();
				if(Player.Instance().GetLureCount() > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}
			} else {
				SetShopLureList();
			}

			frameObject.SetTextPos(2);
			SetLureData(itemIndex);

			// Repair and upgrade are handled only for rods and lines, so the lure and item tabs
			// hide those buttons in the inventory.
			if(frameType == (int)_GuiStatus.GUI_INVENTORY) {
				frameObject.ShowRepairIcon(false);
                frameObject.ShowUpgradeIcon(false);
            }
			break;
		}
		case (int)_SelectType.SelectType_Item:
		{
			if(frameType != (int)_GuiStatus.GUI_SHOP) {
				SetInventoryItemList();
				if(Player.Instance().GetItemCount() > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}
			} else {
				SetShopItemList();
			}

			frameObject.SetTextPos(2);
			SetItemData(itemIndex);

			if(frameType == (int)_GuiStatus.GUI_INVENTORY) {
				frameObject.ShowRepairIcon(false);
                frameObject.ShowUpgradeIcon(false);
            }
			break;
		}
		}

		// The confirm sound plays only when a switch is accepted, because every refusal returns
		// earlier.
		audio.clip = soundEffect[(int)_Effect.snd_Button_Ok];
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();

		return true;
	}

	/// <summary>
	/// Takes the object that the inspector's rodObject returns for rodIndex, moves it and its
	/// direct children (not deeper descendants) to the UI layer, and copies its pose from
	/// rodPos[pos]. It is then stored in uiObject[pos], replacing whatever reference was there
	/// without destroying it.
	/// </summary>
	private void SetRodObject(int rodIndex, int pos) {
		GameObject rod = rodObject.GetObject(rodIndex);
		for(int i=0; i<rod.transform.GetChildCount(); i++) {
			rod.transform.GetChild(i).gameObject.layer = (int)GlobalData._Layer.UI;
		}
		rod.layer = (int)GlobalData._Layer.UI;

		rod.transform.position = rodPos[pos].position;
		rod.transform.rotation = rodPos[pos].rotation;
		rod.transform.localScale = rodPos[pos].localScale;

		// Only the centre model goes under objRoot, so only it is turned by Update; the side slots
		// follow their marker transforms.
		if(pos == 0)
			rod.transform.parent = objRoot;
		else
			rod.transform.parent = rodPos[pos];

		uiObject[pos] = rod;

		// The info frame type and text labels are reset on every call, including calls that build
		// side slots.
		frameObject.InfoFrameType((int)_UIFrameType.FrameType_Rod);
		frameObject.SetTextIndex(1, (int)_TextType.TextType_Name);
		frameObject.SetTextIndex((int)_Text.text_DurabilityMax, (int)_TextType.TextType_Param);
	}

	private void SetLineObject(int lineIndex, int pos) {
		GameObject line = lineObject.GetObject(lineIndex);
		for(int i=0; i<line.transform.GetChildCount(); i++) {
			line.transform.GetChild(i).gameObject.layer = (int)GlobalData._Layer.UI;
		}
		line.layer = (int)GlobalData._Layer.UI;

		line.transform.position = linePos[pos].position;
		line.transform.rotation = linePos[pos].rotation;
		line.transform.localScale = linePos[pos].localScale;

		if(pos == 0)
			line.transform.parent = objRoot;
		else
			line.transform.parent = linePos[pos];

		uiObject[pos] = line;

		frameObject.InfoFrameType((int)_UIFrameType.FrameType_Rod);
		frameObject.SetTextIndex(2, (int)_TextType.TextType_Name);
		frameObject.SetTextIndex((int)_Text.text_LineMax, (int)_TextType.TextType_Param);
	}
	
	private void SetLureObject(int lureIndex, int pos) {
		// Lure models come from GlobalData.lureObject, while rod, line and item models come from
		// the sets assigned in the inspector.
		GameObject lure = GlobalData.Instance().lureObject.GetObject(lureIndex);
		for(int i=0; i<lure.transform.GetChildCount(); i++) {
			lure.transform.GetChild(i).gameObject.layer = (int)GlobalData._Layer.UI;
		}
		lure.layer = (int)GlobalData._Layer.UI;

		lure.transform.position = lurePos[pos].position;
		lure.transform.rotation = lurePos[pos].rotation;
		lure.transform.localScale = lurePos[pos].localScale;

		// Gravity is turned off so the lure's rigidbody does not pull it out of its slot.
		lure.rigidbody.useGravity = false;

		if(pos == 0)
			lure.transform.parent = objRoot;
		else
			lure.transform.parent = lurePos[pos];

		uiObject[pos] = lure;

		frameObject.InfoFrameType((int)_UIFrameType.FrameType_Lure);
		frameObject.SetTextIndex(3, (int)_TextType.TextType_Name);
		frameObject.SetTextIndex((int)_Text.text_HaveCountMax, (int)_TextType.TextType_Param);
	}

	private void SetItemObject(int index, int pos) {
		// Unlike the other setters, this one does not copy the slot's rotation. The item rotations
		// are tracked in itemRot by the slide and purchase code instead.
		GameObject go = itemObject.GetObject(index);
		for(int i=0; i<go.transform.GetChildCount(); i++) {
			go.transform.GetChild(i).gameObject.layer = (int)GlobalData._Layer.UI;
		}
		go.layer = (int)GlobalData._Layer.UI;

		go.transform.position = itemPos[pos].position;

		// Model index 3 gets a fixed uniform scale of 385 instead of the slot's scale.
		if(index == 3) {
			go.transform.localScale = new Vector3(385, 385, 385);
		} else {
			go.transform.localScale = itemPos[pos].localScale;
		}

		if(pos == 0)
			go.transform.parent = objRoot;
		else
			go.transform.parent = itemPos[pos];

		uiObject[pos] = go;

		frameObject.InfoFrameType((int)_UIFrameType.FrameType_Lure);
		frameObject.SetTextIndex(-1, (int)_TextType.TextType_Name);
		// The parameter label depends on the entry at itemIndex, not on index: TANK_3 hides it. In
		// the shop the entry's data is read from a temporary catalogue object, which is destroyed
		// straight afterwards.
		if(frameType == (int)_GuiStatus.GUI_SHOP) {
			GameObject item = GlobalData.Instance().itemObject.GetObject(itemIndex);
			ItemData data = item.GetComponent<ItemData>();
			Destroy(item);

			if(data.id == (int)ItemNameManager._ItemName.TANK_3) {
				frameObject.SetTextIndex(-1, (int)_TextType.TextType_Param);
			} else {
				frameObject.SetTextIndex((int)_Text.text_HaveCountMax, (int)_TextType.TextType_Param);
			}
		} else {
			if(Player.Instance().GetItemID(itemIndex) == (int)ItemNameManager._ItemName.TANK_3)
				frameObject.SetTextIndex(-1, (int)_TextType.TextType_Param);
			else
				frameObject.SetTextIndex((int)_Text.text_HaveCountMax, (int)_TextType.TextType_Param);
		}
	}

	/*
	 * enum
	 * 	_GuiStatus 참조
	 */
	public void ShowUIFrame(int type) {
		// Only records the mode and builds its sub-frame; the show phase is run by Update after
		// FrameStart. Carousel modes open on the rod tab with the reduced model set that
		// FrameShowUpdate later replaces.
		frameType = type;

		switch(type) {
		case (int)_GuiStatus.GUI_STATINFO:				// 스탯
		{
			// The stat texts are filled before MoveIn, so the values are already in place when the
			// frame slides in.
			frameRoot.SetActiveRecursively(false);
			frameStatOption.gameObject.active = true;

			frameStatOption.ShowPlayerInfoFrame();
			SetPlayerStat();
			frameStatOption.MoveIn();

			break;
		}
		case (int)_GuiStatus.GUI_INVENTORY:				// 낚시대 인벤토리 표시
		{
			// SetInventoryRodList sets itemIndex to the equipped rod's position, so the inventory
			// opens on the equipped rod.
			frameRoot.SetActiveRecursively(true);
            itemName.AllDisable();

			upCamera.active = true;
			objectCamera.active = true;

			frameObject.gameObject.active = true;
			// Each carousel mode starts on the rod tab and passes its own layout number to
			// ShowFrame.
			selectTab = (int)_SelectType.SelectType_Rod;
			frameObject.ShowFrame(0);
			
			// true builds only the centre model for the entry animation; FrameShowUpdate adds the
			// side models afterwards.
			SetInventoryRodList(true);

			// Setting bShow on the back plane is cleared again by FrameShowUpdate once the
			// carousel's entry animation ends.
			backPlane.gameObject.active = true;
            backPlane.bShow = true;

			// Info is filled only after the list builder, because SetRodData reads the itemIndex
			// that the builder set.
			SetRodData(itemIndex);
			UpdateCoinBucks();

			// The true branch is empty, so with more than one rod the arrows are left as ShowFrame
			// set them; only a single rod hides them.
			if(Player.Instance().GetRodCount() > 1) {
			}
			else {
				frameObject.ShowNextButton(false);
				frameObject.ShowPrevButton(false);
			}

			break;
		}
		case (int)_GuiStatus.GUI_OPTION:				// 환경설정
		{
			frameRoot.SetActiveRecursively(false);
			frameStatOption.gameObject.active = true;

			frameStatOption.ShowOptionFrame();
			frameStatOption.MoveIn();

			break;
		}
		case (int)_GuiStatus.GUI_FISHSALES:				// 생선판매
		{
			frameRoot.SetActiveRecursively(false);
			frameSalesFish.gameObject.SetActiveRecursively(true);
			
			frameSalesFish.ShowSalesUI();
            // Fish sales sets bStart here as well, so Update's show phase starts for this mode as
            // soon as it is shown.
            bStart = true;
            print("end");
			break;
		}
		case (int)_GuiStatus.GUI_BUCKSSHOP:				// 판테온 상점
		{
			frameRoot.SetActiveRecursively(false);
			bucksShop.gameObject.SetActiveRecursively(true);
			
			bucksShop.ShowMenu();

			break;
		}
		case (int)_GuiStatus.GUI_SHOP:					// 일반 상점
		{
			frameRoot.SetActiveRecursively(true);
            itemName.AllDisable();

			upCamera.active = true;
			objectCamera.active = true;

			frameObject.gameObject.active = true;
			selectTab = (int)_SelectType.SelectType_Rod;
			// The shop always opens on catalogue entry 0.
			itemIndex = 0;
			frameObject.ShowFrame(1);
			
			SetShopRodList(true);

			backPlane.gameObject.active = true;
            backPlane.bShow = true;

			SetRodData(itemIndex);
			UpdateCoinBucks();

            // 판매용 장비 장착 도우미를 보여줘야 할까?
            bEquipHelp = GlobalData.Instance().tutorial.ShowEquipHelp();

			// While the equipment help is showing, TouchEnded only handles the tutorial button and
			// the frame cannot be closed.
			break;
		}
		case (int)_GuiStatus.GUI_SALES:					// 판매
		{
			frameRoot.SetActiveRecursively(true);
            itemName.AllDisable();

			upCamera.active = true;
			objectCamera.active = true;

			frameObject.gameObject.active = true;
			selectTab = (int)_SelectType.SelectType_Rod;
			// This 0 is overwritten by SetInventoryRodList with the equipped rod's position, as in
			// the other inventory-style modes.
			itemIndex = 0;
			frameObject.ShowFrame(2);
			
			SetInventoryRodList(true);

			backPlane.gameObject.active = true;
            backPlane.bShow = true;

			if(Player.Instance().GetRodCount() > 1) {
			}
			else {
				frameObject.ShowNextButton(false);
				frameObject.ShowPrevButton(false);
			}

			SetRodData(itemIndex);
			UpdateCoinBucks();

			break;
		}
		case (int)_GuiStatus.GUI_LEVELUP:				// 수리
		{
			frameRoot.SetActiveRecursively(true);
            itemName.AllDisable();

			upCamera.active = true;
			objectCamera.active = true;

			frameObject.gameObject.active = true;
			selectTab = (int)_SelectType.SelectType_Rod;
			frameObject.ShowFrame(3);
			
			SetInventoryRodList(true);

			backPlane.gameObject.active = true;
            backPlane.bShow = true;

			if(Player.Instance().GetRodCount() > 1) {				
			} else {
				frameObject.ShowNextButton(false);
				frameObject.ShowPrevButton(false);
			}

			SetRodData(itemIndex);
			UpdateCoinBucks();

			break;
		}
		}
	}

	// ESC 버튼 처리
	public bool HideUIFrame() {
		// 팝업중이거나 장비구매 도우미가 진행 중이라면 처리중지
		if(bPopup || bEquipHelp) return false;

		// 코인 카운트 중이었다면 카운트 정지
		if(bCoinCount) {
			// Returning false refuses to close and leaves the frame as it is. A running count is
			// finished at once so the balance lands on its target before the exit.
			bCoinCount = false;
			if(!bucksCount) {
				Player.Instance().Coins = coinTarget;
				Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Coin, Player.Instance().Coins);
			} else {
				Player.Instance().Bucks = coinTarget;
				Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Bucks, Player.Instance().Bucks);
			}
			UpdateCoinBucks();
		}

		// Any running slide is snapped to its end by MoveStop before the flags are cleared, so the
		// slot references are settled before the models are destroyed below.
		if(frameType >= (int)_GuiStatus.GUI_INVENTORY) {
			frameObject.FrameEnd();

			itemName.AllDisable();
			// MoveStop does not clear the slide flags itself, so they are cleared right after it.
			MoveStop();
			if(moveNext) {
				moveNext = false;
			}
			if(movePrev) {
				movePrev = false;
			}
			backPlane.bShow = false;
			backPlane.bHide = true;
		} else if(frameType == (int)_GuiStatus.GUI_STATINFO || frameType == (int)_GuiStatus.GUI_OPTION) {

			// 스탯창에서 편지를 체크중이라면
			if(frameStatOption.ShowTextField) return false;

			// 변조 팝업일 경우엔 변조 종료 처리
			if(frameStatOption.IsModifyReel) {
				// If the modify-reel view is open, this call only ends it, and the frame stays
				// open.
				frameStatOption.ModifyReelEnd();
				return false;
			}

			// The stats and options frame starts its exit, and FrameHideUpdate waits for its
			// Destroyed flag.
			frameStatOption.MoveOut();
		}
		else if(frameType == (int)_GuiStatus.GUI_FISHSALES) {
			// 생선판매 화면을 닫을 수 없다면 중지
			if(!frameSalesFish.HideSalesUI()) return false;
		}
		else if(frameType == (int)_GuiStatus.GUI_BUCKSSHOP) {
			// 판테온 연출이 끝나지 않았다면 중지
			if(!bucksShop.HideMenu())
				return false;
		}

		// Update runs FrameHideUpdate from the next frame on, until the exit animation reports
		// that it is done.
		frameHide = true;

		// 덤으로 선택창에 임시로 생성했던 아이템을 모두 파기
		Destroy(uiObject[0]);
		// The models are destroyed, but their references stay in uiObject until FrameShowUpdate or
		// ChangeTab sets the slots to null.
		Destroy(uiObject[1]);
		Destroy(uiObject[2]);

		return true;
	}

	/// <summary>
	/// Builds the centre model from the equipped rod and the two neighbours around it. Example with
	/// 4 rods and the equipped rod at position 3: next is 3 + 1 = 4, which wraps to 0; then 0 - 2 =
	/// -2, so previous is 4 - 2 = 2.
	/// </summary>
	public void SetInventoryRodList(bool bShowUp) {
		int count = Player.Instance().GetRodCount();
		int id = Player.Instance().SelectRod;
		itemIndex = id;
		SetRodObject(Player.Instance().GetRodID(id), 0);
		// With one rod only the centre is built, and the side slots keep whatever they held before
		// (null after FrameShowUpdate or ChangeTab).
		if(count > 1) {
			id++;
			if(id == count) id = 0;
			// bShowUp true, used by ShowUIFrame, builds the centre only, for the entry animation.
			if(!bShowUp)
			{
				SetRodObject(Player.Instance().GetRodID(id), 1);
				id -= 2;
				if(id < 0) id = count + id;
				SetRodObject(Player.Instance().GetRodID(id), 2);
			}
		}
	}

	/// <summary>
	/// Same neighbour arithmetic as SetInventoryRodList. It has no reduced form because it is only
	/// called once the frame is already shown.
	/// </summary>
	public void SetInventoryLineList() {
		Player p = Player.Instance();
		int count = p.GetLineCount();
		int id = p.SelectLine;
		itemIndex = id;
		SetLineObject(p.GetLineID(id), 0);
		if(count > 1) {
			id++;
			if(id == count) id = 0;
			SetLineObject(p.GetLineID(id), 1);
			id -= 2;
			if(id < 0) id = count + id;
			SetLineObject(p.GetLineID(id), 2);
		}
	}
	
	public void SetInventoryLureList() {
		Player p = Player.Instance();
		int count = p.GetLureCount();
		int id = p.SelectLure;
		// A negative equipped-lure index is treated as 0 so that the list lookups stay in range.
		if(id < 0) id = 0;
		itemIndex = id;

		// With no lures, no models are built and only the labels are set; SetLureData then shows
		// empty info for this case.
		if(count == 0) {
			frameObject.InfoFrameType((int)_UIFrameType.FrameType_Lure);
			frameObject.SetTextIndex(3, (int)_TextType.TextType_Name);
			frameObject.SetTextIndex((int)_Text.text_HaveCountMax, (int)_TextType.TextType_Param);
			return;
		}

		SetLureObject(Player.Instance().GetLureID(id), 0);
		if(count > 1) {
			id++;
			if(id == count) id = 0;
			SetLureObject(p.GetLureID(id), 1);
			id -= 2;
			if(id < 0) id = count + id;
			SetLureObject(p.GetLureID(id), 2);
		}
	}
	
	/// <summary>
	/// Starts at list entry 0, which matches ChangeTab's itemIndex of 0, with entry 1 as next and
	/// the last entry as previous. With 2 items, both side slots show entry 1, as two separate
	/// models.
	/// </summary>
	public void SetInventoryItemList() {
		int count = Player.Instance().GetItemCount();
		// 첫 번째는 무조건 정상출력
		SetItemObject(Player.Instance().GetItemID(0), 0);
		print(count);
		if(count > 1) {
			// 첫 번째의 다음은 이전은 없으니 무조건 정상출력
			SetItemObject(Player.Instance().GetItemID(1), 1);
			// 첫 번째의 이전은 무조건 마지막
			SetItemObject(Player.Instance().GetItemID(count-1), 2);
		}
	}
	
	/// <summary>
	/// Builds catalogue entries 0 and 1 into the centre and next slots, with the last catalogue
	/// entry as previous unless bShowUp is set. Entry 1 is requested whatever the catalogue size.
	/// </summary>
	public void SetShopRodList(bool bShowUp) {
		ObjectSetup rodObject = GlobalData.Instance().rodObject;
		int max = rodObject.ObjectCount;
		for(int i=0; i<2; i++) {
			SetRodObject(i, i);
		}
		if(!bShowUp)
			SetRodObject(max-1, 2);
	}
	
	/// <summary>
	/// The line, lure and item shop builders below always build all three slots.
	/// </summary>
	public void SetShopLineList() {
		ObjectSetup lineObject = GlobalData.Instance().lineObject;
		int max = lineObject.ObjectCount;
		for(int i=0; i<2; i++) {
			SetLineObject(i, i);
		}
		SetLineObject(max-1, 2);
	}
	
	public void SetShopLureList() {
		ObjectSetup lureObject = GlobalData.Instance().lureObject;
		int max = lureObject.ObjectCount;
		for(int i=0; i<2; i++) {
			SetLureObject(i, i);
		}
		SetLureObject(max-1, 2);
	}
	
	public void SetShopItemList() {
		ObjectSetup itemObject = GlobalData.Instance().itemObject;
		int max = itemObject.ObjectCount;
		for(int i=0; i<2; i++) {
			SetItemObject(i, i);
		}
		SetItemObject(max-1, 2);
	}

	// 낚시대 텍스트 갱신
	private void SetRodData(int index) {
		// The cost passed to SetItemInfo is -1 unless a mode below sets it.
		RodData rodData;

		int cost = -1;
		bool bEquiped = false;

		// 상점
		if(frameType == (int)_GuiStatus.GUI_SHOP) {
			// In the shop, the rod's data is read from a temporary catalogue object, which is
			// destroyed straight afterwards.
			GameObject go = GlobalData.Instance().rodObject.GetObject(index);
			rodData = go.GetComponent<RodData>();
			Destroy(go);

			// 코인 또는 판테온으로 구매하는 아이템
			if(Player.Instance().Coins < rodData.coins) {
				frameObject.ItemDisable(true, false);
				bItemDisable = true;
			} else {
				frameObject.ItemDisable(false, false);
				bItemDisable = false;
			}
			// The coin check above is replaced by one of the two checks here: bucks when the rod
			// has a bucks price, coins otherwise.
			if(rodData.bucks > 0) {
				if(Player.Instance().Bucks < rodData.bucks) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				// Bucks prices are passed to SetItemInfo as 10000000 plus the price, while coin
				// prices are passed as they are; itemCost removes the offset at the end. Example:
				// 30 bucks is passed as 10000030 and stored as 30.
				cost = rodData.bucks + 10000000;
			} else {
				if(Player.Instance().Coins < rodData.coins) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				cost = rodData.coins;
			}
			
			bEquiped = false;

		}
		// 판매/수리/장착
		else {
			// In sales, level-up and inventory modes, index is a position in the player's rod
			// list.
			rodData = Player.Instance().GetRodData(index);
			// Sale value is 40% of the coin price scaled by remaining durability, with a minimum
			// of 1. Example: 1000 coins at 50 of 100 durability gives 1000 × 0.4 × 0.5 = 200.
			if(frameType == (int)_GuiStatus.GUI_SALES) {
				// 낚시대 판매금은 낚시대 가격의 40%에 현재 낚시대 상태에 따라 변하는 가치를 곱해서 사용
				cost = (int)(rodData.coins * 0.4f * (rodData.CurDuration/rodData.CurMaxDuration));
				// The minimum of 1 applies when the scaled value truncates to 0.
				if(cost < 1)	cost = 1;

				// The equipped rod is disabled, so it cannot be sold.
				if(itemIndex == Player.Instance().SelectRod) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
			} else if(frameType == (int)_GuiStatus.GUI_LEVELUP) {
				// id 12 초과 낚시대는 수리 불가능
				// 낚시대 수리가격은 낚시대 가격의 2% + 소모된 내구도 비율에 낚시대 가격의 20%를 곱해서 계산
				cost = (int)(rodData.coins/50 + rodData.coins*0.2f*((rodData.CurMaxDuration-rodData.CurDuration)/rodData.duration));
				
				// Repair cost is 1/50 of the price plus 20% of the price times the share of base
				// durability lost. Example: 1000 coins, current maximum 100, durability 60, base
				// 100 gives 20 + 1000 × 0.2 × 0.4 = 100. Rods with id above 12 and fully repaired
				// rods show a cost of 0, which SelectItem treats as nothing to repair.
				if(rodData.id > 12 || Player.Instance().Coins < cost || rodData.CurMaxDuration == rodData.CurDuration) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
					if(rodData.id > 12 || rodData.CurMaxDuration == rodData.CurDuration)
						cost = 0;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
			} else if(frameType == (int)_GuiStatus.GUI_INVENTORY) { // 장착용
				// 계급이 낮으면 장착불가
                if (Player.Instance().Level < rodData.rank)
                {
					// A rank above the player's level blocks equipping, and the repair and upgrade
					// buttons are hidden as well.
					frameObject.ItemDisable(true, true);
					bItemDisable = true;
					frameObject.ShowRepairIcon(false);
                    frameObject.ShowUpgradeIcon(false);
                }
				else {
					// Equipping is allowed when the player's level is at least the rod's rank; the
					// repair and upgrade buttons then depend on the checks below.
					frameObject.ItemDisable(false, false);
					bItemDisable = false;

					// 내구도가 최대치 미만이면
					if(rodData.CurDuration < rodData.duration) {
						// The repair button is compared against base durability, not the current
						// maximum, so a rod whose maximum was lowered keeps showing it.
						frameObject.ShowRepairIcon(true);
					}
					else {
						frameObject.ShowRepairIcon(false);
					}

					// 강화수치가 5 미만이라면
					if(rodData.UpgradeLevel < 5) {
						// The upgrade button is shown while UpgradeLevel is below 5.
						frameObject.ShowUpgradeIcon(true);
					} else {
						frameObject.ShowUpgradeIcon(false);
					}
				}
			}

			// 장착창이라면 장착중인 장비 표시
			if(itemIndex == Player.Instance().SelectRod) {
				// The equipped marker compares itemIndex with SelectRod, so it only means
				// something outside the shop, where itemIndex is a list position.
				bEquiped = true;
			} else {
				bEquiped = false;
			}				
		}

		// The name shown is chosen by the rod's object id, not by its list position.
		itemName.SetActiveName(ItemNameManager.TYPE_ROD, rodData.id);

		// Durability is truncated to a whole number for display.
		frameObject.SetItemInfo(rodData.rodname,
								rodData.power.ToString(),
								((int)rodData.CurDuration).ToString(),
								null,
								cost,
								rodData.rank,
								bEquiped);

		// Stores the price that PopupClose and the quantity limit in TouchEnded use.
		itemCost = cost;
		// 판테온 정보는 지웠다 다시 씀
		if(itemCost > 10000000)
			itemCost -= 10000000;
	}

	// 낚시줄 텍스트 갱신
	private void SetLineData(int index) {
		LineData lineData;

		int cost = -1;
		bool bEquiped = false;

		// Same currency handling as rods: bucks prices are passed with the 10000000 offset.
		if(frameType == (int)_GuiStatus.GUI_SHOP) {
			GameObject go = GlobalData.Instance().lineObject.GetObject(index);
			lineData = go.GetComponent<LineData>();
			Destroy(go);

			if(lineData.bucks > 0) {
				if(Player.Instance().Bucks < lineData.bucks) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				cost = lineData.bucks + 10000000;
			} else {
				if(Player.Instance().Coins < lineData.coins) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				cost = lineData.coins;
			}
			
			bEquiped = false;
		} else {
			// Outside the shop, index is a position in the player's line list.
			lineData = Player.Instance().GetLineData(index);
			// Sale value is 40% of the price scaled by remaining length, with a minimum of 1.
			if(frameType == (int)_GuiStatus.GUI_SALES) {
				// 낚시줄 판매금은 낚시줄 가격의 40%에 현재 낚시줄 상태에 따라 변하는 가치를 곱해서 사용
				cost = (int)(lineData.coins * 0.4f * (lineData.CurLength/lineData.CurMaxLength));
				if(cost < 1)	cost = 1;

				if(itemIndex == Player.Instance().SelectLine) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
			} else if(frameType == (int)_GuiStatus.GUI_LEVELUP) {
				// 낚시줄 수리가격은 낚시줄 가격의 1/30 + 소모된 길이 비율에 낚시줄 가격의 10%를 곱해서 계산
				cost = (int)(lineData.coins/30 + lineData.coins*0.1f*((lineData.CurMaxLength-lineData.CurLength)/lineData.length));
				
				// Repair cost is 1/30 of the price plus 10% of the price times the share of base
				// length lost. Example: 300 coins, maximum 100, length 50, base 100 gives 10 + 300
				// × 0.1 × 0.5 = 25. Lines with id above 14 and full lines show a cost of 0.
				if(lineData.id > 14 || Player.Instance().Coins < cost || lineData.CurMaxLength == lineData.CurLength) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
					if(lineData.id > 14 || lineData.CurMaxLength == lineData.CurLength)
						cost = 0;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
			} else if(frameType == (int)_GuiStatus.GUI_INVENTORY) {	// 장착용
                // As with rods, a rank above the player's level blocks equipping and hides repair
                // and upgrade.
                if (Player.Instance().Level < lineData.rank) {
					frameObject.ItemDisable(true, true);
					bItemDisable = true;
					frameObject.ShowRepairIcon(false);
                    frameObject.ShowUpgradeIcon(false);
                }
				else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;

					// 내구도가 최대치 미만이면
					if(lineData.CurLength < lineData.length) {
						// The repair button is compared against base length, not the current
						// maximum.
						frameObject.ShowRepairIcon(true);
					}
					else {
						frameObject.ShowRepairIcon(false);
					}

					// 강화수치가 5 미만이라면
					if(lineData.UpgradeLevel < 5) {
						frameObject.ShowUpgradeIcon(true);
					} else {
						frameObject.ShowUpgradeIcon(false);
					}
				}
			}
			// 장착창이라면 장착중인 장비 표시
			if(itemIndex == Player.Instance().SelectLine) {
				bEquiped = true;
			} else {
				bEquiped = false;
			}
		}

		// The name shown is chosen by the line's object id.
		itemName.SetActiveName(ItemNameManager.TYPE_LINE, lineData.id);

		frameObject.SetItemInfo(lineData.linename,
								lineData.tension.ToString(),
								lineData.CurLength.ToString(),
								null,
								cost,
								lineData.rank,
								bEquiped);

		itemCost = cost;
		// 판테온 정보는 지웠다 다시 씀
		if(itemCost > 10000000)
			itemCost -= 10000000;
	}

	// 루어 텍스트 갱신
	private void SetLureData(int index) {
		// Grade letters in order; an index into fishLevelPercent selects the letter at the same
		// index.
		string[] level = {"E", "D", "C", "B", "A", "S", "SS"};	// 어종대장 인덱스 = 레벨

		LureData lureData;

		int cost = -1;
		bool bEquiped = false;

		// Bucks prices carry the 10000000 offset here too.
		if(frameType == (int)_GuiStatus.GUI_SHOP) {
			GameObject go = GlobalData.Instance().lureObject.GetObject(index);
			lureData = go.GetComponent<LureData>();
			Destroy(go);

			if(lureData.bucks > 0) {
				if(Player.Instance().Bucks < lureData.bucks) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				cost = lureData.bucks + 10000000;
			} else {
				if(Player.Instance().Coins < lureData.coins) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				cost = lureData.coins;
			}
			
			// Quantity is set to 99 on the temporary catalogue object, so its info does not show
			// an empty count.
			lureData.Quantity = 99;	// 루어가 0개여도 정보 차단 방지용

			bEquiped = false;
		} else {
			// With no lures owned, the info is cleared and the method returns before itemCost is
			// updated, so itemCost keeps its previous value.
			if(Player.Instance().GetLureCount() == 0) {
				frameObject.ItemDisable(true, false);
				bItemDisable = true;

				// Hides every item name, because there is no lure to name.
				itemName.DisableActive();

				frameObject.SetItemInfo(string.Empty,
										string.Empty,
										"0",
										null,
										-1,
										-1,
										false);
				return;
			}

			// Outside the shop, index is a position in the player's lure list.
			lureData = Player.Instance().GetLureData(index);
			if(frameType == (int)_GuiStatus.GUI_SALES) {
				// 루어 판매금은 루어 가격의 40%에 개당으로 계산 + 소수점 이하는 절삭
				cost = (int)(lureData.coins*0.4f);
				// Sale value is 40% of the price per lure, truncated, with a minimum of 1 for any
				// priced lure. Example: a price of 2 gives 0.8, which becomes 0 and then 1.
				if(cost < 1 && lureData.coins > 0)	cost = 1;
				
				// 루어가 없으면 거부
				if(Player.Instance().GetLureCount() == 0) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
			} else if(frameType == (int)_GuiStatus.GUI_INVENTORY) {	// 장착용
                // In the inventory, a lure level above the player's level blocks equipping.
                if (Player.Instance().Level < lureData.level) {
					frameObject.ItemDisable(true, true);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
			}
			// 장착창이라면 장착중인 장비 표시
			if(itemIndex == Player.Instance().SelectLure) {
				bEquiped = true;
			} else {
				bEquiped = false;
			}
		}
		
		// Builds a grade range: E, then a dash, then the letter just before the first non-positive
		// entry of fishLevelPercent after index 0. Example: {40, 30, 30, 0} stops at index 3 and
		// gives E-C; seven positive entries give E-SS.
		string str = string.Empty;
		int[] levelPercent = lureData.fishLevelPercent;
		str += level[0];
		int i = 1;
		for(; i<levelPercent.Length; i++) {
			if(levelPercent[i] <= 0) break;
		}
		str = str + "-" + level[i-1];

		itemName.SetActiveName(ItemNameManager.TYPE_LURE, lureData.id);

		frameObject.SetItemInfo(lureData.lurename,
								null,
								lureData.Quantity.ToString(),
								str,
								cost,
								lureData.level,
								bEquiped);

		itemCost = cost;
		// 판테온 정보는 지웠다 다시 씀
		if(itemCost > 10000000)
			itemCost -= 10000000;
	}

	/// <summary>
	/// Item tab info: a price in the shop, a count elsewhere, and special text for the fish tank
	/// and for pass items.
	/// </summary>
	private void SetItemData(int index) {
		ItemData itemData;

		int cost = -1;

		// In the shop, items with no coin price are priced in bucks.
		if(frameType == (int)_GuiStatus.GUI_SHOP) {
			GameObject go = GlobalData.Instance().itemObject.GetObject(index);
			itemData = go.GetComponent<ItemData>();
			Destroy(go);
			
			// 판테온 구매 아이템
			if(itemData.coins == 0) {
				// This bucks check may be replaced below for the fish tank, whose price depends on
				// the tank level.
				if(Player.Instance().Bucks < itemData.bucks) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}

				// fishTank라면
				if(itemData.id == (int)ItemNameManager._ItemName.TANK_3) {
					// The tank's price is the cost of the next level, levelCost[level + 1], while
					// the level is below 4. Example: level 2 uses levelCost[3].
					int level = Player.Instance().fishTankLevel;

					// 5레벨 미만이라면 현재 레벨로 조정
					if(level < 4) {
						itemData.bucks = itemData.levelCost[level+1];
						if(Player.Instance().Bucks < itemData.bucks) {
							frameObject.ItemDisable(true, false);
							bItemDisable = true;
						} else {
							frameObject.ItemDisable(false, false);
							bItemDisable = false;
						}
					}
					// 5레벨 이상이라면 5레벨 기준
					else {
						// From level 4 on, the last cost is shown and the purchase is disabled.
						itemData.bucks = itemData.levelCost[4];
						if(!bItemDisable) {
							frameObject.ItemDisable(true, false);
							bItemDisable = true;
						}
					}
				}
				// The 10000000 offset marks a bucks price, as in the other SetXxxData methods.
				cost = itemData.bucks + 10000000;
			} else {
				if(Player.Instance().Coins < itemData.coins) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				} else {
					frameObject.ItemDisable(false, false);
					bItemDisable = false;
				}
				cost = itemData.coins;
			}

			// Quantity is set to 99 on the temporary catalogue object, as for lures.
			itemData.Quantity = 99;	// 아이템이 0개여도 정보 차단 방지용
		} else {
            // Owned items are never disabled here; SelectItem decides what a tap does, by item id.
            frameObject.ItemDisable(false, false);
            bItemDisable = false;
			// Outside the shop, index is a position in the player's item list.
			itemData = Player.Instance().GetItemData(index);
		}

		// ItemInfo 자동삽입
		string str = itemData.ItemInfo;

		// Long info text gets one line break: English text longer than 20 characters breaks at
		// index 19, other languages longer than 16 characters break at index 15.
		if(GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN) {	// 영문
			if(str.Length > 20) {
				str = str.Insert(19, "\n");
			}
		} else {																	// 한글, 일본어
			if(str != null && str.Length > 16) {
				str = str.Insert(15, "\n");
			}
		}

		// The fish tank label shows a level. The shop shows the next level (current + 2, on a
		// 1-based display) until the top, and elsewhere the current level (current + 1).
		if(itemData.id == (int)ItemNameManager._ItemName.TANK_3) {
			string tank;
			int tankIndex;
			int level = Player.Instance().fishTankLevel;
			if(frameType == (int)_GuiStatus.GUI_SHOP) {
				if(level < 4) {		// 어항이 최고레벨(4)이 아닐 경우
					tankIndex = level+2;
				}
				else {				// 최고레벨(4)일 경우
					tankIndex = level+1;
				}
			}
			else {
				tankIndex = level+1;
			}
			// Example: level 2 in the shop gives tankIndex 4, the label "Lv 4", the prefix "25 "
			// and rank letter S.
			tank = "Lv " + (tankIndex);
			// The prefix rises by 5 per level, from 10 at Lv 1 to 30 at Lv 5.
			if(tank == "Lv 1") {
				str = "10 " + str;
			} else if(tank == "Lv 2") {
				str = "15 " + str;
			} else if(tank == "Lv 3") {
				str = "20 " + str;
			} else if(tank == "Lv 4") {
				str = "25 " + str;
			} else if(tank == "Lv 5") {
				str = "30 " + str;
			}

			if(GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN) {	// 영문
				str += "\nRestriction Grade ";
			} else {																	// 한글, 일본어
				str += "\n제한등급 ";
			}

			// Indexed by tankIndex - 1, so a label from Lv 1 to Lv 5 picks D to SS.
			string[] rank = {"D", "B", "A", "S", "SS"};

			str += rank[tankIndex-1];

			frameObject.SetTextIndex(-1, (int)_TextType.TextType_Param);

			frameObject.SetItemInfo(itemData.itemname,
									null,
									tank,
									str,
									cost,
									-1,
									false);

			// In the shop below the top level, the name is TANK_7 offset by the level. Otherwise
			// it is TANK_6 offset by the level, or the item's own id at level 0.
			if(frameType == (int)_GuiStatus.GUI_SHOP && level < 4)	// 어항이 최고레벨(4)이 아닐 경우
				itemName.SetActiveName(ItemNameManager.TYPE_ITEM, (int)ItemNameManager._ItemName.TANK_7 + level);
			else if(level > 0)
				itemName.SetActiveName(ItemNameManager.TYPE_ITEM, (int)ItemNameManager._ItemName.TANK_6 + level);
			else
				itemName.SetActiveName(ItemNameManager.TYPE_ITEM, itemData.id);
		}
		// 복주머니
		else if(itemData.id > 10) {
			// 상점시만 옵션에서 수치 확인가능
			if(frameType == (int)_GuiStatus.GUI_SHOP) {
				// Pass items have ids from 11 up; id - 11 indexes the use counts 30, 50 and 100,
				// the same table PopupClose uses when it grants them.
				int[] lotteryCount = {30, 50, 100};
				if(GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN) {	// 영문
					str += "\n" + lotteryCount[itemData.id-11] + " times can use";
				} else {																	// 한글, 일본어
					str += "\n" + lotteryCount[itemData.id-11] + "회 이용 가능";
				}
				itemName.SetActiveName(ItemNameManager.TYPE_ITEM, itemData.id);
			} else {
				// Outside the shop, every pass item shows the LOTTERY_5 name.
				itemName.SetActiveName(ItemNameManager.TYPE_ITEM, (int)ItemNameManager._ItemName.LOTTERY_5);
			}

			frameObject.SetItemInfo(itemData.itemname,
									null,
									itemData.Quantity.ToString(),
									str,
									cost,
									-1,
									false);
		}
		// 기타 아이템
		else {
			// Other items show their count and the wrapped info text.
			frameObject.SetItemInfo(itemData.itemname,
									null,
									itemData.Quantity.ToString(),
									str,
									cost,
									-1,
									false);

			itemName.SetActiveName(ItemNameManager.TYPE_ITEM, itemData.id);
		}

		
		itemCost = cost;
		// 판테온 정보는 지웠다 다시 씀
		if(itemCost > 10000000)
			itemCost -= 10000000;
	}

	// 화살표 이동
	private void MoveNext() {
		// Nothing happens without a next model, which is the case when the list has only one
		// entry.
		if(uiObject[1] == null) {
			return;
		}

		// A slide already running is snapped to its end first, so the slot references are settled
		// before a new slide starts.
		MoveStop();
		if(movePrev) {
			movePrev = false;
		}
		uiObject[1].active = true;

		// itemIndex advances now, so the info text changes at once while the models are still
		// moving; it wraps to 0 past the last entry.
		itemIndex++;

		if(selectTab == (int)_SelectType.SelectType_Rod) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().rodObject.ObjectCount;
			} else {
				count = Player.Instance().GetRodCount();
			}
			if(itemIndex >= count) {
				itemIndex = 0;
			}
			// The centre model leaves objRoot for the slot 0 marker and takes that marker's pose,
			// so it stops spinning and slides out from its rest pose.
			uiObject[0].transform.parent = rodPos[0];
			uiObject[0].transform.position = rodPos[0].position;
			uiObject[0].transform.rotation = rodPos[0].rotation;
			
			SetRodData(itemIndex);
		} else if(selectTab == (int)_SelectType.SelectType_Line) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().lineObject.ObjectCount;
			} else {
				count = Player.Instance().GetLineCount();
			}
			if(itemIndex >= count) {
				itemIndex = 0;
			}
			uiObject[0].transform.parent = linePos[0];
			uiObject[0].transform.position = linePos[0].position;
			uiObject[0].transform.rotation = linePos[0].rotation;
			
			SetLineData(itemIndex);
		} else if(selectTab == (int)_SelectType.SelectType_Lure) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().lureObject.ObjectCount;
			} else {
				count = Player.Instance().GetLureCount();
			}
			if(itemIndex >= count) {
				itemIndex = 0;
			}
			uiObject[0].transform.parent = lurePos[0];
			uiObject[0].transform.position = lurePos[0].position;
			uiObject[0].transform.rotation = lurePos[0].rotation;
			
			SetLureData(itemIndex);
		} else if(selectTab == (int)_SelectType.SelectType_Item) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().itemObject.ObjectCount;
			} else {
				count = Player.Instance().GetItemCount();
			}
			if(itemIndex >= count) {
				itemIndex = 0;
			}
			// Item models are not rotated here; their current rotation is saved in itemRot
			// instead.
			uiObject[0].transform.parent = itemPos[0];
			uiObject[0].transform.position = itemPos[0].position;
			itemRot[0] = uiObject[0].transform.rotation;
			
			SetItemData(itemIndex);
		}
		
		// The previous model is destroyed because the outgoing centre takes its place when the
		// slide ends.
		if(uiObject[2] != null) {
			Destroy(uiObject[2]);
		}
		// Update calls MoveNextUpdate from the next frame on.
		moveNext = true;
		
		audio.clip = soundEffect[(int)_Effect.snd_Item_Move];
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();
	}

	// 화살표 이동
	private void MovePrev() {
		// Mirrors MoveNext. It needs a previous model, steps itemIndex back with wrapping, and
		// destroys the next model, whose place the outgoing centre takes.
		if(uiObject[2] == null) {
			return;
		}

		MoveStop();
		if(moveNext) {
			moveNext = false;
		}
		// The previous model is activated before it slides into the centre.
		uiObject[2].active = true;
		
		itemIndex--;
		
		if(selectTab == (int)_SelectType.SelectType_Rod) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().rodObject.ObjectCount;
			} else {
				count = Player.Instance().GetRodCount();
			}
			// Stepping back from entry 0 wraps to the last entry.
			if(itemIndex < 0) {
				itemIndex = count-1;
			}
			uiObject[0].transform.parent = rodPos[0];
			uiObject[0].transform.position = rodPos[0].position;
			uiObject[0].transform.rotation = rodPos[0].rotation;
			
			SetRodData(itemIndex);
		} else if(selectTab == (int)_SelectType.SelectType_Line) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().lineObject.ObjectCount;
			} else {
				count = Player.Instance().GetLineCount();
			}
			if(itemIndex < 0) {
				itemIndex = count-1;
			}
			uiObject[0].transform.parent = linePos[0];
			uiObject[0].transform.position = linePos[0].position;
			uiObject[0].transform.rotation = linePos[0].rotation;
			
			SetLineData(itemIndex);
		} else if(selectTab == (int)_SelectType.SelectType_Lure) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().lureObject.ObjectCount;
			} else {
				count = Player.Instance().GetLureCount();
			}
			if(itemIndex < 0) {
				itemIndex = count-1;
			}
			uiObject[0].transform.parent = lurePos[0];
			uiObject[0].transform.position = lurePos[0].position;
			uiObject[0].transform.rotation = lurePos[0].rotation;
			
			SetLureData(itemIndex);
		} else if(selectTab == (int)_SelectType.SelectType_Item) {
			int count;
			if(frameType ==(int)_GuiStatus.GUI_SHOP) {
				count = GlobalData.Instance().itemObject.ObjectCount;
			} else {
				count = Player.Instance().GetItemCount();
			}
			if(itemIndex < 0) {
				itemIndex = count-1;
			}
			uiObject[0].transform.parent = itemPos[0];
			uiObject[0].transform.position = itemPos[0].position;
			itemRot[0] = uiObject[0].transform.rotation;
			
			SetItemData(itemIndex);
		}

		if(uiObject[1] != null) {
			Destroy(uiObject[1]);
		}
		movePrev = true;
		
		audio.clip = soundEffect[(int)_Effect.snd_Item_Move];
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();
	}

	// 화살표 이동 정지
	private void MoveStop() {
		// Finishes a running slide at once. The models are placed directly at their end positions,
		// and the slot rotation and neighbour rebuild are the same as at the end of MoveNextUpdate
		// or MovePrevUpdate. The callers clear moveNext and movePrev themselves.
		if(moveNext) {
			if(selectTab == (int)_SelectType.SelectType_Rod) {
				uiObject[0].transform.position = rodPos[2].position;
				uiObject[1].transform.position = rodPos[0].position;

				// The old centre becomes the previous model and the incoming model becomes the
				// centre.
				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;
				
				// The new next model is built for itemIndex + 1, with the same wrap rule as
				// MoveNextUpdate.
				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < GlobalData.Instance().rodObject.ObjectCount) {
						SetRodObject(itemIndex+1, 1);
					} else {
						SetRodObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetRodCount()) {
						SetRodObject(Player.Instance().GetRodID(itemIndex+1), 1);
					} else {
						SetRodObject(Player.Instance().GetRodID(0), 1);
					}
				}
			} else if(selectTab == (int)_SelectType.SelectType_Line) {
				uiObject[0].transform.position = linePos[2].position;
				uiObject[1].transform.position = linePos[0].position;

				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;
				
				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < lineObject.ObjectCount) {
						SetLineObject(itemIndex+1, 1);
					} else {
						SetLineObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetLineCount()) {
						SetLineObject(Player.Instance().GetLineID(itemIndex+1), 1);
					} else {
						SetLineObject(Player.Instance().GetLineID(0), 1);
					}
				}
			} else if(selectTab == (int)_SelectType.SelectType_Lure) {
				uiObject[0].transform.position = lurePos[2].position;
				uiObject[1].transform.position = lurePos[0].position;
				
				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;
				
				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < GlobalData.Instance().lureObject.ObjectCount) {
						SetLureObject(itemIndex+1, 1);
					} else {
						SetLureObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetLureCount()) {
						SetLureObject(Player.Instance().GetLureID(itemIndex+1), 1);
					} else {
						SetLureObject(Player.Instance().GetLureID(0), 1);
					}
				}
			} else if(selectTab == (int)_SelectType.SelectType_Item) {
				uiObject[0].transform.position = itemPos[2].position;
				uiObject[1].transform.position = itemPos[0].position;

				uiObject[2] = uiObject[0];
				uiObject[0] = uiObject[1];

				uiObject[0].transform.parent = objRoot;

				itemRot[2] = uiObject[2].transform.rotation;
				itemRot[0] = uiObject[0].transform.rotation;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex+1 < itemObject.ObjectCount) {
						SetItemObject(itemIndex+1, 1);
					} else {
						SetItemObject(0, 1);
					}
				} else {
					if(itemIndex+1 < Player.Instance().GetItemCount()) {
						SetItemObject(Player.Instance().GetItemID(itemIndex+1), 1);
					} else {
						SetItemObject(Player.Instance().GetItemID(0), 1);
					}
				}
			}
		}
		// The previous-direction snap: the old centre becomes the next model, and a new previous
		// model is built for itemIndex - 1 with wrapping.
		if(movePrev) {
			if(selectTab == (int)_SelectType.SelectType_Rod) {
				uiObject[0].transform.position = rodPos[1].position;
				uiObject[2].transform.position = rodPos[0].position;
				
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];
				
				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetRodObject(itemIndex-1, 2);
					} else {
						SetRodObject(GlobalData.Instance().rodObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetRodObject(Player.Instance().GetRodID(itemIndex-1), 2);
					} else {
						SetRodObject(Player.Instance().GetRodID(Player.Instance().GetRodCount()-1), 2);
					}
				}
			} else if(selectTab == (int)_SelectType.SelectType_Line) {
				uiObject[0].transform.position = linePos[1].position;
				uiObject[2].transform.position = linePos[0].position;
				
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];
				
				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetLineObject(itemIndex-1, 2);
					} else {
						SetLineObject(lineObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetLineObject(Player.Instance().GetLineID(itemIndex-1), 2);
					} else {
						SetLineObject(Player.Instance().GetLineID(Player.Instance().GetLineCount()-1), 2);
					}
				}
			} else if(selectTab == (int)_SelectType.SelectType_Lure) {
				uiObject[0].transform.position = lurePos[1].position;
				uiObject[2].transform.position = lurePos[0].position;
				
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];
				
				uiObject[0].transform.parent = objRoot;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetLureObject(itemIndex-1, 2);
					} else {
						SetLureObject(GlobalData.Instance().lureObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetLureObject(Player.Instance().GetLureID(itemIndex-1), 2);
					} else {
						SetLureObject(Player.Instance().GetLureID(Player.Instance().GetLureCount()-1), 2);
					}
				}
			} else if(selectTab == (int)_SelectType.SelectType_Item) {
				uiObject[0].transform.position = itemPos[1].position;
				uiObject[2].transform.position = itemPos[0].position;
				
				uiObject[1] = uiObject[0];
				uiObject[0] = uiObject[2];
				
				uiObject[0].transform.parent = objRoot;

				itemRot[1] = uiObject[1].transform.rotation;
				itemRot[0] = uiObject[0].transform.rotation;

				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					if(itemIndex-1 >= 0) {
						SetItemObject(itemIndex-1, 2);
					} else {
						SetItemObject(itemObject.ObjectCount-1, 2);
					}
				} else {
					if(itemIndex-1 >= 0) {
						SetItemObject(Player.Instance().GetItemID(itemIndex-1), 2);
					} else {
						SetItemObject(Player.Instance().GetItemID(Player.Instance().GetItemCount()-1), 2);
					}
				}
			}
		}
		// Velocities are reset so that a slide started straight after this begins from rest.
		vel1 = vel2 = 0;
	}

	// 아이템의 선택/구입/판매/수리/장착 처리
	private void SelectItem() {
		// Taps on the centre model are ignored while a balance count is running.
		if(bCoinCount)	return;

		// 일괄 팝업 호출+버튼 처리
		if(frameType <= (int)_GuiStatus.GUI_INVENTORY) {
			// In the inventory, a disabled entry opens a popup with a confirm button. Confirming
			// it reaches PopupClose's last inventory branch, which spends bucks to lower the rank
			// or level by one.
			if(bItemDisable) {
				// 루어를 선택했는데 루어가 없으면 아무 처리도 하지 않는다.
				if(selectTab == (int)_SelectType.SelectType_Lure && Player.Instance().GetLureCount() <= 0)	return;

				// A lure tap with no lures owned does nothing; every other disabled entry gets the
				// popup.
				GameObject go = (GameObject)Instantiate(popupPrefab);
				popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();
				popupMsg.CreatePopup(1);
				popupMsg.PopupMessage(44, new Vector3(0, -13, -10));
				popupMsg.PopupButton(1);

				bPopup = true;
			} else {
				// 선택한 장비로 장착 변경
				if(selectTab == (int)_SelectType.SelectType_Rod) {
					// Equipping only stores the list position in Player; SetEquipItem is then
					// called on the frame object.
					Player.Instance().SelectRod = itemIndex;
					frameObject.SetEquipItem();
				} else if(selectTab == (int)_SelectType.SelectType_Line) {
					Player.Instance().SelectLine = itemIndex;
					frameObject.SetEquipItem();
				} else if(selectTab == (int)_SelectType.SelectType_Lure) {
					Player.Instance().SelectLure = itemIndex;
					frameObject.SetEquipItem();
				} else {
					// On the item tab, only PHEROMONE_7 reacts to a tap; any other item returns
					// without a sound.
					selectItemId = Player.Instance().GetItemID(itemIndex);
					// 아이템이 퍼어몬 알약이 아니면 선택안됨
					if(selectItemId != (int)ItemNameManager._ItemName.PHEROMONE_7) {
						return;
					} else {
						// Each popup is a new instance of popupPrefab, and its message component
						// is taken from the instance's first child.
						GameObject go = (GameObject)Instantiate(popupPrefab);
						popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();

						// 베이스먼트에서는 사용 불능
						if(GlobalData.Instance().PreGameStatus == (int)_PreGameStatus.MY_BASEMENT) {
							// In MY_BASEMENT an information popup is shown, and PopupClose's
							// pheromone branch also returns there without using one.
							popupMsg.CreatePopup(1);
							popupMsg.PopupMessage(35, new Vector3(0, 0, -10));
							popupMsg.PopupButton(4);
	
							bPopup = true;
						} else {

							// 퍼어몬 사용 유무에 확인
							popupMsg.CreatePopup(1);
							// The message and button set depend on whether a pheromone is already
							// in use.
							if(GameData.Instance().UsePeromon) {	// 사용 중이라면 취소 가능
								popupMsg.PopupMessage(37, new Vector3(0, 0, -10));
								popupMsg.PopupButton(4);
							} else {								// 사용 중이 아니라면 비활성화
								popupMsg.PopupMessage(36, new Vector3(0, 0, -10));
								popupMsg.PopupButton(1);
							}
	
							bPopup = true;
						}
					}
				}

				// The equip sound also plays when a pheromone popup was opened.
				audio.clip = soundEffect[(int)_Effect.snd_Equip];
				audio.volume = GlobalData.Instance().option.soundVolume;
				audio.Play();
			}
		}
		// 상점용
		else {
			// In the shop, sales and level-up modes, a disabled entry does nothing.
			if(bItemDisable) {
				return;
			} else {
				// 판매/수리는 바로 팝업
                if (frameType == (int)_GuiStatus.GUI_SALES) {
					if(bCoinCount)	return;

					// 장착중인 낚시대나 낚시줄은 판매 불가
					if(selectTab == (int)_SelectType.SelectType_Rod) {
                        // The equipped rod or line cannot be sold, which repeats the disabled
                        // state that SetRodData and SetLineData set for it.
                        if (itemIndex == Player.Instance().SelectRod)
                            return;
					} else if(selectTab  == (int)_SelectType.SelectType_Line) {
                        if (itemIndex == Player.Instance().SelectLine)
                            return;
					}
				} else if(frameType == (int)_GuiStatus.GUI_LEVELUP) {
					if(bCoinCount)	return;
					// An itemCost of 0 means the entry cannot be repaired or is already full, as
					// set by SetRodData and SetLineData.
					if(itemCost == 0)	return;
				} else {
					if(bCoinCount)	return;

					// 기타 아이템시 정보 검색
					if(selectTab == (int)_SelectType.SelectType_Item) {
						// The item id is read from a temporary catalogue object, which is
						// destroyed straight afterwards, and stored in selectItemId for the
						// quantity decision.
						GameObject go = GlobalData.Instance().itemObject.GetObject(itemIndex);
						ItemData data = go.GetComponent<ItemData>();
						Destroy(go);
					
						selectItemId = data.id;
					}
				}

				GameObject goPopup = (GameObject)Instantiate(popupPrefab);
				popupMsg = goPopup.transform.GetChild(0).GetComponent<UIPopupMessage>();

				// 수량이 필요한 아이템은 수량 표시/조정 버튼을 만들어준다.
				if(frameType == (int)_GuiStatus.GUI_SHOP) {
					// 수량이 필요한지 검산
					if(selectTab == (int)_SelectType.SelectType_Lure || selectTab == (int)_SelectType.SelectType_Item) {	// 루어 및 판테온/퍼어몬 알약 거래는 수량 처리
						// Lures, and items whose id is below 3 or equals PHEROMONE_7, get quantity
						// controls starting at 1; other items get the plain purchase message.
						popupMsg.CreatePopup(2);
						if(selectTab != (int)_SelectType.SelectType_Item || selectItemId < 3 || selectItemId == (int)ItemNameManager._ItemName.PHEROMONE_7) {
							popupMsg.CreateQuantity();
							popupMsg.SetDigitNumber(1);
							popupMsg.PopupMessage(38, new Vector3(0.5f, 0.5f, -10));
							// quantity is reset together with the displayed digit, so the arrows
							// in TouchEnded start from 1.
							quantity = 1;
							popupMsg.PopupMessage(30, new Vector3(0.5f, 0.5f, -10));
						} else {
							popupMsg.PopupMessage(30, new Vector3(0.5f, 0.5f, -10));
						}
					} else {
						popupMsg.CreatePopup(1);
						popupMsg.PopupMessage(30, new Vector3(0.5f, 0.5f, -10));
					}
					popupMsg.PopupButton(1);
				}
				else if(frameType == (int)_GuiStatus.GUI_SALES) {
					// Selling lures also gets quantity controls, limited in TouchEnded by the
					// number owned.
					if(selectTab == (int)_SelectType.SelectType_Lure) {	// 루어거래는 옵션 조정 추가
						popupMsg.CreatePopup(2);
						popupMsg.CreateQuantity();
						popupMsg.SetDigitNumber(1);
						popupMsg.PopupMessage(39, new Vector3(0.5f, 0.5f, -10));
						quantity = 1;
					} else {
						popupMsg.CreatePopup(1);
						popupMsg.PopupMessage(31, new Vector3(0, 0, -10));
					}
					
					popupMsg.PopupButton(1);
				}
				else if(frameType == (int)_GuiStatus.GUI_LEVELUP) {
					// The repair popup shows current and maximum durability or length as whole
					// numbers.
					popupMsg.CreatePopup(0);
					popupMsg.PopupMessage(9, new Vector3(0, -56.48f, -10));

					// 현재 내구/내구 최대치 표시
					if(selectTab == (int)_SelectType.SelectType_Rod) {
						RodData rod = Player.Instance().GetRodData(itemIndex);
						string str = "Durability " + (int)rod.CurDuration + " (" + rod.CurMaxDuration + ")";
						popupMsg.PopupMessage01(str, new Vector3(0, 4.52f, -10), Color.black);
					} else {
						LineData line = Player.Instance().GetLineData(itemIndex);
						string str = "Distance " + (int)line.CurLength + " (" + line.CurMaxLength + ")";
						popupMsg.PopupMessage01(str, new Vector3(0, 4.52f, -10), Color.black);
					}

					popupMsg.PopupButton(1);
				}

				bPopup = true;
			}
		}
	}

	// 스탯(스텟) 표시
	private void SetPlayerStat() {
		// Collects the equipped rod's and line's values and the balances for the stats frame.
		Player p = Player.Instance();

		string power = p.GetSelectRodData().power.ToString();
		string duration = ((int)p.GetSelectRodData().CurDuration).ToString();
		string tension = p.GetSelectLineData().tension.ToString();
		string length = p.GetSelectLineData().CurLength.ToString();
		string bucks = p.Bucks.ToString();
		string coins = p.Coins.ToString();

		// Coins above 999999 are shown in whole millions. Example: 2500000 becomes 2M.
		if(Player.Instance().Coins > 999999) {
			coins = Player.Instance().Coins/1000000 + "M";
		}
        // Bucks use whole millions above 999999 and whole thousands above 9999. Example: 15000
        // becomes 15k.
        if (Player.Instance().Bucks > 999999)
        {
            bucks = Player.Instance().Bucks / 1000000 + "M";
        }
		else if(Player.Instance().Bucks > 9999) {
			bucks = Player.Instance().Bucks/1000 + "k";
		}

		frameStatOption.SetText(p.CallName,
								power,
								duration,
								tension,
								length,
								bucks,
								coins);

		frameStatOption.SetLevelIcon(p.Level);
		frameStatOption.SetExpGauge(p.ExpPoint, p.NextExpPoint);
	}

	// 팝업 닫기 및 거래
	// 1 = Yes, 2 = No
	private void PopupClose(int stat) {
		// 거절
		if(stat == 2) {
			// Answering No clears a pending repair or upgrade selection and plays the cancel
			// sound; nothing is charged and nothing is saved.
			if(bSelectRepair) {
				bSelectRepair = false;
			}
			if(bSelectUpgrade) {
				bSelectUpgrade = false;
			}

			audio.clip = soundEffect[(int)_Effect.snd_Button_Cancel];
			audio.volume = GlobalData.Instance().option.soundVolume;
			audio.Play();

			return;
		}

		// 판테온이 부족할 경우
		if(bNobucks) {
			// Confirming the not-enough-bucks popup only closes it.
			bNobucks = false;
			return;
		}

		// 여기 들어왔다는 말은 승낙한 상황
		bucksCount = false;
 
		// Purchases do not change the balance directly. They set coinTarget and bCoinCount, and
		// CoinCount then moves the balance there over the following frames, while ChangeTab or
		// HideUIFrame can finish that move at once.
		Player p = Player.Instance();
		// 구입
		if(frameType == (int)_GuiStatus.GUI_SHOP) {
			if(selectTab == (int)_SelectType.SelectType_Rod) {
				GameObject go = GlobalData.Instance().rodObject.GetObject(itemIndex);
				RodData rodData = go.GetComponent<RodData>();
				Destroy(go);

				int cost;
				// Rods with id below 13 are paid in coins; the rest are paid in bucks and switch
				// the count to bucks.
				if(rodData.id < 13) {
					// 낚시대는 코인으로 구매
					cost = rodData.coins;
					coinTarget = Player.Instance().Coins - rodData.coins;
				} else {
					// 판테온으로 구입하면
					cost = rodData.bucks;
					coinTarget = Player.Instance().Bucks - rodData.bucks;
					bucksCount = true;

					Support.SendLog(127 + rodData.id - 13, coinTarget);	// 판테온은 판테온 사용량을 체크 (127 ~ 130)
				}
				// The rod is added straight away; only the balance change is animated.
				p.AddRod(rodData.id, false);

				bCoinCount = true;
				// If the remaining balance cannot pay for the same rod again, the entry is
				// disabled and the centre model goes back to the slot 0 marker, which stops its
				// spin. Example: 350 coins, price 200, leaves 150, which is below 200, so the
				// entry is disabled.
				if(coinTarget < cost) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;

					// 소지한 판테온이 부족할 경우 원 위치로 복귀
					uiObject[0].transform.parent = rodPos[0];
					uiObject[0].transform.position = rodPos[0].position;
					uiObject[0].transform.rotation = rodPos[0].rotation;
				}
			}
			else if(selectTab == (int)_SelectType.SelectType_Line) {
				GameObject go = GlobalData.Instance().lineObject.GetObject(itemIndex);
				LineData lineData = go.GetComponent<LineData>();
				Destroy(go);

				int cost;
				// Lines with id below 15 are paid in coins; the rest are paid in bucks.
				if(lineData.id < 15) {
					// 낚시줄은 코인으로 구매
					cost = lineData.coins;
					coinTarget = Player.Instance().Coins - lineData.coins;
				} else {
					// 판테온으로 구입하면
					cost = lineData.bucks;
					coinTarget = Player.Instance().Bucks - lineData.bucks;
					bucksCount = true;

					Support.SendLog(133 + lineData.id - 15, coinTarget);	// 판테온은 판테온 사용량을 체크 (133 ~ 136)
				}
				p.AddLine(lineData.id, false);

				bCoinCount = true;
				if(coinTarget < cost) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;

					// 소지한 판테온이 부족할 경우 원 위치로 복귀
					uiObject[0].transform.parent = linePos[0];
					uiObject[0].transform.position = linePos[0].position;
					uiObject[0].transform.rotation = linePos[0].rotation;
				}
			}
			else if(selectTab == (int)_SelectType.SelectType_Lure) {
				GameObject go = GlobalData.Instance().lureObject.GetObject(itemIndex);
				LureData lureData = go.GetComponent<LureData>();
				Destroy(go);
				
				int cost;
				// Lures with id below 28 are paid in coins; the total is the chosen quantity times
				// the unit price.
				if(lureData.id < 28) {
					// 루어는 코인으로 구매
					cost = lureData.coins;
					coinTarget = Player.Instance().Coins - quantity * lureData.coins;
				} else {
					// 판테온으로 구입하면
					cost = lureData.bucks;
					coinTarget = Player.Instance().Bucks - quantity * lureData.bucks;
					bucksCount = true;

					Support.SendLog(137, coinTarget);					// 판테온은 판테온 사용량을 체크 (137)
				}
				// The chosen quantity is added at once.
				p.AddLure(lureData.id, quantity);

				bCoinCount = true;
				if(coinTarget < cost) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;

					// 소지한 판테온이 부족할 경우 원 위치로 복귀
					uiObject[0].transform.parent = lurePos[0];
					uiObject[0].transform.position = lurePos[0].position;
					uiObject[0].transform.rotation = lurePos[0].rotation;
				}
			}
			else if(selectTab == (int)_SelectType.SelectType_Item) {
				GameObject go = GlobalData.Instance().itemObject.GetObject(itemIndex);
				ItemData itemData = go.GetComponent<ItemData>();
				Destroy(go);

				// Items with id below 3 are paid in coins, using the coins or coinFree price
				// depending on GlobalData.freeVersion.
				if(itemData.id < 3) {	// 수면용품은 코인으로 구매
					if(GlobalData.freeVersion) {
						coinTarget = p.Coins - quantity * itemData.coins;
					} else {
						print(itemData.coinFree);
						coinTarget = p.Coins - quantity * itemData.coinFree;
					}
				} else {				// 판테온으로 구입하면
					if(itemData.id == (int)ItemNameManager._ItemName.PHEROMONE_7) {
						coinTarget = p.Bucks - quantity * itemData.bucks;
						Support.SendLog(104, coinTarget);				// 판테온은 판테온 사용량을 체크 (104)
					} else if(itemData.id == (int)ItemNameManager._ItemName.TANK_3) {	// 어항은 어항 레벨 가격 참조
						// The tank's price is read from the current tank level before the upgrade
						// below raises it.
						coinTarget = p.Bucks - itemData.levelCost[p.fishTankLevel+1];
					} else {
						coinTarget = p.Bucks - itemData.bucks;
					}
					bucksCount = true;
				}

				// Items with id below 3 and pheromones are added in the chosen quantity.
				if(itemData.id < 3 || itemData.id == (int)ItemNameManager._ItemName.PHEROMONE_7) {		// 수면용품/퍼어몬 알약은 그냥 추가
                    p.AddItem(itemData.id, quantity);
				// 어항 업그레이드는 레벨을 1 올리고 아이템을 제거
				} else if(itemData.id == (int)ItemNameManager._ItemName.TANK_3){
					// The tank upgrade refreshes its info straight away, so the next level's price
					// and its disabled state appear at once.
					p.FishTankUpgrade();

					itemData.Level++;
					if(itemData.Level >= 5) {			// 5단계 어항이면 선택갯수 차감
						itemIndex--;
						SetItemObject(itemIndex, 0);
					}
					SetItemData(itemIndex);
					Support.SendLog(100 + p.fishTankLevel - 1, coinTarget);	// 판테온은 판테온 사용량을 체크 (100)	
				// 복주머니 아이템은 당첨 물품 출력
				} else if(itemData.id < 7) {
					// Items with ids from 4 to 6 are lottery items, and the prize is drawn and
					// shown by LotteryPrize.
					LotteryPrize(itemData);
					Support.SendLog(105 + itemData.id - 4, coinTarget);	// 판테온은 판테온 사용량을 체크	(105, 106, 107)
				// 복주머니 이후의 아이템은 사용횟수만큼 11번 아이템 추가
				} else if(itemData.id > 10) {
					// Pass items grant 30, 50 or 100 PASS_11 items, indexed by id - 11; this
					// replaces the quantity chosen in the popup.
					int[] lotteryCount = {30, 50, 100};
					int passIndex = itemData.id-11;
					quantity = lotteryCount[passIndex];
					p.AddItem((int)ItemNameManager._ItemName.PASS_11, quantity);

                    Support.SendLog(123 + passIndex, coinTarget);      // 판테온은 판테온 사용량을 체크 (123, 124, 125)
				// 돈 주머니 아이템은 즉시 돈 적립
				} else {
					// Coin pouches add their coins directly, while their bucks price is counted
					// down by CoinCount.
					if(itemData.id == (int)ItemNameManager._ItemName.COIN_8) {
						p.Coins += 1100;
						Support.SendLog(108, coinTarget);				// 판테온은 판테온 사용량을 체크	(108, 109, 110)
					} else if(itemData.id == (int)ItemNameManager._ItemName.COIN_9) {
						p.Coins += 5500;
						Support.SendLog(109, coinTarget);
					} else {
						p.Coins += 11000;
						Support.SendLog(110, coinTarget);
					}
					Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Coin, p.Coins);
				}

				// Coin items are checked against the coin price. Items above id 3 are checked
				// against the premium price. The tank is disabled at level 4 or higher, or when
				// the bucks left fall short of the next level's cost.
				if((itemData.id < 3 && coinTarget < itemData.coins) ||								// 수면용품 계산 (코인)
					(itemData.id > 3 && coinTarget < itemData.bucks) ||								// 복주머니, 퍼어몬 알약 등 계산 (판테온)
					(itemData.id == (int)ItemNameManager._ItemName.TANK_3 && (p.fishTankLevel >= 4 || coinTarget < itemData.levelCost[p.fishTankLevel+1]))) {	// 어항 계산
					// The entry is disabled when the remaining balance cannot pay again, or when
					// the tank has reached level 4, and the centre item goes back to its slot with
					// its saved rotation.
					frameObject.ItemDisable(true, false);
					bItemDisable = true;

					// 소지한 판테온이 부족할 경우 원 위치로 복귀
					uiObject[0].transform.parent = itemPos[0];
					uiObject[0].transform.position = itemPos[0].position;
					uiObject[0].transform.rotation = itemRot[0];
				}

				// The count starts after the entry state has been set, so the display moves
				// towards the new balance.
				bCoinCount = true;
			}

			audio.clip = soundEffect[(int)_Effect.snd_Purchase];
			audio.volume = GlobalData.Instance().option.soundVolume;
			audio.Play();
		}
		// 판매
		else if(frameType == (int)_GuiStatus.GUI_SALES) {
			// Selling a rod adds itemCost to the coin target, removes the rod, and moves the
			// selection one step back, wrapping to the last rod. Example: with 3 rods left and the
			// sold rod at 0, the selection becomes 2.
			if(selectTab == (int)_SelectType.SelectType_Rod) {
				RodData rodData = p.GetRodData(itemIndex);
				coinTarget = p.Coins + itemCost;
				p.RemoveRod(itemIndex);
				int count = p.GetRodCount();
				itemIndex--;
				if(itemIndex < 0) {
					itemIndex = count-1;
				}

				// 현재 객체를 다시 만들고 이전/이후 객체도 다시 만들고 각 객체의 parent는 objRoot
				Destroy(uiObject[0]);
				// All three models are destroyed and rebuilt from the list after removal.
				Destroy(uiObject[1]);
				Destroy(uiObject[2]);
				SetRodObject(p.GetRodID(itemIndex), 0);
				// With one rod left, no side models are built.
				if(count == 1) {
					uiObject[1] = null;
					uiObject[2] = null;
				}
				else {
					// 첫 번째 아이템이면 이전 객체는 없다
					if(itemIndex == 0) {
						// At position 0 the previous slot is cleared and the next slot is rebuilt.
						// At the last position the next model is list entry 0 and the previous
						// model is entry itemIndex - 1.
						uiObject[2] = null;
					// 마지막 아이템이면 다음 객체는 첫 번째 아이템
					} else if(itemIndex+1 == count) {
						SetRodObject(p.GetRodID(0), 1);
					}
					if(uiObject[2] != null) {
						SetRodObject(p.GetRodID(itemIndex-1), 2);
					} else if(uiObject[1] != null) {
						SetRodObject(p.GetRodID(itemIndex+1), 1);
					}
				}

				// Info is refreshed for the new selection, so itemCost now holds the sale value of
				// that rod.
				SetRodData(itemIndex);
				
				// The arrows stay visible only while more than one rod remains.
				if(count > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}

				// 판매금 연출 시작
				bCoinCount = true;
			}
			else if(selectTab == (int)_SelectType.SelectType_Line) {
				LineData lineData = p.GetLineData(itemIndex);
				coinTarget = p.Coins + itemCost;
				p.RemoveLine(itemIndex);
				int count = p.GetLineCount();
				itemIndex--;
				if(itemIndex < 0) {
					itemIndex = count-1;
				}
				
				// 현재 객체를 다시 만들고 이전/이후 객체도 다시 만들고 각 객체의 parent는 objRoot
				Destroy(uiObject[0]);
				Destroy(uiObject[1]);
				Destroy(uiObject[2]);
				SetLineObject(p.GetLineID(itemIndex), 0);
				if(count == 1) {
					uiObject[1] = null;
					uiObject[2] = null;
				}
				else {
					// 첫 번째 아이템이면 이전 객체는 없다
					if(itemIndex == 0) {
						uiObject[2] = null;
					// 마지막 아이템이면 다음 객체는 첫 번째 아이템
					} else if(itemIndex+1 == count) {
						SetLineObject(p.GetLineID(0), 1);
					}
					if(uiObject[2] != null) {
						SetLineObject(p.GetLineID(itemIndex-1), 2);
					} else if(uiObject[1] != null) {
						SetLineObject(p.GetLineID(itemIndex+1), 1);
					}
				}
				
				SetLineData(itemIndex);
				
				if(count > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}
				
				// 판매금 연출 시작
				bCoinCount = true;
			}
			else if(selectTab == (int)_SelectType.SelectType_Lure) {
				LureData lureData = p.GetLureData(itemIndex);
				// Selling lures adds the quantity times the unit sale value to the coin target.
				coinTarget = p.Coins + quantity*itemCost;
				int count = p.RemoveLure(itemIndex, quantity);
				int itemCount = p.GetLureCount();

				// The selection moves back and the models are rebuilt only when RemoveLure returns
				// a positive value.
				if(count > 0) {
					itemIndex--;
					if(itemIndex < 0) {
						itemIndex = itemCount-1;
					}
					
					// 현재 객체를 다시 만들고 이전/이후 객체도 다시 만들고 각 객체의 parent는 objRoot
					Destroy(uiObject[0]);
					Destroy(uiObject[1]);
					Destroy(uiObject[2]);
					// itemIndex can be -1 here when no lures are left (a count of 0 gives 0 - 1),
					// and then no model is built.
					if(itemIndex >= 0) {
						SetLureObject(p.GetLureID(itemIndex), 0);
						if(itemCount == 1) {
							uiObject[1] = null;
							uiObject[2] = null;
						}
						else {
							// 첫 번째 아이템이면 이전 객체는 없다
							if(itemIndex == 0) {
								uiObject[2] = null;
							// 마지막 아이템이면 다음 객체는 첫 번째 아이템
							} else if(itemIndex+1 == itemCount) {
								SetLureObject(p.GetLureID(0), 1);
							}
							if(uiObject[2] != null) {
								SetLureObject(p.GetLureID(itemIndex-1), 2);
							} else if(uiObject[1] != null) {
								SetLureObject(p.GetLureID(itemIndex+1), 1);
							}
						}
					}
				}

				// With no lures left the entry is disabled; SetLureData then shows empty info.
				if(itemCount == 0) {
					frameObject.ItemDisable(true, false);
					bItemDisable = true;
				}

				int selectEnableLure = Player.Instance().SelectEnableLure();
				SetLureData(itemIndex);
				
				if(itemCount > 1) {
					frameObject.ShowNextButton(true);
					frameObject.ShowPrevButton(true);
				}
				else {
					frameObject.ShowNextButton(false);
					frameObject.ShowPrevButton(false);
				}
				
				// 판매금 연출 시작
				bCoinCount = true;
			}

			audio.clip = soundEffect[(int)_Effect.snd_Purchase];
			audio.volume = GlobalData.Instance().option.soundVolume;
			audio.Play();
		}
		// 상점 수리 (5% 확률로 최대치 감소)
		else if(frameType == (int)_GuiStatus.GUI_LEVELUP) {
			if(selectTab == (int)_SelectType.SelectType_Rod) {
				RodData rodData = p.GetRodData(itemIndex);
				// A repair in the shop has a 5 in 100 chance of lowering the maximum by 1 or 2
				// (Random.Range with integers leaves out the upper bound) plus 4% of the current
				// maximum, truncated. Example: a maximum of 100 becomes 95 or 94. Durability is
				// then refilled to the maximum.
				if(ExtRandom<int>.Chance(5, 100)) {
					rodData.CurMaxDuration -= Random.Range(1, 3) + (int)(rodData.CurMaxDuration * 0.04f);
				}
				rodData.CurDuration = rodData.CurMaxDuration;
				// The repair price comes from itemCost, which SetRodData or SetLineData set for
				// this entry.
				coinTarget = p.Coins - itemCost;
				SetRodData(itemIndex);
				bCoinCount = true;
			} else {
				LineData lineData = p.GetLineData(itemIndex);
				// Lines lose 3% instead of 4% of their maximum on the same chance.
				if(ExtRandom<int>.Chance(5, 100)) {
					lineData.CurMaxLength -= Random.Range(1, 3) + (int)(lineData.CurMaxLength * 0.03f);
				}
				lineData.CurLength = lineData.CurMaxLength;
				coinTarget = p.Coins - itemCost;
				SetLineData(itemIndex);
				bCoinCount = true;
			}

			audio.clip = soundEffect[(int)_Effect.snd_Purchase];
			audio.volume = GlobalData.Instance().option.soundVolume;
			audio.Play();
		}
		// 장착창의 강화 또는 수리
		else if(frameType == (int)_GuiStatus.GUI_INVENTORY) {
			// On the item tab, confirming uses one pheromone unless the player is in MY_BASEMENT
			// or a pheromone is already in use; that early return also skips the save below.
			if(selectTab == (int)_SelectType.SelectType_Item) {
				// 베이스먼트이거나 이미 퍼어몬 사용 중이면 무시
				if(GlobalData.Instance().PreGameStatus == (int)_PreGameStatus.MY_BASEMENT || GameData.Instance().UsePeromon)	return;
				// One item is removed at this list position, and then UsePeromon is set.
				p.RemoveItem(itemIndex, 1);
				SetItemData(itemIndex);
				GameData.Instance().UsePeromon = true;
				return;
			}
			else if(bSelectRepair) {
				bSelectRepair = false;
				
				if(selectTab == (int)_SelectType.SelectType_Rod) {
					RodData rodData = p.GetRodData(itemIndex);
					// The bucks repair cost depends on the fraction of base durability left: 0.8
					// or more costs 2, 0.75 or more costs 3, 0.5 or more costs 4, below that 5.
					// Example: 60 of 100 is 0.6, so the cost is 4. SelectRepaire shows the same
					// tiers.
					float curPercent = rodData.CurDuration/rodData.duration;
					int cost;
					if(curPercent >= 0.8f) {
						cost = 2;
					} else if(curPercent >= 0.75f) {
						cost = 3;
					} else if(curPercent >= 0.5f) {
						cost = 4;
					} else {
						cost = 5;
					}
					// Without enough bucks, NoBucks opens its popup and the method returns before
					// saving.
					if(p.Bucks < cost) {
						NoBucks();
						return;
					}
					// Inventory repairs take bucks at once instead of through CoinCount.
					p.Bucks -= cost;
					UpdateCoinBucks();
					
					rodData.SetMaxDuration();
					
					SetRodData(itemIndex);

					Support.SendLog(111, p.Bucks);		// 판테온은 판테온 사용량을 체크 (111)
				} else if(selectTab == (int)_SelectType.SelectType_Line) {
					LineData lineData = p.GetLineData(itemIndex);
					float curPercent = lineData.CurLength/lineData.length;
					int cost;
					if(curPercent >= 0.8f) {
						cost = 2;
					} else if(curPercent >= 0.75f) {
						cost = 3;
					} else if(curPercent >= 0.5f) {
						cost = 4;
					} else {
						cost = 5;
					}
					if(p.Bucks < cost) {
						NoBucks();
						return;
					}
					p.Bucks -= cost;
					UpdateCoinBucks();

					lineData.SetMaxLength();
					
					SetLineData(itemIndex);

					Support.SendLog(112, p.Bucks);		// 판테온은 판테온 사용량을 체크 (112)
                }

				audio.clip = soundEffect[(int)_Effect.snd_Upgrade_success];
				audio.volume = GlobalData.Instance().option.soundVolume;
				audio.Play();
			} else if(bSelectUpgrade){
				bSelectUpgrade = false;

				if(selectTab == (int)_SelectType.SelectType_Rod) {
					RodData rodData = p.GetRodData(itemIndex);
					
					// The rod upgrade cost is 3 + (UpgradeLevel + 1) × 2. Example: level 0 costs 5
					// and level 4 costs 13. SelectUpgrade shows the same number.
					int cost = 3 + (rodData.UpgradeLevel+1) * 2;
					if(p.Bucks < cost) {
						NoBucks();

						audio.clip = soundEffect[(int)_Effect.snd_Button_Ok];
						audio.volume = GlobalData.Instance().option.soundVolume;
						audio.Play();

						return;
					}
					// The bucks are taken at once; the upgrade and the info refresh follow.
					p.Bucks -= cost;
					
					rodData.Upgrade();
					
					SetRodData(itemIndex);

					Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Enhancement, rodData.UpgradeLevel);
					if(rodData.UpgradeLevel < 5) {
						Support.SendLog(113 + rodData.UpgradeLevel-1, p.Bucks);	// 판테온은 판테온 사용량을 체크 (113 ~ 116)
					} else {
						Support.SendLog(121, p.Bucks);							// 판테온은 판테온 사용량을 체크 (121)
					}
				} else if(selectTab == (int)_SelectType.SelectType_Line) {
					LineData lineData = p.GetLineData(itemIndex);
					
					// The line upgrade cost is 2 + (UpgradeLevel + 1) × 2, so level 0 costs 4.
					int cost = 2 + (lineData.UpgradeLevel+1) * 2;
					if(p.Bucks < cost) {
						NoBucks();

						audio.clip = soundEffect[(int)_Effect.snd_Button_Ok];
						audio.volume = GlobalData.Instance().option.soundVolume;
						audio.Play();

						return;
					}
					p.Bucks -= cost;
					
					lineData.Upgrade();
					
					SetLineData(itemIndex);

					if(lineData.UpgradeLevel < 5) {
						Support.SendLog(117 + lineData.UpgradeLevel-1, p.Bucks);// 판테온은 판테온 사용량을 체크 (117 ~ 120)
					} else {
						Support.SendLog(122, p.Bucks);							// 판테온은 판테온 사용량을 체크 (122)
					}
				}
				UpdateCoinBucks();

				audio.clip = soundEffect[(int)_Effect.snd_Upgrade_success];
				audio.volume = GlobalData.Instance().option.soundVolume;
				audio.Play();
			}
			// 장착창에서 등급상향은 판테온을 소진한다.
			else {
				// Any other confirmed inventory popup lowers the entry's rank (or a lure's level)
				// by one for 42 bucks when GlobalData.freeVersion is set and 35 otherwise. This is
				// the branch reached from SelectItem's disabled-item popup.
				int cost;
				
				if(GlobalData.freeVersion) {
					cost = 42;
				} else {
					cost = 35;
				}

				if(p.Bucks < cost) {
					NoBucks();
					return;
				}

				if(selectTab == (int)_SelectType.SelectType_Rod) {
					RodData rodData = p.GetRodData(itemIndex);
					// The rank drops first, and SetRodData then recomputes whether the rod can be
					// equipped.
					rodData.rank -= 1;
					SetRodData(itemIndex);
				} else if(selectTab == (int)_SelectType.SelectType_Line) {
					LineData lineData = p.GetLineData(itemIndex);
					lineData.rank -= 1;
					SetLineData(itemIndex);
				} else if(selectTab == (int)_SelectType.SelectType_Lure) {
					LureData lure = p.GetLureData(itemIndex);
					lure.level--;
					SetLureData(itemIndex);
				}

				// Unlike the other inventory costs, this one is deducted through the animated
				// bucks count.
				coinTarget = p.Bucks - cost;
				bCoinCount = true;
				bucksCount = true;

				audio.clip = soundEffect[(int)_Effect.snd_Button_Ok];
				audio.Play();

				Support.SendLog(126, coinTarget);					// 판테온은 판테온 사용량을 체크 (등급상향 - 126)
			}
		}

        // Every confirmed path that does not return early saves here; the saves in CoinCount
        // follow later, when the count finishes.
        GlobalData.Instance().fileIO.DataSave();
	}

	// 코인 카운트 작업
	private void CoinCount() {
		// Moves the balance a tenth of the remaining distance on each frame, with a step of at
		// least 1, so large changes finish quickly and small ones one unit at a time. Example:
		// 1000 towards 800 steps by 20 to 980, then by 18 to 962, and so on.
		Player p = Player.Instance();

		float step;
		if(!bucksCount) {
			if(p.Coins > coinTarget) {
				step = p.Coins-coinTarget;
			} else {
				step = coinTarget - p.Coins;
			}
			
			step *= 0.1f;
			// The step of at least 1 ensures the balance reaches the target even when the distance
			// is below 10.
			if(step < 1)	step = 1;
			
			// 목표치보다 많으면 감소
			if(coinTarget < p.Coins) {
				p.Coins -= (int)step;
				// The balance is not allowed to go below zero.
				if(p.Coins < 0)	p.Coins = 0;
			// 목표치보다 적으면 증가
			} else if(coinTarget > Player.Instance().Coins) {
				p.Coins += (int)step;
			}
			// 목표치에 도달하면 처리 끝
			else {
				// When the target is reached, the count ends with an achievement check and a save.
				bCoinCount = false;
				Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Coin, Player.Instance().Coins);
				GlobalData.Instance().fileIO.DataSave();
			}
		} else {
			// The bucks count uses the same stepping on Player.Bucks.
			if(p.Bucks > coinTarget) {
				step = p.Bucks-coinTarget;
			} else {
				step = coinTarget - p.Bucks;
			}
			
			step *= 0.1f;
			if(step < 1)	step = 1;
			
			// 목표치보다 많으면 감소
			if(coinTarget < p.Bucks) {
				p.Bucks -= (int)step;
				if(p.Bucks < 0)	p.Bucks = 0;
			// 목표치보다 적으면 증가
			} else if(coinTarget > Player.Instance().Bucks) {
				p.Bucks += (int)step;
			}
			// 목표치에 도달하면 처리 끝
			else {
				bCoinCount = false;
				Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Bucks, Player.Instance().Bucks);
				GlobalData.Instance().fileIO.DataSave();
			}
		}

		UpdateCoinBucks();
	}

	// 복주머니 처리
	private void LotteryPrize(ItemData lottery) {
		// levelCost is used here as a weight table. Entry i puts levelCost[i] copies of i into a
		// 100-slot array; example weights {60, 30, 10} give sixty 0s, thirty 1s and ten 2s. Slots
		// left unfilled stay 0, which adds weight to prize 0.
		int[] levelPercent = lottery.levelCost;

		int[] level = new int[100];

		// 당첨물품 등급 1
		int count = 0;
		int value;
		for(int i=0; i<levelPercent.Length; i++) {
			value = levelPercent[i];

			for(int j=0; j<value; j++) {
				level[count+j] = i;
			}

			count += value;
		}
		// The table is shuffled, and then one entry is picked as the prize index.
		level = ExtRandom<int>.Shuffle(level);

		// 당첨물품의 index
		int prize = ExtRandom<int>.Choice(level);
		bool bSClass = false;
		// A 10 in 100 chance marks a rod or line prize as SClass; lure prizes come as 10 lures
		// instead.
		if(ExtRandom<int>.Chance(10, 100)) {
			bSClass = true;
		}

		// The prize is added to the player before the result popup is built.
		if(lottery.id == (int)ItemNameManager._ItemName.LOTTERY_ROD_4) {			// 낚싯대 복주머니
			Player.Instance().AddRod(prize, bSClass);
		} else if(lottery.id == (int)ItemNameManager._ItemName.LOTTERY_LURE_5) {	// 루어 복주머니
			Player.Instance().AddLure(prize, 10);
		} else if(lottery.id == (int)ItemNameManager._ItemName.LOTTERY_LINE_6) {	// 낚싯줄 복주머니
			Player.Instance().AddLine(prize, bSClass);
		}

		// The prize popup shows the won model; its button only closes it, because bLottery is set
		// below.
		GameObject go = (GameObject)Instantiate(popupPrefab);
		popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();
		popupMsg.CreatePopup(4);
		popupMsg.PopupButton(5);

		if(lottery.id == (int)ItemNameManager._ItemName.LOTTERY_ROD_4) {
			// The display rod comes from the inspector rodObject and is moved to a fixed numeric
			// layer together with its direct children; its name is read from a separate GlobalData
			// object, which is then destroyed.
			GameObject goObject = rodObject.GetObject(prize);			
			for(int i=0; i<goObject.transform.GetChildCount(); i++) {
				goObject.transform.GetChild(i).gameObject.layer = 11;
			}
			goObject.layer = 11;

			GameObject goData = GlobalData.Instance().rodObject.GetObject(prize);
			RodData rodData = goData.GetComponent<RodData>();
			if(bSClass) {
				rodData.SClass = true;
			}
			
			Destroy(goData);

			popupMsg.SetObject(0, goObject);
			popupMsg.PopupMessage(12, new Vector3(0, -208f, -10));
			popupMsg.PopupMessage01(rodData.rodname, new Vector3(0, 164f, -10), Color.blue);
		} else if(lottery.id == (int)ItemNameManager._ItemName.LOTTERY_LURE_5) {
			GameObject goObject = GlobalData.Instance().lureObject.GetObject(prize);			
			// The lure's rigidbody is removed so the display model stays in place inside the
			// popup.
			Destroy(goObject.rigidbody);

			for(int i=0; i<goObject.transform.GetChildCount(); i++) {
				goObject.transform.GetChild(i).gameObject.layer = 11;
			}
			goObject.layer = 11;
			
			LureData lureData = goObject.GetComponent<LureData>();
			
			popupMsg.SetObject(1, goObject);
			popupMsg.PopupMessage(12, new Vector3(0, -208f, -10));
			popupMsg.PopupMessage01(lureData.lurename, new Vector3(0, 164f, -10), Color.blue);
		} else if(lottery.id == (int)ItemNameManager._ItemName.LOTTERY_LINE_6) {
			GameObject goObject = lineObject.GetObject(prize);
			for(int i=0; i<goObject.transform.GetChildCount(); i++) {
				goObject.transform.GetChild(i).gameObject.layer = 11;
			}
			goObject.layer = 11;
			
			GameObject goData = GlobalData.Instance().lineObject.GetObject(prize);
			LineData lineData = goData.GetComponent<LineData>();
			if(bSClass) {
				lineData.SClass = true;
			}
			
			Destroy(goData);
			
			popupMsg.SetObject(2, goObject);
			popupMsg.PopupMessage(12, new Vector3(0, -208f, -10));
			popupMsg.PopupMessage01(lineData.linename, new Vector3(0, 164f, -10), Color.blue);
		}

		// bPopup routes taps to this popup, and bLottery makes its button skip PopupClose.
		bPopup = true;
		bLottery = true;

		audio.clip = soundEffect[(int)_Effect.snd_Lottery_Open];
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();
	}

	// 수리 항목 체크
	private void SelectRepaire() {
		// Opens the repair confirmation. The bucks price uses the same tiers as PopupClose, so the
		// price shown matches the charge.
		GameObject go = (GameObject)Instantiate(popupPrefab);
		popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();
		popupMsg.CreatePopup(1);
		popupMsg.PopupButton(1);

		if(selectTab == (int)_SelectType.SelectType_Rod) {
			popupMsg.PopupMessage(23, new Vector3(0, 3, -10));

			RodData rodData = Player.Instance().GetRodData(itemIndex);
			// Example: a line at 40 of 100 is at 0.4, which is below every tier, so the cost is 5.
			float percent = rodData.CurDuration/rodData.duration;
			int cost;
			if(percent >= 0.8f) {
				cost = 2;
			} else if(percent >= 0.75f) {
				cost = 3;
			} else if(percent >= 0.5f) {
				cost = 4;
			} else {
				cost = 5;
			}
			popupMsg.PopupMessage01(cost + "Bucks", new Vector3(0f, -98.5f, -10), Color.blue);
		} else {
			popupMsg.PopupMessage(24, new Vector3(0, 3, -10));
			
			LineData lineData = Player.Instance().GetLineData(itemIndex);
			float percent = lineData.CurLength/lineData.length;
			int cost;
			if(percent >= 0.8f) {
				cost = 2;
			} else if(percent >= 0.75f) {
				cost = 3;
			} else if(percent >= 0.5f) {
				cost = 4;
			} else {
				cost = 5;
			}
			popupMsg.PopupMessage01(cost + "Bucks", new Vector3(0f, -98.5f, -10), Color.blue);
		}
		bPopup = true;
	}
	
	// 강화 항목 체크
	private void SelectUpgrade() {
		// Opens the upgrade confirmation, using the same cost formulas as PopupClose.
		GameObject go = (GameObject)Instantiate(popupPrefab);
		popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();
		popupMsg.CreatePopup(3);
		popupMsg.PopupButton(1);

		if(selectTab == (int)_SelectType.SelectType_Rod) {
			string str = GlobalData.Instance().textSetup.GetString((int)GlobalData._Text.LEVELUP_6);

			RodData rodData = Player.Instance().GetRodData(itemIndex);
			// The cost number is placed in front of the localized text. Example: UpgradeLevel 1
			// gives 3 + 2 × 2 = 7.
			int cost = 3 + (rodData.UpgradeLevel+1) * 2;
			str = cost + str;

			popupMsg.PopupMessage(str, new Vector3(0.5f, -74.44f, -10));
			int lv = Player.Instance().GetRodData(itemIndex).UpgradeLevel;
			// Levels are shown 1-based: UpgradeLevel 2 is shown as "Lv 3 -> Lv 4".
			str = "Lv " + (lv+1) + " -> Lv " + (lv+2);
			popupMsg.PopupMessage01(str, new Vector3(0.5f, 116.5f, -10), Color.blue);
		} else {
			string str = GlobalData.Instance().textSetup.GetString((int)GlobalData._Text.LEVELUP_7);

			LineData lineData = Player.Instance().GetLineData(itemIndex);
			int cost = 2 + (lineData.UpgradeLevel+1) * 2;
			str = cost + str;

			popupMsg.PopupMessage(str, new Vector3(0.5f, -74.44f, -10));
			int lv = Player.Instance().GetLineData(itemIndex).UpgradeLevel;
			str = "Lv " + (lv+1) + " -> Lv " + (lv+2);
			popupMsg.PopupMessage01(str, new Vector3(0.5f, 116.5f, -10), Color.blue);
		}
		bPopup = true;
	}

	// 금전 미보유시
	private void NoBucks() {
		// Informs the player of missing bucks. bNobucks makes confirming this popup only close it.
		GameObject go = (GameObject)Instantiate(popupPrefab);
		popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();
		popupMsg.CreatePopup(1);
		popupMsg.PopupButton(4);
		popupMsg.PopupMessage(28, new Vector3(0.5f, -30.5f, -10));
		bPopup = true;
		bNobucks = true;
	}

	// 코인/판테온 표시 갱신
	private void UpdateCoinBucks() {
		// Coins above 999999 are shown in millions and above 99999 in thousands. Example: 150000
		// becomes 150k. Bucks switch to thousands above 9999.
		string coins;
		if(Player.Instance().Coins > 999999) {
			coins = Player.Instance().Coins/1000000 + "M";
		}else if(Player.Instance().Coins > 99999) {
			coins = Player.Instance().Coins/1000 + "k";
		} else {
			coins = Player.Instance().Coins.ToString();
		}

		string bucks;
		if(Player.Instance().Bucks > 999999) {
			bucks = Player.Instance().Bucks/1000000 + "M";
		} else if(Player.Instance().Bucks > 9999) {
			bucks = Player.Instance().Bucks/1000 + "k";
		} else {
			bucks = Player.Instance().Bucks.ToString();
		}
		// Called on every CoinCount step, so the display follows the animated balance.
		frameObject.SetCoinAndBucks(coins, bucks);
	}

	/// <summary>
	/// Has an empty body; the logging in this class goes through Support.SendLog instead.
	/// </summary>
	private void SendLog(int index, int charge, int code, int bucks) {
	}
}
