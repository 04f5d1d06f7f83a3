// The host's part of the fishing game: the fish collection, the fishing UI and the five maps.
using UnityEngine;

public static partial class FishingScenes
{
	// ---- scene 11: fish collection (added over the title or map select) ----

	/// <summary>The fish net; everything under the manager, which its opener destroys.</summary>
	public static void FishNet()
	{
		FishNetManager f = Add<FishNetManager>("FishNet", null, 0, 0, -3);
		f.gameObject.tag = "TouchObject";
		Transform r = f.transform;
		GameObject back = Quad("FishNetBack", r, 0, 0, 3, "FishNetBack");
		GameObject names = Add<Transform>("MenuNames", back.transform, 0, 0, 2).gameObject;
		MenuNameManager menu = Add<MenuNameManager>("MenuName", names.transform, 0, 0, 2);
		menu.menuName = new GameObject[3];
		for (int i = 0; i < 3; i++) menu.menuName[i] = Quad("MenuName" + i, menu.transform, -200 + 200 * i, GlobalData.Instance().HalfCamerHeight - 100, 2, "MenuName" + i);
		Map_FishChange en = menu.gameObject.AddComponent<Map_FishChange>();
		en.En = Mat("FishNetBackEn");
		en.TeEn = new Texture2D(512, 512) { name = "MenuNameEn" };
		f.netFrame = Add<UI_FishNetFrame>("NetFrame", r, 0, 0, -3);
		f.netFrame.spriteMan = Sprites("FishNetSprites", r, 1024, 1024);
		Add<UI_FishPopupFrame>("FishPopupFrame", r, 0, 0, -3).spriteMan = Sprites("FishPopupSprites", r, 1024, 1024);
	}

	// ---- scene 3: fishing UI (added over a map) ----

	/// <summary>The fishing flow and its UI: reel, catch popup, splash message, touch dispatch.</summary>
	public static void FishingUI()
	{
		Kept();
		float h = GlobalData.Instance().HalfCamerHeight;
		Cam("UICamera", null, 0, 0, -500, null, h);
		GameState g = Add<GameState>("GameState", null, 0, 0, 0);
		g.gameObject.tag = "TouchObject";
		g.reel = Add<UIReel>("Reel", null, 0, 0, 0);
		g.reel.spriteMan = Sprites("ReelSprites", null, 1024, 1024);
		g.popup = Add<PopupDisplay>("CatchPopup", null, 0, 0, 0);
		g.popup.spriteMan = Sprites("PopupSprites", null, 1024, 1024);
		g.popup.spritePopupMan = Sprites("PopupButtonSprites", null, 1024, 1024);

		g.waterSpark = Add<WaterSpark>("WaterSpark", null, 0, 0, 0);
		g.waterSpark.waterSparks = new GameObject[4];
		for (int i = 0; i < 4; i++) g.waterSpark.waterSparks[i] = Quad("Spark" + i, g.waterSpark.transform, -150 + 100 * i, 0, 0, "WaterSpark");
		g.waterSpark.messagePlane = Quad("SparkMessage", g.waterSpark.transform, 0, 137, 0, "SparkMessage");
		g.waterSpark.gameObject.active = false;
		foreach (Transform t in g.waterSpark.transform) t.gameObject.active = false;

		g.splashPrefab = Prefab("Splash", () => Quad("Splash", null, 0, 0, 0, "Splash"));

		SelectUIControl select = Quad("SelectUI", null, 0, 0, -1, "SelectUI").AddComponent<SelectUIControl>();
		select.popupUI = Add<UIMapSelectPopup>("MapSelectPopup", select.transform, 0, 0, -2);
		g.selectUI = select;
		g.popupPrefab = PopupPrefab();

		new GameObject("TouchManager").AddComponent<TouchManager>();
	}

	// ---- scenes 4-8: the maps ----

	/// <summary>Map index: its setting, camera, rod, lure with its line end and fish body, walls.</summary>
	public static void Map(int index)
	{
		Kept();
		MapSetting m = Add<MapSetting>("Map" + index, null, 0, 0, 0);
		Add<Camera>("EditorCamera", m.transform, 0, 5, -20);	// child 0: removed by MapSetting
		Sound(m.gameObject, null);
		m.mapIndex = index;
		m.soundEffect = Clips("Ambience", 3);
		m.backMusic = Sound(Add<Transform>("BackMusic", m.transform, 0, 0, 0).gameObject, "MapMusic" + index);
		m.backMusic.loop = true;
		m.waterParticle0 = Add<ParticleControl>("WaterParticle0", m.transform, -3, -1.5f, 5);
		m.waterParticle1 = Add<ParticleControl>("WaterParticle1", m.transform, 3, -1.5f, 10);
		Quad("Water", m.transform, 0, -1.5f, 10, "Water" + index).transform.localScale = new Vector3(40, 1, 40);
		Cam("Main Camera", m.transform, 0, 1, -14, "MainCamera", 0);

		RodControl rod = Quad("Rod", m.transform, 0, 0, -11, "Rod").AddComponent<RodControl>();
		rod.rodEdgePos = Add<Transform>("RodEdge", rod.transform, 0, 0.5f, -10);
		rod.rodEdgePos.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		SpringJoint spring = rod.rodEdgePos.gameObject.AddComponent<SpringJoint>();

		lureControl lure = Add<lureControl>("LureHolder", m.transform, 0, 0.4f, -10);
		Add<Transform>("LineEnd", lure.transform, 0, -0.5f, -12);	// child 0: the line's bend
		Rigidbody body = lure.gameObject.AddComponent<Rigidbody>();
		lure.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
		lure.gameObject.AddComponent<HingeJoint>();
		spring.connectedBody = body;
		lure.rodEdge = rod.rodEdgePos;
		lure.fishManager = Add<Transform>("FishBody", m.transform, 0, -2, 0).gameObject;
		lure.fishManager.AddComponent<Rigidbody>().useGravity = false;
		lure.dummyBody = Add<Rigidbody>("DummyBody", m.transform, 0, -1.5f, 0);
		lure.dummyBody.isKinematic = true;

		// The right shore: a lure meeting it turns the fish toward -x.
		GameObject wall = Add<Transform>("RightShore", m.transform, 3.5f, -1.5f, 10).gameObject;
		wall.transform.localScale = new Vector3(0.5f, 4, 40);
		wall.AddComponent<BoxCollider>().isTrigger = true;
		wall.AddComponent<SplineColliderDraw>().draw = true;
	}
}
