// The rules the fishing game's state keeps: the player's profile and inventory, prefab sets, saving, the screen state.
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Restart and Profile work as a pair: the save test reads Profile once on map select, where the
/// game has just saved, and again after Restart, so any field the save drops or changes shows up as
/// a difference in one string.
/// </summary>
public static class Rules {
	// Starts the game again from the start scene, keeping the saved profile.
	public static void Restart () {
		Engine.Reset();
		FishingScenes.Register();
		Engine.LoadScene("0");
		// The 100 frames must be enough to pass from scene "0" to the title, because the caller
		// expects loaded level 1 straight after Restart.
		Engine.Run(100);
	}

	// From the title to the map-select screen (which saves on its start).
	public static void ToMapSelect () { Game.Tap(511, 528, 200); }

	// Everything the profile keeps, as one line.
	public static string Profile () {
		Player p = Player.Instance();
		GlobalData g = GlobalData.Instance();
		StringBuilder s = new StringBuilder();
		// The head fields keep this fixed order; with the save test's values (250 exp is one level
		// up at 100, leaving 150 below the next 200) it begins "4321 77 2 150 1 1 1 1".
		s.Append(string.Join(" ", p.Coins, p.Bucks, p.Level, p.ExpPoint, p.fishTankLevel, p.SelectRod, p.SelectLine, p.SelectLure));
		// Entries are read by index, so a load that keeps the same counts but reorders rods,
		// lures, items or fish still fails the comparison.
		for (int i = 0; i < p.GetRodCount(); i++) {
			RodData d = p.GetRodData(i);
			s.Append($"|rod {d.id} {d.power} {d.CurDuration} {d.CurMaxDuration} {d.UpgradeLevel} {d.rank} {d.SClass}");
		}
		for (int i = 0; i < p.GetLineCount(); i++) {
			LineData d = p.GetLineData(i);
			s.Append($"|line {d.id} {d.tension} {d.CurLength} {d.CurMaxLength} {d.UpgradeLevel} {d.rank} {d.SClass}");
		}
		for (int i = 0; i < p.GetLureCount(); i++) s.Append($"|lure {p.GetLureID(i)} {p.GetLureData(i).Quantity} {p.GetLureData(i).level}");
		for (int i = 0; i < p.GetItemCount(); i++) s.Append($"|item {p.GetItemID(i)} {p.GetItemData(i).Quantity}");
		for (int i = 0; i < p.GetTotalFishCount(); i++) {
			Player.Fish f = p.GetFish(i);
			s.Append($"|fish {f.id} {f.weight} {f.coins} {f.locked}");
		}
		for (int i = 0; i < p.GetQuestCount(); i++) s.Append($"|quest {p.GetQuestData(i).id} {p.GetQuestData(i).CurCount}");
		// GetObject with an index makes a new live copy on each call, so the copy is destroyed
		// after its flag is read and the probe leaves no extra live object behind.
		GameObject q = g.questObject.GetObject(51);
		s.Append($"|quest51 {q.GetComponent<QuestData>().Enabled}");
		Object.Destroy(q);
		s.Append($"|option {g.option.soundVolume} {g.option.musicVolume} {g.option.reelPosX} {g.option.reelPosY}");
		// Tutorial flags are packed as digits with no separator, e.g. true, false, true gives
		// "101", followed by a space and the help count.
		foreach (bool b in g.tutorial.tutorialLevel) s.Append(b ? "1" : "0");
		s.Append($" {g.tutorial.HelpEquipCount}");
		return s.ToString();
	}
}

public class RulesTests : GameTest {
	[Fact]
	public void NewPlayerStartsWithOneRodOneLineSomeLuresAndCoins () {
		Game.Start();
		Player p = Player.Instance();
		Assert.Equal(new[]{1, 1, 1, 0}, new[]{p.GetRodCount(), p.GetLineCount(), p.Level, p.GetTotalFishCount()});
		Assert.True(p.GetLureCount() > 0 && p.GetSelectLureData().Quantity > 0);
		Assert.True(p.Coins > 0);
		// The selected lure's id must match the id of the entry at the SelectLure index.
		Assert.Equal(p.GetLureID(p.SelectLure), p.GetSelectLureID());
		Assert.Equal(p.GetSelectRodData().duration, p.GetSelectRodData().CurDuration);
		Assert.Equal(p.GetSelectLineData().length, p.GetSelectLineData().CurLength);
	}

