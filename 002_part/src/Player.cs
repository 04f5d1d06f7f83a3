using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The saved player profile. Rods, lines, lures, items and held quests are live data objects,
/// inactive copies of the GlobalData prefabs kept under one holder object; callers change them
/// directly. Select* are inventory indexes.
/// </summary>
public class Player {

	// A fish kept in the tank.
	public class Fish {
		public int id;
		public float weight;		// lbs
		public int coins;			// sale value
		public bool locked;			// kept when the tank is sold
	}

	const int MAX_LEVEL = 10;
	const int MAX_QUEST = 3;
	static readonly string[] callNames = {
		"Rookie", "Beginner", "Amateur", "Angler", "Skilled Angler",
		"Expert", "Veteran", "Master", "Grand Master", "Legend"
	};
	// The highest fish grade (0 E ... 6 SS) each tank level keeps: D, B, A, S, SS.
	static readonly int[] tankGrade = { 1, 3, 4, 5, 6 };

	internal GameObject holder;
	List<RodData> rods = new List<RodData>();
	List<LineData> lines = new List<LineData>();
	List<LureData> lures = new List<LureData>();
	List<ItemData> items = new List<ItemData>();
	List<QuestData> quests = new List<QuestData>();
	List<Fish> fish = new List<Fish>();

	public int Coins { get; set; }
	public int Bucks { get; set; }
	public int Level { get; private set; }
	public int ExpPoint { get; set; }
	public int fishTankLevel { get; private set; }
	public int SelectRod { get; set; }
	public int SelectLine { get; set; }
	public int SelectLure { get; set; }

	public static Player Instance() {
		return GlobalData.Instance().player;
	}

	internal Player() {
		Level = 1;
		SelectLure = -1;
		holder = new GameObject("Player");
		holder.transform.parent = GlobalData.Instance().transform;
		holder.active = false;
	}

	// A new player: one rod, one line, some lures, the fish tank and some coins.
	internal void NewPlayer() {
		Coins = 1000;
		Bucks = 10;
		AddRod(0, false);
		AddLine(0, false);
		AddLure(0, 20);
		AddLure(1, 10);
		AddItem(3, 1);
		SelectRod = SelectLine = SelectLure = 0;
	}

	// Experience needed for the next level.
	public int NextExpPoint {
		get { return Level * 100; }
	}

	public string CallName {
		get { return callNames[Level - 1]; }
	}

	// Applies the level-ups the experience allows; true if the level went up.
	public bool CheckPlayerLevel() {
		int old = Level;
		while (Level < MAX_LEVEL && ExpPoint >= NextExpPoint) {
			ExpPoint -= NextExpPoint;
			Level++;
		}
		return Level > old;
	}

	public void FishTankUpgrade() {
		if (fishTankLevel < 4) fishTankLevel++;
	}

	GameObject Hold(GameObject go) {
		go.active = false;
		go.transform.parent = holder.transform;
		return go;
	}

	//----------------------------------------------------------------
	// Rods, lines, lures, items
	//----------------------------------------------------------------
	public int GetRodCount() { return rods.Count; }
	public int GetRodID(int index) { return rods[index].id; }
	public RodData GetRodData(int index) { return rods[index]; }
	public RodData GetSelectRodData() { return rods[SelectRod]; }

	public void AddRod(int id, bool sClass) {
		RodData d = Hold(GlobalData.Instance().rodObject.GetObject(id)).GetComponent<RodData>();
		d.SClass = sClass;
		rods.Add(d);
	}

	public void RemoveRod(int index) {
		Object.Destroy(rods[index].gameObject);
		rods.RemoveAt(index);
		if (index < SelectRod) SelectRod--;
	}

	public int GetLineCount() { return lines.Count; }
	public int GetLineID(int index) { return lines[index].id; }
	public LineData GetLineData(int index) { return lines[index]; }
	public LineData GetSelectLineData() { return lines[SelectLine]; }

	public void AddLine(int id, bool sClass) {
		LineData d = Hold(GlobalData.Instance().lineObject.GetObject(id)).GetComponent<LineData>();
		d.SClass = sClass;
		lines.Add(d);
	}

