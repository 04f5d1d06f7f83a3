// The harbor quest board (scene 12), reached from map select: harbor marker, harbor panel, quest button.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

static class Board {
	// Screen points (640x960) with the board and the info popup scrolled to the top
	public static readonly float[] slotY = { 730, 450, 170 };
	public const float ActionX = 190, CloseX = 450, ButtonY = 219;

	// Map select with a new player; setup runs before the harbor is opened
	public static void Open (System.Action<Player, GlobalData> setup = null, int frames = 60) {
		Game.Start("2");
		if (setup != null) setup(Player.Instance(), GlobalData.Instance());
		Game.Tap(503, 197, 60);
		Game.Tap(320, 580, frames);
	}

	public static QuestSceneManager Scene { get { return (QuestSceneManager)Object.FindObjectOfType(typeof(QuestSceneManager)); } }

	// "Accepted 40", "Quest 1 NEW", "Empty": the board's type, its fish picture (quest id below 50) and mark
	public static string Slot (int i) {
		Transform b = Scene.boardProcess.transform.Find("Board" + i);
		Renderer fish = b.Find("Fish").renderer;
		string mark = b.Find("Mark").GetComponent<SpriteText>().Text;
		return b.Find("TypeText").GetComponent<SpriteText>().Text + (fish.enabled ? " " + fish.sharedMaterial.name.Substring(9) : "") + (mark != "" ? " " + mark : "");
	}

	public static string Info (string part) { return Scene.questInfoPopup.transform.Find(part).GetComponent<SpriteText>().Text; }

	public static void Level (Player p, int level) {
		while (p.Level < level) { p.ExpPoint = p.NextExpPoint; p.CheckPlayerLevel(); }
	}

	// Opens the held quest in slot 0 and claims it: info popup, its action, the reward popup's OK
	public static void Claim () {
		Game.Tap(320, slotY[0], 40);
		Game.Tap(ActionX, ButtonY, 20);
		Game.Tap(320, 360, 20);
	}

	public static bool Enabled (int id) { return GlobalData.Instance().questObject.objectList[id].GetComponent<QuestData>().Enabled; }
}

public class QuestTests : GameTest {
	// Moves in over the back plane, then the map goes; held, completed, offered and NEW boards; a drag scrolls
	[Fact]
	public void BoardMovesInShowsItsQuestsAndScrolls () {
		Board.Open((p, g) => {
			p.AddQuest(3);
			p.AddQuest(5);
			p.GetQuestData(1).CurCount = 3;
			g.SetQuestEnable(0, false);
			g.SetQuestEnable(0, true);
		}, 8);
		GameObject map = ((MapSelectManager)Object.FindObjectOfType(typeof(MapSelectManager))).sceneRoot;
		QuestSceneManager q = Board.Scene;
		float x = q.boardProcess.transform.position.x;
		float alpha = q.backPlane.renderer.material.color.a;
		Assert.True(x > 0 && x < 640, "board moving in: " + x);
		Assert.True(alpha > 0 && alpha < 1, "plane fading in: " + alpha);
		Assert.True(map.active);

		Engine.Run(50);
		Assert.Equal(0, q.boardProcess.transform.position.x);
		Assert.Equal(160, q.boardProcess.transform.position.y);
		Assert.Equal(1, q.backPlane.renderer.material.color.a);
		Assert.False(map.active);
		Assert.Equal(new[] { "Accepted 3", "Completed 5", "Quest 0 NEW" }, new[] { Board.Slot(0), Board.Slot(1), Board.Slot(2) });

		Feed.Drag(320, 500, 320, 150);
		Engine.Run(2);
		Assert.Equal(125, q.boardProcess.transform.position.y, 2);
		Engine.Run(40);
		Assert.Equal(0, q.boardProcess.transform.position.y);
		Assert.False(q.questInfoRoot.active);

		// Each move of a drag scrolls by its own distance
		Touch t = new Touch { position = new Vector2(30, 150) };
		q.SendMessage("TouchBegin", t);
		for (int y = 250; y <= 350; y += 100) {
			t.position = new Vector2(30, y);
			q.SendMessage("TouchMoved", t);
		}
		Assert.Equal(20, q.boardProcess.transform.position.y, 2);
		q.SendMessage("TouchEnded", t);
	}