	// ---- inventory ----

	[Fact]
	public void RodsAndLinesAreLiveHiddenCopiesAndTheSelectionFollowsRemovals () {
		Game.Start();
		Player p = Player.Instance();
		GlobalData g = GlobalData.Instance();
		RodData first = p.GetRodData(0);
		// The player's rod is its own copy: changing it leaves the prefab at 100, and its name
		// does not appear in the scene dump.
		first.CurDuration = 12;
		Assert.Same(first, p.GetSelectRodData());
		Assert.Equal(100f, g.rodObject.objectList[0].GetComponent<RodData>().CurDuration);
		Assert.DoesNotContain(first.name, Game.Show());
		// Adding id 0 again with true gives a second entry whose power is above the first's.
		p.AddRod(0, true);
		Assert.True(p.GetRodData(1).power > first.power);

		p.AddRod(1, false);
		p.AddLine(1, false);
		p.SelectRod = 2;
		p.SelectLine = 1;
		p.RemoveRod(0);
		p.RemoveLine(0);
		// The destroyed rod compares equal to null only after a frame has run.
		Engine.Step();
		Assert.True(first == null);
		Assert.Equal(new[]{2, 1, 1, 1}, new[]{p.GetRodCount(), p.GetSelectRodData().id, p.GetLineCount(), p.GetSelectLineData().id});
	}

	[Fact]
	public void LuresOfOneIdShareAnEntryAndTheSelectionFollowsRemovals () {
		Game.Start();
		Player p = Player.Instance();		// lures: id 0 x20 (selected), id 1 x10
		p.AddLure(0, 5);
		p.AddLure(2, 3);
		Assert.Equal(new[]{3, 25}, new[]{p.GetLureCount(), p.GetLureData(0).Quantity});
		p.SelectLure = 2;
		// RemoveLure returns 0 while the entry keeps some lures (25 - 5 = 20) and 1 once it
		// empties and is removed; removing index 0 then shifts the selected id 2 down without
		// losing it.
		Assert.Equal(0, p.RemoveLure(0, 5));
		Assert.Equal(20, p.GetLureData(0).Quantity);
		Assert.Equal(1, p.RemoveLure(0, 20));
		Assert.Equal(2, p.GetSelectLureID());
		Assert.Equal(1, p.RemoveLure(1, 3));	// the equipped one runs out
		// When the selected lure runs out the selection becomes -1; SelectEnableLure then reports
		// index 0.
		Assert.Equal(-1, p.SelectLure);
		Assert.Equal(0, p.SelectEnableLure());
		Assert.Equal(1, p.RemoveLure(0, 10));
		// After all lures are gone, a lure above the player's level is not equipped, while a
		// usable one is.
		p.AddLure(6, 1);						// needs level 3: not equipped
		Assert.Equal(-1, p.SelectLure);
		p.AddLure(0, 1);
		Assert.Equal(0, p.GetSelectLureID());
	}

	[Fact]
	public void ItemsOfOneIdShareAnEntryAndTheTankKeepsSlotZero () {
		Game.Start();
		Player p = Player.Instance();
		// FindItem returns the entry's index, or -1 when the id is not held.
		Assert.Equal(0, p.FindItem(3));			// the fish tank holds slot 0
		Assert.Equal(-1, p.FindItem(0));
		p.AddItem(0, 2);
		p.AddItem(0, 1);
		int i = p.FindItem(0);
		// The second add of id 0 merges into the first entry: index 1, two entries, quantity 2 + 1
		// = 3.
		Assert.Equal(new[]{1, 2, 3}, new[]{i, p.GetItemCount(), p.GetItemData(i).Quantity});
		p.RemoveItem(i, 2);
		Assert.Equal(1, p.GetItemData(p.FindItem(0)).Quantity);
		// The index from before is still valid, since removing 2 of 3 keeps the entry in place.
		p.RemoveItem(i, 1);
		Assert.Equal(-1, p.FindItem(0));
		Assert.Equal(1, p.GetItemCount());
	}

