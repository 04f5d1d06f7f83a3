using UnityEngine;
using System.Collections;

/// <summary>
/// The fishing flow of scene 3, loaded over a map scene. A swipe casts (Cast), the lure lands
/// (Lure), turning a finger clockwise around the reel brings it in; a bite starts the Battle,
/// which ends in Catch and Result (the catch/release popup) or Failed (the line broke). A lure
/// reeled in without a bite comes back (Vain) to Idle. Escape while idle shows the select view
/// (PopuMsg), which returns to map select, opens the equipment frame or closes; in the other
/// states but a message popup, Escape returns to map select.
/// </summary>
public class GameState : MonoBehaviour {
	public enum _State {
		state_Idle,
		state_Cast,
		state_Lure,
		state_Battle,
		state_Catch,
		state_Result,
		state_Failed,
		state_PopuMsg,
		state_Vain
	}

	public UIReel			reel;
	public PopupDisplay		popup;
	public WaterSpark		waterSpark;
	public GameObject		splashPrefab;
	public SelectUIControl	selectUI;
	public GameObject		popupPrefab;
	// Longest cast on each map; the line's remaining length also limits it.
	public float[]			mapMaxDistance = { 60.0f, 70.0f, 80.0f, 90.0f, 100.0f };

	const float		REEL_RADIUS = 190.0f;	// touch space units around the reel centre
	const float		REEL_PER_DEGREE = 15.0f / 360.0f;	// distance brought in per degree turned
	const float		END_DISTANCE = 3.0f;	// the lure or fish is in at this distance
	const float		TENSION_DROP = 25.0f;	// tension lost per second
	const float		BITE_INTERVAL = 1.0f;

	_State			state = _State.state_Idle;
	GameData		gameData;
	lureControl		lure;
	RodControl		rod;
	TutorialManager	tutorial;

	int[]			poolId;
	int[]			poolLevel;

	bool			bLanded;
	float			biteTime;
	float			backTime;

	int				fishId;
	FishData		fish;
	float			fishWeight;
	float			tension;
	GameObject		fishModel;

	// state_PopuMsg shows the select view, a message popup or the equipment frame
	UIPopupMessage	popupMsg;
	bool			bFrame;
	int				frameLure;		// the selected lure when the frame opened

	// touch
	int				fingerId = -1;
	int				touchKind;		// 1 reel, 2 swipe, 3 popup button
	float			reelAngle;
	Vector2			swipeStart;
	Vector2			swipeEnd;
	float			swipeTime;
	int				pressedButton;

	#region Property
	public _State gameState {
		get { return state; }
	}
	#endregion

	void Start () {
		gameData = GameData.Instance();
		rod = RodControl.Instance();
		lure = FindObjectOfType(typeof(lureControl)) as lureControl;
		lure.gameState = this;

		// Fish of this map, by id, with their tier (index of LureData.fishLevelPercent).
		ObjectSetup fishes = GlobalData.Instance().fishObject;
		ArrayList ids = new ArrayList();
		ArrayList levels = new ArrayList();
		for(int i = 0; i < fishes.ObjectCount; i++) {
			GameObject obj = fishes.GetObject(i);
			FishData fd = obj.GetComponent<FishData>();
			if(fd.map == gameData.mapIndex) {
				ids.Add(i);
				levels.Add(fd.level);
			}
			Destroy(obj);
		}
		poolId = (int[])ids.ToArray(typeof(int));
		poolLevel = (int[])levels.ToArray(typeof(int));

		tutorial = GlobalData.Instance().tutorial;
		tutorial.ViewTutorial(8);
		backTime = Time.time;
	}

	void Update () {
		if(Input.GetKey(KeyCode.Escape) && Time.time - backTime > 0.5f) {
			backTime = Time.time;
			Back();
			return;
		}

		if(state == _State.state_Cast) {
			if(!rod.Flying)
				ChangeState(_State.state_Lure);
		}
		else if(state == _State.state_Lure && bLanded) {
			biteTime += Time.deltaTime;
			if(biteTime >= BITE_INTERVAL) {
				biteTime = 0.0f;
				CheckBite();
			}
		}
		else if(state == _State.state_Battle) {
			// The fish takes line at a rate set by its power against the rod's.
			float distance = gameData.Distance + 3.0f * fish.power / RodPower() * Time.deltaTime;
			if(distance > gameData.MaxDistance)
				distance = gameData.MaxDistance;
			gameData.SetDistance(distance);

			tension -= TENSION_DROP * Time.deltaTime;
			if(tension < 0.0f)
				tension = 0.0f;
			rod.SetBend(tension);
		}
	}

