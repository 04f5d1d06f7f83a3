using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

// Screen the map-select panels open (GlobalData.GuiStatus). A value that opens a frame equals its
// _GuiStatus; values up to LOADGAME_MENU other than STORE_FISH belong to the Menu panel.
public class GUI_STATE {
	public const int NEWGAME_MENU = 0;		// Menu 0: stats
	public const int LOADGAME_RESUME = 1;	// Menu 2: options
	public const int HARBOR_ITEM = 2;		// Harbor 1: quest board (scene 12)
	public const int HARBOR_MONEY = 3;		// Harbor 0: bucks shop
	public const int EXIT_MENU = 4;			// Menu 3: fish collection (scene 11)
	public const int STORE_FISH = 5;		// Store 0: fish sales
	public const int LOADGAME_MENU = 6;		// Menu 1: equipment
	public const int STORE_LURE = 7;		// Store 1: buy
	public const int HARBOR_REEL = 8;		// Store 2: sell
	public const int HARBOR_CHAPTER = 9;	// Store 3: repair
}

public enum _GuiStatus {
	GUI_STATINFO = 0, GUI_OPTION = 1, GUI_BUCKSSHOP = 3, GUI_FISHSALES = 5,
	GUI_INVENTORY = 6, GUI_SHOP = 7, GUI_SALES = 8, GUI_LEVELUP = 9
}

// GlobalData.GameStatus values.
public class OBJ_STATE {
	public const int MENU = 0;		// on the map-select screen
	public const int FISHING = 1;	// launching or at sea
	public const int QUEST = 2;		// a frame or sub-scene opened from a panel
}

public enum _PreGameStatus { MY_BASEMENT = OBJ_STATE.MENU, FISHING = OBJ_STATE.FISHING, QUEST = OBJ_STATE.QUEST }

/// <summary>
/// Kept across loads. Made by the start scene, or by the first Instance() call; on its start it
/// builds the prefab sets and string tables from the data files and loads the profile.
/// </summary>
public class GlobalData : MonoBehaviour {

	public class _DeviceModel {
		public const int IPHONE = 0;		// 320x480
		public const int IPHONE4 = 1;		// 640x960
		public const int ANDROID = 2;		// any other phone
		public const int IPAD = 3;			// 4:3
		public const int GALAXY_TAB = 4;	// 600x1024
	}

	public enum _Language { LAN_EN = 0, LAN_KR, LAN_JP }

	public enum _Layer { UI = 10 }

	// Ids in textSetup.
	public enum _Text { LEVELUP_6 = 70, LEVELUP_7 = 71 }

	public class Option {
		public float soundVolume = 1f;
		public float musicVolume = 1f;
		public float reelPosX = 200f;		// reel position in UI units
		public float reelPosY = -300f;
	}

	// A string table read from a data file of "id<TAB>text" lines ("\n" marks a line break).
	public class TextSetup {
		Dictionary<int, string> texts = new Dictionary<int, string>();

		public TextSetup(string file) {
			foreach (string[] r in ReadData(file))
				texts[FileIO.I(r[0])] = r[1].Replace("\\n", "\n");
		}

		public string GetString(int id) {
			string s;
			return texts.TryGetValue(id, out s) ? s : string.Empty;
		}
	}

	// The profile: a text file of tab-separated lines under persistentDataPath.
	public class FileIO {
		string tutorialLine;

		public static string ProfilePath {
			get { return Path.Combine(Application.persistentDataPath, "profile.txt"); }
		}

		public void DataSave() {
			GlobalData g = GlobalData.Instance();
			StringWriter w = new StringWriter();
			w.WriteLine(Line("option", g.option.soundVolume, g.option.musicVolume, g.option.reelPosX, g.option.reelPosY));
			if (g.tutorial != null) {
				string s = string.Empty;
				foreach (bool b in g.tutorial.tutorialLevel) s += b ? "1" : "0";
				tutorialLine = Line("tutorial", s, g.tutorial.HelpEquipCount);
			}
			if (tutorialLine != null) w.WriteLine(tutorialLine);
			w.WriteLine(Line("quests", Join(g.questState)));
			w.WriteLine(Line("achieve", Join(Achievement.progress)));
			g.player.Write(w);
			File.WriteAllText(ProfilePath, w.ToString());
		}

