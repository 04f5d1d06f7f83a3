// The map-select screen (scene 2): markers and the map info, launch, the menu, store and harbor panels, back, the free version's buttons.
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

static class MapSel {
	// Screen pixels (640x960) of the back and menu buttons and of the popup's OK button
	public const float BackX = 70, BackY = 900, MenuX = 570, MenuY = 900, OkY = 240;

	public static MapSelectManager M { get { return (MapSelectManager)Object.FindObjectOfType(typeof(MapSelectManager)); } }

	public static void Open () { Game.Start("2", 40); }

	public static Vector3 Marker (int i) { return M.cam.camera.WorldToScreenPoint(M.mapPointer[i].transform.position); }

	public static void TapMarker (int i) { Vector3 p = Marker(i); Game.Tap(p.x, p.y, 40); }

	// Panel button 0-3 (layout y 250, 100, -50, -200)
	public static void TapPanel (int b) { Game.Tap(320, 730 - 150 * b, 80); }

	public static void Back () { Game.Tap(BackX, BackY, 60); }

	public static string Title () { return Game.Show("LayOut/TitleText"); }

	public static bool Overview () { return Game.Show("LayOut/MenuButton") != "" && Game.Show("Arrow") == "" && Game.Show("MenuButton/") == ""; }

	// A touch of finger id, sent to every TouchObject as TouchManager sends it, then one frame
	public static void Finger (int id, float x, float y, TouchPhase phase) {
		Touch t = new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("TouchObject"))
			g.SendMessage(phase == TouchPhase.Began ? "TouchBegin" : "TouchEnded", t, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
	}

	public static string Printed (System.Action act) {
		TextWriter old = System.Console.Out;
		StringWriter w = new StringWriter();
		System.Console.SetOut(w);
		try { act(); } finally { System.Console.SetOut(old); }
		return w.ToString();
	}
}

public class MapSelectTests : GameTest {
	// The overview, music volume from the options, tutorial 0 then 1 and 2, the player saved
	[Fact]
	public void OpeningShowsTheOverviewTheTutorialAndSaves () {
		Game.Start();
		GlobalData.Instance().option.musicVolume = 0.25f;
		File.Delete(GlobalData.FileIO.ProfilePath);
		Application.LoadLevel(2);
		Engine.Run(40);
		Assert.Contains("\"Map Select\"", MapSel.Title());
		Assert.True(MapSel.Overview());
		Assert.Equal(0.25f, MapSel.M.backMusic.volume);
		Assert.Same(MapSel.M.backMusic, GlobalData.Instance().BackMusic);
		Assert.NotEqual("", Game.Show("MessageBox00"));
		Assert.Equal("", Game.Show("MessageBox01"));
		Assert.Contains("tutorial\t1000", File.ReadAllText(GlobalData.FileIO.ProfilePath));
		Application.LoadLevel(2);
		Engine.Run(40);
		Assert.NotEqual("", Game.Show("MessageBox01"));
		Assert.NotEqual("", Game.Show("MessageBox02"));
	}

	// A marker selects its map; the right third goes to the next map (from the last, the first); back returns to the overview
	[Fact]
	public void MarkerSelectsAMapTheRightThirdMovesOnAndBackReturns () {
		MapSel.Open();
		MapSelectCamera cam = MapSel.M.cam;
		Vector3 overview = cam.transform.position;
		MapSel.TapMarker(4);
		Assert.Contains("\"Drift ice sea\"", Game.Show("MapInfo/MapName"));
		Assert.Contains("\"Capelin\"", Game.Show("MapInfo/FishName0"));
		Assert.NotEqual("", Game.Show("LayOut/RightArrow"));
		Assert.Equal(cam.mapPosition[4], cam.transform.position);
		Game.Tap(600, 480, 40);
		Assert.Contains("\"Sunny Beach\"", Game.Show("MapInfo/MapName"));
		Assert.Equal(cam.mapPosition[0], cam.transform.position);
		MapSel.Back();
		Assert.True(MapSel.Overview());
		Assert.Equal("", Game.Show("MapInfo/"));
		Assert.Equal(overview, cam.transform.position);
	}

	// Launching map 0 loads scene 4 with the fishing UI over it
	[Fact]
	public void LaunchLoadsTheMapWithTheFishingUi () {
		MapSel.Open();
		MapSel.TapMarker(0);
		Game.Tap(320, 480, 60);
		Assert.NotEqual("", Game.Show("Map0/"));
		Assert.Null(MapSel.M);
		Assert.NotNull(Object.FindObjectOfType(typeof(GameState)));
		Assert.Equal(OBJ_STATE.FISHING, GlobalData.Instance().GameStatus);
	}

