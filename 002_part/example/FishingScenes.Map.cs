// The host's part of the fishing game: the map-select screen and the scenes added over it.
using UnityEngine;

public static partial class FishingScenes
{
	// The map-select world lies at z 1000, seen from the overview at z 500; markers (x, y) there.
	static readonly Vector2[] markers = {
		new Vector2(-120, 150), new Vector2(100, 200), new Vector2(-100, -50), new Vector2(120, 20),
		new Vector2(0, -230), new Vector2(-110, -170), new Vector2(110, -170)
	};
	static readonly string[] markerNames = { "Map0", "Map1", "Map2", "Map3", "Map4", "Store", "Harbor" };

	// ---- scene 2: map select ----

	/// <summary>The map-select screen as MapSelectManager's fields need it.</summary>
	public static void MapSelect()
	{
		Kept();
		float h = GlobalData.Instance().HalfCamerHeight;
		Cam("UICamera", null, 0, 0, -500, null, h);
		MapSelectCamera cam = Add<MapSelectCamera>("MapCamera", null, 0, 0, 500);
		cam.gameObject.AddComponent<Camera>();
		cam.gameObject.tag = "MainCamera";
		cam.mapPosition = new Vector3[5];
		for (int i = 0; i < 5; i++) cam.mapPosition[i] = new Vector3(markers[i].x, markers[i].y, 800);

		MapSelectManager m = Add<MapSelectManager>("MapSelectManager", null, 0, 0, 0);
		m.gameObject.tag = "TouchObject";
		Sound(m.gameObject, "ButtonSound");
		m.cam = cam;
		m.sceneRoot = new GameObject("MapSelectRoot");
		Quad("Island", m.sceneRoot.transform, 0, 0, 1010, "MapSelectIsland");
		m.mapPointer = new MapPointer[7];
		for (int i = 0; i < 7; i++) {
			MapPointer p = Quad(markerNames[i] + "Pointer", m.sceneRoot.transform, markers[i].x, markers[i].y, 1000, "MapPointer").AddComponent<MapPointer>();
			p.gameObject.tag = "TouchObject";
			p.index = i;
			p.manager = m;
			m.mapPointer[i] = p;
		}
		m.uiBack = Quad("UIBack", null, 0, 0, 20, "UIBack");
		m.uiBack.renderer.material.color = new Color(0, 0, 0, 0.8f);
		m.layOut = Add<UILayOut>("LayOut", null, 0, 0, -1);
		m.menuButton = Add<UIMenuButton>("MenuButton", null, 0, 0, -1);
		m.mapInfoUI = Add<UIMapInfo>("MapInfo", null, 0, 0, -1);
		m.fullVersion = Add<FullVersionButton>("FullVersion", null, 0, 0, -1);
		m.popupPrefab = PopupPrefab();
		m.backMusic = Sound(new GameObject("BackMusic"), "MapSelectMusic");
		m.backMusic.loop = true;
		m.loading = LoadingPrefab();

		new GameObject("TouchManager").AddComponent<TouchManager>();
	}

	// ---- scene 12: harbor quest board (added over map select) ----

	/// <summary>The quest board; everything under the manager, which destroys itself on close.</summary>
	public static void QuestBoard()
	{
		QuestSceneManager q = Add<QuestSceneManager>("QuestScene", null, 0, 0, -3);
		q.gameObject.tag = "TouchObject";
		Sound(q.gameObject, null);
		Transform r = q.transform;
		q.soundEffect = Clips("QuestEffect", 2);
		q.guiSkin = new GUISkin();
		q.popupPrefab = PopupPrefab();
		q.boardProcess = Add<QuestBoardProcess>("QuestBoard", r, 0, 0, -3);
		q.boardProcess.fishTextures = Mats("QuestFish", 51);
		q.backPlane = Quad("QuestBackPlane", r, 0, 0, 2, "QuestBackPlane").AddComponent<BackPlaneControl>();
		q.questInfoRoot = new GameObject("QuestInfoRoot");
		q.questInfoRoot.transform.parent = r;
		q.questInfoPopup = Add<QuestInfoPopup>("QuestInfoPopup", q.questInfoRoot.transform, 0, 0, -4);
	}
}