	// The info popup of each goal kind: title, quest text, goal, reward, action; it scrolls and closes
	[Theory]
	[InlineData(-1, "Catch Sardine", "The harbor master wants this fish.\nCatch it and come back.", "Sardine (0 /1)", "Exp         20 XP\nCoins      100\nBucks      0", "Accept")]
	[InlineData(50, "Over 5 lbs", "Catch a big fish over the goal weight.", "Over 5 lbs (0 /1)", "Exp         40 XP\nCoins      300\nBucks      1", "Abandon")]
	[InlineData(65, "Tour: Sunny Beach", "Take a trip to Sunny Beach\nand fish there.", "Sunny Beach (0 /3)", "Exp         100 XP\nCoins      1000\nBucks      2", "Abandon")]
	public void InfoPopupShowsTheQuestScrollsAndCloses (int held, string title, string info, string goal, string reward, string action) {
		Board.Open((p, g) => { if (held >= 0) p.AddQuest(held); });
		Game.Tap(320, Board.slotY[0], 40);
		QuestSceneManager q = Board.Scene;
		Assert.True(q.questInfoRoot.active);
		Assert.Equal(new[] { title, info, goal, reward, action },
			new[] { Board.Info("TitleText"), Board.Info("InfoText"), Board.Info("GoalText"), Board.Info("RewardText"), Board.Info("ActionButton") });
		Assert.Equal(160, q.questInfoPopup.transform.position.y);

		Feed.Drag(320, 600, 320, 400);
		Engine.Run(2);
		Assert.Equal(140, q.questInfoPopup.transform.position.y, 2);
		Engine.Run(40);
		Assert.Equal(0, q.questInfoPopup.transform.position.y);
		Game.Tap(Board.CloseX, ButtonYAt0, 40);
		Assert.False(q.questInfoRoot.active);
		Assert.Equal(held >= 0 ? 1 : 0, Player.Instance().GetQuestCount());
		Assert.Equal(160, q.boardProcess.transform.position.y, 0);
		Game.Tap(30, 480, 40);		// a tap beside the boards, long after the drag, leaves the board where it is
		Assert.Equal(160, q.boardProcess.transform.position.y, 0);
	}
	const float ButtonYAt0 = Board.ButtonY - 160;

	// Accept holds the quest and the board refills; abandon asks, No keeps it, Yes gives it back
	[Fact]
	public void AcceptThenAbandonRefillTheBoard () {
		Board.Open();
		Game.Tap(320, Board.slotY[1], 40);
		Game.Tap(Board.ActionX, Board.ButtonY, 20);
		Assert.Contains("accept this quest", Game.Show("Popup(Clone)/PopupMessage/Message"));
		Game.Tap(320, 360, 20);
		Assert.Equal(1, Player.Instance().GetQuestCount());
		Assert.Equal(1, Player.Instance().GetQuestData(0).id);
		Assert.Equal(new[] { "Accepted 1", "Quest 0", "Quest 2" }, new[] { Board.Slot(0), Board.Slot(1), Board.Slot(2) });

		for (int answer = 2; answer >= 1; answer--) {
			Game.Tap(320, Board.slotY[0], 40);
			Assert.Equal("Abandon", Board.Info("ActionButton"));
			Game.Tap(Board.ActionX, Board.ButtonY, 20);
			Game.Tap(answer == 1 ? 200 : 440, 360, 20);
			Assert.Equal(answer - 1, Player.Instance().GetQuestCount());
			Assert.Equal("", Game.Show("Popup(Clone)"));
		}
		Assert.Equal(new[] { "Quest 0", "Quest 1", "Quest 2" }, new[] { Board.Slot(0), Board.Slot(1), Board.Slot(2) });
	}

	// Claim pays, unlocks the next chain quest, removes it, ranks up
	[Fact]
	public void ClaimPaysUnlocksRemovesAndRanksUp () {
		Board.Open((p, g) => {
			p.AddQuest(50);
			p.GetQuestData(0).CurCount = 1;
			Board.Level(p, 2);
			p.ExpPoint = 180;
			p.Coins = 99800;
			p.Bucks = 999;
		});
		Player pl = Player.Instance();
		Assert.Equal("Completed 50", Board.Slot(0));
		Game.Tap(320, Board.slotY[0], 40);
		Assert.Equal("Claim", Board.Info("ActionButton"));
		Game.Tap(Board.ActionX, Board.ButtonY, 20);
		Assert.Equal(new[] { 220, 100100, 1000 }, new[] { pl.ExpPoint, pl.Coins, pl.Bucks });
		Assert.True(Board.Enabled(51));
		Assert.Equal(1, pl.GetQuestCount());

		Game.Tap(320, 360, 20);
		Assert.Equal(0, pl.GetQuestCount());
		Assert.True(GlobalData.Instance().questObject.objectList[50].GetComponent<QuestData>().Completed);
		Assert.Equal(3, pl.Level);
		Assert.Contains("text \"3\"", Game.Show("LevelMark"));
		Assert.Equal(new[] { "Quest 0", "Quest 1", "Quest 2" }, new[] { Board.Slot(0), Board.Slot(1), Board.Slot(2) });
		Game.Tap(320, 240, 20);
		Assert.Equal("", Game.Show("Popup(Clone)"));
	}