		// Replaces the player and the saved state with the profile's; a missing profile gives a new player.
		public void DataLoad() {
			GlobalData g = GlobalData.Instance();
			if (g.player != null) Destroy(g.player.holder);
			g.player = new Player();
			g.option = new Option();
			g.questState = (int[])g.questStart.Clone();
			System.Array.Clear(Achievement.progress, 0, Achievement.progress.Length);
			tutorialLine = null;
			if (!File.Exists(ProfilePath)) {
				g.player.NewPlayer();
				return;
			}
			foreach (string s in File.ReadAllLines(ProfilePath)) {
				string[] r = s.Split('\t');
				switch (r[0]) {
				case "option":
					g.option.soundVolume = F(r[1]);
					g.option.musicVolume = F(r[2]);
					g.option.reelPosX = F(r[3]);
					g.option.reelPosY = F(r[4]);
					break;
				case "tutorial":
					tutorialLine = s;
					break;
				case "quests":
					for (int i = 1; i < r.Length && i <= g.questState.Length; i++) g.questState[i-1] = I(r[i]);
					break;
				case "achieve":
					for (int i = 1; i < r.Length && i <= Achievement.progress.Length; i++) Achievement.progress[i-1] = I(r[i]);
					break;
				default:
					g.player.Read(r);
					break;
				}
			}
		}

		internal void SetTutorial(TutorialManager t) {
			if (tutorialLine == null) return;
			string[] r = tutorialLine.Split('\t');
			for (int i = 0; i < r[1].Length && i < t.tutorialLevel.Length; i++) t.tutorialLevel[i] = r[1][i] == '1';
			t.HelpEquipCount = I(r[2]);
		}

		internal static string Line(params object[] v) {
			string[] s = new string[v.Length];
			for (int i = 0; i < v.Length; i++) s[i] = System.Convert.ToString(v[i], CultureInfo.InvariantCulture);
			return string.Join("\t", s);
		}

		static string Join(int[] a) {
			return string.Join("\t", System.Array.ConvertAll(a, x => x.ToString()));
		}

		internal static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
		internal static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}

	// The free, ad-supported build; the paid variant is a purchase, so nothing here turns it off.
	public static bool freeVersion = true;
	// The ad banner has been set up this session.
	public static bool bannerSetUp;
	public static float scrHeight;

	private static GlobalData s_Instance = null;

	public TutorialManager tutorial;
	public AudioSource BackMusic;			// the music source of the current scene
	public int GuiStatus;
	public Option option;
	public FileIO fileIO;
	public TextSetup textSetup;
	public TextSetup questTextSetup;
	public ObjectSetup rodObject;
	public ObjectSetup lineObject;
	public ObjectSetup lureObject;
	public ObjectSetup itemObject;
	public ObjectSetup fishObject;
	public ObjectSetup questObject;

	internal const int QUEST_ENABLED = 1, QUEST_NEW = 2, QUEST_CLEARED = 4;
	internal int[] questState;				// per quest id: QUEST_ENABLED | QUEST_NEW | QUEST_CLEARED
	int[] questStart;						// the state a new player starts with
	internal Player player;
	internal GameData gameData;

	int gameStatus = OBJ_STATE.MENU;
	int preGameStatus = OBJ_STATE.MENU;
	bool ready;

	public static GlobalData Instance() {
		if (s_Instance == null) {
			s_Instance = FindObjectOfType(typeof(GlobalData)) as GlobalData;
			if (s_Instance == null)
				s_Instance = new GameObject("GlobalData").AddComponent<GlobalData>();
		}
		s_Instance.Init();
		return s_Instance;
	}