	// ---- fish ----

	[Fact]
	public void UnlockedFishAreSoldAtTheirValueAndLockedOnesStay () {
		Game.Start();
		Player p = Player.Instance();
		Assert.True(p.AddFish(0, 2f));
		Assert.True(p.AddFish(1, 1.5f));
		Assert.True(p.AddFish(2, 1f));
		p.GetFish(0).locked = true;
		// The -1 is overwritten through ref; the later check that it reads 0 shows the count of no
		// fish still writes the total.
		int coins = -1;
		Assert.Equal(2, p.GetUnlockFishCount(ref coins));
		Assert.Equal(p.GetFish(1).coins + p.GetFish(2).coins, coins);
		// 4 coins a lb times 1.5 lb gives 6.
		Assert.Equal(4 * 1.5f, p.GetFish(1).coins);		// Anchovy: 4 coins a lb
		p.RemoveUnlockFish();
		Assert.Equal(1, p.GetTotalFishCount());
		Assert.True(p.GetFish(0).locked);
		Assert.Equal(0, p.GetUnlockFishCount(ref coins));
		Assert.Equal(0, coins);
	}

	[Fact]
	public void TheTankLevelLimitsHowManyFishAndWhichGradesAreKept () {
		Game.Start();
		Player p = Player.Instance();
		// A level 0 tank takes ten fish and none of grade C; one upgrade admits both, and repeated
		// upgrades stop at level 4.
		Assert.False(p.AddFish(7, 10f));		// grade C: above a level 0 tank
		for (int i = 0; i < 10; i++) Assert.True(p.AddFish(0, 1f));
		Assert.False(p.AddFish(0, 1f));
		p.FishTankUpgrade();
		Assert.True(p.AddFish(7, 10f));
		Assert.Equal(11, p.GetTotalFishCount());
		for (int i = 0; i < 6; i++) p.FishTankUpgrade();
		Assert.Equal(4, p.fishTankLevel);
	}

	// ---- level ----

	[Fact]
	public void ExperienceRaisesTheLevelUpToTheTop () {
		Game.Start();
		Player p = Player.Instance();
		// One point short of the next level changes nothing and returns false.
		p.ExpPoint = p.NextExpPoint - 1;
		Assert.False(p.CheckPlayerLevel());
		string rookie = p.CallName;
		// 350 pays 100 for level 2 and 200 for level 3, leaving 50 toward the next 300.
		p.ExpPoint = 100 + 200 + 50;			// two levels and some
		Assert.True(p.CheckPlayerLevel());
		Assert.Equal(new[]{3, 50, 300}, new[]{p.Level, p.ExpPoint, p.NextExpPoint});
		Assert.NotEqual(rookie, p.CallName);
		p.ExpPoint = 1000000;
		// A huge total climbs to level 10, where a further check returns false.
		Assert.True(p.CheckPlayerLevel());
		Assert.False(p.CheckPlayerLevel());
		Assert.Equal(10, p.Level);
	}

	// ---- prefab sets ----

	[Fact]
	public void GetObjectWithAnIndexMakesANewLiveCopyEachTime () {
		Game.Start();
		ObjectSetup set = GlobalData.Instance().lureObject;
		int count = set.ObjectCount;
		GameObject a = set.GetObject(3), b = set.GetObject(3);
		Assert.NotSame(a, b);
		// Copies are active while the prefab in objectList stays inactive, and destroying one copy
		// leaves the other and the set's count alone.
		Assert.True(a.active && b.active && !set.objectList[3].active);
		Assert.Equal(3, b.GetComponent<LureData>().id);
		Object.Destroy(a);
		Engine.Step();
		Assert.True(a == null && b != null);
		Assert.Equal(count, set.ObjectCount);
		Assert.Equal(3, set.GetObject(3).GetComponent<LureData>().id);
	}

