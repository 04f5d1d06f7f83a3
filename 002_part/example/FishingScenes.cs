// The host's part of the fishing game: its scenes built in code, by build index, as the Unity scenes
// held them (objects, components, inspector references, prefabs, tags, blank placeholder art).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class FishingScenes
{
	static bool described;
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	/// <summary>Registers every scene and the describers of what labels and sprites show.</summary>
	public static void Register()
	{
		if (!described) {
			described = true;
			Host.Describers.Add(go => {
				SpriteText t = go.GetComponent<SpriteText>();
				return t != null && !string.IsNullOrEmpty(t.Text) ? "text \"" + t.Text.Replace("\n", "\\n") + "\"" : null;
			});
			Host.Describers.Add(go => RF_SpriteManager.ShownSpriteOf(go) != null ? "sprite" : null);
		}
		Engine.RegisterScene(0, "start", StartScene);
		Engine.RegisterScene(1, "title", Title);
		Engine.RegisterScene(2, "mapselect", MapSelect);
		Engine.RegisterScene(3, "fishingui", FishingUI);
		for (int i = 0; i < 5; i++) {
			int map = i;
			Engine.RegisterScene(4 + i, "map" + i, () => Map(map));
		}
		Engine.RegisterScene(11, "fishnet", FishNet);
		Engine.RegisterScene(12, "quest", QuestBoard);
	}

	// ---- scene 0: the start (logo) scene ----

	/// <summary>GlobalData (with the logo music the title removes) and the tutorial, both kept across
	/// loads; GlobalData's start loads the title.</summary>
	public static void StartScene()
	{
		GameObject g = new GameObject("GlobalData");
		GlobalData data = g.AddComponent<GlobalData>();
		Sound(g, "LogoMusic").loop = true;

		GameObject root = new GameObject("Tutorial");
		TutorialManager t = Add<TutorialManager>("TutorialManager", root.transform, 0, 0, 0);
		t.spriteMan = Sprites("TutorialSprites", root.transform, 1024, 1024);
		t.spriteDevice = Sprites("DeviceSprites", root.transform, 1024, 1024);
		t.tutorialMat = Mats("Tutorial", LANGUAGES);
		t.popupPrefab = PopupPrefab();
		data.tutorial = t;
	}

	/// <summary>What the start scene leaves behind, for a scene loaded without it.</summary>
	static void Kept()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(TutorialManager)) == null)
			StartScene();
		if (UnityEngine.Object.FindObjectOfType(typeof(UIFrameProcess)) == null)
			FrameProcess();
	}

	// ---- scene 1: the title ----

	/// <summary>The title menu, its layout, the how-to-play pages, and the frames process.</summary>
	public static void Title()
	{
		Kept();
		float h = GlobalData.Instance().HalfCamerHeight;
		Cam("UICamera", null, 0, 0, -500, "UITITLECAM", h);
		Camera main = Cam("Main Camera", null, 0, 0, -500, "MainCamera", 0);

		GameObject back = Quad("Background", null, 0, 0, 10, "TitleBackground");
		back.AddComponent<MateriaChange>().mat = Mats("TitleBackground", LANGUAGES + 2);
		GameObject logo = Quad("TitleLogo", null, 0, h - 200, 5, "TitleLogo");
		logo.AddComponent<Title_Change>().free = Mat("TitleLogoFree");

		UITitleSprite sprite = Add<UITitleSprite>("TitleSprite", null, 0, 0, 0);
		sprite.spriteMan = Sprites("TitleSprites", null, 1024, 1024);
		sprite.backPlane = Quad("TitleBackPlane", null, 0, 0, 1, "TitleBackPlane");
		sprite.renmenexZoneIcon = Quad("PromotionIcon", null, -240, h - 30, 0, "PromotionIcon").transform;

		SpriteText version = Label("VersionText", null, 250, -h + 20, "v1.0");
		TextSpriteSelector sel = version.gameObject.AddComponent<TextSpriteSelector>();
		sel.fontText = new TextAsset[LANGUAGES];
		for (int i = 0; i < LANGUAGES; i++) sel.fontText[i] = new TextAsset("font" + i) { name = "Font" + i };
		sel.fontMaterial = Mats("Font", LANGUAGES);

		GameObject howTo = new GameObject("HowTo");
		int gab = GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.IPAD ? 720 : 640;	// as TitleControl steps them
		for (int i = 0; i < 4; i++)
			Quad("Page" + (i + 1), howTo.transform, gab * i, 0, 0, "HowToPage" + (i + 1)).AddComponent<RF_MaterialChange>().En = Mat("HowToPageEn" + (i + 1));

		TitleControl title = Add<TitleControl>("TitleControl", null, 0, 0, 0);
		title.gameObject.tag = "TouchObject";
		Sound(title.gameObject, "TitleMusic").loop = true;
		title.titleSprite = sprite;
		title.titleLayOut = Add<UILayOut>("LayOut", null, 0, 0, -1);
		title.howTo = howTo.transform;
		title.mainCam = main;
		title.loading = LoadingPrefab();

		new GameObject("TouchManager").AddComponent<TouchManager>();
	}

	/// <summary>The frames process and its frames, kept across loads (UIFrameProcess keeps itself).</summary>
	static void FrameProcess()
	{
		GameObject root = new GameObject("UIFrameProcess");
		root.tag = "TouchObject";
		Transform r = root.transform;
		UIFrameProcess f = root.AddComponent<UIFrameProcess>();
		Sound(root, null);
		f.soundEffect = Clips("FrameEffect", 9);
		f.popupPrefab = PopupPrefab();
		GlobalData g = GlobalData.Instance();
		f.rodObject = g.rodObject;
		f.lineObject = g.lineObject;
		f.itemObject = g.itemObject;

		f.frameObject = Add<UIFrameObject>("FrameObject", r, 0, 0, -2);
		f.frameStatOption = Add<UI_FrameStatOption>("FrameStatOption", r, 0, 0, -2);

		// Held inactive, as the scene kept it: UIFrameProcess turns it on when it opens the fish
		// sales; that first activation wakes the manager, then the panel under it.
		GameObject sales = Add<Transform>("FishSales", r, 0, 0, -2).gameObject;
		UISalesObject so = Add<UISalesObject>("SalesObject", sales.transform, 0, 0, 0);
		so.spriteMan = Sprites("SalesSprites", so.transform, 1024, 1024);
		so.spriteManButton = Sprites("SalesButtonSprites", so.transform, 1024, 1024);
		so.spSalesNumber = Label("SalesNumber", so.transform, 100, 60, "");
		so.spSalesCoins = Label("SalesCoins", so.transform, 100, 0, "");
		so.spTotalCoins = Label("TotalCoins", so.transform, 100, -60, "");
		f.frameSalesFish = sales.AddComponent<UISalesManager>();
		sales.tag = "TouchObject";
		f.frameSalesFish.popupPrefab = f.popupPrefab;
		f.frameSalesFish.salesObject = so;
		sales.SetActiveRecursively(false);

		f.bucksShop = Add<UIBucksShop>("BucksShop", r, 0, 0, -2);
		f.bucksShop.gameObject.tag = "TouchObject";
		f.bucksShop.spMan = Sprites("BucksShopSprites", f.bucksShop.transform, 1024, 1024);
		f.bucksShop.popupPrefab = f.popupPrefab;

		f.backPlane = Quad("FrameBackPlane", r, 0, 0, 5, "FrameBackPlane").AddComponent<BackPlaneControl>();
		f.itemName = Add<ItemNameManager>("ItemName", r, 0, 0, -2);

		// The item models sit in their own space, seen by the object camera.
		f.frameRoot = new GameObject("FrameRoot");
		f.frameRoot.transform.parent = r;
		f.frameRoot.transform.position = new Vector3(0, -2000, 0);
		f.objRoot = Add<Transform>("ObjRoot", f.frameRoot.transform, 0, -2000, 0);
		f.rodPos = Slots("RodPos", f.frameRoot.transform, -1990);
		f.linePos = Slots("LinePos", f.frameRoot.transform, -1990);
		f.lurePos = Slots("LurePos", f.frameRoot.transform, -2000);
		f.itemPos = Slots("ItemPos", f.frameRoot.transform, -2000);
		f.objectCamera = Cam("ObjectCamera", r, 0, -2000, -10, null, 0).gameObject;
		f.mainCamera = Cam("FrameCamera", r, 0, 0, -500, null, GlobalData.Instance().HalfCamerHeight).gameObject;
		f.upCamera = Cam("UpCamera", r, 0, 0, -600, null, GlobalData.Instance().HalfCamerHeight).gameObject;
	}

	/// <summary>Slot 0 the centre, 1 the next (right), 2 the previous (left).</summary>
	static Transform[] Slots(string name, Transform parent, float y)
	{
		Transform[] t = new Transform[3];
		float[] x = { 0, 3, -3 };
		for (int i = 0; i < 3; i++) t[i] = Add<Transform>(name + i, parent, x[i], y, 0);
		return t;
	}

	// ---- prefabs ----

	/// <summary>The message popup: a "Popup" root with the UIPopupMessage on its child 0.</summary>
	public static GameObject PopupPrefab()
	{
		return Prefab("Popup", () => {
			GameObject p = new GameObject("Popup");
			Add<UIPopupMessage>("PopupMessage", p.transform, 0, 0, -20).gameObject.layer = 8;
			return p;
		});
	}

	/// <summary>The loading plane shown while a scene loads.</summary>
	public static GameObject LoadingPrefab()
	{
		return Prefab("Loading", () => {
			GameObject p = Quad("Loading", null, 0, 0, -30, "Loading");
			p.AddComponent<loadingPlane>();
			p.AddComponent<MateriaChange>().mat = Mats("Loading", LANGUAGES + 2);
			return p;
		});
	}

	/// <summary>A prefab asset made once per engine run.</summary>
	static GameObject Prefab(string key, Func<GameObject> make)
	{
		GameObject p;
		if (!prefabs.TryGetValue(key, out p) || p == null)
			prefabs[key] = p = Engine.MakePrefab(make());
		return p;
	}

	// ---- building blocks ----

	const int LANGUAGES = 3;

	static T Add<T>(string name, Transform parent, float x, float y, float z) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	/// <summary>A blank material with a blank texture of a plain size.</summary>
	static Material Mat(string name, int w = 512, int h = 512)
	{
		return new Material(Shader.Find("Transparent/Diffuse")) { name = name, mainTexture = new Texture2D(w, h) { name = name } };
	}

	static Material[] Mats(string name, int n)
	{
		Material[] m = new Material[n];
		for (int i = 0; i < n; i++) m[i] = Mat(name + i);
		return m;
	}

	/// <summary>An object drawn by a placeholder renderer.</summary>
	static GameObject Quad(string name, Transform parent, float x, float y, float z, string mat)
	{
		GameObject go = Add<Transform>(name, parent, x, y, z).gameObject;
		go.AddComponent<MeshRenderer>().material = Mat(mat);
		return go;
	}

	/// <summary>A sprite manager drawing with a blank w x h texture.</summary>
	static RF_SpriteManager Sprites(string name, Transform parent, int w, int h)
	{
		GameObject go = Add<Transform>(name, parent, 0, 0, 0).gameObject;
		go.layer = 8;
		go.AddComponent<MeshRenderer>().material = Mat(name, w, h);
		return go.AddComponent<RF_SpriteManager>();
	}

	static SpriteText Label(string name, Transform parent, float x, float y, string text)
	{
		SpriteText t = Add<SpriteText>(name, parent, x, y, 0);
		t.Text = text;
		return t;
	}

	static AudioSource Sound(GameObject go, string clip)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		if (clip != null) a.clip = new AudioClip(clip, 60);
		return a;
	}

	static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] c = new AudioClip[n];
		for (int i = 0; i < n; i++) c[i] = new AudioClip(name + i, 1);
		return c;
	}

	/// <summary>A camera; orthographic with that half height when half is above 0.</summary>
	static Camera Cam(string name, Transform parent, float x, float y, float z, string tag, float half)
	{
		Camera c = Add<Camera>(name, parent, x, y, z);
		if (tag != null) c.gameObject.tag = tag;
		c.orthographic = half > 0;
		if (half > 0) c.orthographicSize = half;
		return c;
	}
}
