// Tests of the tank game (001): each part of play through the scene as the example builds it, then the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared helpers for the tank tests: loading a scene with a known seed and high score, running
/// time in frames, and finding vector lines by object name.
/// </summary>
public static class Game {
	public static void Load (string scene = "tank", int highScore = 0) {
		Engine.Reset();
		// The high score is stored before the scene loads so the UI reads it at start.
		PlayerPrefs.SetInt("HighScore", highScore);
		// A fixed seed makes obstacle and enemy placement the same in every run.
		Random.seed = 5;
		TankScenes.Register();
		Engine.LoadScene(scene);
		// One step lets the scene's start code run before a test looks at it.
		Engine.Step();
	}

	/// <summary>
	/// Converts seconds to 0.02 s frames, rounded: 0.1 s gives 5 frames, 0.04 s gives 2, and 1.5 s
	/// gives 75.
	/// </summary>
	public static void Seconds (float s) { Engine.Run((int)(s / 0.02f + 0.5f)); }
	public static Transform Player { get { return Manager.playerTransform; } }
	/// <summary>
	/// Finds the first VectorObject with this name; the helpers below assume it exists.
	/// </summary>
	public static VectorObject LineObject (string name) { return (VectorObject)System.Array.Find(Object.FindObjectsOfType(typeof(VectorObject)), v => v.name == name); }
	public static VectorLine Line (string name) { return LineObject(name).line; }
	/// <summary>
	/// The tests read these lines' heights against 0 and 10000, the two positions the scripts move
	/// them between.
	/// </summary>
	public static float LineY (string name) { return LineObject(name).transform.position.y; }
	public static bool Shown (string name) { return LineObject(name).renderer.enabled; }
	public static int Count (string name) { return Engine.Objects.FindAll(g => g.name == name).Count; }
	public static string Score { get { return Line("Score").text; } }

	/// <summary>
	/// Reads an instance field by reflection, public or not, so a test can check values with no
	/// accessor.
	/// </summary>
	public static T Field<T> (object o, string name) {
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	// The first enemy, once it has faded in
	public static EnemyTankControl Enemy () {
		// Steps up to 300 frames until every counted enemy has a live object in the list.
		for (var i = 0; i < 300 && Manager.currentNumberOfEnemies > Manager.use.enemies.FindAll(e => e != null).Count; i++) Engine.Step();
		// 0.6 s, 30 frames, covers the fade-in.
		Seconds(0.6f);
		return Manager.use.enemies.Find(e => e != null).GetComponent<EnemyTankControl>();
	}

	// Puts a stopped object d units ahead of the player, facing it or facing away
	public static void Ahead (MonoBehaviour mover, float d, bool facing = false) {
		// The mover is disabled so its own update cannot move or turn the object after it is
		// placed.
		mover.enabled = false;
		mover.transform.position = Player.position + Player.forward * d;
		// A 180-degree turn about y makes it face back toward the player.
		mover.transform.rotation = Player.rotation * Quaternion.Euler(0, facing ? 180 : 0, 0);
	}

	public static void Fire () {
		// Held for one frame and released for one, so the script sees a single press.
		Feed.Hold("Fire");
		Engine.Step();
		Feed.Release("Fire");
		Engine.Step();
	}
}

// Every test also fails if a script threw (the engine logs it and goes on, as Unity does)
public abstract class GameTest : System.IDisposable {
	/// <summary>
	/// Runs after every test and fails it if any script error was logged.
	/// </summary>
	public void Dispose () { Assert.Empty(Engine.Errors); }
}

public class PlayTests : GameTest {
	/// <summary>
	/// The field is built with 40 obstacles and the HUD lines.
	/// </summary>
	[Fact]
	public void LevelStartsWithFieldHudAndKeptHighScore () {
		Game.Load(highScore: 4321);
		Game.Seconds(0.1f);
		Assert.Equal(40, Engine.Objects.FindAll(g => g.name == "Obstacle" && g.GetComponent<ObstacleControl>()).Count);
		Assert.Equal(Manager.mountainLine, Game.Line("Mountains"));
		Assert.Equal(60, Game.Line("UI").pointCount);
		Assert.NotNull(GameObject.Find("RadarLine"));
		Assert.Equal(3, Manager.lives);
		var shown = Host.Show("");
		// The score is zero-padded to four digits, and the stored high score is shown as it was.
		Assert.Contains("Score (0.00, 0.00, 0.00): renderer, score    0000", shown);
		Assert.Contains("high score    4321", shown);
	}