	void Awake() {
		s_Instance = this;
		Init();
	}

	void Start() {
		if (tutorial != null) fileIO.SetTutorial(tutorial);
		// The start scene goes on to the title.
		if (Application.loadedLevel == 0)
			Application.LoadLevel(1);
	}

	// Runs once, from Awake or from an Instance() call that comes before it.
	void Init() {
		if (ready) return;
		ready = true;
		DontDestroyOnLoad(gameObject);
		scrHeight = Screen.height;
		option = new Option();
		textSetup = new TextSetup("messages.txt");
		questTextSetup = new TextSetup("quest_text.txt");

		rodObject = MakeSet("RodObject", "rods.txt", delegate(GameObject go, string[] r) {
			RodData d = go.AddComponent<RodData>();
			d.id = FileIO.I(r[0]); d.rodname = r[1]; d.power = FileIO.I(r[2]); d.duration = FileIO.F(r[3]);
			d.coins = FileIO.I(r[4]); d.bucks = FileIO.I(r[5]); d.rank = FileIO.I(r[6]);
			d.CurMaxDuration = d.CurDuration = d.duration;
			go.AddComponent<MeshRenderer>();
		});
		lineObject = MakeSet("LineObject", "lines.txt", delegate(GameObject go, string[] r) {
			LineData d = go.AddComponent<LineData>();
			d.id = FileIO.I(r[0]); d.linename = r[1]; d.tension = FileIO.I(r[2]); d.length = FileIO.F(r[3]);
			d.coins = FileIO.I(r[4]); d.bucks = FileIO.I(r[5]); d.rank = FileIO.I(r[6]);
			d.CurMaxLength = d.CurLength = d.length;
			go.AddComponent<MeshRenderer>();
		});
		lureObject = MakeSet("LureObject", "lures.txt", delegate(GameObject go, string[] r) {
			LureData d = go.AddComponent<LureData>();
			d.id = FileIO.I(r[0]); d.lurename = r[1]; d.coins = FileIO.I(r[2]); d.bucks = FileIO.I(r[3]);
			d.level = FileIO.I(r[4]); d.fishLevelPercent = Ints(r[5]);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Rigidbody>();
		});
		itemObject = MakeSet("ItemObject", "items.txt", delegate(GameObject go, string[] r) {
			ItemData d = go.AddComponent<ItemData>();
			d.id = FileIO.I(r[0]); d.itemname = r[1]; d.coins = FileIO.I(r[2]); d.coinFree = FileIO.I(r[3]);
			d.bucks = FileIO.I(r[4]); d.levelCost = Ints(r[5]); d.itemInfo = r[6];
			go.AddComponent<MeshRenderer>();
		});
		fishObject = MakeSet("FishObject", "fish.txt", delegate(GameObject go, string[] r) {
			FishData d = go.AddComponent<FishData>();
			d.id = FileIO.I(r[0]); d.Fishname = r[1]; d.map = FileIO.I(r[2]); d.level = FileIO.I(r[3]);
			d.minWeight = FileIO.F(r[4]); d.maxWeight = FileIO.F(r[5]); d.price = FileIO.I(r[6]);
			d.power = FileIO.I(r[7]); d.exp = FileIO.I(r[8]);
			go.AddComponent<MeshRenderer>();
		});
		List<int> start = new List<int>();
		questObject = MakeSet("QuestObject", "quests.txt", delegate(GameObject go, string[] r) {
			QuestData d = go.AddComponent<QuestData>();
			d.id = FileIO.I(r[0]); d.questTitle = r[1]; d.infoText = FileIO.I(r[2]); d.targetCount = FileIO.I(r[3]);
			d.targetWeight = FileIO.F(r[4]); d.rewardExp = FileIO.I(r[5]); d.rewardCoin = FileIO.I(r[6]); d.rewardBuck = FileIO.I(r[7]);
			start.Add(r[8] == "1" ? QUEST_ENABLED : 0);
		});
		questStart = start.ToArray();

		gameData = new GameData();
		fileIO = new FileIO();
		fileIO.DataLoad();
	}

