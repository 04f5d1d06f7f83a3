// The item frames, fish sales and the bucks shop, opened from map select's panels as the player does.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Taps in screen pixels (640x960) on the widgets' layouts.
static class Frames {
	/// <summary>
	/// Indexed by popup type, giving the y of that popup's buttons: Yes taps at x 200 and Ok at x
	/// 320, so Frames.Yes(2) taps (200, 240). Only types 0 to 4 exist; any other index throws.
	/// </summary>
	static readonly float[] popupButtonY = { 360, 360, 240, 300, 180 };	// by popup type

	/// <summary>
	/// Each read calls Player.Instance() again, so after Game.Start or a DataLoad it returns
	/// whatever instance that call gives then, rather than one held from before.
	/// </summary>
	public static Player P { get { return Player.Instance(); } }

	// Map select with a new player (changed by setup), then a panel's button (0-3 from the top).
	// The shop's equipment help is closed unless help is kept.
	public static void Open (string panel, int button, Action<Player> setup = null, bool help = false) {
		// Game.Start resets the engine and deletes the saved profile. The setup must run after it
		// and before the panel opens, so the frame is built from the changed player.
		Game.Start("2", 150);
		if (setup != null) setup(P);
		Panel(panel);
		Button(button);
		// The shop (store button 1) opens with an equipment help popup, and the tap at (320, 300)
		// closes it. EquipHelpShowsAtMostThreeTimes passes help as true to see the popup itself.
		if (panel == "store" && button == 1 && !help) Game.Tap(320, 300, 20);
	}
	public static void Panel (string panel) {
		// Any panel name other than "menu" or "store", such as "harbor", falls through to the tap
		// at (503, 197).
		if (panel == "menu") Game.Tap(570, 900, 60);
		else if (panel == "store") Game.Tap(137, 197, 60);
		else Game.Tap(503, 197, 60);
	}
	/// <summary>
	/// Buttons are 150 pixels apart from the top: button 0 at y 730, button 3 at y 280.
	/// </summary>
	public static void Button (int button) { Game.Tap(320, 730 - 150 * button, 80); }
	public static void Back () { Game.Tap(70, 900, 80); }
	public static void Next (int frames = 60) { Game.Tap(590, 480, frames); }
	public static void Prev () { Game.Tap(160, 480, 60); }
	public static void Centre () { Game.Tap(320, 480, 20); }
	/// <summary>
	/// Tabs are 150 pixels apart from the left: tab 0 at x 95, tab 3 at x 545.
	/// </summary>
	public static void Tab (int tab) { Game.Tap(95 + 150 * tab, 730, 30); }
	/// <summary>
	/// The default wait of 10 frames stops in the middle of a coin count-down. Tests that need the
	/// final amounts pass 100.
	/// </summary>
	public static void Yes (int popupType, int frames = 10) { Game.Tap(200, popupButtonY[popupType], frames); }
	public static void Ok (int popupType) { Game.Tap(320, popupButtonY[popupType], 20); }
	public static void Up () { Game.Tap(430, 380, 5); }
	public static void Down () { Game.Tap(210, 380, 5); }
	/// <summary>
	/// Returns the quoted value after the first `text "` in the host's description of the matching
	/// objects, or null when there is none. The 6 is the length of that marker.
	/// </summary>
	public static string Text (string path) {
		string s = Game.Show(path);
		int i = s.IndexOf("text \"");
		return i < 0 ? null : s.Substring(i + 6, s.IndexOf('"', i + 6) - i - 6);
	}
}

public class FramesTests : GameTest {
	static Player P { get { return Frames.P; } }

	/// <summary>
	/// The statics are put back before base.Dispose, so they are restored even when the check for
	/// script errors throws.
	/// </summary>
	public override void Dispose () {
		GlobalData.freeVersion = true;
		Support.purchaseAnswer = 4;
		base.Dispose();
	}