	[Fact]
	public void DrivingMovesTurnsAndObstaclesBlock () {
		Game.Load();
		Feed.Axis("Vertical", 1);
		// Full forward for 1 s covers about 15 units.
		Game.Seconds(1);
		Assert.InRange(Game.Player.position.z, 14, 16);
		Feed.Axis("Vertical", 0);
		Feed.Axis("Horizontal", 1);
		Game.Seconds(1);
		// Turning at about 40 degrees per second.
		Assert.InRange(Game.Player.eulerAngles.y, 35, 45);
		Feed.Axis("Horizontal", 0);
		// KeyLeft and KeyRight together turn the tank on the spot, adding about 20 degrees in 0.5
		// s without moving it.
		Feed.Axis("KeyLeft", 1);
		Feed.Axis("KeyRight", -1);
		var before = Game.Player.position;
		Game.Seconds(0.5f);
		Assert.Equal(before, Game.Player.position);
		Assert.InRange(Game.Player.eulerAngles.y, 55, 65);

		Feed.Axis("KeyLeft", 0);
		Feed.Axis("KeyRight", 0);
		Game.Player.rotation = Quaternion.identity;
		Assert.Equal(10000, Game.LineY("Chars2"));
		// An obstacle is put 14 units straight ahead so the drive runs into it.
		Manager.use.objects[0].position = Game.Player.position + Vector3.forward * 14;
		Feed.Axis("Vertical", 1);
		Game.Seconds(1.5f);
		// Chars2 comes to height 0 once the tank is blocked, and stays there while forward input
		// keeps pressing into the obstacle.
		Assert.Equal(0, Game.LineY("Chars2"));
		before = Game.Player.position;
		Game.Seconds(5);
		Assert.InRange(Game.Player.position.z - before.z, -0.01f, 0.01f);
		Assert.Equal(0, Game.LineY("Chars2"));
		Feed.Axis("Vertical", -1);
		// Reversing for 3 s frees the tank and moves Chars2 back to 10000.
		Game.Seconds(3);
		Assert.Equal(10000, Game.LineY("Chars2"));
	}

	[Fact]
	public void FireLaunchesShellAndWaitsFireDelayWhileReticleBlinks () {
		Game.Load();
		foreach (var o in Manager.use.objects) o.position += Vector3.down * 100;	// A clear field
		Game.Fire();
		Assert.Equal(1, Game.Count("Shell(Clone)"));
		var shell = GameObject.Find("Shell(Clone)").transform;
		var z = shell.position.z;
		Game.Seconds(0.1f);
		// The shell covers more than 10 units in 0.1 s.
		Assert.True(shell.position.z > z + 10);
		var heights = new HashSet<float>();
		// While the fire delay runs, the reticle alternates between heights 0 and 10000.
		for (var i = 0; i < 50; i++) { Engine.Step(); heights.Add(Game.LineY("ReticleNormal")); }
		Assert.Equal(new HashSet<float>{0, 10000}, heights);
		// A second press during the delay launches no new shell.
		Game.Fire();
		Assert.Equal(1, Game.Count("Shell(Clone)"));
		Game.Seconds(2);
		Assert.Equal(0, Game.LineY("ReticleNormal"));
		// After the delay, holding JoystickButton3 fires as well.
		Feed.Hold("JoystickButton3");
		Game.Seconds(0.04f);
		Assert.Equal(2, Game.Count("Shell(Clone)"));
	}

