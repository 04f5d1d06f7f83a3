/*
 * Drives one enemy tank through its whole life. Start picks aim, stop and attack odds from the
 * bracket that Manager.enemyCount falls in, and may upgrade the tank to a faster SuperEnemy. It
 * then registers the tank in Manager's arrays, starts two repeating timers, fades the tank in, and
 * loops forever between attack runs and random turn-and-drive moves. The coroutines only set
 * currentSpeed, and FixedUpdate turns that into motion each physics step. Both sides read and
 * write avoidScript's isTurning, dontCheck and raycastDir flags, and DestroySelf unregisters the
 * tank with the indices saved in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyTankControl: MonoBehaviour {
	public float moveSpeed = 20.0f;
	public float rotateSpeed = 30.0f;
	public float accelerateSpeed = 1.0f;
	public float fireRate = 3.0f;
	public Transform shell;
	public AudioClip fireSound;

	/// <summary>
	/// Written only by ChangeSpeed and read by FixedUpdate; a negative value drives the tank
	/// backwards.
	/// </summary>
	private float currentSpeed;
	private VectorLine line;
	private Rigidbody myRigidbody;
	private Transform myTransform;
	private int enemyNumber;
	private int objectNumber;
	private float sqrDistance;
	private AvoidObstacle avoidScript;
	/// <summary>
	/// Holds the squared view distance, so DistanceCheck can compare it with sqrMagnitude without a
	/// square root.
	/// </summary>
	private float rangeLimit;
	private RaycastHit hit;
	private float inaccuracyLimit;
	private float stopChance;
	private float rotateChance;
	private float distanceTimer;
	private float breakoffTime;
	
	IEnumerator Start() {
		float attackChance;
		float attackAgainChance;
		float supertankChance;
		// For example, enemyCount 10 falls in the third bracket: 7 degree aim tolerance, 60%
		// attack chance and 10% SuperEnemy chance.
		if (Manager.enemyCount < 3) {
			inaccuracyLimit = 20.0f;
			stopChance = 0.9f;
			attackChance = 0; // Percent chance to attack Player
			attackAgainChance = 0; // Percent chance to attack Player again after making an attack run
			breakoffTime = 0; // This much time less to spend in attacking the Player
			supertankChance = 0; // Percent chance to be a SuperEnemy
		}
		else if (Manager.enemyCount < 6) {
			inaccuracyLimit = 12.0f;
			stopChance = 0.7f;
			attackChance = 0.3f;
			attackAgainChance = 0.1f;
			breakoffTime = 0;
			supertankChance = 0;
		}
		else if (Manager.enemyCount < 20) {
			inaccuracyLimit = 7.0f;
			stopChance = 0.4f;
			attackChance = 0.6f;
			attackAgainChance = 0.3f;
			breakoffTime = 1.0f;
			supertankChance = 0.1f;
		}
		else if (Manager.enemyCount < 40) {
			inaccuracyLimit = 4.0f;
			stopChance = 0.2f;
			attackChance = 0.75f;
			attackAgainChance = 0.6f;
			breakoffTime = 2.0f;
			supertankChance = 0.15f;
		}
		else {
			inaccuracyLimit = 2.0f;
			stopChance = 0.15f;
			attackChance = 0.9f;
			attackAgainChance = 0.7f;
			breakoffTime = 3.0f;
			supertankChance = 0.2f;
		}
		// The mods are added before the SuperEnemy multiplier, so 20 plus a mod of 2 becomes 22 *
		// 1.6 = 35.2.
		moveSpeed += Manager.enemySpeedMod;
		rotateSpeed += Manager.enemyRotationMod;
		avoidScript = (AvoidObstacle)GetComponent(typeof(AvoidObstacle));
		myTransform = transform;
		myRigidbody = rigidbody;
		rangeLimit = Manager.use.playerViewDistance * Manager.use.playerViewDistance;
		Physics.IgnoreCollision(collider, Manager.groundCollider);
		ObjectRotate rotateScript = (ObjectRotate)GetComponentInChildren(typeof(ObjectRotate));
		rotateScript.line = Vector.MakeLine("Radar", LineData.use.radarPoints);
		rotateScript.Startup();
		// supertankChance is 0 in the first two brackets, so no SuperEnemy appears while
		// enemyCount is below 6.
		if (Random.value < supertankChance) { // SuperEnemy!
			name = "SuperEnemy";
			line = Vector.MakeLine("EnemyTank", LineData.use.supertankPoints);
			moveSpeed *= 1.6f;
			rotateSpeed *= 1.6f;
			accelerateSpeed *= 0.75f;
			fireRate *= 0.65f;
			var pos = rotateScript.transform.localPosition;
			pos.z = -1.71f;
			rotateScript.transform.localPosition = pos;
			audio.pitch = 0.75f;
		}
		else {
			name = "Enemy";
			line = Vector.MakeLine("EnemyTank", LineData.use.tankPoints);
		}
		// Set up with Brightness.None while fading in, then set up again with Brightness.Fog once
		// the fade ends.
		VectorManager.ObjectSetup(gameObject, line, Visibility.Dynamic, Brightness.None);
		// These indices are kept so that DestroySelf can remove this tank from both arrays.
		objectNumber = Manager.use.ArrayAdd(myTransform, Manager.use.objects);
		enemyNumber = Manager.use.ArrayAdd(myTransform, Manager.use.enemies);
		// Every living tank calls MakeEnemy once after 60 s and then every 45 s.
		InvokeRepeating("ReinforcementTimer", 60, 45); // Start making reinforcements
		InvokeRepeating("DistanceCheck", 1.0f, 1.0f); // Check to see if we're too far from the Player
		// Fade-in
		var t = 0.0f;
		// t rises by 2 per second, so the fade from a thin 0.1 x 30 x 0.1 column to full size
		// takes about half a second.
		while (t < 1.0f) {
			t += Time.deltaTime * 2.0f;
			myTransform.localScale = Vector3.Lerp(new Vector3(0.1f, 30, 0.1f), Vector3.one, t);
			Vector.SetColor(line, Color.Lerp(Color.black, Manager.use.normalColor, t));
			yield return null;
		}
		VectorManager.ObjectSetup(gameObject, line, Visibility.Dynamic, Brightness.Fog);
		yield return new WaitForSeconds(Random.Range(0.5f, 1.2f));

		// Only the first move has a 40% turn chance; after any move the chance is set to 1.
		rotateChance = 0.4f;
		while (true) {
			var attacked = false; // So we can decide whether to make another attack run in a little while
			if (Random.value < attackChance) {
				yield return StartCoroutine(AttackPlayer());
				attacked = true;
			}
			// Moving is skipped only right after an attack that rolls at or below
			// attackAgainChance. Each move cycle adds 0.1 to attackChance, so a tank that starts
			// at 0 attacks more and more often.
			if (Random.value > attackAgainChance || attacked == false) {
				if (Random.value < rotateChance) yield return StartCoroutine(RotateSelf());
				yield return StartCoroutine(MoveSelf());
				rotateChance = 1.0f; // It's guaranteed we'll always rotate after moving
				attackChance += 0.1f; // We've rotated and moved and not a attacked, so there's now a better chance to attack the player
			}
		}
	}
	
	IEnumerator RotateSelf () {
		// dontCheck is raised only for the length of the turn of 45 to 179 degrees, either way.
		if (avoidScript.isTurning) yield break;
		var rotateAmount = Random.Range(45.0f, 179.0f) * ((Random.value >= 0.5f) ? -1.0f : 1.0f);
		avoidScript.dontCheck = true;
		yield return MoveObject.use.StartCoroutine(MoveObject.use.Rotation(myTransform, rotateAmount, rotateSpeed));
		avoidScript.dontCheck = false;
	}
	
	IEnumerator MoveSelf () {
		while (avoidScript.isTurning) yield return null;
		// The tank reverses 15% of the time. A reverse lasts 0.3 of the usual 3 to 6 seconds and
		// always ends in a stop.
		var dir = (Random.value >= 0.15f) ? 1.0f : -1.0f;
		avoidScript.raycastDir = (int)dir;
		yield return StartCoroutine(ChangeSpeed(currentSpeed, moveSpeed * Random.Range(0.75f, 1.0f) * dir));
		yield return new WaitForSeconds(Random.Range(3.0f, 6.0f) * ((dir != -1) ? 1.0f : 0.3f));
		if (Random.value < stopChance || dir == -1) yield return StartCoroutine(ChangeSpeed(currentSpeed, 0.0f));
		avoidScript.raycastDir = 1;
	}
	
	/// <summary>
	/// t grows by accelerateSpeed per second, so a change takes 1/accelerateSpeed seconds (about
	/// 1.33 s for a SuperEnemy at 0.75). Lerp clamps t, so the speed ends exactly at end.
	/// </summary>
	IEnumerator ChangeSpeed (float start, float end) {
		var t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime * accelerateSpeed;
			currentSpeed = Mathf.Lerp(start, end, t);
			yield return null;
		}
	}
	
	IEnumerator AttackPlayer () {
		var angleModify = 1.0f;
		var attackTimer = 0.0f;
		// For example, a roll of 15 minus a breakoffTime of 3 gives a 12 s attack.
		var timerEnd = Random.Range(12.0f, 18.0f) - breakoffTime;
		// A roll at or above stopChance makes the tank start moving at once; otherwise it waits 2
		// to 4 s.
		var moveTime = (Random.value >= stopChance) ? 0.0f : Random.Range(2.0f, 4.0f);
		var isFiring = false;
		var isMoving = false;
		while (attackTimer < timerEnd) {
			var angle = Vector3.Angle(Manager.playerTransform.position - myTransform.position, myTransform.forward);
			// The sign of the player's local x picks the turn direction. Because the tolerance is
			// scaled by angleModify, which falls 0.15 per second to a floor of 0.1, a 7 degree
			// limit tightens to 0.7 degrees after 6 s.
			if (angle > inaccuracyLimit * angleModify && !avoidScript.isTurning)
				myTransform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed * Mathf.Sign(myTransform.InverseTransformPoint(Manager.playerTransform.position).x));
			// Firing starts the first time the aim is within the unscaled limit, and repeats every
			// fireRate seconds until CancelInvoke, even if the aim later drifts.
			if (angle <= inaccuracyLimit && !isFiring) {
				InvokeRepeating("Fire", 0.01f, fireRate);
				isFiring = true;
			}
			angleModify = Mathf.Max(0.1f, angleModify - Time.deltaTime * 0.15f);
			attackTimer += Time.deltaTime;
			if (!isMoving) if (attackTimer >= moveTime || avoidScript.isTurning) {
				StartCoroutine(ChangeSpeed(currentSpeed, moveSpeed * Random.Range(0.75f, 1.0f)));
				isMoving = true;
			}
			if (angle > 45.0f && attackTimer > 6) { // If the player's roughly behind us and we've started attacking, stop checking
				break;
			}
			yield return null;
		}
		CancelInvoke("Fire");
		// The first branch runs only when the timer ran out; a break on the player being behind
		// leads to a full stop or to half speed.
		if (attackTimer >= timerEnd) rotateChance = 1.0f; // Finished attacking, so rotate before moving again
		else if (Random.value < stopChance) yield return StartCoroutine(ChangeSpeed(currentSpeed, 0.0f));
		else yield return StartCoroutine(ChangeSpeed(currentSpeed, currentSpeed * 0.5f));
		if (avoidScript.isTurning) rotateChance = 0; // Don't try to rotate if something's in the way
	}
	
	void Fire () {
		// No shell is fired while Manager.playerHit is set.
		if (Manager.playerHit) return;
		audio.clip = fireSound;
		audio.Play();
		// Instantiate shells from the middle of the tank, projecting from the barrel
		Transform newShell = (Transform)Instantiate(shell, myTransform.position + myTransform.forward * 2 + myTransform.up * 1.9f, myTransform.rotation);
		// Without this, the new shell would collide with the tank that fired it.
		Physics.IgnoreCollision(newShell.collider, collider);
		ShellControl shellScript = (ShellControl)newShell.GetComponent(typeof(ShellControl));
		shellScript.firedBy = "Enemy";
	}
	
	void ReinforcementTimer () {
		Manager.use.StartCoroutine(Manager.use.MakeEnemy());
	}
	
	void DistanceCheck () {
		if (!Manager.playerTransform) return;
		// Comparing with 1.2 times the squared range means a distance beyond about 1.095 view
		// distances. Ten such checks in a row, one per second, spawn an enemy and raise the mods
		// that tanks read in Start.
		if ((myTransform.position - Manager.playerTransform.position).sqrMagnitude > rangeLimit * 1.2f) {
			distanceTimer++;
			if (distanceTimer >= 10) {
				distanceTimer = 0;
				Manager.use.StartCoroutine(Manager.use.MakeEnemy());
				Manager.enemySpeedMod += 1.0f;
				Manager.enemyRotationMod += 2.0f;
			}
		}
		else distanceTimer = 0;
	}
	
	void FixedUpdate () {
		// Velocity is cleared each step, so only MovePosition moves the tank.
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.MovePosition(myRigidbody.position + myTransform.forward * currentSpeed * Time.deltaTime * avoidScript.modSpeed);
	}

	public IEnumerator DestroySelf (bool immediate) {
		myTransform.Translate(Vector3.up * -999);
		if (!immediate) yield return new WaitForSeconds(0.1f); // Wait for shells to clear away
		Destroy(gameObject);
		// Uses the indices that ArrayAdd returned in Start.
		Manager.use.ArrayRemove(objectNumber, Manager.use.objects);
		Manager.use.ArrayRemove(enemyNumber, Manager.use.enemies);
		Manager.currentNumberOfEnemies--;
	}	
}
