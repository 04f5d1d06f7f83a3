/*
 * Drives the player's tank. Update turns axis input into a turn amount and a forward amount, turns
 * the body, sets the engine sound and starts firing, while FixedUpdate moves the rigidbody and
 * wraps the player inside a square field, shifting all other objects by the same jump. Collision
 * enter and exit keep a contact count that slows driving, shows a blocked warning and loops a
 * blocked sound. A repeating raycast swaps the reticles when an enemy lies ahead. Update and
 * FixedUpdate do nothing while Manager.playerHit is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
	public float rotateSpeed = 20;
	public float moveSpeed = 5;
	public float fireDelay = 3;
	public GameObject shell;
	public float raycastFrequency = 0.1f;
	public AudioSource engineAudio;
	public AudioSource miscAudio;
	public AudioClip blockedSound;
	public AudioClip collideSound;
	private Transform myTransform;
	private Rigidbody myRigidbody;
	private bool canFire  = true;
	
	private RaycastHit hit;
	private bool enemyInSights;
	
	private Transform mountainTransform;
	private float originalY;
	private float playerFieldSize;
	private float raycastDistance  = 400;
	private bool blockedAudioPlaying;
	/// <summary>
	/// Number of contacts not yet ended; above zero it slows driving and keeps the blocked warning
	/// up.
	/// </summary>
	private int collisionCount;
	
	/// <summary>
	/// Written fresh each Update and consumed by FixedUpdate.
	/// </summary>
	private float moveAmount;
	
	
	public virtual void Awake ()
	{
		myTransform = transform;
		myRigidbody = rigidbody;
		name = "Player";
		Vector.SetCamera((Camera)GetComponentInChildren(typeof(Camera)));
		
		Manager.use.ShiftVanishingPoint((Camera)GetComponentInChildren(typeof(Camera)), new Vector2(0, -0.015f));
		
		originalY = myTransform.position.y;
		// Half-width of the square the player may roam before being wrapped.
		playerFieldSize = Manager.use.fieldSize / 4;
		raycastDistance = Manager.use.playerViewDistance - 25;
		
		mountainTransform = Manager.mountainLine.vectorObject.transform;
		mountainTransform.position = new Vector3(0, Screen.height * -0.08f, 0);
		
		Manager.use.SetVolcanoParent(((Camera)GetComponentInChildren(typeof(Camera))).transform);
		
		UI.use.SetReticlePositions(0);
		UI.targetReticleNormal.vectorObject.renderer.enabled = true;
		UI.targetReticleActive.vectorObject.renderer.enabled = false;
		// Polls for targets every raycastFrequency seconds instead of every frame.
		InvokeRepeating("CheckForTarget", 0.1f, raycastFrequency);
	}
	
	
	public virtual IEnumerator OnCollisionEnter ()
	{
		collisionCount++;
		StartCoroutine(ShakeViewport());
		// Cleared so that an exit during the collide sound leaves that sound playing.
		blockedAudioPlaying = false;
		
		miscAudio.clip = collideSound;
		miscAudio.loop = false;
		miscAudio.Play();
		yield return new WaitForSeconds(0.5f);
		
		// If every contact ended during the half second, the blocked warning and looping sound are
		// skipped.
		if (collisionCount == 0) yield break;
		UI.use.ShowLine(1, true);
		
		blockedAudioPlaying = true;
		miscAudio.clip = blockedSound;
		miscAudio.loop = true;
		miscAudio.Play();
	}
	
	
	public virtual IEnumerator ShakeViewport ()
	{
		float t = 0;
		
		while (t < 1.0f)
		{
			// t climbs 4 per second, so the shake lasts a quarter second, lifting y by up to 0.5
			// and back down once.
			t += Time.deltaTime * 4;
			Vector3 shakePosition = myTransform.position;
			shakePosition.y = originalY + Mathf.PingPong(t, 0.5f);
			myTransform.position = shakePosition;
			yield return null;
		}
		
		// The last step can overshoot t = 1, so y is set back exactly to originalY.
		Vector3 restPosition = myTransform.position;
		restPosition.y = originalY;
		myTransform.position = restPosition;
	}
	
	
	public virtual void OnCollisionExit ()
	{
		if (--collisionCount == 0)
		{
			UI.use.ShowLine(1, false);
			if (blockedAudioPlaying)
				miscAudio.Stop();
		}
	}
	
	
	public virtual void CheckForTarget ()
	{
		// The ray starts 2 units up so it clears the ground.
		if (Physics.Raycast(myTransform.position + Vector3.up * 2, myTransform.forward, out hit, raycastDistance))
		{
			if (hit.collider.gameObject.name == "Enemy" || hit.collider.gameObject.name == "SuperEnemy")
			{
				if (!enemyInSights)
				{
					UI.targetReticleActive.vectorObject.renderer.enabled = true;
					UI.targetReticleNormal.vectorObject.renderer.enabled = false;
					enemyInSights = true;
				}
				
				// Returning here keeps the active reticle shown while an enemy stays in sight.
				return;
			}
		}
		
		if (enemyInSights)
		{
			UI.targetReticleActive.vectorObject.renderer.enabled = false;
			UI.targetReticleNormal.vectorObject.renderer.enabled = true;
			enemyInSights = false;
		}
	}
	
	
	public virtual void FixedUpdate ()
	{
		if (Manager.playerHit)
			return;
		
		// Zeroing velocity keeps collisions from pushing the tank around.
		myRigidbody.velocity = Vector3.zero;
		
		if (moveAmount != 0)
		{
			if (collisionCount > 0)
				moveAmount *= 0.05f;
			
			myRigidbody.MovePosition(myRigidbody.position + myTransform.forward * moveSpeed*Time.deltaTime * moveAmount);
			
			// With playerFieldSize 100, x = 101 becomes -99 and every object moves by -200, so the
			// view does not change.
			if (myTransform.position.x > playerFieldSize)
			{
				Vector3 position = myTransform.position;
				position.x = myTransform.position.x - playerFieldSize*2;
				myTransform.position = position;
				Manager.use.MoveObjects(Vector3.right * (-playerFieldSize*2));
			}
			else if (myTransform.position.x < -playerFieldSize)
			{
				Vector3 position = myTransform.position;
				position.x = myTransform.position.x + playerFieldSize*2;
				myTransform.position = position;
				Manager.use.MoveObjects(Vector3.right * (playerFieldSize*2));
			}
			
			if (myTransform.position.z > playerFieldSize)
			{
				Vector3 position = myTransform.position;
				position.z = myTransform.position.z - playerFieldSize*2;
				myTransform.position = position;
				Manager.use.MoveObjects(Vector3.forward * (-playerFieldSize*2));
			}
			else if (myTransform.position.z < -playerFieldSize)
			{
				Vector3 position = myTransform.position;
				position.z = myTransform.position.z + playerFieldSize*2;
				myTransform.position = position;
				Manager.use.MoveObjects(Vector3.forward * (playerFieldSize*2));
			}
		}
	}
	
	
	public virtual void Update ()
	{
		if (Manager.playerHit)
			return;
		
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");
		
		moveAmount = vertical;
		// Full forward plus full turn gives 0.5 forward; horizontal is scaled by the original
		// vertical, so it also becomes 0.5.
		moveAmount *= Mathf.Lerp(1.0f, 0.5f, Mathf.Abs(horizontal));
		horizontal *= Mathf.Lerp(1.0f, 0.5f, Mathf.Abs(vertical));
		
		float simulatedRightJoystick  = Mathf.Clamp(Input.GetAxis("KeyRight") + Input.GetAxis("RightStick"), -1, 1) * 0.5f;
		float simulatedLeftJoystick  = Mathf.Clamp(Input.GetAxis("KeyLeft") + Input.GetAxis("LeftStick"), -1, 1) * 0.5f;
		
		if (simulatedRightJoystick != 0 || simulatedLeftJoystick != 0)
		{
			// Two-track style: both sides forward gives moveAmount 1 and no turn; opposite sides
			// turn in place.
			horizontal = -simulatedRightJoystick + simulatedLeftJoystick;
			moveAmount = simulatedRightJoystick + simulatedLeftJoystick;
		}
		
		float movement = Mathf.Abs(horizontal) + Mathf.Abs(moveAmount);
		// movement can reach 2, but Lerp clamps it, so pitch stays within 1 to 1.35.
		engineAudio.pitch = Mathf.Lerp(1, 1.35f, movement);
		engineAudio.volume = Mathf.Lerp(0.55f, 0.8f, movement);
		
		if (horizontal != 0)
		{
			myTransform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime * horizontal);
			SetBackgroundPosition();
		}
		
		bool weaponKeyDown  = false;
		
		// Any joystick button 0 to 9 fires as well as the Fire button.
		if (Input.anyKeyDown)
			for (var key = (int)KeyCode.JoystickButton0; key <= (int)KeyCode.JoystickButton9; key++)
				if (Input.GetKeyDown((KeyCode)key))
				{
					weaponKeyDown = true;
					break;
				}
		
		if (canFire)
			if (Input.GetButtonDown("Fire") || weaponKeyDown)
				StartCoroutine(FireShell());
	}
	
	
	public virtual void SetBackgroundPosition ()
	{
		// Slides the mountain line and the volcano sideways in step with the player's yaw, mapped
		// over 0 to 360 degrees, so the backdrop follows turning.
		Vector3 mountainPosition = mountainTransform.localPosition;
		mountainPosition.x = MathS.SuperLerp(Screen.height * 0.85f, Screen.height * -4.26f, 0, 360, myTransform.eulerAngles.y);
		mountainTransform.localPosition = mountainPosition;
		Vector3 volcanoPosition = Manager.use.volcano.transform.localPosition;
		volcanoPosition.x = MathS.SuperLerp(0.297f, -0.703f, 0, 360, myTransform.eulerAngles.y);
		Manager.use.volcano.transform.localPosition = volcanoPosition;
	}
	
	
	public virtual IEnumerator FireShell ()
	{
		audio.Play();
		// The shell appears 8 units ahead and 1 unit up, facing where the tank faces.
		GameObject shell  = (GameObject)Instantiate(this.shell, myTransform.position + myTransform.forward*8 + myTransform.up, myTransform.rotation);
		// Stops the new shell from hitting the tank that fired it.
		Physics.IgnoreCollision(shell.collider, collider);
		((ShellControl)shell.GetComponent(typeof(ShellControl))).firedBy = "Player";
		
		canFire = false;
		UI.use.StartCoroutine("BlinkReticle");
		// The reticle blinks for the reload time, and canFire blocks refiring until it ends.
		yield return new WaitForSeconds(fireDelay);
		canFire = true;
		
		UI.use.StopCoroutine("BlinkReticle");
		
		// The reticle is reset only while the player is still alive.
		if (!Manager.playerHit)
			UI.use.SetReticlePositions(0);
	}
	
	
	public virtual void DestroySelf ()
	{
		Destroy(gameObject);
	}
}