	// No lure selected, none left, or a worn rod: a popup, no launch; its OK returns to the overview
	[Theory]
	[InlineData("unselected", 20)]
	[InlineData("none left", 20)]
	[InlineData("worn rod", 21)]
	public void LaunchIsRefusedWithoutLureOrRod (string lack, int msg) {
		MapSel.Open();
		Player p = Player.Instance();
		if (lack == "unselected") p.SelectLure = -1;
		if (lack == "none left") { while (p.GetLureCount() > 0) p.RemoveLure(0, 99); p.SelectLure = 0; }
		if (lack == "worn rod") p.GetSelectRodData().CurDuration = 0.5f;
		MapSel.TapMarker(0);
		Game.Tap(320, 480, 40);
		string text = GlobalData.Instance().textSetup.GetString(msg).Replace("\n", "\\n");
		Assert.Contains(text, Game.Show("Popup(Clone)/PopupMessage/Message"));
		Assert.Equal(2, Application.loadedLevel);
		Game.Tap(320, MapSel.OkY, 60);
		Assert.Equal("", Game.Show("Popup"));
		Assert.True(MapSel.Overview());
	}

	// Maps 1-4 use item 11 first, else the map's ticket (maps 1-2 item 0, 3 item 1, 4 item 2), in any slot; without one the popup names the boat
	[Theory]
	[InlineData(1, new[] { 0 }, new[] { 1 }, null, true)]
	[InlineData(2, new[] { 0, 11 }, new[] { 2, 1 }, null)]
	[InlineData(3, new[] { 1 }, new[] { 1 }, null)]
	[InlineData(1, new int[0], new int[0], "Sea Boat Ticket")]
	[InlineData(3, new[] { 0 }, new[] { 2 }, "Luxury Boat Ticket")]
	[InlineData(4, new[] { 1 }, new[] { 2 }, "Icebreaker Ticket")]
	public void BoatMapsUseATicket (int map, int[] owned, int[] left, string boat, bool firstSlot = false) {
		MapSel.Open();
		Player p = Player.Instance();
		if (firstSlot) p.RemoveItem(p.FindItem(3), 1);	// without the fish tank, the ticket takes slot 0
		foreach (int id in owned) p.AddItem(id, 2);
		MapSel.TapMarker(map);
		Game.Tap(320, 480, 60);
		Assert.Equal(boat == null, Game.Show("Map" + map + "/") != "");
		if (boat != null) {
			Assert.Contains("\"" + boat + "\"", Game.Show("PopupMessage/Message01"));
		}
		for (int i = 0; i < owned.Length; i++) Assert.Equal(left[i], p.FindItem(owned[i]) < 0 ? 0 : p.GetItemData(p.FindItem(owned[i])).Quantity);
	}

	// Each menu button opens its frame or scene; back reopens the menu and saves
	[Theory]
	[InlineData(0, GUI_STATE.NEWGAME_MENU, "FrameStatOption/StatFrame")]
	[InlineData(1, GUI_STATE.LOADGAME_MENU, "FrameObject/FrameBack")]
	[InlineData(2, GUI_STATE.LOADGAME_RESUME, "FrameStatOption/OptionFrame")]
	[InlineData(3, GUI_STATE.EXIT_MENU, "FishNet/")]
	public void MenuButtonsOpenTheirFramesAndBackReopensTheMenu (int button, int gui, string shown) {
		MapSel.Open();
		Game.Tap(MapSel.MenuX, MapSel.MenuY, 40);
		Assert.Contains("\"Menu\"", MapSel.Title());
		MapSel.TapPanel(button);
		Assert.Equal(gui, GlobalData.Instance().GuiStatus);
		Assert.NotEqual("", Game.Show(shown));
		Assert.Equal("", Game.Show("MenuButton/"));
		File.Delete(GlobalData.FileIO.ProfilePath);
		MapSel.Back();
		Assert.Equal("", Game.Show(shown));
		Assert.Contains("\"Menu\"", MapSel.Title());
		Assert.NotEqual("", Game.Show("MenuButton/StatsButton"));
		Assert.True(File.Exists(GlobalData.FileIO.ProfilePath));
	}