	public void RemoveLine(int index) {
		Object.Destroy(lines[index].gameObject);
		lines.RemoveAt(index);
		if (index < SelectLine) SelectLine--;
	}

	public int GetLureCount() { return lures.Count; }
	public int GetLureID(int index) { return lures[index].id; }
	public LureData GetLureData(int index) { return lures[index]; }
	// None when the last of the selected lure is gone (SelectLure -1).
	public LureData GetSelectLureData() { return SelectLure < 0 ? null : lures[SelectLure]; }
	// The prefab id of the equipped lure.
	public int GetSelectLureID() { return GetLureID(SelectLure); }

	// Lures of one id share an entry.
	public void AddLure(int id, int qty) {
		int i = 0;
		while (i < lures.Count && lures[i].id != id) i++;
		if (i == lures.Count) {
			LureData d = Hold(GlobalData.Instance().lureObject.GetObject(id)).GetComponent<LureData>();
			d.Quantity = 0;
			lures.Add(d);
		}
		lures[i].Quantity += qty;
		if (SelectLure < 0) SelectEnableLure();
	}

	// Returns 1 when the entry ran out and was removed, else 0.
	public int RemoveLure(int index, int qty) {
		LureData d = lures[index];
		d.Quantity -= qty;
		if (d.Quantity > 0) return 0;
		Object.Destroy(d.gameObject);
		lures.RemoveAt(index);
		if (index < SelectLure) SelectLure--;
		else if (index == SelectLure) SelectLure = -1;
		return 1;
	}

	// Keeps a valid selection, or selects the first lure the player's level allows (-1: none).
	public int SelectEnableLure() {
		if (SelectLure < 0 || SelectLure >= lures.Count) {
			SelectLure = -1;
			for (int i = 0; i < lures.Count && SelectLure < 0; i++)
				if (lures[i].level <= Level) SelectLure = i;
		}
		return SelectLure;
	}

	public int GetItemCount() { return items.Count; }
	public int GetItemID(int index) { return items[index].id; }
	public ItemData GetItemData(int index) { return items[index]; }

	// Items of one id share an entry. Entry 0 is the fish tank, which is never used up.
	public void AddItem(int id, int qty) {
		int i = FindItem(id);
		if (i < 0) {
			ItemData d = Hold(GlobalData.Instance().itemObject.GetObject(id)).GetComponent<ItemData>();
			d.Quantity = 0;
			items.Add(d);
			i = items.Count - 1;
		}
		items[i].Quantity += qty;
	}

	public void RemoveItem(int index, int count) {
		ItemData d = items[index];
		d.Quantity -= count;
		if (d.Quantity > 0) return;
		Object.Destroy(d.gameObject);
		items.RemoveAt(index);
	}

	// The inventory index of item id, -1 if not owned.
	public int FindItem(int itemId) {
		for (int i = 0; i < items.Count; i++)
			if (items[i].id == itemId) return i;
		return -1;
	}

	//----------------------------------------------------------------
	// Fish tank: holds 10 fish at level 0, 5 more a level
	//----------------------------------------------------------------
	public int FishTankSize {
		get { return 10 + fishTankLevel * 5; }
	}

	// Keeps a caught fish; false if the tank is full or the fish's grade is above what it keeps.
	public bool AddFish(int id, float weight) {
		FishData d = GlobalData.Instance().fishObject.objectList[id].GetComponent<FishData>();
		if (fish.Count >= FishTankSize || d.level > tankGrade[fishTankLevel]) return false;
		Fish f = new Fish();
		f.id = id;
		f.weight = weight;
		f.coins = (int)(d.price * weight);
		fish.Add(f);
		return true;
	}

	public Fish GetFish(int index) { return fish[index]; }

	public int GetTotalFishCount() { return fish.Count; }

	// The number of fish not locked; their total value goes to coins.
	public int GetUnlockFishCount(ref int coins) {
		int n = 0;
		coins = 0;
		foreach (Fish f in fish) {
			if (f.locked) continue;
			n++;
			coins += f.coins;
		}
		return n;
	}

	public void RemoveUnlockFish() {
		fish.RemoveAll(f => !f.locked);
	}

	//----------------------------------------------------------------
	// Quests held, by board slot
	//----------------------------------------------------------------
	public int GetQuestCount() { return quests.Count; }
	public QuestData GetQuestData(int slot) { return quests[slot]; }