	/// <summary>
	/// Enters a state; lureControl follows it on its next Update.
	/// </summary>
	public void ChangeState(_State newState) {
		state = newState;
		// The fish takes the lure's place on the line, a broken line loses it (one fewer in the
		// inventory), and lureControl hangs a fresh one on entering Idle.
		if(newState == _State.state_Idle || newState == _State.state_Catch || newState == _State.state_Failed)
			lure.DisableLure();

		if(newState == _State.state_Idle) {
			reel.RotateReset();
			reel.HideReel();
			rod.SetBend(0.0f);
			bLanded = false;
			tension = 0.0f;
			fish = null;
			if(fishModel != null) {
				Destroy(fishModel);
				fishModel = null;
			}
		}
		else if(newState == _State.state_Lure) {
			biteTime = 0.0f;
		}
		else if(newState == _State.state_Battle) {
			waterSpark.ShowWaterSpark();
		}
		else if(newState == _State.state_Catch) {
			reel.HideReel();
			rod.SetBend(0.0f);
			// The caught fish hangs from the fish body lureControl lifts with the lure.
			fishModel = GlobalData.Instance().fishObject.GetObject(fishId);
			fishModel.transform.position = lure.fishManager.transform.position;
			fishModel.transform.parent = lure.fishManager.transform;
		}
		else if(newState == _State.state_Result) {
			popup.ShowResult(1);
		}
		else if(newState == _State.state_Failed) {
			reel.HideReel();
			rod.SetBend(0.0f);
			popup.ShowResult(0);
			Player.Instance().RemoveLure(Player.Instance().SelectLure, 1);
		}
	}

	/// <summary>
	/// Called by lureControl when the lure lands: a splash where it fell, then the reel shows.
	/// </summary>
	public void SetParticle() {
		GameObject splash = Instantiate(splashPrefab, gameData.LurePos, Quaternion.identity) as GameObject;
		Destroy(splash, 2.0f);
		bLanded = true;
		reel.ShowReel();
		tutorial.ViewTutorial(9);
	}

	float RodPower() {
		return Player.Instance().GetSelectRodData().power;
	}

	void Cast(float power) {
		Player p = Player.Instance();
		// Refused as map select refuses a launch: popup 20 without a lure, 21 with a worn rod.
		int msg = 0;
		if(p.SelectLure < 0 || p.GetLureCount() == 0)
			msg = 20;
		else if(p.GetSelectRodData().CurDuration < 1.0f)
			msg = 21;
		if(msg > 0) {
			GameObject go = Instantiate(popupPrefab) as GameObject;
			popupMsg = go.transform.GetChild(0).GetComponent<UIPopupMessage>();
			popupMsg.CreatePopup(2);
			popupMsg.PopupMessage(msg, new Vector3(0.0f, -25.0f, -10.0f));
			popupMsg.PopupButton(4);
			ChangeState(_State.state_PopuMsg);
			return;
		}

		float max = mapMaxDistance[gameData.mapIndex];
		if(p.GetSelectLineData().CurLength < max)
			max = p.GetSelectLineData().CurLength;
		gameData.MaxDistance = max;
		gameData.CastPower = power;
		// Same reach as lureControl.SetCastDistance before its random spread.
		float distance = 30.0f + power * (max - 30.0f) / 30.0f;
		if(distance > max)
			distance = max;
		gameData.LurePos = rod.CastPoint(distance);

		tutorial.HideTutorial();
		rod.CastLure(gameData.LurePos);
		ChangeState(_State.state_Cast);
	}

	/// <summary>
	/// Once a second the lure draws a fish of this map; it bites with the lure's chance for the
	/// fish's tier, doubled by the pheromone.
	/// </summary>
	void CheckBite() {
		if(poolId.Length == 0)	return;

		int pick = Random.Range(0, poolId.Length);
		float chance = gameData.GetLureData().fishLevelPercent[poolLevel[pick]];
		if(gameData.UsePeromon)
			chance *= 2.0f;
		if(Random.value * 100.0f >= chance)
			return;

		fishId = poolId[pick];
		GameObject obj = GlobalData.Instance().fishObject.GetObject(fishId);
		fish = obj.GetComponent<FishData>();
		Destroy(obj);
		fishWeight = fish.minWeight + Random.value * (fish.maxWeight - fish.minWeight);
		tension = 0.0f;

		gameData.PowerFishMode = fish.power > RodPower();
		gameData.FishDir = Random.Range(1, 3);

		// Every battle wears the rod and the line.
		Player p = Player.Instance();
		RodData rodData = p.GetSelectRodData();
		rodData.CurDuration = Mathf.Max(0.0f, rodData.CurDuration - 1.0f);
		LineData lineData = p.GetSelectLineData();
		lineData.CurLength = Mathf.Max(0.0f, lineData.CurLength - 1.0f);

		ChangeState(_State.state_Battle);
	}