	[Fact]
	public void EnemiesFadeInRoamAttackAndShowInSightsAndOnRadar () {
		Game.Load();
		Manager.enemyCount = 40;	// The last band: it attacks at once
		// Waits up to 300 steps for the first enemy to be made.
		for (var i = 0; i < 300 && Manager.use.enemies.Count == 0; i++) Engine.Step();
		var enemy = Manager.use.enemies[0];
		Engine.Step();
		// A new enemy starts stretched taller than 10 and shrinks to normal scale within 1 s.
		Assert.True(enemy.localScale.y > 10);
		Game.Seconds(1);
		Assert.Equal(Vector3.one, enemy.localScale);
		Assert.Equal(0, Game.LineY("Chars1"));
		var start = enemy.position;
		var enemyShell = false;
		// Every shell is destroyed each step so that nothing gets hit; the loop stops once an
		// enemy shell has been seen.
		for (var i = 0; i < 1500 && !enemyShell; i++) {
			Engine.Step();
			foreach (ShellControl s in Object.FindObjectsOfType(typeof(ShellControl))) {
				enemyShell |= s.firedBy == "Enemy";
				Object.Destroy(s.gameObject);
			}
		}
		Assert.True(enemyShell);
		// By then the enemy has moved from its start and aims within 5 degrees of the player.
		Assert.True(Vector3.Angle(Game.Player.position - enemy.position, enemy.forward) < 5);
		Assert.NotEqual(start, enemy.position);

		Manager.playerHit = true;	// No more shots at the player
		Game.Ahead(enemy.GetComponent<EnemyTankControl>(), 40);
		Game.Seconds(0.2f);
		// With an enemy 40 units ahead, the active reticle replaces the normal one.
		Assert.True(Game.Shown("ReticleActive"));
		Assert.False(Game.Shown("ReticleNormal"));
		Game.Seconds(60);
		// Over a minute, the count of enemies in play grows to 2.
		Assert.Equal(2, Manager.currentNumberOfEnemies);
	}

	/// <summary>
	/// A tank hit with one enemy in play scores 1000, and the saucer adds 5000.
	/// </summary>
	[Fact]
	public void ShotEnemyBreaksIntoSevenPartsAndSaucerDisintegrates () {
		Game.Load();
		var enemy = Game.Enemy();
		Game.Ahead(enemy, 40);
		Game.Fire();
		Game.Seconds(0.5f);
		Assert.Equal(7, Game.Count("TankPart(Clone)"));
		Assert.Equal("score    1000", Game.Score);
		// Unity's == treats a destroyed object as null.
		Assert.True(enemy == null);
		Game.Seconds(5);
		Assert.Equal(0, Game.Count("TankPart(Clone)"));

		Manager.use.SendMessage("MakeSaucer");
		Game.Seconds(0.1f);
		var saucer = (SaucerControl)Object.FindObjectOfType(typeof(SaucerControl));
		Assert.Equal("Saucer", saucer.name);
		Game.Ahead(saucer, 40);
		Game.Fire();
		Game.Seconds(0.5f);
		Assert.Equal("score    6000", Game.Score);
		// The saucer is renamed "Destroyed" when hit and removed within 3 s.
		Assert.Equal("Destroyed", saucer.name);
		Game.Seconds(3);
		Assert.True(saucer == null);
	}

	[Fact]
	public void HitsCostLivesThenGameOverTitleHighScoreAndNewGame () {
		Game.Load(highScore: 100);
		var enemy = Game.Enemy();
		UI.use.AddToScore(3000);
		// Placed 30 units ahead and facing the player so that its shot hits.
		Game.Ahead(enemy, 30, true);
		enemy.SendMessage("Fire");
		Game.Seconds(0.5f);
		Assert.True(Manager.playerHit);
		Assert.Equal(2, Manager.lives);
		// 3 s later the hit state is over, the enemy that hit is gone, and the reticle is back at
		// 0.
		Game.Seconds(3);
		Assert.False(Manager.playerHit);
		Assert.True(enemy == null);
		Assert.Equal(0, Game.LineY("ReticleNormal"));

		Manager.lives = 1;
		Game.Ahead(Game.Enemy(), 30, true);
		Manager.use.enemies.Find(e => e != null).SendMessage("Fire");
		// Losing the last life brings up the title, clears all enemies, and no new ones come over
		// the next 5 s.
		Game.Seconds(3.5f);
		Assert.Equal(0, Manager.lives);
		Assert.True(Game.Shown("Title"));
		Assert.Equal(0, Game.LineY("Chars3"));
		Assert.Equal(0, Manager.currentNumberOfEnemies);
		Game.Seconds(5);
		Assert.Equal(0, Manager.currentNumberOfEnemies);

		// Fire on the title starts a new game, keeping the 3000 reached as the high score.
		Game.Fire();
		Assert.False(Game.Shown("Title"));
		Assert.Equal(3, Manager.lives);
		Assert.Equal("score    0000", Game.Score);
		Assert.Equal("high score    3000", Game.Line("Highscore").text);
		Application.Quit();
		Engine.Reset();
		// PlayerPrefs survive Engine.Reset, so 3000 was stored.
		Assert.Equal(3000, PlayerPrefs.GetInt("HighScore", 0));
	}