	[Fact]
	public void GetObjectOfTheSelectedIndexIsKeptUntilDeleteObject () {
		Game.Start();
		ObjectSetup set = GlobalData.Instance().lureObject;
		set.SelectedIndex = 2;
		// The no-argument GetObject uses SelectedIndex and keeps its copy; DeleteObject destroys
		// only that kept copy, and a second call finds none.
		GameObject kept = set.GetObject();
		GameObject other = set.GetObject(2);
		Assert.Equal(2, kept.GetComponent<LureData>().id);
		set.DeleteObject();
		Engine.Step();
		Assert.True(kept == null && other != null);
		set.DeleteObject();						// nothing kept: nothing else goes
		Engine.Step();
		Assert.True(other != null && set.objectList[2] != null);
	}

	// ---- saving ----

	[Fact]
	public void TheSavedProfileComesBackAfterARestart () {
		Game.Start();
		Player p = Player.Instance();
		GlobalData g = GlobalData.Instance();
		p.Coins = 4321;
		p.Bucks = 77;
		p.ExpPoint = 250;
		p.CheckPlayerLevel();
		p.FishTankUpgrade();
		p.AddRod(2, true);
		RodData rod = p.GetRodData(1);
		rod.Upgrade();
		rod.CurDuration = 33;
		rod.CurMaxDuration = 90;
		rod.rank -= 1;
		p.AddLine(1, false);
		p.GetLineData(1).Upgrade();
		p.GetLineData(1).Upgrade();
		p.GetLineData(1).CurLength = 40.5f;
		p.AddLure(5, 7);
		p.GetLureData(2).level--;
		p.AddItem(0, 2);
		p.AddFish(0, 1.5f);
		p.AddFish(3, 2.25f);
		p.GetFish(1).locked = true;
		p.AddQuest(4);
		p.GetQuestData(0).CurCount = 2;
		g.SetQuestEnable(51, true);
		p.SelectRod = p.SelectLine = p.SelectLure = 1;
		g.option.musicVolume = 0.25f;
		g.option.reelPosX = 123;
		g.tutorial.tutorialLevel[3] = true;
		g.tutorial.HelpEquipCount = 2;

		// The profile is read only after map select has loaded, so the values it saved on start
		// are the ones compared after the restart.
		Rules.ToMapSelect();
		Assert.Equal(2, Application.loadedLevel);
		string saved = Rules.Profile();
		Rules.Restart();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(4321, Player.Instance().Coins);
		Assert.Equal(saved, Rules.Profile());
	}

	// ---- screen state ----

	[Fact]
	public void PreGameStatusIsTheValueGameStatusHeldBeforeItsLastChange () {
		Game.Start();
		GlobalData g = GlobalData.Instance();
		Rules.ToMapSelect();
		Game.Tap(570, 900, 100);				// Menu
		Game.Tap(320, 730, 100);				// Stats
		// Opening Stats from the menu moves GameStatus to QUEST and leaves the previous value in
		// PreGameStatus; back then restores MENU, and PreGameStatus becomes QUEST.
		Assert.Equal(OBJ_STATE.QUEST, g.GameStatus);
		Assert.Equal((int)_PreGameStatus.MY_BASEMENT, g.PreGameStatus);
		g.GameStatus = OBJ_STATE.QUEST;			// the same value is no change
		Assert.Equal((int)_PreGameStatus.MY_BASEMENT, g.PreGameStatus);
		Game.Tap(70, 900, 100);					// Back
		Assert.Equal(OBJ_STATE.MENU, g.GameStatus);
		Assert.Equal(OBJ_STATE.QUEST, g.PreGameStatus);
		Assert.Contains("\"Menu\"", Game.Show("LayOut/TitleText"));
	}
}
