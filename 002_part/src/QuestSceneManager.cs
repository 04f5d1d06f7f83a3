/*
 * Runs the quest board screen. It fills three board slots from the player's active quests and from
 * enabled, unstarted quests in the global pool, then turns touches into board scrolling, quest
 * selection and popups. Start begins a move-in animation, and Update waits for it to end before
 * scrolling the board and disabling the map select screen. After SceneClose, Update waits for the
 * move-out to end and then destroys the object. The touch handlers share fingerId, touchPos,
 * selectQuest and the popup flags, which decide whether a touch goes to the board, the info popup
 * or a message popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestSceneManager : MonoBehaviour
{
	public QuestBoardProcess boardProcess;
	public BackPlaneControl backPlane;
	public GameObject questInfoRoot;
	public QuestInfoPopup questInfoPopup;
	public GameObject popupPrefab;
	public AudioClip[] soundEffect = null;

	public GUISkin guiSkin = null;

	/// <summary>
	/// The popup made by SelectQuest, OpenPopupRankUp or OpenFreeLimitPopup; TouchEnded reads its
	/// buttons and destroys its parent object on dismissal.
	/// </summary>
	UIPopupMessage popupMsg = null;

	bool bStart = false;
	bool bClose = false;

	/// <summary>
	/// Three board slots, one per board; a null slot is drawn as empty.
	/// </summary>
	QuestData[] questList = null;

	/// <summary>
	/// Only the finger that began the touch is followed; moves and ends from other fingers are
	/// ignored.
	/// </summary>
	int			fingerId;
	Vector2		touchPos = Vector2.zero;

	/// <summary>
	/// Slot index pressed on the board, -1 when the press missed every board.
	/// </summary>
	int selectQuest = -1;
	/// <summary>
	/// Info popup button held down, stored as its index plus one so 0 means none.
	/// </summary>
	int selectInfoBtn = 0;

	bool bTouched = false;
	bool bInfoPopup = false;
	/// <summary>
	/// bMsgPopup marks the quest action popup from SelectQuest, bPopupMsg the rank-up popup; each
	/// routes the next touch end to its own handling.
	/// </summary>
	bool bMsgPopup = false;
	bool bPopupMsg = false;
	/// <summary>
	/// Set by any drag; on release it makes the board or info popup keep scrolling in the last drag
	/// direction.
	/// </summary>
	bool bMoveboard = false;

	float vSbarValue = 0.0f;
	float scrollDelta = 0.0f;
	/// <summary>
	/// Scrollbar end value; a release after an upward drag snaps the bar to it, a downward one to
	/// 0.
	/// </summary>
	float scrollMax = 160;

	bool bFreeLimitPopup = false;
	short nFreeLimit = 0;

	List<GameObject> availableQuest = new List<GameObject>();

	void Awake()
	{
		// Fixed at three entries, matching the three boards that SetQuestList fills.
		questList = new QuestData[3];
		questInfoPopup.CreateInfoPopup();
		// Hidden until ShowQuestInfo opens it.
		questInfoRoot.SetActiveRecursively( false );
	}

	void Start()
	{
		bStart = true;

		boardProcess.MoveIn = true;
		backPlane.bShow = true;

		SetQuestList();
		audio.volume = GlobalData.Instance().option.soundVolume;
	}

	void Update()
	{
		// Runs once, when the move-in animation started in Start has finished.
		if( bStart && !boardProcess.MoveIn )
		{
			bStart = false;
			backPlane.bShow = false;
			backPlane.SetOpacity( 1.0f );

			MapSelectManager map = ( MapSelectManager )GameObject.FindObjectOfType( typeof( MapSelectManager ) );
			map.Disable();

			boardProcess.Scrolling( 1.0f );
			vSbarValue = scrollMax;
		}

		// Destroys the scene only after the move-out started by SceneClose has finished.
		if( bClose && !boardProcess.MoveOut )
		{
			Destroy( gameObject );
		}
	}

	void OnGUI()
	{
		// The scrollbar only displays vSbarValue; its return value is ignored, so touch handling
		// alone moves it.
		GUI.skin.verticalScrollbarThumb = guiSkin.verticalScrollbarThumb;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Generation 0 uses a range of 0 to 80 instead of scrollMax, so a vSbarValue of 160
			// there shows the thumb at its far end.
			if (GlobalData.Instance().Generation == 0)
			{
				GUI.VerticalScrollbar(new Rect(Screen.width - 12, 35, 20, 420), vSbarValue, 5, 0, 80 );
			}else {
				GUI.VerticalScrollbar(new Rect(Screen.width - 25, 70, 50, 850), vSbarValue, 10, 0, scrollMax);
			}
		}
		else
		{	
			GUI.VerticalScrollbar(new Rect(Screen.width - 25, 70, 50, 700), vSbarValue, 10, 0, scrollMax);
		}
	}

	public bool SceneClose()
	{
		// Refuses to close while a quest action popup is open or the move-in is still running.
		if( bMsgPopup || bStart ) return false;

		// With the info popup open, this only closes it and resets the board, returning false so
		// the scene stays.
		if( bInfoPopup ) {
			questInfoPopup.ClosePopup();
			questInfoRoot.SetActiveRecursively( false );
			bInfoPopup = false;
			vSbarValue = 0;
			boardProcess.Reset();
			boardProcess.Scrolling( 1.0f );
			vSbarValue = scrollMax;
			TapJoy.ShowTapJoyBanner( false );

			return false;
		}

		// Offered quests and leftover pool objects are destroyed before the move-out, since
		// nothing else holds them.
		DestroyOfferedQuests();
		foreach( GameObject quest in availableQuest ) {
			Destroy( quest );
		}

		availableQuest.Clear();

		bClose = true;
		backPlane.bHide = true;
		boardProcess.MoveOut = true;

		return true;
	}

	public void SetQuestList()
	{
		// Frees the previous offered quests before the slots are overwritten.
		DestroyOfferedQuests();
		int count = Player.Instance().GetQuestCount();
		if( count > 0 ) {
			// Player quests take slots 0 to count-1 in order, are marked Progressed and use board
			// type 1; ids of 50 and up share fish image 50.
			for( int i = 0; i < count; ++i ) {
				questList[i] = Player.Instance().GetQuestData( i );
				questList[i].Progressed = true;

				if( questList[i].Completed ) { //완료한 퀘스트
					boardProcess.SetBoardType( i, 1, true );
				}
				else {
					boardProcess.SetBoardType( i, 1 );
				}

				if( questList[i].id < 50 ) {
					boardProcess.SetBoardFishType( i, questList[i].id, 1 );
				}
				else {
					boardProcess.SetBoardFishType( i, 50, 1 );
				}
				boardProcess.SetBoardMarkType( i, 0 );
			}
		}

		int start = count;

		// With all three slots held by player quests, no offered quests are needed.
		if( start >= 3 ) return;

		foreach( GameObject quest in availableQuest ) {
			Destroy( quest );
		}

		availableQuest.Clear();

		if( count < 3 ) {
			int questCount = GlobalData.Instance().questObject.ObjectCount;
			for( int i = 0; i < questCount; ++i ) {
				GameObject obj = GlobalData.Instance().GetQuestData( i );
				QuestData data = obj.GetComponent<QuestData>();

				// Pool objects that can't be offered, or that duplicate a player quest, are
				// destroyed right away.
				if( !data.Enabled || data.Completed || data.Progressed ) {
					Destroy( obj );
					continue;
				}

				bool found = false;
				for( int j = 0; j < start; ++j ) {
					if( data.id == questList[j].id ) {
						found = true;
						break;
					}
				}
				if( found ) {
					Destroy( obj );
					continue;
				}

				// Pool indices 0 to 2 go straight into the next free slot; later ones are
				// collected as candidates. For example, with count 1 and pool entries 0 and 1 both
				// valid, they fill slots 1 and 2, and the loop stops.
				if( i < 3 ) {
					questList[start] = data;
					questList[start].Progressed = false;
					boardProcess.SetBoardType( start, 0 );

					if( questList[start].NewQuest ) {
						boardProcess.SetBoardMarkType( start, 1 );
					}
					else {
						boardProcess.SetBoardMarkType( start, 2 );
					}
					if( questList[start].id < 50 ) {
						boardProcess.SetBoardFishType( start, questList[start].id, 0 );
					}
					else {
						boardProcess.SetBoardFishType( start, 50, 0 );
					}

					start ++;
					if( start >= 3 ) {
						break;
					}
				}
				else {
					availableQuest.Add( obj );
				}
			}
		}

		// With no candidates, the remaining slots become empty boards: type 2, fish -1, mark 2.
		if( availableQuest.Count == 0 ) {
			for( int i = start; i < 3; ++i ) {
				questList[i] = null;
				boardProcess.SetBoardType( i, 2 );
				boardProcess.SetBoardFishType( i, -1, 2 );
				boardProcess.SetBoardMarkType( i, 2 );
			}
		}
		else {
			int remainNum = 3 - start;
			// If the candidates fit in the free slots, they are all placed in list order and any
			// slots left over become empty.
			if( availableQuest.Count <= remainNum ) {
				for( int i = 0; i < availableQuest.Count; ++i ) {
					questList[i + start] = availableQuest[i].GetComponent<QuestData>();
					boardProcess.SetBoardType( i + start, 0 );
					if( questList[i + start].NewQuest ) {
						boardProcess.SetBoardMarkType( i + start, 1 );
					}
					else {
						boardProcess.SetBoardMarkType( i + start, 2 );
					}
					if( questList[i + start].id < 50 ) {
						boardProcess.SetBoardFishType( i + start, questList[i + start].id, 0 );
					}
					else {
						boardProcess.SetBoardFishType( i + start, 50, 0 );
					}
				}
				start += availableQuest.Count;
				for( int i = start; i < 3; ++i ) {
					questList[i] = null;
					boardProcess.SetBoardType( i, 2 );
					boardProcess.SetBoardFishType( i, -1, 2 );
					boardProcess.SetBoardMarkType( i, 2 );
				}
			}
			else {
				// With more candidates than free slots, distinct candidates are picked at random.
				// For example, with 5 candidates and Random.value 0.37, the index is 37 % 5 = 2; a
				// repeat index is drawn again. Candidates not picked stay in availableQuest until
				// the next rebuild or close.
				ArrayList rndList = new ArrayList();
				for( int i = start; i < 3; ++i ) {
					int ran = (int)(Random.value * 100);
					ran = ran % availableQuest.Count;
				
					while( rndList.Contains( ran ) ) {
						ran = (int)(Random.value * 100);
						ran = ran % availableQuest.Count;
					}
					rndList.Add( ran );
				
					questList[i] = availableQuest[ran].GetComponent<QuestData>();
					questList[i].Progressed = false;
					boardProcess.SetBoardType( i, 0 );
					if( questList[i].NewQuest ) {
						boardProcess.SetBoardMarkType( i, 1 );
					}
					else {
						boardProcess.SetBoardMarkType( i, 2 );
					}
					if( questList[i].id < 50 ) {
						boardProcess.SetBoardFishType( i, questList[i].id, 0 );
					}
					else {
						boardProcess.SetBoardFishType( i, 50, 0 );
					}
				}
			}
		}
	}

	// Destroys the offered quests placed straight from the first three ids, which no pool holds.
	void DestroyOfferedQuests()
	{
		for( int i = 0; i < 3; ++i ) {
			if( questList[i] != null && !questList[i].Progressed && !availableQuest.Contains( questList[i].gameObject ) ) {
				Destroy( questList[i].gameObject );
			}
		}
	}

	void TouchBegin( Touch touch )
	{
		// A second touch is ignored until the first one ends.
		if( bTouched ) return;

		touchPos = touch.position;
		fingerId = touch.fingerId;
		bTouched = true;

		// With no popup open, the press is mapped through TouchManager and highlights the board
		// under it.
		if( !bInfoPopup && !bMsgPopup && !bPopupMsg ) {
			TouchManager.TouchPoint( ref touchPos.x, ref touchPos.y, false );
			selectQuest = boardProcess.CheckBoardTouch( touchPos );
			if( selectQuest >= 0 ) {
				boardProcess.SelectBoard( selectQuest, true );
			}
		}
		else if( bInfoPopup ) {
			// Info popup buttons are hit-tested on the raw touch position.
			int button = questInfoPopup.CheckButtonTouch( touchPos );
			if( button != 0 ) {
				questInfoPopup.SetButtonState( button - 1, true );
				selectInfoBtn = button;
			}
		}
	}

	void TouchMoved( Touch touch )
	{
		if( bMsgPopup || bPopupMsg ) return;

		if( bTouched && touch.fingerId == fingerId ) {
			Vector2 pos = touch.position;
			TouchManager.TouchPoint( ref pos.x, ref pos.y, false );
			// Vertical drag since the last move is scaled by 0.1; a 50-pixel drag moves the view 5 units.
			scrollDelta = ( pos.y - touchPos.y ) * 0.1f;
			touchPos = pos;

			vSbarValue += scrollDelta;

			// On the board, the scrollbar follows the board's real y position after MoveBoard.
			if( !bInfoPopup ) {
				boardProcess.MoveBoard( scrollDelta );
				vSbarValue = boardProcess.transform.position.y;
			}
			else {
				

				// While bFreeLimitPopup is set, drags don't move the info popup. If MovePopup
				// leaves the popup where it was, the scrollbar keeps the incremented value.
				if( !bFreeLimitPopup ) {
					float oldPos = questInfoPopup.transform.position.y;
					questInfoPopup.MovePopup( scrollDelta );

					if( oldPos != questInfoPopup.transform.position.y ) {
						vSbarValue = questInfoPopup.transform.position.y;
					}
				}
			}

			bMoveboard = true;
		}
	}

	void TouchEnded( Touch touch )
	{
		if( bTouched && touch.fingerId == fingerId ) {
			Vector2 endPos = touch.position;

			if( bMsgPopup ) {
				int button = popupMsg.CheckButtonTouch( endPos );
				if( button > 0 ) {
					popupMsg.DestroyPopup();
					Destroy( popupMsg.gameObject.transform.parent.gameObject );
					popupMsg = null;
					bMsgPopup = false;

					// Any button on a completed quest's popup completes it. On an active quest,
					// only button 1 removes it. On an offered quest, any button adds it. Each
					// change rebuilds the board.
					if( questList[selectQuest].Completed ) {
						QuestComplete();
					}
					else {
						if( questList[selectQuest].Progressed ) {
							if( button == 1 ) {
								Player.Instance().RemoveQuest( selectQuest );
								SetQuestList();
							}
						}
						else {
							Player.Instance().AddQuest( questList[selectQuest].id );
							SetQuestList();
						}
					}
				}
			}
			else if( bPopupMsg ) {
				int button = popupMsg.CheckButtonTouch( endPos );
				if( button > 0 ) {
					popupMsg.DestroyPopup();
					Destroy( popupMsg.gameObject.transform.parent.gameObject );
					popupMsg = null;
					bPopupMsg = false;

					// After the rank-up popup is dismissed, the free-limit popup follows when
					// nFreeLimit is 1 or 2.
					if( nFreeLimit == 1 ) {
						OpenFreeLimitPopup( 42 );
					}
					else if( nFreeLimit == 2 ) {
						OpenFreeLimitPopup( 43 );
					}
				}
			}
			else if( !bInfoPopup ) {
				if( bMoveboard) {
					boardProcess.Scrolling( scrollDelta );
					if( scrollDelta > 0 ) {
						vSbarValue = scrollMax;
					}
					else {
						vSbarValue = 0;
					}
				}

				// Info opens only if the finger lifts over the same board it pressed; the
				// highlight is cleared either way.
				if( selectQuest >= 0 ) {
					TouchManager.TouchPoint( ref endPos.x, ref endPos.y, false );
					int endId = boardProcess.CheckBoardTouch( endPos );
					if( endId == selectQuest ) {
						ShowQuestInfo();
					}

					boardProcess.SelectBoard( selectQuest, false );
				}
			}
			else {
				if( bMoveboard ) {
					questInfoPopup.Scrolling( scrollDelta );
					if( scrollDelta > 0 ) {
						vSbarValue = scrollMax;
					}
					else {
						vSbarValue = 0;
					}
				}
				// A button fires only when the release lands on the button that was pressed.
				// SceneClose runs first and closes the info popup, then button 1 opens the quest
				// action popup.
				if( selectInfoBtn != 0 ) {
					questInfoPopup.SetButtonState( selectInfoBtn - 1, false );
					int button = questInfoPopup.CheckButtonTouch( endPos );
					if( selectInfoBtn == button ) {
						if( button > 0 ) {
							SceneClose();
						}
						if( button == 1 ) {
							SelectQuest();
						}
					}
					selectInfoBtn = 0;
				}
			}

			bMoveboard = false;
			bTouched = false;
		}
	}

	private void ShowQuestInfo()
	{
		QuestData q = questList[selectQuest];
		if( q == null ) return;
		
		bInfoPopup = true;
		questInfoRoot.SetActiveRecursively( true );

		string info = GlobalData.Instance().questTextSetup.GetString( q.infoText );
		string goal = string.Empty;

		GameObject fish = null;
		Material mat = null;
		// Ids below 50 are fish quests. The fetched fish object is only read for its name and then
		// destroyed.
		if( q.id < 50 ) {
			fish = GlobalData.Instance().fishObject.GetObject( q.id );
			FishData fd = fish.GetComponent<FishData>();
			Destroy( fish );

			mat = boardProcess.fishTextures[q.id];
			goal += fd.Fishname;
			goal = goal + " (" + q.CurCount;
			goal += " /" + q.targetCount + ")";
		}
		else if( q.id < 65 ) {
			mat = boardProcess.fishTextures[50];
			if( GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN )
				goal += "Over " + q.targetWeight + " lbs";
			else
				goal += q.targetWeight + " lbs 이상";
			goal = goal + " (" + q.CurCount + " /" + q.targetCount + ")";
		}
		else {
			// Ids from 65 up name a location, two ids per place. For example, id 68 fails the < 67
			// test, passes < 69 and shows "Sea around the lighthouse".
			mat = boardProcess.fishTextures[50];
			if( q.id < 67 ) {
				goal += "Sunny Beach";
			}
			else if( q.id < 69 ) {
				goal += "Sea around the lighthouse";
			}
			else if( q.id < 71 ) {
				goal += "Twin rocky island";
			}
			else if( q.id < 73 ) {
				goal += "Marian Trench";
			}
			else {
				goal += "Drift ice sea";
			}
			goal = goal + " (" + q.CurCount + " /" + q.targetCount + ")";
		}

		string reward = string.Empty;
		reward += "Exp         " + q.rewardExp + " XP";
		reward += "\nCoins      " + q.rewardCoin;
		reward += "\nBucks      " + q.rewardBuck;

		questInfoPopup.SetQuestInfo( q.QuestTitle, info, goal, reward, mat );

		// The button label depends on the quest state: 2 for completed, 1 for in progress, 0 for
		// offered.
		if( q.Completed ) {
			questInfoPopup.SetButtonText( 2 );
		}
		else if( q.Progressed ) {
			questInfoPopup.SetButtonText( 1 );
		}
		else {
			questInfoPopup.SetButtonText( 0 );
		}
		
		vSbarValue = scrollMax;
		questInfoPopup.Scrolling( 1.0f );
	}

	private void SelectQuest()
	{
		QuestData q = questList[selectQuest];

		GameObject obj = Instantiate( popupPrefab ) as GameObject;
		popupMsg = obj.transform.GetChild(0).GetComponent<UIPopupMessage>();
		// Rewards are granted when this popup opens; removing the quest and leveling up wait for
		// its dismissal in QuestComplete.
		if( q.Completed ) { //이미 완료한 퀘스트라면 보상을 준다.
			popupMsg.CreatePopup(1);
			string str;
			if( GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN ) {
				str = "    You gained \n\n";
			}
			else {
				str = "    퀘스트 보상\n\n";
			}
			str += "Exp        " + q.rewardExp + " XP";
			str += "\nCoins      " + q.rewardCoin;
			str += "\nBucks      " + q.rewardBuck;
			popupMsg.PopupMessage( str, new Vector3( 0, -20.5f, -10 ) );
			popupMsg.PopupButton( 4 );

			Player player = Player.Instance();
			GlobalData data = GlobalData.Instance();

			player.ExpPoint += q.rewardExp;
			player.Coins	+= q.rewardCoin;
			player.Bucks	+= q.rewardBuck;

			Achievement.CheckAchievement( (int)Achievement._ACHIEVEMENT.Coin, player.Coins );
			Achievement.CheckAchievement( (int)Achievement._ACHIEVEMENT.Bucks, player.Bucks );

			// Tour quests unlock the next one once the player's level is high enough. For example,
			// finishing 50 at Level 2 enables 51, and at Level 1 enables nothing. Ids 65, 67, 69
			// and 71 each enable two quests.
			if( q.id >= 50 ) {
				if( q.id == 50 && player.Level > 1 ) {
					data.SetQuestEnable( 51, true ); //투어 퀘스트, Lv2
				}
				else if( q.id == 51 && player.Level > 2 ) { // Lv3
					data.SetQuestEnable( 52, true ); //투어 퀘스트
				}
				else if( q.id == 52 && player.Level > 3 ) { // Lv4
					data.SetQuestEnable( 53, true ); //투어 퀘스트
				}
				else if( q.id == 53 && player.Level > 3 ) { // Lv4
					data.SetQuestEnable( 54, true ); //투어 퀘스트
				}
				else if( q.id == 54 && player.Level > 4 ) { //Lv5
					data.SetQuestEnable( 55, true ); //투어 퀘스트
				}
				else if( q.id == 55 && player.Level > 4 ) { //Lv5
					data.SetQuestEnable( 56, true ); //투어 퀘스트
				}
				else if( q.id == 56 && player.Level > 4 ) { //Lv5
					data.SetQuestEnable( 57, true ); //투어 퀘스트
				}
				else if( q.id == 57 && player.Level > 5 ) { //Lv6
					data.SetQuestEnable( 58, true ); //투어 퀘스트
				}
				else if( q.id == 58 && player.Level > 5 ) { //Lv6
					data.SetQuestEnable( 59, true ); //투어 퀘스트
				}
				else if( q.id == 59 && player.Level > 6 ) { //Lv7
					data.SetQuestEnable( 60, true ); //투어 퀘스트
				}
				else if( q.id == 60 && player.Level > 6 ) { //Lv7
					data.SetQuestEnable( 61, true ); //투어 퀘스트
				}
				else if( q.id == 61 && player.Level > 6 ) { //LV 7
					data.SetQuestEnable( 62, true ); //투어 퀘스트
				}
				else if( q.id == 62 && player.Level > 7 ) { //LV8
					data.SetQuestEnable( 63, true ); //투어 퀘스트
				}
				else if( q.id == 63 && player.Level > 7 ) { //LV8
					data.SetQuestEnable( 64, true ); //투어 퀘스트
				}
				else if( q.id == 64 && player.Level > 8 ) { //LV9
					data.SetQuestEnable( 65, true ); //투어 퀘스트
				}
				else if( q.id == 65 ) {
					data.SetQuestEnable( 66, true ); //투어 퀘스트
					data.SetQuestEnable( 67, true ); //투어 퀘스트
				}
				else if( q.id == 67 ) {
					data.SetQuestEnable( 68, true ); //투어 퀘스트
					data.SetQuestEnable( 69, true ); //투어 퀘스트
				}
				else if( q.id == 69 ) {
					data.SetQuestEnable( 70, true ); //투어 퀘스트
					data.SetQuestEnable( 71, true ); //투어 퀘스트
				}
				else if( q.id == 71 ) {
					data.SetQuestEnable( 72, true ); //투어 퀘스트
					data.SetQuestEnable( 73, true ); //투어 퀘스트
				}
				else if( q.id == 73 ) {
					data.SetQuestEnable( 74, true ); //투어 퀘스트
				}
			}
		}
		else {
			if( q.Progressed ) {
				popupMsg.CreatePopup(0);
				popupMsg.PopupMessage( 1, new Vector3( 0.5f, 0.48f, -10) );
				popupMsg.PopupButton( 1 );
			}
			else {
				popupMsg.CreatePopup(0);
				popupMsg.PopupMessage( 0, new Vector3( 0.5f, 0.48f, -10) );
				popupMsg.PopupButton( 4 );
			}
		}

		// The next touch end goes to the quest action popup handling in TouchEnded.
		bMsgPopup = true;
	}

	void OpenPopupRankUp( int rank )
	{
		GameObject obj = Instantiate( popupPrefab ) as GameObject;
		popupMsg = obj.transform.GetChild(0).GetComponent<UIPopupMessage>();

		popupMsg.CreatePopup( 2 );
		popupMsg.PopupMessage( 22, new Vector3( 0, -132.0f, -10 ) );
		popupMsg.ShowLevelMark( rank );
		popupMsg.PopupButton( 4 );

		// The rank-up sound is soundEffect[1] and the completion sound is soundEffect[0], so the
		// array needs at least two clips.
		bPopupMsg = true;

		audio.clip = soundEffect[1];
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();
	}

	void QuestComplete()
	{
		Player player = Player.Instance();
		QuestData q = questList[selectQuest];

		// The quest is removed and the board rebuilt before any level-up or free-limit popup
		// opens.
		player.RemoveQuest( selectQuest );
		SetQuestList();

		audio.clip = soundEffect[0];
		audio.volume = GlobalData.Instance().option.soundVolume;
		audio.Play();

		// A level-up takes priority; the free-limit popup then waits until the rank-up popup is
		// dismissed.
		if( player.CheckPlayerLevel() ) {
			OpenPopupRankUp( player.Level );
		}
		else{
			if( nFreeLimit == 1 ) {
				OpenFreeLimitPopup( 42 );
			}
			else if( nFreeLimit == 2 ) {
				OpenFreeLimitPopup( 43 );
			}
		}

		Achievement.CheckAchievement( (int)Achievement._ACHIEVEMENT.Quest, 0 );
	}

	private void OpenFreeLimitPopup( int msg )
	{
		GameObject obj = Instantiate( popupPrefab ) as GameObject;
		popupMsg = obj.transform.GetChild(0).GetComponent<UIPopupMessage>();
		popupMsg.CreatePopup(1);
		popupMsg.PopupMessage( msg, new Vector3( 0, -35.72f, -10) );
		popupMsg.PopupButton( 1 );

		// This flag is the only popup state set here, and it stops TouchMoved from moving the info
		// popup.
		bFreeLimitPopup = true;
	}	
}
