using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Runs the game: level setup, player, enemies, saucers, explosions, lives, game over and play again

[System.Serializable]
public class Manager : MonoBehaviour {
	
	public Color normalColor = new Color(0.2f, 1.0f, 0.3f, 1.0f);
	public Color uiColor = new Color(0.2f, 0.8f, 1.0f, 1.0f);
	public Material lineMaterial;
	public Material dotMaterial;
	public float lineWidth = 2.0f;
	public float capLength = 0.0f;
	public int uiDepth = 1;
	public float playerViewDistance = 200.0f;
	public float fieldSize = 1000.0f;
	public int enemyLimit = 10;
	public int extraLifeLimit = 5;
	public int startLives = 3;
	public int numberOfObstacles = 40;
	public float saucerChance = 0.03f;	// Chance per second of a saucer, when none is around
	public GameObject player;
	public GameObject enemyTank;
	public GameObject saucer;
	public GameObject obstacle;
	public GameObject tankPart;
	public GameObject explosion;
	public GameObject title;
	public GameObject volcano;
	public Collider ground;
	
	[HideInInspector] public List<Transform> objects = new List<Transform>();	// Everything that moves with the field wrap
	[HideInInspector] public List<Transform> enemies = new List<Transform>();
	
	public static Manager use;
	public static Transform playerTransform;
	public static Collider playerCollider;
	public static Collider groundCollider;
	public static VectorLine mountainLine;
	public static bool playerHit;
	public static int lives;
	// Scores that give an extra life; the last is never reached, so the counter can't run past the end
	public static int[] bonusLifeScores = {15000, 50000, 100000, 250000, 500000, 1000000, int.MaxValue};
	public static int bonusCounter;
	public static int enemyCount;				// Enemies made since the game started
	public static int currentNumberOfEnemies;
	public static float enemySpeedMod;
	public static float enemyRotationMod;
	
	Vector3 volcanoPosition;
	GameObject titleObject;
	
	void Awake () {
		use = this;
		volcanoPosition = volcano.transform.localPosition;
	}
	
	IEnumerator Start () {
		ground.name = "Ground";
		groundCollider = ground;
		
		UI.use.StartUp();
		UI.use.SetText(0, "enemy in range");
		UI.use.SetText(1, "motion blocked by object");
		UI.use.SetText(2, "game over");
		UI.use.ShowLine(1, false);
		
		Vector.SetLineParameters (normalColor, lineMaterial, lineWidth, capLength, 0, LineType.Discrete, Joins.None);
		ScalePointsToScreen(LineData.use.mountainPoints);
		mountainLine = Vector.MakeLine("Mountains", LineData.use.mountainPoints);
		Vector.DrawLine(mountainLine);
		
		for (var i = 0; i < numberOfObstacles; i++) {
			Vector3 pos;
			do pos = new Vector3(Random.Range(-fieldSize/2, fieldSize/2), 0, Random.Range(-fieldSize/2, fieldSize/2));
			while (pos.sqrMagnitude < 2500);	// Keep the player's start clear
			var thisObstacle = (GameObject)Instantiate(obstacle, pos, Quaternion.Euler(0, Random.Range(0, 360.0f), 0));
			((ObstacleControl)thisObstacle.GetComponent(typeof(ObstacleControl))).shapeNumber = Random.Range(0, 4);
			ArrayAdd(thisObstacle.transform, objects);
		}
		
		var thisPlayer = (GameObject)Instantiate(player, Vector3.zero, Quaternion.identity);
		playerTransform = thisPlayer.transform;
		playerCollider = thisPlayer.collider;
		titleObject = (GameObject)Instantiate(title, Vector3.zero, Quaternion.identity);
		NewGame();
		
		yield return null;	// The title has made its line now
		titleObject.SendMessage("Activate", false);
		
		while (true) {
			yield return new WaitForSeconds(1);
			if (playerHit) continue;
			UI.use.ShowLine(0, EnemyInRange());
			if (currentNumberOfEnemies == 0) StartCoroutine(MakeEnemy());
			if (Random.value < saucerChance && !GameObject.Find("Saucer")) MakeSaucer();
		}
	}
	
	void NewGame () {
		lives = startLives;
		bonusCounter = 0;
		enemyCount = 0;
		currentNumberOfEnemies = 0;
		enemySpeedMod = 0;
		enemyRotationMod = 0;
		playerHit = false;
		UI.use.score = 0;
		UI.use.AddToScore(0);
		UI.use.PrintHighScore();
		UI.use.SetLives(lives);
		UI.use.SetReticlePositions(0);
		StartCoroutine(MakeEnemy());
	}
	
	// Puts the transform in the first free slot (or a new one at the end) and returns its index, which stays valid until ArrayRemove
	public int ArrayAdd (Transform thisTransform, List<Transform> list) {
		for (var i = 0; i < list.Count; i++) {
			if (list[i] == null) {
				list[i] = thisTransform;
				return i;
			}
		}
		list.Add(thisTransform);
		return list.Count-1;
	}
	
	// Frees the slot without moving the others, so indices held elsewhere stay right
	public void ArrayRemove (int index, List<Transform> list) {
		list[index] = null;
	}
	
