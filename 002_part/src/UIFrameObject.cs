/*
 * Drives the item frame of the equip, buy, sell and repair screens. ShowFrame resets every piece
 * and starts a slide in, FrameEnd starts the slide back out, and Update polls UILayOut.Slide until
 * it reports completion, then raises MoveEnd or MoveBackEnd and, after a slide out, deactivates
 * the whole frame. The item text is never written directly: SetTextIndex, InfoFrameType and
 * SetItemInfo store captions, frame type and values, and each calls Refresh to rebuild every label
 * from that stored state. Touch checks go through UILayOut.Hit, so a hidden piece never reports a
 * touch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The item frame around the 3D carousel: four tabs, next/previous arrows, the repair and upgrade
/// icons, the info text of the centred item and the player's money. Every hit rect is in
/// TouchManager.TouchPoint(half) space; y values are laid out for a half height of 480 and scaled
/// to the camera's half height. The frame slides in from x 640 and back out to it.
/// </summary>
public class UIFrameObject : MonoBehaviour
{
	static readonly float[] tabX = { -225f, -75f, 75f, 225f };
	static readonly string[] tabName = { "Rod", "Line", "Lure", "Item" };
	/// <summary>
	/// Indexed by mode; mode 0 (equip) has an empty caption, so Row shows the cost value alone.
	/// </summary>
	static readonly string[] costName = { "", "Price", "Sell", "Repair" };

	GameObject[] tabs = new GameObject[4];
	GameObject nextButton, prevButton, repairIcon, upgradeIcon, equipMark, disableMark, rankLock;
	SpriteText nameText, stat1Text, stat2Text, extraText, costText, rankText, coinText, bucksText;
	Transform info;

	float scale = 1f;
	Vector3 home;
	/// <summary>
	/// Below zero means no slide is running; UILayOut.Slide sets it back to -1 on the frame a slide
	/// completes.
	/// </summary>
	float moveTime = -1f;
	bool moveBack;
	bool moveEnd;
	bool moveBackEnd;

	int mode;
	int frameType;
	string nameCaption = "", stat1Caption = "", paramCaption = "";
	string itemName, stat1, stat2, extra;
	int cost = -1, rank = -1;
	bool equipped;

	public bool MoveEnd { get { return moveEnd; } }
	public bool MoveBackEnd { get { return moveBackEnd; } }

	void Awake()
	{
		// Part scales only the y offsets by this; x offsets stay in the 640-wide layout units.
		scale = GlobalData.Instance().HalfCamerHeight / 480f;
		home = transform.localPosition;

		Part("FrameBack", transform, 0, 0, true, null);
		for(int i = 0; i < 4; i++)
			tabs[i] = Part("Tab" + i, transform, tabX[i], 250, true, tabName[i]);
		nextButton = Part("NextButton", transform, 270, 0, true, null);
		prevButton = Part("PrevButton", transform, -160, 0, true, null);
		repairIcon = Part("RepairIcon", transform, 200, -150, true, null);
		upgradeIcon = Part("UpgradeIcon", transform, 200, -250, true, null);
		equipMark = Part("EquipMark", transform, 0, 110, true, "Equipped");
		disableMark = Part("DisableMark", transform, 0, 0, true, null);
		rankLock = Part("RankLock", transform, 0, 0, true, null);

		// The six info labels are children of info, so SetTextPos moves them together.
		info = Part("Info", transform, -120, 0, false, null).transform;
		nameText = Label("NameText", info, 0, -130);
		stat1Text = Label("Stat1Text", info, 0, -175);
		stat2Text = Label("Stat2Text", info, 0, -220);
		extraText = Label("ExtraText", info, 0, -265);
		costText = Label("CostText", info, 0, -310);
		rankText = Label("RankText", info, 0, -355);
		coinText = Label("CoinText", transform, -150, -420);
		bucksText = Label("BucksText", transform, 150, -420);
	}

	GameObject Part(string name, Transform parent, float x, float y, bool rend, string text)
	{
		return UILayOut.Piece(parent, name, x, y * scale, rend, text);
	}

	SpriteText Label(string name, Transform parent, float x, float y)
	{
		return Part(name, parent, x, y, false, "").GetComponent<SpriteText>();
	}

	void Update()
	{
		// Slide returns true only on the frame the move finishes, so the end flags below are set
		// once per slide.
		if(moveTime < 0f || !UILayOut.Slide(transform, home, ref moveTime, moveBack))
			return;

		if(moveBack) {
			moveBackEnd = true;
			// Update stops running once the object is inactive, so moveBackEnd stays true until
			// the next ShowFrame or FrameEnd clears it.
			gameObject.SetActiveRecursively(false);
		} else {
			moveEnd = true;
		}
	}

	// mode 0 equip, 1 buy, 2 sell, 3 repair
	public void ShowFrame(int mode)
	{
		this.mode = mode;
		gameObject.SetActiveRecursively(true);
		// Places the frame off screen at once, so it does not show at home for a frame before the
		// first Slide moves it.
		transform.localPosition = home + new Vector3(640f, 0, 0);
		moveTime = 0f;
		moveBack = false;
		moveEnd = false;
		moveBackEnd = false;

		for(int i = 0; i < 4; i++)
			tabs[i].active = !(mode == 3 && i >= (int)_SelectType.SelectType_Lure) && !(mode == 2 && i == (int)_SelectType.SelectType_Item);
		SelectButton((int)_SelectType.SelectType_Rod);
		ShowNextButton(false);
		ShowPrevButton(false);
		ShowRepairIcon(false);
		ShowUpgradeIcon(false);
		SelectRepair(false);
		SelectUpgrade(false);
		ItemDisable(false, false);
		// Null strings and cost and rank of -1 leave every info label empty.
		SetItemInfo(null, null, null, null, -1, -1, false);
	}

	public void FrameEnd()
	{
		moveTime = 0f;
		moveBack = true;
		moveEnd = false;
		moveBackEnd = false;
	}

	public void InfoFrameType(int type)
	{
		frameType = type;
		Refresh();
	}

	// Name labels: 1 rod, 2 line, 3 lure, -1 none. Param labels: the _Text ids, -1 none.
	public void SetTextIndex(int text, int textType)
	{
		if(textType == (int)_TextType.TextType_Name) {
			// Any text other than 1, 2 or 3 clears both captions, so Row then shows bare values.
			nameCaption = text == 1 ? "Rod" : text == 2 ? "Line" : text == 3 ? "Lure" : "";
			stat1Caption = text == 1 ? "Power" : text == 2 ? "Tension" : "";
		} else {
			if(text == (int)_Text.text_DurabilityMax)
				paramCaption = "Durability";
			else if(text == (int)_Text.text_LineMax)
				paramCaption = "Length";
			else if(text == (int)_Text.text_HaveCountMax)
				paramCaption = "Quantity";
			else
				paramCaption = "";
		}
		Refresh();
	}

	// 0 for rods and lines, 2 for lures and items
	public void SetTextPos(int pos)
	{
		info.localPosition = new Vector3(pos == 0 ? -120f : -80f, 0, 0);
	}

	public void SetItemInfo(string name, string stat1, string stat2, string extra, int cost, int rank, bool equipped)
	{
		itemName = name;
		this.stat1 = stat1;
		this.stat2 = stat2;
		this.extra = extra;
		this.cost = cost;
		this.rank = rank;
		this.equipped = equipped;
		Refresh();
	}

	string Row(string caption, string value)
	{
		if(value == null)
			return "";
		// For example Row("Power", "12") gives "Power: 12", and Row("", "12") gives "12".
		return caption == "" ? value : caption + ": " + value;
	}

	void Refresh()
	{
		bool rodType = frameType == (int)_UIFrameType.FrameType_Rod;
		nameText.Text = Row(nameCaption, itemName);
		stat1Text.Text = rodType ? Row(stat1Caption, stat1) : "";
		stat2Text.Text = Row(paramCaption, stat2);
		extraText.Text = rodType ? "" : Row(nameCaption == "Lure" ? "Fish" : "", extra);
		// Costs above 10000000 are read as bucks: 10000050 in buy mode gives "Price: 50 Bucks",
		// while exactly 10000000 still shows as coins.
		if(cost < 0)
			costText.Text = "";
		else if(cost > 10000000)
			costText.Text = Row(costName[mode], (cost - 10000000) + " Bucks");
		else
			costText.Text = Row(costName[mode], cost + " Coins");
		rankText.Text = rank < 0 ? "" : "Rank " + rank;
		equipMark.active = equipped;
	}

	public void ItemDisable(bool disabled, bool rankLock)
	{
		disableMark.active = disabled;
		// The parameter shares the field's name, so the field needs this.
		this.rankLock.active = rankLock;
	}

	public void SetEquipItem()
	{
		// Only sets the mark; the next SetItemInfo call overwrites equipped with its own argument.
		equipped = true;
		Refresh();
	}

	public void ShowRepairIcon(bool show)
	{
		repairIcon.active = show;
	}

	public void ShowUpgradeIcon(bool show)
	{
		upgradeIcon.active = show;
	}

	public bool CheckTouchRepair(Vector2 pos)
	{
		return UILayOut.Hit(repairIcon, pos, 90, 90);
	}

	public bool CheckTouchUpgrade(Vector2 pos)
	{
		return UILayOut.Hit(upgradeIcon, pos, 90, 90);
	}

	public void SelectRepair(bool pressed)
	{
		UILayOut.Press(repairIcon, pressed);
	}

	public void SelectUpgrade(bool pressed)
	{
		UILayOut.Press(upgradeIcon, pressed);
	}

	public bool CheckButtonTouch(int tab, Vector2 pos)
	{
		return UILayOut.Hit(tabs[tab], pos, 140, 70);
	}

	public void SelectButton(int tab)
	{
		for(int i = 0; i < 4; i++)
			UILayOut.Press(tabs[i], i == tab);
	}

	public void ShowNextButton(bool show)
	{
		nextButton.active = show;
	}

	public void ShowPrevButton(bool show)
	{
		prevButton.active = show;
	}

	public void SetCoinAndBucks(string coins, string bucks)
	{
		coinText.Text = "Coins: " + coins;
		bucksText.Text = "Bucks: " + bucks;
	}
}