	/// <summary>
	/// A clockwise turn of degrees brings the line in; in battle it also raises the tension by the
	/// fish's power against the rod's power plus the line's tension (100 breaks the line).
	/// </summary>
	void Reel(float degrees) {
		float distance = gameData.Distance - degrees * REEL_PER_DEGREE;

		if(state == _State.state_Lure) {
			if(distance <= END_DISTANCE) {
				gameData.SetDistance(END_DISTANCE);
				ChangeState(_State.state_Vain);
				return;
			}
			gameData.SetDistance(distance);
		}
		else if(state == _State.state_Battle) {
			tension += degrees / 360.0f * 100.0f * fish.power / (RodPower() + Player.Instance().GetSelectLineData().tension);
			rod.SetBend(tension);
			if(tension >= 100.0f) {
				ChangeState(_State.state_Failed);
				return;
			}
			if(distance <= END_DISTANCE) {
				gameData.SetDistance(END_DISTANCE);
				ChangeState(_State.state_Catch);
				return;
			}
			gameData.SetDistance(distance);
		}
	}

	/// <summary>
	/// Catch keeps the fish in the tank, gives its experience and counts it for the quests it
	/// meets; release lets it go. Both return to idle.
	/// </summary>
	void CloseResult(bool keep) {
		popup.HideAll();
		if(keep && state == _State.state_Result) {
			Player p = Player.Instance();
			if(!p.AddFish(fishId, fishWeight)) {
				ChangeState(_State.state_Idle);
				return;
			}
			p.ExpPoint += fish.exp;
			p.CheckPlayerLevel();

			for(int i = 0; i < p.GetQuestCount(); i++) {
				QuestData q = p.GetQuestData(i);
				if(q.Completed || q.CurCount >= q.targetCount)
					continue;
				// Below 50 a fish id, 50-64 a weight goal, then two tour quests per map.
				if((q.id < 50 && q.id == fishId) ||
					(q.id >= 50 && q.id < 65 && fishWeight >= q.targetWeight) ||
					(q.id >= 65 && (q.id - 65) / 2 == gameData.mapIndex))
					q.CurCount++;
			}
		}
		ChangeState(_State.state_Idle);
	}

	/// <summary>
	/// Escape: idle shows the select view, which it hides again; it closes a shown equipment frame,
	/// then hangs a newly selected lure and shows the select view. Elsewhere, but over a message
	/// popup, it returns to map select.
	/// </summary>
	void Back() {
		UIFrameProcess frame = UIFrameProcess.Instance();
		if(state == _State.state_Idle) {
			SelectView(true);
		}
		else if(bFrame) {
			if(!frame.FrameShow || !frame.HideUIFrame())
				return;
			bFrame = false;
			GlobalData.Instance().GameStatus = GlobalData.Instance().PreGameStatus;
			if(Player.Instance().SelectLure != frameLure)
				lure.ChangeLure(Player.Instance().GetSelectLureID());
			SelectView(true);
		}
		else if(state == _State.state_PopuMsg && popupMsg == null) {
			SelectView(false);
		}
		else if(state != _State.state_PopuMsg) {
			GoBack();
		}
	}

	void SelectView(bool show) {
		if(show)
			selectUI.ShowSelectUI();
		else
			selectUI.HideSelectUI();
		ChangeState(show ? _State.state_PopuMsg : _State.state_Idle);
	}

	/// <summary>
	/// The message popup's OK returns to idle. The select view's buttons: map select, the
	/// equipment frame (opened as map select opens it, so PreGameStatus is FISHING), close. Not
	/// while the frame shows or is moving out.
	/// </summary>
	void PopupTouch(Vector2 screenPos) {
		if(popupMsg != null) {
			if(popupMsg.CheckButtonTouch(screenPos) == 0)
				return;
			popupMsg.DestroyPopup();
			Destroy(popupMsg.gameObject.transform.parent.gameObject);
			popupMsg = null;
			ChangeState(_State.state_Idle);
			return;
		}
		if(bFrame || UIFrameProcess.Instance().FrameShow)
			return;
		int button = selectUI.popupUI.CheckButtonTouch(screenPos);
		if(button == 1) {
			GoBack();
		}
		else if(button == 2) {
			selectUI.HideSelectUI();
			bFrame = true;
			frameLure = Player.Instance().SelectLure;
			GlobalData.Instance().GuiStatus = GUI_STATE.LOADGAME_MENU;
			GlobalData.Instance().GameStatus = OBJ_STATE.QUEST;
			UIFrameProcess.Instance().FrameStart();
		}
		else if(button == 3) {
			SelectView(false);
		}
	}