	// A set of inactive prefabs under this object, one per data line, in id order.
	ObjectSetup MakeSet(string name, string file, System.Action<GameObject, string[]> fill) {
		GameObject root = new GameObject(name);
		root.transform.parent = transform;
		ObjectSetup set = root.AddComponent<ObjectSetup>();
		List<string[]> rows = ReadData(file);
		set.objectList = new GameObject[rows.Count];
		for (int i = 0; i < rows.Count; i++) {
			GameObject go = new GameObject(rows[i][1]);
			go.transform.parent = root.transform;
			fill(go, rows[i]);
			go.active = false;
			set.objectList[i] = go;
		}
		return set;
	}

	static List<string[]> ReadData(string file) {
		List<string[]> rows = new List<string[]>();
		string path = Path.Combine(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data"), file);
		foreach (string s in File.ReadAllLines(path))
			if (s.Length > 0 && s[0] != '#') rows.Add(s.Split('\t'));
		return rows;
	}

	static int[] Ints(string s) {
		return System.Array.ConvertAll(s.Split(','), FileIO.I);
	}

	public int Language {
		get {
			SystemLanguage l = Application.systemLanguage;
			if (l == SystemLanguage.Korean) return (int)_Language.LAN_KR;
			if (l == SystemLanguage.Japanese) return (int)_Language.LAN_JP;
			return (int)_Language.LAN_EN;
		}
	}

	public int DeviceModel {
		get {
			int s = Mathf.Min(Screen.width, Screen.height);
			int l = Mathf.Max(Screen.width, Screen.height);
			if (l * 3 <= s * 4) return _DeviceModel.IPAD;
			if (s == 600 && l == 1024) return _DeviceModel.GALAXY_TAB;
			if (l <= 480) return _DeviceModel.IPHONE;
			if (s == 640 && l == 960) return _DeviceModel.IPHONE4;
			return _DeviceModel.ANDROID;
		}
	}

	// 0: the old low-resolution devices.
	public int Generation {
		get { return DeviceModel == _DeviceModel.IPHONE ? 0 : 1; }
	}

	// Half the height of the UI camera, whose view is 640 units wide.
	public float HalfCamerHeight {
		get { return 320f * Screen.height / Screen.width; }
	}

	public float GetAspectRatio() {
		return (float)Screen.width / Screen.height;
	}

	// A y laid out for the 480x800 screen, moved to the current aspect ratio.
	public static float ConvertRatioPointY(float y) {
		return y * 0.6f * Screen.height / Screen.width;
	}

	public int GameStatus {
		get { return gameStatus; }
		set {
			if (value == gameStatus) return;
			preGameStatus = gameStatus;
			gameStatus = value;
		}
	}

	// The value GameStatus held before its last change.
	public int PreGameStatus {
		get { return preGameStatus; }
	}

	// The start scene's music is an AudioSource on this object; the title removes it.
	public void DestroyLogo() {
		if (audio != null) Destroy(audio);
	}

	// A new copy of quest prefab i, marked as in progress when the player holds that quest.
	public GameObject GetQuestData(int i) {
		GameObject go = questObject.GetObject(i);
		QuestData q = go.GetComponent<QuestData>();
		q.Progressed = player.FindQuest(q.id) >= 0;
		return go;
	}

	// Unlocking marks the quest NEW until it is accepted.
	public void SetQuestEnable(int questId, bool enable) {
		if (!enable)
			questState[questId] &= ~(QUEST_ENABLED | QUEST_NEW);
		else if ((questState[questId] & QUEST_ENABLED) == 0)
			questState[questId] |= QUEST_ENABLED | QUEST_NEW;
	}
}