	bool EnemyInRange () {
		for (var i = 0; i < enemies.Count; i++)
			if (enemies[i] != null && (enemies[i].position - playerTransform.position).sqrMagnitude < playerViewDistance * playerViewDistance) return true;
		return false;
	}
	
	// A spot at this distance from the player, at least 20 units from any other object
	Vector3 SpotNearPlayer (float distance) {
		Vector3 spot;
		bool free;
		do {
			spot = playerTransform.position + Quaternion.Euler(0, Random.Range(0, 360.0f), 0) * Vector3.forward * distance;
			spot.y = 0;
			free = true;
			for (var i = 0; i < objects.Count; i++)
				if (objects[i] != null && (objects[i].position - spot).sqrMagnitude < 400) free = false;
		} while (!free);
		return spot;
	}
	
	public IEnumerator MakeEnemy () {
		if (currentNumberOfEnemies >= enemyLimit) yield break;
		currentNumberOfEnemies++;
		enemyCount++;
		yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
		Instantiate(enemyTank, SpotNearPlayer(Random.Range(0.4f, 0.8f) * playerViewDistance), Quaternion.Euler(0, Random.Range(0, 360.0f), 0));
	}
	
	void MakeSaucer () {
		Instantiate(saucer, SpotNearPlayer(0.9f * playerViewDistance), Quaternion.Euler(0, Random.Range(0, 360.0f), 0));
	}
	
	public void MakeParticleExplosion (Transform thisTransform) {
		Destroy(Instantiate(explosion, thisTransform.position, thisTransform.rotation), 1.0f);
	}
	
	// Seven parts fly apart from where the tank was; each gets its line before its Start runs
	public void MakeTankExplosion (Vector3 position, Quaternion rotation) {
		for (var i = 0; i < 7; i++) {
			var part = (GameObject)Instantiate(tankPart, position, rotation);
			part.transform.Translate(LineData.use.partLocations[i]);
			((TankPart)part.GetComponent(typeof(TankPart))).line = Vector.MakeLine("TankPart", LineData.use.partPoints[i]);
			part.rigidbody.velocity = (part.transform.position - position + Vector3.up * 3) * Random.Range(2.0f, 4.0f);
		}
	}
	
	public IEnumerator PlayerHit (Vector3 hitPoint) {
		if (playerHit) yield break;
		playerHit = true;
		lives--;
		UI.use.SetLives(lives);
		UI.use.SetReticlePositions(10000);
		UI.use.ShowLine(0, false);
		Destroy(Instantiate(explosion, hitPoint, Quaternion.identity), 1.0f);
		yield return new WaitForSeconds(3);
		
		// The level starts again around the player: enemies and saucers go, new enemies come
		for (var i = 0; i < enemies.Count; i++) if (enemies[i] != null) enemies[i].SendMessage("DestroySelf", true);
		for (var i = 0; i < objects.Count; i++) if (objects[i] != null && objects[i].name == "Saucer") objects[i].SendMessage("DestroySelf", true);
		if (lives > 0) {
			playerHit = false;
			UI.use.SetReticlePositions(0);
			StartCoroutine(MakeEnemy());
			yield break;
		}
		
		// Game over: the title shows until Fire starts a new game
		titleObject.transform.position = playerTransform.position + playerTransform.forward * 20 + Vector3.up * 3;
		titleObject.transform.rotation = playerTransform.rotation * Quaternion.Euler(0, 180, 0);
		titleObject.SendMessage("Activate", true);
		UI.use.ShowLine(2, true);
		while (!Input.GetButtonDown("Fire")) yield return null;
		titleObject.SendMessage("Activate", false);
		UI.use.ShowLine(2, false);
		NewGame();
	}
	
	// Moves every object with the player's wrap; one that leaves the field comes back in on the other side
	public void MoveObjects (Vector3 amount) {
		for (var i = 0; i < objects.Count; i++) {
			if (objects[i] == null) continue;
			var pos = objects[i].position + amount;
			if (pos.x > fieldSize/2) pos.x -= fieldSize;
			else if (pos.x < -fieldSize/2) pos.x += fieldSize;
			if (pos.z > fieldSize/2) pos.z -= fieldSize;
			else if (pos.z < -fieldSize/2) pos.z += fieldSize;
			objects[i].position = pos;
		}
	}
	
	// Screen shapes are laid out on a 64 by 48 grid: the height sets the scale, and the grid is centred across the width
	public void ScalePointsToScreen (Vector2[] points) {
		float scale = Screen.height / 48.0f;
		for (var i = 0; i < points.Length; i++)
			points[i] = new Vector2((points[i].x - 32) * scale + Screen.width * 0.5f, points[i].y * scale);
	}
	
	// Moves the camera's vanishing point by offset, in fractions of the screen, by shifting its view rectangle
	public void ShiftVanishingPoint (Camera cam, Vector2 offset) {
		var r = cam.rect;
		cam.rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
	}
	
	// The volcano rides along with the player's camera, where it sat in the scene
	public void SetVolcanoParent (Transform parent) {
		volcano.transform.parent = parent;
		volcano.transform.localPosition = volcanoPosition;
		volcano.transform.localRotation = Quaternion.identity;
	}
}