	[Fact]
	public void LinesScenePrintsSegmentsAndSplineFollowsSpheres () {
		// The lines scene reports by printing to the console, so the output is captured and put
		// back in finally.
		var output = new StringWriter();
		var stdout = System.Console.Out;
		System.Console.SetOut(output);
		try { Game.Load("lines"); }
		finally { System.Console.SetOut(stdout); }
		Assert.Equal("49 25", output.ToString().Trim());
		var spline = Game.Line("Spline");
		// The spline has 251 points; its first point is on Sphere1, and after each step its last
		// point comes back to that sphere.
		Assert.Equal(251, spline.pointCount);
		var sphere = GameObject.Find("Sphere1").transform;
		Assert.Equal(sphere.position, spline.points3[0]);
		sphere.position = new Vector3(3, 9, 1);
		Engine.Step();
		Assert.Equal(sphere.position, spline.points3[0]);
		Assert.True(Vector3.Distance(sphere.position, spline.points3[250]) < 0.001f);

		// With points instead of a line, the points spline follows the spheres too
		var test = (lineTest)Object.FindObjectOfType(typeof(lineTest));
		test.usePoints = true;
		// Start is called again so the spline is rebuilt as points.
		test.Start();
		sphere.position = new Vector3(-2, 4, 0);
		Engine.Step();
		Assert.Equal(sphere.position, ((VectorPoints)test.splinePoints).points3[0]);
	}
}

public class RuleTests : GameTest {
	[Fact]
	public void ArrayAddFillsFreedSlotsAndKeepsIndices () {
		Game.Load();
		var list = new List<Transform>();
		var t = new Transform[5];
		for (var i = 0; i < 5; i++) t[i] = new GameObject("T" + i).transform;
		Assert.Equal(0, Manager.use.ArrayAdd(t[0], list));
		Assert.Equal(1, Manager.use.ArrayAdd(t[1], list));
		Assert.Equal(2, Manager.use.ArrayAdd(t[2], list));
		// Removing a slot leaves null there, so the indices of the other entries stay the same.
		Manager.use.ArrayRemove(1, list);
		Assert.Null(list[1]);
		Assert.Equal(t[2], list[2]);
		// The next add reuses the free slot 1, and the one after it appends at 3.
		Assert.Equal(1, Manager.use.ArrayAdd(t[3], list));
		Assert.Equal(3, Manager.use.ArrayAdd(t[4], list));
	}

	[Fact]
	public void FieldWrapMovesEveryObjectAndBringsLeaversInOnTheOtherSide () {
		// MoveObjects shifts every object and skips null entries.
		Game.Load();
		var objects = Manager.use.objects;
		objects[0].position = new Vector3(100, 0, 100);
		objects[1].position = new Vector3(-300, 0, 450);
		objects[2] = null;
		// A shift of -500 in x takes 100 to -400, while -300 reaches -800 and wraps by 1000 to
		// 200.
		Manager.use.MoveObjects(new Vector3(-500, 0, 0));
		Assert.Equal(new Vector3(-400, 0, 100), objects[0].position);
		Assert.Equal(new Vector3(200, 0, 450), objects[1].position);

		// Driving past a quarter of the field wraps the player by half of it, and the objects with it
		Game.Player.position = new Vector3(0, 0, 248);
		// From z 248, 15 frames at about 15 units per second pass z 250, so the player wraps by
		// -500 to about -247.5.
		objects[0].position = new Vector3(10, 0, 0);
		objects[1].position = new Vector3(10, 0, 400);
		Feed.Axis("Vertical", 1);
		Game.Seconds(0.3f);
		Assert.InRange(Game.Player.position.z, -250, -245);
		// The objects move by -500 in z too: 0 to -500 and 400 to -100.
		Assert.Equal(new Vector3(10, 0, -500), objects[0].position);
		Assert.Equal(new Vector3(10, 0, -100), objects[1].position);
	}