	[Fact]
	public void StatsFrameShowsTheProfile () {
		// The frame is expected to shorten the figures: 2500000 coins shows as "2M" and 12345
		// bucks as "12k".
		Frames.Open("menu", 0, p => { p.Coins = 2500000; p.Bucks = 12345; p.ExpPoint = 40; });
		string s = Game.Show("FrameStatOption");
		foreach (string t in new[] { "\"Rookie\"", "Power: 10", "Durability: 100", "Tension: 5", "Length: 60",
				"Coins: 2M", "Bucks: 12k", "Rank 1", "40 / 100" })
			Assert.Contains(t, s);
	}

	[Fact]
	public void OptionsApplyVolumesAtOnceAndKeepTheReelPlace () {
		Frames.Open("menu", 2);
		GlobalData g = GlobalData.Instance();
		Game.Tap(420, 630);
		Game.Tap(220, 480);
		// The two taps are expected to leave sound at 0.75 and music at 0.25. The background music
		// takes the new volume before the frame is left.
		Assert.Equal(0.75f, g.option.soundVolume, 3);
		Assert.Equal(0.25f, g.option.musicVolume, 3);
		Assert.Equal(0.25f, g.BackMusic.volume, 3);
		Game.Tap(320, 330);
		Game.Tap(320, 400);
		Game.Drag(520, 180, 420, 280);
		// The reel is expected at (100, -200) after the drag. The same place is checked after Back
		// and again after reloading from file.
		Assert.Contains("ReelEdit (100.00, -200.00", Game.Show("ReelEdit"));
		Frames.Back();
		Assert.Equal(100f, g.option.reelPosX, 1);
		Assert.Equal(-200f, g.option.reelPosY, 1);
		Assert.Contains("Music 25%", Game.Show("OptionFrame"));
		Frames.Back();
		// DataLoad reads the saved profile again, so the checks after it prove the options were
		// written to disk and were not only held in memory.
		g.fileIO.DataLoad();
		Assert.Equal(100f, g.option.reelPosX, 1);
		Assert.Equal(0.75f, g.option.soundVolume, 3);
	}

	[Fact]
	public void EquipTurnsTheCarouselAndEquipsTheCentre () {
		// The second rod, at 50 of its durability, is what makes the repair icon show once the
		// carousel moves onto it.
		Frames.Open("menu", 1, p => { p.AddRod(1, false); p.GetRodData(1).CurDuration = 50; });
		Assert.Contains("Bamboo Rod(Clone)", Game.Show("ObjRoot"));
		Frames.Next();
		Assert.Contains("Glass Rod(Clone)", Game.Show("ObjRoot"));
		Assert.Contains("RepairIcon", Game.Show("FrameObject"));
		Assert.Contains("UpgradeIcon", Game.Show("FrameObject"));
		Frames.Centre();
		Assert.Equal(1, P.SelectRod);
		Assert.Contains("Equipped", Game.Show("EquipMark"));
		Frames.Tab(1);
		Assert.Equal("Line: Nylon Line 1", Frames.Text("NameText"));
	}

