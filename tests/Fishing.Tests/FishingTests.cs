// Fishing on the maps (scene 3 over scenes 4-8), launched from map select: arrival, cast, reel,
// bite and battle, catch and release, back; then the flow's rules.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public static class Angler {
	// Each map's marker on the map-select screen, in screen pixels
	static readonly Vector2[] marker = { new Vector2(120, 729), new Vector2(486, 813), new Vector2(154, 397), new Vector2(520, 513), new Vector2(320, 98) };

	// Picks the map's marker, then launches from the screen's centre
	public static void Launch (int map) { Game.Tap(marker[map].x, marker[map].y, 60); Game.Tap(320, 480, 100); }
	public static void Start (int map = 0) { Game.Start("2", 50); Launch(map); }

	public static GameState Flow { get { return (GameState)UnityEngine.Object.FindObjectOfType(typeof(GameState)); } }
	public static GameState._State State { get { return Flow.gameState; } }
	public static float Distance { get { return GameData.Instance().Distance; } }
	public static Transform Tip { get { return RodControl.Instance().rodEdgePos; } }
	public static Transform Holder { get { return ((lureControl)UnityEngine.Object.FindObjectOfType(typeof(lureControl))).transform; } }
	// The equipped lure's model hanging on the line
	public static Transform LureModel { get { return ((LureData)UnityEngine.Object.FindObjectOfType(typeof(LureData))).transform; } }

	// The equipped lure's bite chance for fish tiers E..SS
	public static void Chance (params int[] p) { Player.Instance().GetSelectLureData().fishLevelPercent = p; }
	// An upward swipe of power 15; the lure lands
	public static void Cast () { Game.Drag(320, 200, 320, 320, 60); }
	// A cast, then time until a fish bites (a fish of the map is drawn each second)
	public static void Bite () {
		Cast();
		for (int i = 0; i < 1000 && State == GameState._State.state_Lure; i++) Engine.Step();
		Assert.Equal(GameState._State.state_Battle, State);
	}

	// Quarter turns clockwise around the reel, time between them, until done
	public static void Reel (Func<bool> done, int frames = 20, int max = 40) {
		for (int i = 0; i < max && !done(); i++) {
			if (i % 2 == 0) Game.Drag(520, 330, 670, 180, frames);
			else Game.Drag(520, 30, 370, 180, frames);
		}
	}
	public static void ReelUntil (GameState._State s) { Reel(() => State == s); Assert.Equal(s, State); }

	public static void TapCatch () { Game.Tap(185, 70, 20); }
	public static void TapRelease () { Game.Tap(455, 70, 20); }

	// Back at sea shows the select view; its buttons: 0 map select, 1 equipment, 2 close
	public static void Select (int button) { Game.Tap(320, 630 - 150 * button, 80); }
	public static void Leave () { Game.Key("Escape", 30); Select(0); }
	public static void Equip () { Game.Key("Escape", 30); Select(1); }
	public static string Popup { get { return Frames.Text("Popup(Clone)/PopupMessage/Message"); } }
}

public class FishingTests : GameTest {
	static readonly int[] OnlyE = { 100, 0, 0, 0, 0, 0, 0 };
	static readonly int[] OnlyC = { 0, 0, 100, 0, 0, 0, 0 };
	static readonly int[] Never = { 0, 0, 0, 0, 0, 0, 0 };

	// ---- Arriving at a map ----

	[Fact]
	public void ArrivingAtEachMapShowsItAndHangsTheLureAtTheRodTip () {
		Game.Start("2", 50);
		Player.Instance().AddItem(11, 4);		// boat tickets for maps 1-4
		GlobalData.Instance().option.soundVolume = 0.4f;
		for (int map = 0; map < 5; map++) {
			Angler.Launch(map);
			Assert.Equal(map, GameData.Instance().mapIndex);
			Assert.Contains("Map" + map + "/WaterParticle1/WaterParticle", Game.Show("WaterParticle"));
			Assert.Equal(GameState._State.state_Idle, Angler.State);
			Assert.True(Vector3.Distance(Angler.LureModel.position, Angler.Tip.position) < 0.001f);
			// the device tutorial only on the first arrival
			Assert.Equal(map == 0, Game.Show("Tutorial").Contains("MessageBox08"));
			if (map == 0) {
				Engine.Run(200);	// the first ambient sound after 5 s
				AudioSource a = ((MapSetting)UnityEngine.Object.FindObjectOfType(typeof(MapSetting))).audio;
				Assert.True(a.isPlaying);
				Assert.StartsWith("Ambience", a.clip.name);
				Assert.Equal(0.4f, a.volume);
				Assert.True(Vector3.Distance(Angler.LureModel.position, Angler.Tip.position) < 0.001f);
			}
			Angler.Leave();
		}
	}