	[Fact]
	public void ScoresPadAndBonusLivesStopAtTheLimit () {
		Game.Load();
		UI.use.AddToScore(42);
		Assert.Equal("score    0042", Game.Score);
		Assert.Equal("high score    0042", Game.Line("Highscore").text);
		// Reaching 15000 passes the first bonus threshold, which gives a fifth... a fourth life.
		UI.use.AddToScore(15000);
		Assert.Equal(4, Manager.lives);
		Assert.Equal(1, Manager.bonusCounter);
		UI.use.AddToScore(100000);
		Assert.Equal(5, Manager.lives);
		// Lives stop at 5, but the bonus counter still moves on past each threshold.
		UI.use.AddToScore(100000);
		Assert.Equal(5, Manager.lives);
		Assert.Equal(3, Manager.bonusCounter);
		for (var i = 0; i < 4; i++) UI.use.AddToScore(500000);
		// The counter stops at the last entry, int.MaxValue, which no score can pass.
		Assert.Equal(Manager.bonusLifeScores.Length - 1, Manager.bonusCounter);
		Assert.Equal(int.MaxValue, Manager.bonusLifeScores[Manager.bonusCounter]);
	}

	[Theory]
	[InlineData("Enemy", 3, 3000)]
	[InlineData("SuperEnemy", 2, 4000)]
	public void TankHitScoresByKindTimesEnemiesAround (string kind, int around, int points) {
		// The score is the kind's points times the enemies in play: an Enemy gives 1000 × 3 = 3000
		// and a SuperEnemy 2000 × 2 = 4000.
		Game.Load();
		var enemy = Game.Enemy();
		enemy.name = kind;
		Manager.currentNumberOfEnemies = around;
		Game.Ahead(enemy, 40);
		Game.Fire();
		Game.Seconds(0.5f);
		Assert.Equal(points, UI.use.score);
	}

	[Theory]
	[InlineData(0, 20, 0.9f)]
	[InlineData(4, 12, 0.7f)]
	[InlineData(10, 7, 0.4f)]
	[InlineData(30, 4, 0.2f)]
	[InlineData(60, 2, 0.15f)]
	public void DifficultyBandsFollowEnemiesMade (int made, float inaccuracy, float stop) {
		// The enemies already made pick the band, which sets the new enemy's aim spread and its
		// chance to stop.
		Game.Load();
		Manager.enemyCount = made;
		var enemy = Game.Enemy();
		Assert.Equal(inaccuracy, Game.Field<float>(enemy, "inaccuracyLimit"));
		Assert.Equal(stop, Game.Field<float>(enemy, "stopChance"));
	}

	[Fact]
	public void RadarLightsEnemiesInRangeAsTheSweepPasses () {
		Game.Load();
		var enemy = Game.Enemy();
		var dots = Game.Line("RadarDots");
		var radar = (PlayerRadar)Object.FindObjectOfType(typeof(PlayerRadar));
		// Half the view distance ahead puts the enemy in radar range.
		Game.Ahead(enemy, Manager.use.playerViewDistance / 2);
		var i = 0;
		while (i++ < 200 && dots.colors[0] != Manager.use.uiColor) Engine.Step();
		// The sweep angle is read from the radar's z rotation and measured back from straight up.
		float sweep = 360 - radar.myTransform.eulerAngles.z;
		Assert.InRange(sweep, 0, 45);	// Lit in the 45 degrees behind the sweep line, the enemy being straight ahead
		// The dot sits straight above the radar centre, half the radar size times the screen
		// height away.
		Assert.True((radar.radarPosition + new Vector2(0, Screen.height * radar.radarSize / 2) - dots.points2[0]).magnitude < 0.01f);

		// Out of range it fades and is not lit again
		Game.Ahead(enemy, Manager.use.playerViewDistance + 10);
		Game.Seconds(0.1f);
		// For 250 steps after leaving range, the dot never shows the lit colour.
		for (i = 0; i < 250; i++) {
			Engine.Step();
			Assert.NotEqual(Manager.use.uiColor, dots.colors[0]);
		}
	}
}