	// Back closes the info popup, then the board moves out and the scene goes; the harbor panel returns
	[Fact]
	public void BackClosesPopupThenBoard () {
		Board.Open();
		Game.Tap(320, Board.slotY[0], 40);
		Game.Tap(70, 900, 20);
		QuestSceneManager q = Board.Scene;
		Assert.False(q.questInfoRoot.active);

		Game.Tap(70, 900, 2);
		Assert.True(q.boardProcess.transform.position.x < 0);
		Engine.Run(40);
		Assert.Null(Board.Scene);
		Assert.True(((MapSelectManager)Object.FindObjectOfType(typeof(MapSelectManager))).sceneRoot.active);
		Assert.Contains("QuestButton", Game.Show("MenuButton"));
		Assert.Contains("Harbor", Game.Show("TitleText"));
	}

	// Held quests first, then eligible quests among the first three ids, then the pool; the rest empty
	[Theory]
	[InlineData(new[] { 40 }, new[] { 1, 40 }, "Accepted 40", "Quest 1", "Empty")]
	[InlineData(new int[0], new[] { 2, 20 }, "Quest 2", "Quest 20", "Empty")]
	public void SlotsTakeHeldThenFirstEligibleThenPool (int[] held, int[] enabled, string s0, string s1, string s2) {
		Board.Open((p, g) => {
			for (int i = 0; i < g.questObject.ObjectCount; i++) g.SetQuestEnable(i, enabled.Contains(i));
			foreach (int id in held) p.AddQuest(id);
		});
		Assert.Equal(new[] { s0, s1, s2 }, new[] { Board.Slot(0), Board.Slot(1), Board.Slot(2) });
	}

	// A pool larger than the free slots: random picks, never the same quest twice on the board
	[Fact]
	public void PoolPicksAreRandomWithoutRepeats () {
		int[] pool = { 10, 20, 30, 40 };
		Board.Open((p, g) => {
			for (int i = 0; i < g.questObject.ObjectCount; i++) g.SetQuestEnable(i, pool.Contains(i));
		});
		HashSet<string> seen = new HashSet<string>();
		for (int n = 0; n < 20; n++) {
			string[] slots = { Board.Slot(0), Board.Slot(1), Board.Slot(2) };
			Assert.Equal(3, slots.Distinct().Count());
			seen.UnionWith(slots);
			Board.Scene.SetQuestList();
		}
		Assert.Equal(pool.Select(id => "Quest " + id).OrderBy(s => s), seen.OrderBy(s => s));
	}

	// Claimed chain quests unlock the next ones (NEW), some only above a level; a claimed quest is not offered again
	[Theory]
	[InlineData(50, 1)]
	[InlineData(50, 2, 51)]
	[InlineData(65, 1, 66, 67)]
	[InlineData(0, 1)]
	public void ClaimUnlocksTheChain (int id, int level, params int[] unlocked) {
		Board.Open((p, g) => {
			p.AddQuest(id);
			p.GetQuestData(0).CurCount = p.GetQuestData(0).targetCount;
			Board.Level(p, level);
		});
		int before = Enumerable.Range(0, 75).Count(Board.Enabled);
		Board.Claim();
		Assert.Equal(0, Player.Instance().GetQuestCount());
		Assert.Equal(before + unlocked.Length, Enumerable.Range(0, 75).Count(Board.Enabled));
		foreach (int u in unlocked)
			Assert.True(GlobalData.Instance().questObject.objectList[u].GetComponent<QuestData>().NewQuest);
		Assert.DoesNotContain("Quest " + id, new[] { Board.Slot(0), Board.Slot(1), Board.Slot(2) });
	}
}