	void GoBack() {
		GlobalData.Instance().GameStatus = OBJ_STATE.MENU;
		gameData.UsePeromon = false;
		GlobalData.Instance().fileIO.DataSave();
		tutorial.HideTutorial();
		Application.LoadLevel(2);
	}

	Vector2 TouchPos(Touch touch) {
		float x = touch.position.x;
		float y = touch.position.y;
		TouchManager.TouchPoint(ref x, ref y, true);
		return new Vector2(x, y);
	}

	float ReelAngle(Vector2 pos) {
		return Mathf.Atan2(pos.y - GlobalData.Instance().option.reelPosY,
			pos.x - GlobalData.Instance().option.reelPosX) * Mathf.Rad2Deg;
	}

	int PopupButton(Vector2 pos) {
		Vector3 b1 = popup.getButton1Pos();
		Vector3 b2 = popup.getButton2Pos();
		if(Mathf.Abs(pos.x - b1.x) < 131.0f && Mathf.Abs(pos.y - b1.y) < 60.0f)	return 1;
		if(Mathf.Abs(pos.x - b2.x) < 131.0f && Mathf.Abs(pos.y - b2.y) < 60.0f)	return 2;
		return 0;
	}

	void TouchBegin(Touch touch) {
		if(fingerId >= 0)	return;
		Vector2 pos = TouchPos(touch);

		if(state == _State.state_Lure || state == _State.state_Battle) {
			Vector2 centre = new Vector2(GlobalData.Instance().option.reelPosX, GlobalData.Instance().option.reelPosY);
			if(!bLanded || Vector2.Distance(pos, centre) > REEL_RADIUS)	return;
			fingerId = touch.fingerId;
			touchKind = 1;
			reelAngle = ReelAngle(pos);
			reel.SetAlpha(1.0f);
			tutorial.HideTutorial();
		}
		else if(state == _State.state_Idle) {
			fingerId = touch.fingerId;
			touchKind = 2;
			swipeStart = pos;
			swipeEnd = pos;
			swipeTime = Time.time;
		}
		else if(state == _State.state_Result || state == _State.state_Failed) {
			pressedButton = PopupButton(pos);
			if(pressedButton == 0)	return;
			fingerId = touch.fingerId;
			touchKind = 3;
			popup.SetButtonState(pressedButton, true);
		}
		else if(state == _State.state_PopuMsg) {
			PopupTouch(touch.position);
		}
	}

	void TouchMoved(Touch touch) {
		if(touch.fingerId != fingerId)	return;
		Vector2 pos = TouchPos(touch);

		if(touchKind == 1) {
			if(state != _State.state_Lure && state != _State.state_Battle)	return;
			float angle = ReelAngle(pos);
			// Clockwise on screen is a falling angle; the handle follows both ways, only
			// clockwise reels in.
			float delta = reelAngle - angle;
			if(delta > 180.0f)	delta -= 360.0f;
			if(delta < -180.0f)	delta += 360.0f;
			reelAngle = angle;
			reel.RotateReelCurPos(delta);
			if(delta > 0.0f)
				Reel(delta);
		}
		else if(touchKind == 2) {
			swipeEnd = pos;
		}
	}

	void TouchEnded(Touch touch) {
		if(touch.fingerId != fingerId)	return;
		TouchMoved(touch);
		fingerId = -1;
		int kind = touchKind;
		touchKind = 0;

		if(kind == 1) {
			reel.SetAlpha(0.3f);
		}
		else if(kind == 2 && state == _State.state_Idle) {
			// An upward swipe casts; its speed in touch units per second, over 200, is the power
			// (0 to 30).
			Vector2 swipe = swipeEnd - swipeStart;
			if(swipe.y < 50.0f)	return;
			float time = Time.time - swipeTime;
			if(time < Time.deltaTime)
				time = Time.deltaTime;
			Cast(Mathf.Clamp(swipe.magnitude / time / 200.0f, 0.0f, 30.0f));
		}
		else if(kind == 3) {
			popup.SetButtonState(pressedButton, false);
			if(PopupButton(TouchPos(touch)) == pressedButton)
				CloseResult(pressedButton == 1);
			pressedButton = 0;
		}
	}
}
