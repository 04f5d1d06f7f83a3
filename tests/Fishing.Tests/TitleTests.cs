// The start and the title screen: menu, options, how to play, fish collection, quit popup, icons and banner.
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Shared steps for the title tests: booting the start scene, seeding a saved profile, tapping in
/// layout coordinates, and reading scene objects by name.
/// </summary>
static class TitleSteps {
	// Menu button centres once slid in (layout space); the top edge of button01 is y 108
	public static readonly Vector2 Start = new Vector2(191, 48), Options = new Vector2(160, -62),
		HowTo = new Vector2(129, -172), FishNet = new Vector2(103, -282);
	/// <summary>
	/// This is a property rather than a field because HalfCamerHeight follows the current
	/// resolution, which some tests change before booting; the point sits 250 left of centre and 60
	/// below the top edge.
	/// </summary>
	public static Vector2 Back { get { return new Vector2(-250, GlobalData.Instance().HalfCamerHeight - 60); } }

	// The start scene as the host loads it, with the profile left from before (free version unless told)
	public static void Boot (bool free = true, int frames = 100) {
		// Resets the engine first so each boot starts from an empty scene set, then sets both
		// static flags before any title script reads them.
		Engine.Reset();
		GlobalData.freeVersion = free;
		GlobalData.bannerSetUp = false;
		FishingScenes.Register();
		Engine.LoadScene("0");
		// Scene "0" moves on by itself within these frames; after the default 100 the first test
		// finds level 1 loaded.
		Engine.Run(frames);
	}

	// A saved profile of a new player holding these fish (id, lbs, locked) and music at 0.25, then a fresh start
	public static void WithFish (params object[] fish) {
		Game.Start(frames: 1);
		Player p = Player.Instance();
		for (int i = 0; i < fish.Length; i += 3) {
			// The id must be a boxed int for the cast, but Convert.ToSingle takes any numeric
			// weight.
			p.AddFish((int)fish[i], System.Convert.ToSingle(fish[i + 1]));
			p.GetFish(i / 3).locked = (bool)fish[i + 2];
		}
		GlobalData.Instance().option.musicVolume = 0.25f;
		// The profile is written before Boot, so the start scene has to read these fish and this
		// volume back from the file.
		GlobalData.Instance().fileIO.DataSave();
		Boot();
	}

	// A tap at a point of the centred 640-wide layout space
	public static void Tap (Vector2 p, int frames = 10) { Tap(p.x, p.y, frames); }
	public static void Tap (float x, float y, int frames = 10) {
		// k maps the 640-wide layout to pixels: on a 768-wide screen k is 1.2, so layout x 191
		// becomes (191 + 320) * 1.2 = 613.2.
		float k = Screen.width / 640f;
		// Layout (0, 0) is the screen centre, so the offsets shift it to pixel coordinates, the y
		// offset using half the camera height.
		Game.Tap((x + 320) * k, (y + GlobalData.Instance().HalfCamerHeight) * k, frames);
	}
	/// <summary>
	/// Unlike Tap, these x values are screen pixels, and the drag runs along pixel row 480.
	/// </summary>
	public static void Drag (float x1, float x2, int frames = 60) { Game.Drag(x1, 480, x2, 480, frames); }

	/// <summary>
	/// Returns the first object with that name, so the helpers below assume the name is unique and
	/// present.
	/// </summary>
	public static GameObject Obj (string name) { return Engine.Objects.Find(g => g.name == name); }
	public static float X (string name) { return Obj(name).transform.position.x; }
	/// <summary>
	/// Unity names a runtime copy of a material with a " (Instance)" suffix; stripping it lets the
	/// tests compare asset names.
	/// </summary>
	public static string Mat (string name) { return Obj(name).renderer.sharedMaterial.name.Replace(" (Instance)", ""); }
	public static string Text (string name) { return Obj(name).GetComponent<SpriteText>().Text; }
	/// <summary>
	/// button04 is the last menu button; a centre left of x 120 is taken as the slid-in position,
	/// its resting centre being 103.
	/// </summary>
	public static bool MenuIn () { return X("button04") < 120; }
}