	public void AddQuest(int questId) {
		if (quests.Count >= MAX_QUEST) return;
		GlobalData g = GlobalData.Instance();
		QuestData q = Hold(g.questObject.GetObject(questId)).GetComponent<QuestData>();
		q.Progressed = true;
		g.questState[questId] &= ~GlobalData.QUEST_NEW;
		quests.Add(q);
	}

	// Removing a completed quest (its reward claimed) clears it for good.
	public void RemoveQuest(int slot) {
		QuestData q = quests[slot];
		if (q.Completed) GlobalData.Instance().questState[q.id] |= GlobalData.QUEST_CLEARED;
		Object.Destroy(q.gameObject);
		quests.RemoveAt(slot);
	}

	internal int FindQuest(int questId) {
		for (int i = 0; i < quests.Count; i++)
			if (quests[i].id == questId) return i;
		return -1;
	}

	//----------------------------------------------------------------
	// Profile lines
	//----------------------------------------------------------------
	internal void Write(TextWriter w) {
		w.WriteLine(GlobalData.FileIO.Line("player", Coins, Bucks, Level, ExpPoint, fishTankLevel));
		foreach (RodData d in rods)
			w.WriteLine(GlobalData.FileIO.Line("rod", d.id, d.CurDuration, d.CurMaxDuration, d.UpgradeLevel, d.rank, d.SClass ? 1 : 0));
		foreach (LineData d in lines)
			w.WriteLine(GlobalData.FileIO.Line("line", d.id, d.CurLength, d.CurMaxLength, d.UpgradeLevel, d.rank, d.SClass ? 1 : 0));
		foreach (LureData d in lures)
			w.WriteLine(GlobalData.FileIO.Line("lure", d.id, d.Quantity, d.level));
		foreach (ItemData d in items)
			w.WriteLine(GlobalData.FileIO.Line("item", d.id, d.Quantity));
		foreach (Fish f in fish)
			w.WriteLine(GlobalData.FileIO.Line("fish", f.id, f.weight, f.coins, f.locked ? 1 : 0));
		foreach (QuestData q in quests)
			w.WriteLine(GlobalData.FileIO.Line("quest", q.id, q.CurCount));
		w.WriteLine(GlobalData.FileIO.Line("select", SelectRod, SelectLine, SelectLure));
	}

	internal void Read(string[] r) {
		switch (r[0]) {
		case "player":
			Coins = I(r[1]); Bucks = I(r[2]); Level = I(r[3]); ExpPoint = I(r[4]); fishTankLevel = I(r[5]);
			break;
		case "rod": {
			AddRod(I(r[1]), r[6] == "1");
			RodData d = rods[rods.Count - 1];
			for (int n = I(r[4]); n > 0; n--) d.Upgrade();
			d.CurDuration = F(r[2]);
			d.CurMaxDuration = F(r[3]);
			d.rank = I(r[5]);
			break;
		}
		case "line": {
			AddLine(I(r[1]), r[6] == "1");
			LineData d = lines[lines.Count - 1];
			for (int n = I(r[4]); n > 0; n--) d.Upgrade();
			d.CurLength = F(r[2]);
			d.CurMaxLength = F(r[3]);
			d.rank = I(r[5]);
			break;
		}
		case "lure":
			AddLure(I(r[1]), I(r[2]));
			lures[lures.Count - 1].level = I(r[3]);
			break;
		case "item":
			AddItem(I(r[1]), I(r[2]));
			break;
		case "fish": {
			Fish f = new Fish();
			f.id = I(r[1]);
			f.weight = F(r[2]);
			f.coins = I(r[3]);
			f.locked = r[4] == "1";
			fish.Add(f);
			break;
		}
		case "quest":
			AddQuest(I(r[1]));
			quests[quests.Count - 1].CurCount = I(r[2]);
			break;
		case "select":
			SelectRod = I(r[1]); SelectLine = I(r[2]); SelectLure = I(r[3]);
			break;
		}
	}

	static int I(string s) { return GlobalData.FileIO.I(s); }
	static float F(string s) { return GlobalData.FileIO.F(s); }
}
