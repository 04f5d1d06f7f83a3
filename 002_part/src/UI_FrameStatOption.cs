/*
 * Builds one of two frames under a single root object, slides it in and out, and for the options
 * frame turns touches into volume changes and reel placement. NewFrame clears the old root and the
 * shared flags, a Show call builds the pieces, and MoveIn starts the slide that Update drives
 * until it sets moveInEnd. TouchBegin and TouchEnded ignore touches unless the options frame is
 * shown and moveInEnd is set, and MoveOut clears that flag again. The dragging, popup and
 * modifyReel flags carry one gesture from TouchBegin through TouchMoved to TouchEnded.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The player stats frame and the options frame. Their pieces are built when a frame is shown and
/// destroyed when it has moved out. The options frame is a TouchObject: two volume bars that apply
/// at once, and the reel-position editor (a help popup, then the reel is dragged; ending the edit
/// keeps the place in the options and moves the fishing reel). Hit rects are in
/// TouchManager.TouchPoint(half) space, y laid out for a half height of 480 and scaled.
/// </summary>
public class UI_FrameStatOption : MonoBehaviour
{
	/// <summary>
	/// Track length of both volume bars in layout units: the knob sits at (v - 0.5) * 400 and a
	/// touch maps back with x / 400 + 0.5, so x 100 gives 0.75 (75%). Both mappings use raw x, so
	/// they hold only while the bars sit at x 0.
	/// </summary>
	const float BarWidth = 400f;

	/// <summary>
	/// Layout y factor: a half height of 360 gives 0.75, so a piece placed at y 250 lands at 187.5.
	/// Part scales y only, never x.
	/// </summary>
	float scale = 1f;
	Vector3 home;
	/// <summary>
	/// Below zero until the first MoveIn or MoveOut, which keeps Update idle; each of those sets it
	/// to 0 to start a slide.
	/// </summary>
	float moveTime = -1f;
	bool moveOut;
	bool moveInEnd;
	bool destroyed;

	bool optionFrame;
	bool modifyReel;
	bool popup;
	int dragging;		// 0 none, 1 sound bar, 2 music bar, 3 reel
	bool reelPressed;
	/// <summary>
	/// Offset from the finger to the reel centre, so the reel does not jump under the finger: a
	/// reel at (100, 50) touched at (120, 40) gives (-20, 10), and a later touch at (200, 0) puts
	/// the reel at (180, 10).
	/// </summary>
	Vector3 grab;

	GameObject root, optionRoot, reelEdit, reelPopup, okButton, reelButton;
	GameObject soundBar, musicBar, expGauge;
	SpriteText callName, power, duration, tension, length, bucks, coins, levelIcon, expText, soundText, musicText;

	public bool IsModifyReel { get { return modifyReel; } }
	public bool IsPopup { get { return popup; } }
	public bool MoveInEnd { get { return moveInEnd; } }
	public bool Destroyed { get { return destroyed; } }
	public bool ShowTextField { get { return false; } }

	void Awake()
	{
		gameObject.tag = "TouchObject";
		scale = GlobalData.Instance().HalfCamerHeight / 480f;
		home = transform.localPosition;
	}

	GameObject Part(string name, Transform parent, float x, float y, bool rend, string text)
	{
		return UILayOut.Piece(parent, name, x, y * scale, rend, text);
	}

	SpriteText Label(string name, Transform parent, float x, float y)
	{
		return Part(name, parent, x, y, false, "").GetComponent<SpriteText>();
	}

	void NewFrame(string name)
	{
		if(root != null)
			Destroy(root);
		root = Part(name, transform, 0, 0, true, null);
		destroyed = false;
		moveInEnd = false;
		modifyReel = false;
		popup = false;
		dragging = 0;
	}

	/// <summary>
	/// Fills the label fields that SetText, SetLevelIcon and SetExpGauge write to, so those setters
	/// need this call first.
	/// </summary>
	public void ShowPlayerInfoFrame()
	{
		NewFrame("StatFrame");
		optionFrame = false;
		Transform r = root.transform;
		callName = Label("CallNameText", r, 0, 250);
		levelIcon = Part("LevelIcon", r, -200, 250, true, "").GetComponent<SpriteText>();
		power = Label("PowerText", r, -150, 150);
		duration = Label("DurationText", r, 150, 150);
		tension = Label("TensionText", r, -150, 80);
		length = Label("LengthText", r, 150, 80);
		expGauge = Part("ExpGauge", r, 0, 0, true, null);
		expText = Label("ExpText", r, 0, -40);
		coins = Label("CoinsText", r, -150, -120);
		bucks = Label("BucksText", r, 150, -120);
	}

	public void ShowOptionFrame()
	{
		NewFrame("OptionFrame");
		optionFrame = true;
		// The volume controls and reel button hang under their own group, so ModifyReelStart can
		// hide them all while root, and the reel editor built on it, stays visible.
		optionRoot = Part("Options", root.transform, 0, 0, false, null);
		Transform r = optionRoot.transform;
		soundText = Label("SoundText", r, 0, 210);
		soundBar = Part("SoundBar", r, 0, 150, true, null);
		Part("Knob", soundBar.transform, 0, 0, true, null);
		musicText = Label("MusicText", r, 0, 60);
		musicBar = Part("MusicBar", r, 0, 0, true, null);
		Part("Knob", musicBar.transform, 0, 0, true, null);
		reelButton = Part("ReelButton", r, 0, -150, true, "Reel Position");
		SetVolume(1, GlobalData.Instance().option.soundVolume);
		SetVolume(2, GlobalData.Instance().option.musicVolume);
	}

	public void MoveIn()
	{
		transform.localPosition = home + new Vector3(640f, 0, 0);
		moveTime = 0f;
		moveOut = false;
	}

	public void MoveOut()
	{
		// Only the options frame has settings to save, and it saves them as the slide-out begins.
		if(optionFrame)
			GlobalData.Instance().fileIO.DataSave();
		moveTime = 0f;
		moveOut = true;
		// Clearing this stops TouchBegin and TouchEnded from acting during the slide-out.
		moveInEnd = false;
	}

	void Update()
	{
		if(moveTime < 0f || !UILayOut.Slide(transform, home, ref moveTime, moveOut))
			return;

		if(moveOut) {
			Destroy(root);
			root = null;
			destroyed = true;
		}
		// Set after a move-out too: UIFrameProcess waits for the move-in before it looks at the
		// hide, so a Back during the move-in would leave it waiting.
		moveInEnd = true;
	}

	public void SetText(string callName, string power, string duration, string tension, string length, string bucks, string coins)
	{
		this.callName.Text = callName;
		this.power.Text = "Power: " + power;
		this.duration.Text = "Durability: " + duration;
		this.tension.Text = "Tension: " + tension;
		this.length.Text = "Length: " + length;
		this.bucks.Text = "Bucks: " + bucks;
		this.coins.Text = "Coins: " + coins;
	}

	public void SetLevelIcon(int level)
	{
		levelIcon.Text = "Rank " + level;
	}

	public void SetExpGauge(int exp, int nextExp)
	{
		// Example: exp 30 of 120 fills 0.25 of the gauge; exp above nextExp clamps to 1, and
		// nextExp 0 or below shows a full gauge instead of dividing by zero.
		float rate = nextExp > 0 ? Mathf.Clamp01((float)exp / nextExp) : 1f;
		expGauge.transform.localScale = new Vector3(rate, 1f, 1f);
		expText.Text = exp + " / " + nextExp;
	}

	// bar 1 sound, 2 music
	void SetVolume(int bar, float v)
	{
		v = Mathf.Clamp01(v);
		GlobalData g = GlobalData.Instance();
		// Any bar value other than 1 is treated as the music bar.
		GameObject go = bar == 1 ? soundBar : musicBar;
		go.transform.GetChild(0).localPosition = new Vector3((v - 0.5f) * BarWidth, 0, 0);
		string pct = Mathf.RoundToInt(v * 100) + "%";
		if(bar == 1) {
			g.option.soundVolume = v;
			soundText.Text = "Sound " + pct;
		} else {
			g.option.musicVolume = v;
			musicText.Text = "Music " + pct;
			// Only music is applied to a playing source here; the sound volume is just stored in
			// the options.
			if(g.BackMusic != null)
				g.BackMusic.volume = v;
		}
	}

	void ModifyReelStart()
	{
		modifyReel = true;
		optionRoot.SetActiveRecursively(false);
		// Uses UILayOut.Piece directly rather than Part because the stored place is the editor's
		// own localPosition, saved by ModifyReelEnd, so its y is already scaled.
		reelEdit = UILayOut.Piece(root.transform, "ReelEdit", GlobalData.Instance().option.reelPosX, GlobalData.Instance().option.reelPosY, true, "Reel");
		reelPopup = Part("ReelPopup", root.transform, 0, 0, true, "Drag the reel to its new place.\nPress back when done.");
		okButton = Part("OkButton", reelPopup.transform, 0, -80, true, "OK");
		popup = true;
	}

	public void destoryPopup()
	{
		Destroy(reelPopup);
		popup = false;
	}

	public void ModifyReelEnd()
	{
		// Closes the popup if it is still up, so an edit ended before OK leaves no popup behind.
		if(popup)
			destoryPopup();
		Vector3 p = reelEdit.transform.localPosition;
		GlobalData.Instance().option.reelPosX = p.x;
		GlobalData.Instance().option.reelPosY = p.y;
		Destroy(reelEdit);
		optionRoot.SetActiveRecursively(true);
		modifyReel = false;
		dragging = 0;

		// SetReelPos is called only when a UIReel is found; otherwise the new place is just
		// stored.
		UIReel reel = FindObjectOfType(typeof(UIReel)) as UIReel;
		if(reel != null)
			reel.SetReelPos();
	}

	void TouchBegin(Touch touch)
	{
		if(!optionFrame || !moveInEnd || root == null)
			return;

		Vector2 p = UILayOut.LayoutPoint(touch.position);
		dragging = 0;
		if(popup)
			return;
		if(modifyReel) {
			if(UILayOut.Hit(reelEdit, p, 200, 200)) {
				dragging = 3;
				grab = reelEdit.transform.localPosition - new Vector3(p.x, p.y, 0);
			}
		} else if(UILayOut.Hit(soundBar, p, BarWidth, 80)) {
			dragging = 1;
			SetVolume(1, p.x / BarWidth + 0.5f);
		} else if(UILayOut.Hit(musicBar, p, BarWidth, 80)) {
			dragging = 2;
			SetVolume(2, p.x / BarWidth + 0.5f);
		} else if(UILayOut.Hit(reelButton, p, 300, 90)) {
			reelPressed = true;
			UILayOut.Press(reelButton, true);
		}
	}

	void TouchMoved(Touch touch)
	{
		// No frame checks are needed here: dragging is only set by a TouchBegin that passed them,
		// and NewFrame clears it.
		if(dragging == 0 || root == null)
			return;

		Vector2 p = UILayOut.LayoutPoint(touch.position);
		if(dragging == 3) {
			float h = GlobalData.Instance().HalfCamerHeight;
			reelEdit.transform.localPosition = new Vector3(Mathf.Clamp(p.x + grab.x, -320f, 320f), Mathf.Clamp(p.y + grab.y, -h, h), 0);
		} else {
			SetVolume(dragging, p.x / BarWidth + 0.5f);
		}
	}

	void TouchEnded(Touch touch)
	{
		if(!optionFrame || !moveInEnd || root == null)
			return;

		Vector2 p = UILayOut.LayoutPoint(touch.position);
		// OK fires on release only, so a touch that ends outside the button keeps the popup.
		if(popup) {
			if(UILayOut.Hit(okButton, p, 200, 80))
				destoryPopup();
		} else if(dragging != 0) {
			TouchMoved(touch);
		} else if(reelPressed) {
			UILayOut.Press(reelButton, false);
			if(UILayOut.Hit(reelButton, p, 300, 90))
				ModifyReelStart();
		}
		reelPressed = false;
		dragging = 0;
	}
}