public class TitleTests : GameTest {
	/// <summary>
	/// Language, resolution and the free flag are static, so they are put back to English, 640x960
	/// and free before the base check of logged errors runs.
	/// </summary>
	public override void Dispose () {
		GlobalData.freeVersion = true;
		Engine.Language = SystemLanguage.English;
		Screen.SetResolution(640, 960, false);
		base.Dispose();
	}

	/// <summary>
	/// One saved fish and a saved music volume of 0.25 must come through the start scene into the
	/// title.
	/// </summary>
	[Fact]
	public void StartLoadsThePlayerAndSlidesTheTitleIn () {
		TitleSteps.WithFish(0, 1.5f, false);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType(typeof(TutorialManager)));
		Assert.Equal(1, Player.Instance().GetTotalFishCount());
		// Music plays from the TitleControl source, which is handed to GlobalData as BackMusic,
		// not from a source on GlobalData itself.
		Assert.Null(GlobalData.Instance().GetComponent<AudioSource>());
		Assert.Equal(0.25f, TitleSteps.Obj("TitleControl").audio.volume);
		Assert.Same(TitleSteps.Obj("TitleControl").audio, GlobalData.Instance().BackMusic);
		string screen = Game.Show("TitleSprite/");
		foreach (string piece in new[] { "titleText", "button01", "button04", "sideBar", "rightText", "faceBook" })
			Assert.Contains(piece, screen);
		// These ranges are the slid-in resting positions after Boot's 100 frames.
		Assert.InRange(TitleSteps.Obj("titleText").transform.position.y, 272, 273);
		Assert.InRange(TitleSteps.X("button01"), 190, 192);
		Assert.InRange(TitleSteps.X("faceBook"), -231, -229);
		Assert.InRange(TitleSteps.Obj("PromotionIcon").transform.position.y, 449, 452);
		// English, a 640x960 phone, the free version
		Assert.Equal("TitleBackground0", TitleSteps.Mat("Background"));
		Assert.Equal("TitleLogoFree", TitleSteps.Mat("TitleLogo"));
		Assert.Equal("Font0", TitleSteps.Obj("VersionText").GetComponent<SpriteText>().font.name);
	}

	/// <summary>
	/// Two frames after the tap, the loading prefab is up while level 1 is still loaded; one more
	/// frame loads level 2 and removes it.
	/// </summary>
	[Fact]
	public void GameStartShowsLoadingUntilMapSelectIsLoaded () {
		Game.Start();
		TitleSteps.Tap(TitleSteps.Start, 2);
		Assert.Contains("Loading(Clone)", Game.Show("Loading"));
		Assert.Equal(1, Application.loadedLevel);
		Engine.Run(1);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("", Game.Show("Loading"));
	}

	/// <summary>
	/// Both volumes show 100% by default.
	/// </summary>
	[Fact]
	public void OptionsKeepAndSaveTheVolumesThenBackReturnsTheMenu () {
		Game.Start();
		TitleSteps.Tap(TitleSteps.Options, 40);
		string frame = Game.Show("OptionFrame");
		Assert.Contains("Sound 100%", frame);
		Assert.Contains("Music 100%", frame);
		Assert.Contains("Reel Position", frame);
		Assert.Equal("Options", TitleSteps.Text("TitleText"));
		// This layout point sets the music level to 0.25, applied at once to the playing source.
		TitleSteps.Tap(-100, 0);
		Assert.Equal(0.25f, GlobalData.Instance().option.musicVolume);
		Assert.Equal(0.25f, GlobalData.Instance().BackMusic.volume);
		TitleSteps.Tap(TitleSteps.Back, 60);
		// The profile stores the option line tab-separated, with sound 1 and music 0.25, once Back
		// has been tapped.
		Assert.Contains("option\t1\t0.25", File.ReadAllText(GlobalData.FileIO.ProfilePath));
		Assert.Equal("", Game.Show("OptionFrame"));
		Assert.True(TitleSteps.MenuIn());
		Assert.True(TitleSteps.Obj("Main Camera").active);
		Engine.Run(40);
		// After only 5 frames the frame is still sliding in; Escape there must still close it and
		// switch the frame camera off.
		TitleSteps.Tap(TitleSteps.Options, 5);	// back while the frame still slides in
		Game.Key("Escape", 60);
		Assert.False(TitleSteps.Obj("FrameCamera").active);
	}

	/// <summary>
	/// On a 640-wide screen one page is 640 wide.
	/// </summary>
	[Fact]
	public void HowToPlayPagesFollowTheDragAndSettleOnTheNextPage () {
		Game.Start();
		TitleSteps.Tap(TitleSteps.HowTo, 40);
		Assert.Contains("Page4", Game.Show("HowTo/"));
		Assert.Equal("HowToPageEn1", TitleSteps.Mat("Page1"));
		// A 200-pixel leftward drag over two frames moves the pages by exactly 200, so they follow
		// the finger before any settling.
		Game.Drag(500, 480, 300, 480, 2);
		Assert.Equal(-200, TitleSteps.X("HowTo"));
		// Once released, the pages settle on the next page at -640.
		Engine.Run(60);
		Assert.Equal(-640, TitleSteps.X("HowTo"));
		// A 100-pixel drag to the right is enough to settle back on the previous page.
		TitleSteps.Drag(300, 400);
		Assert.Equal(0, TitleSteps.X("HowTo"));
		TitleSteps.Tap(TitleSteps.Back, 60);
		Assert.False(TitleSteps.Obj("HowTo").active);
		Assert.True(TitleSteps.MenuIn());
	}

	// The lock mark is the sale lock (a fish kept when the tank is sold), as UISalesManager and Player read it;
	// tapping it toggles the lock, which is saved. The arrows wrap around.
	[Fact]
	public void FishCollectionPagesTheKeptFishLocksThemThenBackRemovesIt () {
		// Three fish, only the second one locked.
		TitleSteps.WithFish(0, 1.5f, false, 2, 4f, true, 5, 3f, false);
		TitleSteps.Tap(TitleSteps.FishNet, 40);
		Assert.Equal(3, Player.Instance().GetTotalFishCount());	// the sell button under it stays asleep
		// GuiStatus is 10 while the collection is open and 0 on the bare title.
		Assert.Equal(10, GlobalData.Instance().GuiStatus);
		Assert.Equal("1 / 3", TitleSteps.Text("FishCount"));
		Assert.Equal("Sardine", TitleSteps.Text("FishName"));
		Assert.Equal("", Game.Show("fishLock"));
		// Layout x 266 is the right arrow and -266 the left one.
		TitleSteps.Tap(266, 0);
		Assert.Equal("Goby", TitleSteps.Text("FishName"));
		Assert.Contains("sprite", Game.Show("fishLock"));
		TitleSteps.Tap(-266, 0);
		// Going left from fish 2 reaches fish 1 and then wraps to fish 3.
		TitleSteps.Tap(-266, 0);
		Assert.Equal("3 / 3", TitleSteps.Text("FishCount"));
		// Tapping the lock mark toggles the third fish from unlocked to locked.
		TitleSteps.Tap(205, -125);
		Assert.True(Player.Instance().GetFish(2).locked);
		Assert.Contains("sprite", Game.Show("fishLock"));
		// Going right from fish 3 wraps to fish 1.
		TitleSteps.Tap(266, 0);
		Assert.Equal("1 / 3", TitleSteps.Text("FishCount"));
		Assert.Equal("FishNetBackEn", TitleSteps.Mat("FishNetBack"));
		Assert.Equal("MenuNameEn", TitleSteps.Obj("MenuName0").renderer.sharedMaterial.mainTexture.name);
		TitleSteps.Tap(TitleSteps.Back, 60);
		Assert.Null(Object.FindObjectOfType(typeof(FishNetManager)));
		Assert.True(TitleSteps.MenuIn());
		// A fresh boot reads the profile from the file, so the lock must already have been saved.
		TitleSteps.Boot();
		Assert.True(Player.Instance().GetFish(2).locked);
	}

	/// <summary>
	/// The cancel button is at layout (120, -120) and OK is at (-120, -120).
	/// </summary>
	[Fact]
	public void EscapeOpensTheQuitPopupCancelClosesItOkQuits () {
		Game.Start();
		Game.Key("Escape", 30);
		Assert.Contains("Do you want to quit?", Game.Show("Popup/"));
		// The promotion icon is hidden while the popup is up and shown again once it closes.
		Assert.False(TitleSteps.Obj("PromotionIcon").active);
		TitleSteps.Tap(120, -120);
		Assert.Equal("", Game.Show("Popup/"));
		Assert.True(TitleSteps.Obj("PromotionIcon").active);
		Game.Key("Escape", 30);
		TitleSteps.Tap(-120, -120);
		Assert.True(Engine.Quitting);
	}

	/// <summary>
	/// The support calls are seen only as lines printed to the console, so the output is captured
	/// and restored in finally even if an assert fails.
	/// </summary>
	[Fact]
	public void IconsCallSupportAndTheBannerIsSetUpASecondAfterTheTitle () {
		TextWriter old = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try {
			TitleSteps.Boot(frames: 45);
			// After 45 frames the banner is not yet set up, but 10 frames later it is.
			Assert.False(GlobalData.bannerSetUp);
			Engine.Run(10);
			Assert.True(GlobalData.bannerSetUp);
			Engine.Run(50);
			// These are the faceBook icon near x -230 and the promotion icon near y 450.
			TitleSteps.Tap(-230, -310);
			TitleSteps.Tap(-240, 450);
		} finally { System.Console.SetOut(old); }
		Assert.Contains("Support.FacebookLogin", log.ToString());
		Assert.Contains("Support.ShowRENMENEXZone", log.ToString());
	}

	/// <summary>
	/// The captured console must show no support call either.
	/// </summary>
	[Fact]
	public void TouchesOnEmptyScreenOrAButtonEdgeChangeNothing () {
		TextWriter old = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try {
			Game.Start();
			string before = Game.Show("TitleSprite/");
			TitleSteps.Tap(-100, 150, 40);
			// (191, 108) lies on the top edge of button01, and a touch there counts as outside it.
			TitleSteps.Tap(191, 108, 40);
			// The title sprite tree is compared as a whole, so any shown or moved piece would
			// fail.
			Assert.Equal(before, Game.Show("TitleSprite/"));
		} finally { System.Console.SetOut(old); }
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, GlobalData.Instance().GuiStatus);
		Assert.Equal("", Game.Show("Loading") + Game.Show("OptionFrame") + Game.Show("FishNet"));
		Assert.False(TitleSteps.Obj("HowTo").active);
		Assert.DoesNotContain("Support.", log.ToString());
	}

	// ---- the branches they rest on ----

	[Fact]
	public void KoreanOnATabletTakesTheShiftedMaterialsFontAndScale () {
		// Korean on a 768x1024 screen selects the other material indices, font and layout scale.
		Engine.Language = SystemLanguage.Korean;
		Screen.SetResolution(768, 1024, false);
		TitleSteps.Boot();
		Assert.Equal("TitleBackground3", TitleSteps.Mat("Background"));
		Assert.Equal("Font1", TitleSteps.Obj("VersionText").GetComponent<SpriteText>().font.name);
		Assert.Equal("Tutorial1", TitleSteps.Mat("TutorialSprites"));
		Assert.InRange(TitleSteps.X("sideBar"), 220, 228);
		// The loading prefab is taken straight from TitleControl's field; after one frame it has
		// taken the tablet scale of 1.15.
		GameObject loading = (GameObject)Object.Instantiate(TitleSteps.Obj("TitleControl").GetComponent<TitleControl>().loading);
		Engine.Run(1);
		Assert.Equal(1.15f, loading.transform.localScale.x, 3);
		TitleSteps.Tap(TitleSteps.HowTo, 40);
		// Outside English, the pages use the materials without the En suffix.
		Assert.Equal("HowToPage1", TitleSteps.Mat("Page1"));
		// A full-width leftward drag brings page 2 to x 0.
		TitleSteps.Drag(630, 0);
		Assert.Equal(0, TitleSteps.X("Page2"));
		// The longer wait lets the pages close and the menu slide back before the next tap.
		TitleSteps.Tap(TitleSteps.Back, 150);
		TitleSteps.Tap(TitleSteps.FishNet, 40);
		Assert.Equal("FishNetBack", TitleSteps.Mat("FishNetBack"));
		Assert.Equal("MenuName0", TitleSteps.Obj("MenuName0").renderer.sharedMaterial.mainTexture.name);
	}

	[Fact]
	public void PaidVersionKeepsTheLogoAndSetsUpNoBanner () {
		TitleSteps.Boot(free: false);
		Assert.Equal("TitleLogo", TitleSteps.Mat("TitleLogo"));
		Assert.False(GlobalData.bannerSetUp);
	}

	/// <summary>
	/// Escape backs out one level at a time: first the reel popup, then the reel edit, then the
	/// options frame.
	/// </summary>
	[Fact]
	public void EscapeInTheReelEditorClosesItsPopupThenEndsTheEditThenLeaves () {
		Game.Start();
		TitleSteps.Tap(TitleSteps.Options, 40);
		// Layout (0, -150) opens the reel editor and its popup.
		TitleSteps.Tap(0, -150);
		Assert.Contains("ReelPopup", Game.Show("OptionFrame/"));
		Feed.Hold("Escape");
		Engine.Run(20);	// held 0.4 s: one back action
		Feed.Release("Escape");
		Engine.Run(10);
		Assert.Equal("", Game.Show("ReelPopup"));
		// This drag moves the reel, and the next Escape ends the edit and stores the reel x
		// position.
		Game.Drag(520, 180, 420, 280);
		Game.Key("Escape", 30);
		Assert.Equal(100, GlobalData.Instance().option.reelPosX);
		Assert.Contains("Reel Position", Game.Show("OptionFrame/"));
		Game.Key("Escape", 60);
		Assert.Equal("", Game.Show("OptionFrame"));
		Assert.True(TitleSteps.MenuIn());
	}

	/// <summary>
	/// Page 4 sits at -1920, three widths of 640 from the first.
	/// </summary>
	[Fact]
	public void HowToPagesStopAtTheFirstAndLastPage () {
		Game.Start();
		TitleSteps.Tap(TitleSteps.HowTo, 40);
		// Dragging right on the first page leaves it at 0.
		Game.Drag(300, 480, 500, 480, 2);
		Assert.Equal(0, TitleSteps.X("HowTo"));
		for (int i = 0; i < 3; i++) TitleSteps.Drag(630, 0);
		// Dragging left on the last page leaves it at -1920.
		Game.Drag(630, 480, 0, 480, 2);
		Assert.Equal(-1920, TitleSteps.X("HowTo"));
	}

	/// <summary>
	/// With no fish, the arrow must leave the counter at 0 / 0 and no picture, lock or name.
	/// </summary>
	[Fact]
	public void AnEmptyTankShowsNoFish () {
		Game.Start();
		TitleSteps.Tap(TitleSteps.FishNet, 40);
		TitleSteps.Tap(266, 0);
		Assert.Equal("0 / 0", TitleSteps.Text("FishCount"));
		Assert.Equal("", Game.Show("FishPicture") + Game.Show("fishLock") + TitleSteps.Text("FishName"));
	}

	/// <summary>
	/// While the popup is up, the Start button is not taken and a second Escape opens no second
	/// popup.
	/// </summary>
	[Fact]
	public void TheQuitPopupSwallowsOtherTouchesAndEscape () {
		Game.Start();
		Game.Key("Escape", 30);
		TitleSteps.Tap(TitleSteps.Start, 5);
		Game.Key("Escape", 30);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Engine.Objects.FindAll(g => g.name == "Popup"));
	}
}
