// Host part of the tank game (001): builds in code what its Unity scenes held ("tank" and "lines"), with blank placeholder art.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Builds the tank game's two scenes in code and registers a describer so line objects can report
/// what they show.
/// </summary>
public static class TankScenes {
	public static void Register () {
		Engine.RegisterScene(0, "tank", BuildTank);
		Engine.RegisterScene(1, "lines", BuildLines);
		// DescribeLine is a static method, so delegates to it compare equal and Contains stops
		// repeated Register calls from adding it twice.
		if (!Host.Describers.Contains(DescribeLine)) Host.Describers.Add(DescribeLine);
	}

	// A line shows its text if it has one, else its point count; nothing while its renderer is off.
	static string DescribeLine (GameObject go) {
		var v = go.GetComponent<VectorObject>();
		// Returns null for any object without a VectorObject.
		return v ? v.Describe() : null;
	}

	public static string DataDir () {
		// Walks up from the app's base directory, then from the working directory, and returns the
		// first ancestor holding 001_part/data. Each Asset call repeats this search.
		foreach (var start in new[]{AppContext.BaseDirectory, Directory.GetCurrentDirectory()})
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "001_part", "data"))) return Path.Combine(d.FullName, "001_part", "data");
		// Reached only when neither chain of parent directories has the folder, so every asset
		// load fails at that point.
		throw new DirectoryNotFoundException("001_part/data");
	}

	static TextAsset Asset (string name) {
		// For example, "tank" loads 001_part/data/tank.bytes from the directory DataDir finds.
		return TextAsset.FromFile(Path.Combine(DataDir(), name + ".bytes"));
	}

	static TextAsset[] Assets (string name, int count) {
		var a = new TextAsset[count];
		// Numbering starts at 0, so Assets("obstacle", 4) loads obstacle0 through obstacle3.
		for (var i = 0; i < count; i++) a[i] = Asset(name + i);
		return a;
	}

	static GameObject Child (GameObject parent, string name, Vector3 localPosition) {
		var go = new GameObject(name);
		// The parent is set before localPosition, so the position given is taken relative to the
		// parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static void Box (GameObject go, Vector3 size, Vector3 center) {
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
	}

	static Rigidbody Body (GameObject go, bool gravity) {
		var body = go.AddComponent<Rigidbody>();
		body.useGravity = gravity;
		return body;
	}

	static void BuildTank () {
		var lineData = new GameObject("LineData");
		var data = lineData.AddComponent<LineData>();
		data.tank = Asset("tank");
		data.tankRadar = Asset("tankRadar");
		data.supertank = Asset("supertank");
		data.shell = Asset("shell");
		data.saucer = Asset("saucer");
		// Four obstacle shapes match Manager's Random.Range(0, 4) pick of shapeNumber.
		data.obstacles = Assets("obstacle", 4);
		// Seven parts match the seven pieces MakeTankExplosion spawns.
		data.tankParts = Assets("tankPart", 7);
		data.title = Asset("title");
		data.mountains = Asset("mountains");
		data.life = Asset("life");

		new GameObject("MoveObject").AddComponent<MoveObject>();
		var demoCam = new GameObject("DemoCamera").AddComponent<Camera>();
		demoCam.transform.position = new Vector3(0, 20, -60);
		var volcano = new GameObject("Volcano");
		volcano.AddComponent<MeshRenderer>();
		volcano.transform.position = new Vector3(0.297f, 0.1f, 1);
		var ground = new GameObject("Ground");
		// The ground is 1 unit thick and centred at y -2, so its top is at y -1.5. Manager keeps
		// this collider as groundCollider.
		Box(ground, new Vector3(100000, 1, 100000), new Vector3(0, -2, 0));

		var uiObject = new GameObject("UI");
		var uiCam = uiObject.AddComponent<Camera>();
		uiCam.orthographic = true;
		uiObject.AddComponent<AudioSource>();
		// The RadarSweep child becomes the transform that PlayerRadar is given to work on.
		uiObject.AddComponent<PlayerRadar>().myTransform = Child(uiObject, "RadarSweep", Vector3.zero).transform;
		uiObject.AddComponent<UI>().demoCam = demoCam;

		// Prefabs
		var shell = new GameObject("Shell");
		// The shell is built first because the player and enemy prefabs below take references to
		// it.
		Box(shell, new Vector3(0.5f, 0.5f, 0.5f), Vector3.zero);
		Body(shell, false);
		shell.AddComponent<AudioSource>();
		shell.AddComponent<ShellControl>();
		Engine.MakePrefab(shell);

		var player = new GameObject("Player");
		// The box is 4 wide, 4 high and 7 long, raised 1 unit by its centre.
		Box(player, new Vector3(4, 4, 7), new Vector3(0, 1, 0));
		Body(player, false);
		player.AddComponent<AudioSource>();
		var move = player.AddComponent<PlayerMove>();
		move.shell = shell;
		move.moveSpeed = 15;
		move.rotateSpeed = 40;
		move.engineAudio = Child(player, "EngineSound", Vector3.zero).AddComponent<AudioSource>();
		move.miscAudio = Child(player, "MiscSound", Vector3.zero).AddComponent<AudioSource>();
		Child(player, "PlayerCamera", new Vector3(0, 2, 0)).AddComponent<Camera>();
		Engine.MakePrefab(player);

		var enemy = new GameObject("EnemyTank");
		Box(enemy, new Vector3(4, 4, 7), new Vector3(0, 1, 0));
		Body(enemy, false);
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<AvoidObstacle>();
		// EnemyTankControl takes the shell as a Transform, while PlayerMove takes the GameObject.
		enemy.AddComponent<EnemyTankControl>().shell = shell.transform;
		Child(enemy, "Radar", new Vector3(0, 2.6f, -1.2f)).AddComponent<ObjectRotate>();
		Engine.MakePrefab(enemy);

		var saucer = new GameObject("Saucer");
		Box(saucer, new Vector3(6, 3, 6), Vector3.zero);
		Body(saucer, false);
		saucer.AddComponent<AudioSource>();
		saucer.AddComponent<AvoidObstacle>();
		saucer.AddComponent<SaucerControl>();
		Child(saucer, "SaucerShape", Vector3.zero).AddComponent<ObjectRotate>();
		Engine.MakePrefab(saucer);

		var obstacle = new GameObject("Obstacle");
		Box(obstacle, new Vector3(10, 10, 10), new Vector3(0, 3.5f, 0));
		obstacle.AddComponent<ObstacleControl>();
		Engine.MakePrefab(obstacle);

		var part = new GameObject("TankPart");
		Box(part, new Vector3(1, 1, 1), Vector3.zero);
		// Only the tank parts use gravity. MakeTankExplosion gives them an upward, outward
		// velocity, and gravity brings them back down.
		Body(part, true);
		part.AddComponent<TankPart>();
		Engine.MakePrefab(part);

		var explosion = new GameObject("Explosion");
		explosion.AddComponent<MeshRenderer>();
		explosion.AddComponent<AudioSource>();
		Engine.MakePrefab(explosion);

		var title = new GameObject("Title");
		title.AddComponent<TitleObject>();
		Engine.MakePrefab(title);

		var managerObject = new GameObject("Manager");
		// Manager is added last, once every object and prefab it refers to exists.
		var manager = managerObject.AddComponent<Manager>();
		manager.player = player;
		manager.enemyTank = enemy;
		manager.saucer = saucer;
		manager.obstacle = obstacle;
		manager.tankPart = part;
		manager.explosion = explosion;
		manager.title = title;
		manager.volcano = volcano;
		// This is the BoxCollider that Box added to the ground.
		manager.ground = ground.collider;
	}

	static void BuildLines () {
		new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -20);
		for (var i = 0; i < 9; i++) {
			var sphere = new GameObject("Sphere" + (i+1));
			sphere.AddComponent<MeshRenderer>();
			sphere.AddComponent<SphereCollider>();
			// The angle steps by 2π/9, spreading nine spheres evenly around an ellipse 8 units
			// across and 5 units high. For i = 0 the sphere sits at (8, 0, 0).
			float a = i * Mathf.PI * 2 / 9;
			sphere.transform.position = new Vector3(Mathf.Cos(a) * 8, Mathf.Sin(a) * 5, 0);
		}
		// Sphere names run from 1 to 9, while the loop index runs from 0 to 8.
		new GameObject("LineTest").AddComponent<lineTest>();
	}
}