	[Fact]
	public void ShopSellsTheCentreAndCountsTheCoinsDown () {
		Frames.Open("store", 1);
		Frames.Next();
		Assert.Equal("Price: 500 Coins", Frames.Text("CostText"));
		Frames.Centre();
		Assert.Equal("Buy this item?", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		Frames.Yes(1);
		// Right after Yes the coins are still counting down from 1000, and the coin text tracks
		// the current value. After 100 more frames they settle at 1000 − 500 = 500.
		Assert.InRange(P.Coins, 501, 999);
		Assert.Equal("Coins: " + P.Coins, Frames.Text("CoinText"));
		Engine.Run(100);
		Assert.Equal(500, P.Coins);
		Assert.Equal(2, P.GetRodCount());
		Assert.Equal(1, P.GetRodID(1));
	}

	[Fact]
	public void SellGivesCoinsBackForTheCentre () {
		Frames.Open("store", 2, p => p.AddRod(1, false));
		Frames.Next();
		Assert.Equal("Sell: 200 Coins", Frames.Text("CostText"));
		Frames.Centre();
		Assert.Equal("Sell this item?", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		// The sale adds the 200 coins: 1000 + 200 = 1200.
		Frames.Yes(1, 100);
		Assert.Equal(1200, P.Coins);
		Assert.Equal(1, P.GetRodCount());
		Assert.Equal("Rod: Bamboo Rod", Frames.Text("NameText"));
	}

	[Fact]
	public void FishSalesPaysTheUnlockedFishOutAndGoesBack () {
		Frames.Open("store", 0, p => {
			p.Coins = 99800;
			p.AddFish(0, 100f);
			p.AddFish(1, 5f);
			p.GetFish(1).locked = true;
		});
		// Of the two fish only the unlocked one is counted, and its 400 coins are offered. The tap
		// at (320, 168) sells it, leaving the locked fish at index 0 and coins at 99800 + 400 =
		// 100200.
		Assert.Equal("1/2", Frames.Text("SalesNumber"));
		Assert.Equal("400", Frames.Text("SalesCoins"));
		Assert.Equal("99800", Frames.Text("TotalCoins"));
		Game.Tap(320, 168, 4);
		Assert.InRange(P.Coins, 99801, 100199);
		Assert.Equal(1, P.GetTotalFishCount());
		Engine.Run(100);
		Assert.Equal(100200, P.Coins);
		Assert.True(P.GetFish(0).locked);
		Assert.Contains("FishSalesButton", Game.Show("MenuButton"));
		Assert.Equal("", Game.Show("SalesBoard"));
	}

	[Theory]
	[InlineData(false, 10, "Purchase failed.")]
	[InlineData(true, 120, "Purchase completed.")]
	public void BucksShopAddsAPackOnlyWhenTheStoreSaysBought (bool bought, int bucks, string message) {
		Frames.Open("harbor", 0);
		Assert.Contains("MenuButton04", Game.Show("BucksShop"));
		// Game.Start leaves purchaseAnswer at 4, which the test expects to be refused; 3 is
		// expected as bought. Bought, the bucks go 10 + 110 = 120. The reload at 599 shows the
		// result was saved.
		if (bought) Support.purchaseAnswer = 3;
		Game.Tap(320, 570);
		Assert.Equal("Buy 110 bucks?", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		Frames.Yes(2);
		Assert.Equal(message, Frames.Text("Popup(Clone)/PopupMessage/Message"));
		Assert.Equal(bucks, P.Bucks);
		GlobalData.Instance().fileIO.DataLoad();
		Assert.Equal(bucks, Player.Instance().Bucks);
	}

	// ---- the rules they rest on ----

	// A tap where the fish-sales button lies, on another screen, sells nothing.
	[Fact]
	public void FishSalesIgnoresTapsWhileClosed () {
		Game.Start("2", 150);
		P.AddFish(0, 100f);
		// The same spot is tapped on map select and then on the stats frame. Neither tap sells, so
		// the fish and the 1000 coins remain.
		Game.Tap(320, 168, 30);
		Frames.Panel("menu");
		Frames.Button(0);
		Game.Tap(320, 168, 30);
		Assert.Equal(1, P.GetTotalFishCount());
		Assert.Equal(1000, P.Coins);
	}

	[Fact]
	public void FishSalesBackBeforeSellingKeepsTheFish () {
		Frames.Open("store", 0, p => p.AddFish(0, 100f));
		Frames.Back();
		Assert.Equal(1, P.GetTotalFishCount());
		Assert.Equal(1000, P.Coins);
		Assert.Contains("FishSalesButton", Game.Show("MenuButton"));
	}

	// Lures from id 28 cost bucks (the last entry of the tab; rods from 13 and lines from 15 alike).
	[Theory]
	[InlineData(2, 2, "3 Bucks", 97)]
	public void ShopChargesBucksForTheHighIds (int tab, int popupType, string price, int bucks) {
		Frames.Open("store", 1, p => p.Bucks = 100);
		Frames.Tab(tab);
		// Prev from the first entry wraps the carousel to the tab's last entry. That lure costs 3
		// bucks: 100 − 3 = 97, and the coins stay at 1000.
		Frames.Prev();
		Assert.Equal("Price: " + price, Frames.Text("CostText"));
		Frames.Centre();
		Frames.Yes(popupType, 100);
		Assert.Equal(bucks, P.Bucks);
		Assert.Equal(1000, P.Coins);
		int[] owned = { P.GetRodCount(), P.GetLineCount(), P.GetLureCount() };
		// The bought item adds one entry of the tab's kind: lures go from 2 to 3, rods or lines
		// from 1 to 2.
		Assert.Equal(tab == 2 ? 3 : 2, owned[tab]);
	}

	// The free version charges a ticket's coins, the paid one its coinFree (100 of 150); a tab switch mid-count charges it all.
	[Theory]
	[InlineData(true, 700)]
	[InlineData(false, 800)]
	public void ShopTicketPriceDependsOnTheVersion (bool free, int coins) {
		Frames.Open("store", 1);
		GlobalData.freeVersion = free;
		Frames.Tab(3);
		Assert.Equal("Price: 150 Coins", Frames.Text("CostText"));
		Frames.Centre();
		// Up raises the quantity to 2. Free: 1000 − 2 × 150 = 700. Paid: 1000 − 2 × 100 = 800.
		Frames.Up();
		Frames.Yes(2, 100);
		Assert.Equal(coins, P.Coins);
		Assert.Equal(2, P.GetItemData(P.FindItem(0)).Quantity);
		Frames.Centre();
		// A second single ticket, with the tab switched after only 2 frames, is expected to charge
		// one full ticket: free 700 − 150 = 550, paid 800 − 100 = 700.
		Frames.Yes(2, 2);
		Frames.Tab(0);
		Assert.Equal(coins - (1000 - coins) / 2, P.Coins);
	}

	[Fact]
	public void ShopRefusesWhatThePlayerCannotPay () {
		Frames.Open("store", 1, p => p.Coins = 100);
		// With 100 coins the centre item is marked disabled, and tapping it opens no popup.
		Assert.Contains("DisableMark", Game.Show("FrameObject"));
		Frames.Centre();
		Assert.Equal("", Game.Show("Popup(Clone)"));
		Assert.Equal(1, P.GetRodCount());
		Assert.Equal(100, P.Coins);
	}

	// The quantity runs 1..max and wraps: buying, max is what the coins pay for; selling, what is owned.
	[Theory]
	[InlineData(1, 35, "3", 5)]
	[InlineData(2, 1000, "20", 1080)]
	public void LureQuantityIsLimitedAndWraps (int button, int coins, string max, int coinsAfter) {
		Frames.Open("store", button, p => p.Coins = coins);
		Frames.Tab(2);
		Frames.Centre();
		Assert.Equal("1", Frames.Text("Quantity"));
		// Down from 1 wraps to the maximum, and Up from there wraps back to 1. Buying, 35 coins
		// pay for 3 lures: 35 − 30 = 5. Selling, 20 are owned: 1000 + 80 = 1080.
		Frames.Down();
		Assert.Equal(max, Frames.Text("Quantity"));
		Frames.Up();
		Assert.Equal("1", Frames.Text("Quantity"));
		Frames.Down();
		Frames.Yes(2, 100);
		Assert.Equal(coinsAfter, P.Coins);
	}

	// A rank-locked item offers to lower the rank for 42 bucks; without them, popup 28.
	[Theory]
	[InlineData(10, 2, 10)]
	[InlineData(50, 1, 8)]
	public void RankLockIsLoweredForBucks (int bucks, int rank, int bucksAfter) {
		Frames.Open("menu", 1, p => { p.Bucks = bucks; p.AddRod(2, false); });
		Frames.Next();
		Assert.Contains("RankLock", Game.Show("FrameObject"));
		// Tapping a rank-locked rod does not equip it; SelectRod stays 0. With 10 bucks the
		// lowering is refused, so rank 2 and the bucks stay. With 50 bucks, 42 are paid, leaving 8
		// and rank 1, and the next tap equips the rod.
		Frames.Centre();
		Assert.Equal(0, P.SelectRod);
		Assert.Equal("Your rank is too low.\\nLower the required rank with bucks?", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		Frames.Yes(1, 100);
		Assert.Equal(rank, P.GetRodData(1).rank);
		Assert.Equal(bucksAfter, P.Bucks);
		if (rank == 2) {
			Assert.Equal("Not enough bucks.", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		} else {
			Frames.Centre();
			Assert.Equal(1, P.SelectRod);
		}
	}

	// Store repair for coins: full durability or length, and 1 in 20 the maximum drops (seeded both ways).
	[Theory]
	[InlineData(0, 1, "24", "Durability 50 (100)", 100, 976)]
	[InlineData(0, SeedThatDrops, "24", "Durability 50 (100)", 95, 976)]
	[InlineData(1, SeedThatDrops, "8", "Distance 30 (60)", 58, 992)]
	public void StoreRepairRestoresForCoins (int tab, int seed, string cost, string message, float max, int coins) {
		Frames.Open("store", 3, p => { p.GetRodData(0).CurDuration = 50; p.GetLineData(0).CurLength = 30; });
		Frames.Tab(tab);
		Assert.Equal("Repair: " + cost + " Coins", Frames.Text("CostText"));
		Frames.Centre();
		Assert.Equal(message, Frames.Text("Message01"));
		UnityEngine.Random.seed = seed;
		Frames.Yes(0, 100);
		Assert.Equal(coins, P.Coins);
		RodData rod = P.GetRodData(0);
		LineData line = P.GetLineData(0);
		Assert.Equal(max, tab == 0 ? rod.CurMaxDuration : line.CurMaxLength);
		Assert.Equal(max, tab == 0 ? rod.CurDuration : line.CurLength);
	}
	const int SeedThatDrops = 35;

	[Fact]
	public void StoreRepairRefusesRodsAbove12AndFullOnes () {
		Frames.Open("store", 3, p => { p.AddRod(13, false); p.GetRodData(1).CurDuration = 50; });
		// The first tap is on the starting rod, which has full durability. After Next the tap is
		// on rod 13. Neither tap should open a popup, and rod 13 stays at 50.
		Frames.Centre();
		Frames.Next();
		Frames.Centre();
		Assert.Equal("", Game.Show("Popup(Clone)"));
		Assert.Equal(50, P.GetRodData(1).CurDuration);
	}

	// Bucks repair in the equip frame: 2, 3, 4 or 5 bucks as durability falls; popup 28 without them.
	[Theory]
	[InlineData(80, 10, 8)]
	[InlineData(75, 10, 7)]
	[InlineData(50, 10, 6)]
	[InlineData(49, 10, 5)]
	[InlineData(49, 4, 4)]
	public void EquipRepairCostsBucksByDurability (float durability, int bucks, int bucksAfter) {
		Frames.Open("menu", 1, p => { p.Bucks = bucks; p.GetRodData(0).CurDuration = durability; });
		// The repair button is tapped. The cost rises as durability falls: 80 costs 2, 75 costs 3,
		// 50 costs 4, 49 costs 5. With 4 bucks and a cost of 5 nothing changes, and "Not enough
		// bucks." shows.
		Game.Tap(520, 330);
		Frames.Yes(1, 30);
		Assert.Equal(bucksAfter, P.Bucks);
		Assert.Equal(bucks == bucksAfter ? durability : 100, P.GetRodData(0).CurDuration);
		Assert.Equal(bucks == bucksAfter ? "Not enough bucks." : null, Frames.Text("Popup(Clone)/PopupMessage/Message"));
	}

	// Upgrading to level 5 costs 13 bucks; without them, popup 28.
	[Theory]
	[InlineData(20, 5, 7)]
	[InlineData(12, 4, 12)]
	public void EquipUpgradeRaisesTheLevelForBucks (int bucks, int level, int bucksAfter) {
		// Four Upgrade calls leave the rod at UpgradeLevel 4, which the popup shows as "Lv 5". 20
		// − 13 = 7. At level 5 the upgrade icon is gone.
		Frames.Open("menu", 1, p => { p.Bucks = bucks; for (int i = 0; i < 4; i++) p.GetRodData(0).Upgrade(); });
		Game.Tap(520, 230);
		Assert.Equal("Lv 5 -> Lv 6", Frames.Text("Message01"));
		Frames.Yes(3, 30);
		Assert.Equal(level, P.GetRodData(0).UpgradeLevel);
		Assert.Equal(bucksAfter, P.Bucks);
		Assert.Equal(level < 5, Game.Show("UpgradeIcon") != "");
	}

	// A lottery bag adds the prize it draws and shows its name in the prize popup.
	[Theory]
	[InlineData(4, 0)]
	[InlineData(5, 5)]
	[InlineData(6, 2)]
	public void LotteryBagAddsThePrizeItShows (int item, int bucks) {
		Frames.Open("store", 1, p => p.Bucks = 10);
		Frames.Tab(3);
		// Each Next waits 15 frames, and the extra 60 let the carousel settle. Entries 4 to 6 are
		// the lottery bags, costing 10, 5 and 8 bucks here.
		for (int i = 0; i < item; i++) Frames.Next(15);
		Engine.Run(60);
		Frames.Centre();
		Frames.Yes(2, 100);
		Assert.Equal("You won a prize!", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		string name = Frames.Text("Message01");
		// A rod prize becomes the second rod (index 1) and a line prize the second line. A lure
		// prize is checked by the total lure quantity and by its name among the lures.
		if (item == 4) Assert.Equal(name, P.GetRodData(1).rodname);
		else if (item == 6) Assert.Equal(name, P.GetLineData(1).linename);
		else {
			int total = 0;
			bool shown = false;
			for (int i = 0; i < P.GetLureCount(); i++) {
				total += P.GetLureData(i).Quantity;
				shown |= P.GetLureData(i).lurename == name;
			}
			Assert.Equal(40, total);
			Assert.True(shown);
		}
		Assert.Equal(bucks, P.Bucks);
		Frames.Ok(4);
		Assert.Equal("", Game.Show("Popup(Clone)"));
	}

	// A coin bag adds its coins at once; the fish tank raises the tank level. Neither can be bought again with the bucks left.
	[Theory]
	[InlineData(8, 5, 2100, 0)]
	[InlineData(3, 20, 1000, 1)]
	[InlineData(3, 50, 1000, 1, 30)]
	public void ShopItemsTakeEffectWhenBought (int item, int bucks, int coins, int tank, int bucksLeft = 0) {
		Frames.Open("store", 1, p => p.Bucks = bucks);
		Frames.Tab(3);
		// Entry 8 costs 5 bucks and adds 1100 coins. Entry 3, the tank, costs 20. With 50 bucks,
		// 30 are left, yet the tank is still shown disabled.
		for (int i = 0; i < item; i++) Frames.Next(15);
		Engine.Run(60);
		Frames.Centre();
		Frames.Yes(2, 100);
		Assert.Equal(coins, P.Coins);
		Assert.Equal(bucksLeft, P.Bucks);
		Assert.Equal(tank, P.fishTankLevel);
		Assert.Contains("DisableMark", Game.Show("FrameObject"));
	}

	[Fact]
	public void PheromoneIsRefusedInTheBasement () {
		Frames.Open("menu", 1, p => p.AddItem(7, 2));
		Frames.Tab(3);
		Frames.Next();
		Frames.Centre();
		// Map select counts as the basement, so the pill is refused and both pills stay in item
		// slot 1.
		Assert.Equal("The pheromone pill can't be used\\nin the basement.", Frames.Text("Popup(Clone)/PopupMessage/Message"));
		Frames.Ok(1);
		Assert.Equal(2, P.GetItemData(1).Quantity);
		Assert.False(GameData.Instance().UsePeromon);
	}

	[Fact]
	public void EquipHelpShowsAtMostThreeTimes () {
		Frames.Open("store", 1, null, true);
		for (int i = 0; i < 4; i++) {
			// Back returns to the store panel, and Button(1) opens the shop again. The help shows
			// on the first three openings and is closed by tapping it.
			if (i > 0) Frames.Button(1);
			Assert.Equal(i < 3, Game.Show("Popup/PopupMessage/Message").Contains("Buy equipment"));
			if (i < 3) Game.Tap(320, 300, 20);
			Frames.Back();
		}
	}
}