	// ---- Casting ----

	[Fact]
	public void ASwipeCastsTheLureOntoTheWaterWithASplash () {
		Angler.Start();
		Game.Drag(320, 200, 320, 320, 5);
		Assert.Equal(GameState._State.state_Cast, Angler.State);
		Assert.Equal(15f, GameData.Instance().CastPower, 3);
		Engine.Run(55);
		Assert.Equal(GameState._State.state_Lure, Angler.State);
		// 30 + 15 * (60 - 30) / 30 = 45 on map 0, spread 0.7 to 1.3, capped at 60
		Assert.InRange(Angler.Distance, 31.5f, 58.5f);
		Assert.True(Vector3.Distance(Angler.Holder.position, GameData.Instance().LurePos) < 0.01f);
		Assert.Contains("Splash(Clone)", Game.Show("Splash"));
		Assert.Contains("ReelBack", Game.Show("Reel"));
	}

	// ---- Reeling ----

	[Fact]
	public void ReelingWithoutABiteBringsTheLureBackToIdle () {
		Angler.Start();
		Angler.Chance(Never);
		Angler.Cast();
		float d = Angler.Distance;
		Transform handle = GameObject.Find("ReelHandle").transform;
		Game.Drag(670, 180, 520, 330, 20);		// a quarter turn the other way: the handle turns, no line comes in
		Assert.Equal(d, Angler.Distance);
		Assert.Equal(90f, Mathf.DeltaAngle(0, handle.eulerAngles.z), 1);
		Game.Drag(520, 330, 670, 180, 20);
		Assert.Equal(d - 3.75f, Angler.Distance, 3);
		Assert.Equal(0f, Mathf.DeltaAngle(0, handle.eulerAngles.z), 1);
		Angler.ReelUntil(GameState._State.state_Idle);
		Engine.Run(5);
		Assert.True(Vector3.Distance(Angler.LureModel.position, Angler.Tip.position) < 0.001f);
		Assert.DoesNotContain("ReelBack", Game.Show("Reel"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LureData)));
	}

	// ---- Bite and battle ----

	[Fact]
	public void ABiteStartsABattleThatWearsTheTackleAndReelsTheFishIn () {
		Angler.Start();
		Angler.Chance(OnlyE);
		Angler.Bite();
		Assert.Contains("WaterSpark/Spark0", Game.Show("WaterSpark"));
		Assert.Equal(99f, Player.Instance().GetSelectRodData().CurDuration);
		Assert.Equal(59f, Player.Instance().GetSelectLineData().CurLength);
		float d = Angler.Distance, x = Angler.Holder.position.x;
		Engine.Run(50);
		Assert.True(Angler.Distance > d + 1);					// the fish pulls
		Assert.True(Mathf.Abs(Angler.Holder.position.x - x) > 0.1f);	// and drifts
		Angler.ReelUntil(GameState._State.state_Result);
	}

	// ---- Catch ----

	[Fact]
	public void CatchKeepsTheFishGivesExperienceAndAdvancesTheQuest () {
		Angler.Start();
		Player p = Player.Instance();
		p.AddQuest(65);		// tour of map 0
		Angler.Chance(OnlyE);
		Angler.Bite();
		Angler.ReelUntil(GameState._State.state_Result);
		Assert.Contains("UI_Catch", Game.Show("UI_"));
		FishData fish = Angler.Holder.GetComponent<lureControl>().fishManager.GetComponentInChildren<FishData>();
		Assert.NotNull(fish);
		Angler.TapCatch();
		Assert.Equal(GameState._State.state_Idle, Angler.State);
		Assert.Equal(fish.id, p.GetFish(0).id);
		Assert.Equal(fish.exp, p.ExpPoint);
		Assert.Equal(1, p.GetQuestData(0).CurCount);
		Assert.DoesNotContain("UI_Catch", Game.Show("UI_"));
	}

	// ---- Back: the select view ----

	[Fact]
	public void BackAtSeaShowsTheSelectViewWhoseMapSelectReturnsWithThePlayerSaved () {
		Angler.Start();
		Player.Instance().GetSelectRodData().CurDuration = 42;
		Game.Key("Escape", 30);
		Assert.Equal(GameState._State.state_PopuMsg, Angler.State);
		Assert.Contains("MapSelectPopup/EquipButton", Game.Show("SelectUI"));
		Game.Key("Escape", 30);		// closes it
		Assert.Equal(GameState._State.state_Idle, Angler.State);
		Assert.Equal("", Game.Show("SelectUI"));
		Angler.Leave();
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MapSelectManager)));
		GlobalData.Instance().fileIO.DataLoad();
		Assert.Equal(42f, Player.Instance().GetSelectRodData().CurDuration);
	}

	// ---- The equipment frame at sea ----

	[Fact]
	public void APheromonePillIsUsedAtSeaUntilTheReturnToMapSelect () {
		Angler.Start();
		Player.Instance().AddItem(7, 2);
		Angler.Equip();
		Frames.Tab(3);
		Frames.Next();
		Frames.Centre();
		Assert.Equal("Use a pheromone pill?", Angler.Popup);
		Frames.Yes(1);
		Assert.Equal(1, Player.Instance().GetItemData(1).Quantity);
		Assert.True(GameData.Instance().UsePeromon);
		Angler.Leave();		// Back closes the frame, the select view returns
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(GameData.Instance().UsePeromon);
	}

	[Fact]
	public void ALureChangedAtSeaHangsAtTheRodTipAndIsCastNext () {
		Angler.Start();
		Angler.Equip();
		Frames.Tab(2);
		Frames.Next();
		Frames.Centre();		// the Silver Spoon
		Game.Key("Escape", 30);
		Angler.Select(2);
		Assert.Equal(GameState._State.state_Idle, Angler.State);
		Assert.Equal(1, Angler.LureModel.GetComponent<LureData>().id);
		Assert.True(Vector3.Distance(Angler.LureModel.position, Angler.Tip.position) < 0.001f);
		Angler.Cast();
		Assert.Equal(1, Angler.LureModel.GetComponent<LureData>().id);
		Assert.Equal(1, GameData.Instance().GetLureData().id);
	}

	// ---- rules: cast ----

	[Fact]
	public void TheCastReachIsLimitedByTheLinesRemainingLength () {
		Angler.Start();
		Player.Instance().GetSelectLineData().CurLength = 40;
		Game.Drag(320, 100, 320, 700, 60);		// power 30: 30 + 30 * (40 - 30) / 30 = 40
		Assert.Equal(40f, GameData.Instance().MaxDistance);
		Assert.InRange(Angler.Distance, 28f, 40f);
	}

	[Fact]
	public void AWornOutRodDoesNotCast () {
		Angler.Start();
		Player.Instance().GetSelectRodData().CurDuration = 0.5f;
		Angler.Cast();
		Assert.Equal("Your rod is broken.\\nRepair it first.", Angler.Popup);
		Assert.True(Vector3.Distance(Angler.LureModel.position, Angler.Tip.position) < 0.001f);
		Frames.Ok(2);
		Assert.Equal(GameState._State.state_Idle, Angler.State);
	}

	// ---- rules: bite ----

	[Fact]
	public void OnlyFishOfTheTiersTheLureHasAChanceForBite () {
		Angler.Start();
		Angler.Chance(OnlyE);
		for (int i = 0; i < 3; i++) {
			Angler.Bite();
			Angler.ReelUntil(GameState._State.state_Result);
			Assert.Equal(0, Angler.Holder.GetComponent<lureControl>().fishManager.GetComponentInChildren<FishData>().level);
			Angler.TapRelease();
		}
	}

	[Fact]
	public void ThePheromoneDoublesTheBiteChance () {
		Angler.Start();
		Angler.Chance(50, 50, 50, 50, 50, 50, 50);
		GameData.Instance().UsePeromon = true;
		for (int i = 0; i < 5; i++) {
			Angler.Cast();
			Engine.Run(55);
			Assert.Equal(GameState._State.state_Battle, Angler.State);	// at the first draw, every time
			Angler.Reel(() => Angler.State == GameState._State.state_Result || Angler.State == GameState._State.state_Failed, 5);
			Angler.TapRelease();
		}
	}

	// ---- rules: line break ----

	[Theory]
	[InlineData(0, 0, true)]		// bamboo rod and nylon line 1: power 10 + tension 5
	[InlineData(3, 3, false)]		// carbon rod and nylon line 4: 23 + 14
	public void ReelingAStrongFishFastBreaksAWeakLine (int rod, int line, bool breaks) {
		Angler.Start();
		Player p = Player.Instance();
		p.AddRod(rod, false); p.SelectRod = p.GetRodCount() - 1;
		p.AddLine(line, false); p.SelectLine = p.GetLineCount() - 1;
		Angler.Chance(OnlyC);
		Angler.Bite();
		Angler.Reel(() => false, 5, 2);			// two quick quarter turns
		Assert.Equal(breaks ? GameState._State.state_Failed : GameState._State.state_Battle, Angler.State);
		if (!breaks) return;
		Assert.Contains("UI_FishInfo", Game.Show("UI_"));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(LureData)));	// lost with the line
		Angler.TapCatch();
		Assert.Equal(GameState._State.state_Idle, Angler.State);
		Assert.Equal(0, p.GetTotalFishCount());
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LureData)));
	}

	[Fact]
	public void ABrokenLineCostsALureAndWithNoneLeftTheCastIsRefused () {
		Angler.Start();
		Player p = Player.Instance();
		p.RemoveLure(0, 19);
		Angler.Chance(OnlyC);
		Angler.Bite();
		Angler.Reel(() => false, 5, 2);		// the line breaks
		Assert.Equal(1, p.GetLureCount());		// the last Red Spoon is gone
		Angler.TapCatch();
		Angler.Cast();
		Assert.Equal(GameState._State.state_PopuMsg, Angler.State);
		Assert.Equal("You have no lure equipped.\\nEquip a lure first.", Angler.Popup);
	}

	// ---- rules: catch ----

	[Fact]
	public void ACatchCountsForTheQuestsItMeetsOnly () {
		Angler.Start();
		Player p = Player.Instance();
		Angler.Chance(OnlyE);
		Angler.Bite();
		Angler.ReelUntil(GameState._State.state_Result);
		int id = Angler.Holder.GetComponent<lureControl>().fishManager.GetComponentInChildren<FishData>().id;
		p.AddQuest(id);			// catch this fish
		p.AddQuest(50);			// over 5 lbs
		p.AddQuest(67);			// tour of map 1
		Angler.TapCatch();
		Assert.Equal(1, p.GetQuestData(0).CurCount);
		Assert.Equal(p.GetFish(0).weight >= 5f ? 1 : 0, p.GetQuestData(1).CurCount);
		Assert.Equal(0, p.GetQuestData(2).CurCount);
	}

	[Theory]
	[InlineData(false, false)]		// release
	[InlineData(true, true)]		// catch into a full tank
	public void NothingIsKeptOnReleaseOrWithAFullTank (bool keep, bool fullTank) {
		Angler.Start();
		Player p = Player.Instance();
		if (fullTank) while (p.AddFish(0, 1f)) { }
		int count = p.GetTotalFishCount();
		Angler.Chance(OnlyE);
		Angler.Bite();
		Angler.ReelUntil(GameState._State.state_Result);
		if (keep) Angler.TapCatch(); else Angler.TapRelease();
		Assert.Equal(GameState._State.state_Idle, Angler.State);
		Assert.Equal(count, p.GetTotalFishCount());
		Assert.Equal(0, p.ExpPoint);
	}
}
