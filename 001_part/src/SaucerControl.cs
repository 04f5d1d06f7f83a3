using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Main script for saucer object

[System.Serializable]
public class SaucerControl : MonoBehaviour {
	
	public float moveSpeed = 20.0f;
	
	Rigidbody myRigidbody;
	Transform myTransform;
	int objectNumber;
	ObjectRotate rotateScript;
	float destroyDistance;
	bool isDestroyed;
	float originalY;
	AvoidObstacle avoidScript;
	float timer;
	
	/// <summary>
	/// Without a player there is nothing to chase or measure distance against, so the saucer
	/// removes itself at once.
	/// </summary>
	IEnumerator Start () {
		if (!Manager.playerTransform) {
			Destroy (gameObject);
			yield break;
		}
		
		name = "Saucer";
		avoidScript = (AvoidObstacle)GetComponent (typeof(AvoidObstacle));
		
		// Stored squared so Update can compare against sqrMagnitude without a square root; 100
		// view distance gives 102.5, stored as 10506.25.
		destroyDistance = Manager.use.playerViewDistance * 1.025f;
		destroyDistance *= destroyDistance;
		
		myTransform = transform;
		myRigidbody = rigidbody;
		originalY = myTransform.position.y;
		
		// The returned index is needed later to remove this entry from the shared object list.
		objectNumber = Manager.use.ArrayAdd (myTransform, Manager.use.objects);
		
		rotateScript = (ObjectRotate)GetComponentInChildren(typeof(ObjectRotate));
		rotateScript.line = Vector.MakeLine("Saucer", LineData.use.saucerPoints);
		rotateScript.Startup();
		
		// This local shadows the field of the same name, so FadeOut's counter is unaffected by the
		// lifetime.
		var timer = Time.time + Random.Range(15.0f, 30.0f);	// Saucer lives for 15-30 seconds (unless it goes offscreen; see below)
		
		var playerCam = (Camera)Manager.playerTransform.GetComponentInChildren(typeof(Camera));
		
		while (Time.time < timer && !isDestroyed) {		// Main loop
			yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));	// Change course every 5-10 seconds
			// Skipped while avoiding an obstacle so two rotations don't fight; obstacle checks are
			// paused during the turn.
			if (!isDestroyed && !avoidScript.isTurning) {
				avoidScript.dontCheck = true;
				yield return MoveObject.use.StartCoroutine(MoveObject.use.Rotation(myTransform, Random.Range(-179.0f, 179.0f), 180));
				avoidScript.dontCheck = false;
			}
			if (playerCam) {	// If player or cam were destroyed, playerCam won't exist
				var screenPoint = playerCam.WorldToScreenPoint(myTransform.position);
				// Once the lifetime has passed, each loop pass that sees the saucer in front and
				// horizontally on screen pushes the deadline one second ahead.
				if (Time.time >= timer && screenPoint.z > 0 && screenPoint.x >= 0 && screenPoint.x <= Screen.width) timer = Time.time + 1;	// Saucer has been on screen for 15-30 sec, keep it existing for one more second after it goes offscreen
			}
		}
		
		// A shell hit already started Disintegrate, which handles the fade and removal itself.
		if (isDestroyed) yield break;
		
		yield return StartCoroutine(FadeVolume());
		StartCoroutine(DestroySelf(false));
	}
	
	IEnumerator FadeVolume () {
		var volume = 1.0f;
		// Drops about one unit per second, so the sound dies out in roughly one second.
		while (volume > 0) {
			audio.volume = volume;
			yield return null;
			volume -= Time.deltaTime;
		}
	}
	
	void Update () {
		if (isDestroyed || !Manager.playerTransform) return;
		
		if ((myTransform.position - Manager.playerTransform.position).sqrMagnitude > destroyDistance) {	// Too far from player
			StartCoroutine(DestroySelf(false));
			return;
		}
		
		var position = myTransform.position;
		position.y = originalY;	// Saucer can't go up and down after colliding with an obstacle
		myTransform.position = position;
	}
	
	void FixedUpdate () {
		// Velocity is cleared each physics step so collisions can't push the saucer; movement
		// comes only from MovePosition.
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.MovePosition(myRigidbody.position + myTransform.forward * moveSpeed * Time.deltaTime * avoidScript.modSpeed);
	}
	
	public IEnumerator Disintegrate () {
		isDestroyed = true;
		gameObject.name = "Destroyed";
		avoidScript.enabled = false;
		moveSpeed = 0.0f;
		rotateScript.rotateSpeed = 0.0f;
		rotateScript.RemoveFog();
		audio.pitch = 1.8f;
		InvokeRepeating ("FadeOut", 0.01f, 0.1f);
		yield return new WaitForSeconds(1);	// Let it "fade out" for a second before fading sound
		StartCoroutine(FadeVolume());
	}
	
	void FadeOut() {
		// Each call adds 0.05 at 0.1 second intervals, so the color reaches black after about two
		// seconds.
		timer += 0.05f;
		Vector.SetColor (rotateScript.line, MathS.ColorLerp(Manager.use.normalColor, Color.black, timer));
		if (timer > 1) StartCoroutine(DestroySelf(false));
	}
	
	IEnumerator DestroySelf (bool immediate) {
		isDestroyed = true;	// Update then skips the saucer, so it neither starts this again nor lifts the saucer back up
		// Moving it down rather than destroying it keeps the sound playing until removal.
		myTransform.Translate(Vector3.up * -999);	// Move saucer out below ground so it's not visible during sound playback
		if (!immediate) yield return new WaitForSeconds(0.1f);	// 0.1 sec delay if not immediate (for collision with shell to triger explosion before saucer disappears)
		Destroy (gameObject);
		Manager.use.ArrayRemove (objectNumber, Manager.use.objects);
	}

}