	// The store and harbor markers open their panels; each button opens its frame or the quest board; back reopens the panel
	[Theory]
	[InlineData(5, 0, GUI_STATE.STORE_FISH, "FishSales/SalesObject/SalesBoard")]
	[InlineData(5, 1, GUI_STATE.STORE_LURE, "FrameObject/FrameBack")]
	[InlineData(5, 2, GUI_STATE.HARBOR_REEL, "FrameObject/FrameBack")]
	[InlineData(5, 3, GUI_STATE.HARBOR_CHAPTER, "FrameObject/FrameBack")]
	[InlineData(6, 0, GUI_STATE.HARBOR_MONEY, "BucksShop/MenuButton00")]
	[InlineData(6, 1, GUI_STATE.HARBOR_ITEM, "QuestScene/QuestBoard")]
	public void StoreAndHarborButtonsOpenTheirFramesAndBackReopensThePanel (int marker, int button, int gui, string shown) {
		MapSel.Open();
		GlobalData.Instance().tutorial.HelpEquipCount = 3;
		MapSel.TapMarker(marker);
		string panel = marker == 5 ? "\"Store\"" : "\"Harbor\"";
		Assert.Contains(panel, MapSel.Title());
		Assert.Equal(marker == 5 ? 4 : 2, Game.Show("MenuButton/").Split('\n').Length - 1);
		MapSel.TapPanel(button);
		Assert.Equal(gui, GlobalData.Instance().GuiStatus);
		Assert.NotEqual("", Game.Show(shown));
		MapSel.Back();
		Engine.Run(100);
		Assert.Equal("", Game.Show(shown));
		Assert.Contains(panel, MapSel.Title());
		Assert.NotEqual("", Game.Show("MenuButton/"));
	}

	// Back steps one level at a time; from the overview it loads the title
	[Fact]
	public void BackStepsOneLevelThenReturnsToTheTitle () {
		MapSel.Open();
		MapSel.TapMarker(2);
		MapSel.Back();
		Assert.True(MapSel.Overview());
		Game.Tap(MapSel.MenuX, MapSel.MenuY, 40);
		Game.Key("Escape", 40);
		Assert.True(MapSel.Overview());
		Game.Key("Escape", 40);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(MapSel.M);
		Assert.NotNull(Object.FindObjectOfType(typeof(TitleControl)));
	}

	// A held Escape steps back once per half second, and not in the first half second
	[Fact]
	public void HeldEscapeStepsBackOncePerHalfSecond () {
		Game.Start("2", 5);
		Feed.Hold("Escape");
		Engine.Run(20);
		Feed.Release("Escape");
		Engine.Run(10);
		Assert.Equal(2, Application.loadedLevel);
		MapSel.TapMarker(1);
		Feed.Hold("Escape");
		Engine.Run(20);
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(MapSel.Overview());
		Engine.Run(10);
		Feed.Release("Escape");
		Engine.Run(5);
		Assert.Equal(1, Application.loadedLevel);
	}

	// The free version shows the offer-wall and full-version buttons; they answer through their stand-ins, and the banner follows the panels
	[Fact]
	public void FreeVersionButtonsAnswerAndTheBannerFollowsThePanels () {
		MapSel.Open();
		Assert.NotEqual("", Game.Show("LayOut/TapjoyButton"));
		Assert.NotEqual("", Game.Show("FullVersion/FullVersionButton"));
		Assert.Contains("TapJoy.ShowOffers", MapSel.Printed(() => Game.Tap(570, 70)));
		Assert.Contains("Support.PurchaseItem " + FullVersionButton.UPGRADE_ITEM, MapSel.Printed(() => Game.Tap(70, 70)));
		Assert.True(GlobalData.freeVersion);
		Assert.Contains("TapJoy.ShowTapJoyBanner", MapSel.Printed(() => MapSel.TapMarker(5)));
		Assert.Equal("", Game.Show("FullVersion/FullVersionButton"));
		Assert.Contains("TapJoy.HideTapJoyBanner", MapSel.Printed(() => MapSel.Back()));
		Assert.NotEqual("", Game.Show("FullVersion/FullVersionButton"));
	}

	// A second finger's release on the pressed button, and the press released away, do nothing
	[Fact]
	public void SecondFingerAndReleaseAwayChangeNothing () {
		MapSel.Open();
		MapSel.Finger(0, MapSel.BackX, MapSel.BackY, TouchPhase.Began);
		MapSel.Finger(1, 320, 480, TouchPhase.Began);
		MapSel.Finger(1, MapSel.BackX, MapSel.BackY, TouchPhase.Ended);
		MapSel.Finger(0, 320, 480, TouchPhase.Ended);
		Engine.Run(20);
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(MapSel.Overview());
		Vector3 m = MapSel.Marker(1);
		MapSel.Finger(0, m.x, m.y, TouchPhase.Began);
		MapSel.Finger(1, 320, 480, TouchPhase.Began);
		MapSel.Finger(1, 320, 480, TouchPhase.Ended);
		MapSel.Finger(0, m.x, m.y, TouchPhase.Ended);
		Engine.Run(20);
		Assert.Contains("\"Sea around the lighthouse\"", Game.Show("MapInfo/MapName"));
	}
}
