/*
 * Makes a tank shell that draws itself as a vector line, joins the manager's object list, and is
 * launched forward with an instant velocity change. On its first collision it makes a particle
 * explosion and then acts by the hit object's name: enemy tanks explode and are destroyed, saucers
 * disintegrate, and the player takes a hit. Score is added only when firedBy is "Player". Every
 * branch ends in DestroySelf, which also takes the shell off the manager's list, and a shell that
 * hits nothing is removed after lifeTime seconds through TimeUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Firing a shell from a tank

[System.Serializable]
public class ShellControl : MonoBehaviour {
	
	public float shellForce = 120.0f;
	public float lifeTime = 5.0f;
	[HideInInspector] public string firedBy;		// Holds name of tank that fired the shell, "Player" or "Enemy"
	
	VectorLine line;
	int objectNumber;
	bool collided;
	
	void Start () {
        line = Vector.MakeLine("Shell", LineData.use.shellPoints);
        VectorManager.ObjectSetup (gameObject, line, Visibility.Dynamic, Brightness.Fog);
		objectNumber = Manager.use.ArrayAdd (transform, Manager.use.objects);
		rigidbody.AddRelativeForce (Vector3.forward * shellForce, ForceMode.VelocityChange);
		Invoke ("TimeUp", lifeTime);
	}
	
	void OnCollisionEnter (Collision collisionInfo) {
		// Further contacts can arrive before the delayed Destroy runs, so this flag keeps the
		// explosion, score and removal to one time per shell.
		if (collided) return;
		collided = true;
		Manager.use.MakeParticleExplosion(transform);
		var hitObject = collisionInfo.gameObject.name;
		
		if (hitObject == "Enemy" || hitObject == "SuperEnemy") {
			var hitTransform = collisionInfo.gameObject.transform;
			Manager.use.MakeTankExplosion(hitTransform.position, hitTransform.rotation);

            ((EnemyTankControl)collisionInfo.gameObject.GetComponent(typeof(EnemyTankControl))).StartCoroutine(((EnemyTankControl)collisionInfo.gameObject.GetComponent(typeof(EnemyTankControl))).DestroySelf(false));

            // The reward scales with the current enemy count; for example, with 3 enemies a
            // SuperEnemy gives 2000 * 3 = 6000.
            if (firedBy == "Player") UI.use.AddToScore((hitObject == "Enemy" ? 1000 : 2000) * Manager.currentNumberOfEnemies);
			StartCoroutine(DestroySelf(false));
		}
		
        else if (hitObject == "Saucer") {
            ((SaucerControl)collisionInfo.collider.GetComponent(typeof(SaucerControl))).StartCoroutine(((SaucerControl)collisionInfo.collider.GetComponent(typeof(SaucerControl))).Disintegrate());
			if (firedBy == "Player") UI.use.AddToScore(5000);
			StartCoroutine(DestroySelf(false));
		}
		
        else if (hitObject == "Player") {
			Manager.use.StartCoroutine(Manager.use.PlayerHit(collisionInfo.contacts[0].point));
			StartCoroutine(DestroySelf(true));	// Delay destroy until after player rigidbody has applied an explosion force
		}
		
		else StartCoroutine(DestroySelf(false));
	}
	
	void OnTriggerEnter () {
		audio.Play();
	}
	
	void TimeUp () {
		StartCoroutine(DestroySelf(false));
	}
	
	/// <summary>
	/// Only the player-hit path passes true, which adds the upward force and the 0.1 second wait
	/// before removal.
	/// </summary>
	IEnumerator DestroySelf (bool wait) {
		if (wait) {
			rigidbody.AddForce (Vector3.up * 100000);
			yield return new WaitForSeconds(0.1f);
		}
		Destroy (gameObject);
		Manager.use.ArrayRemove (objectNumber, Manager.use.objects);
	}
	
}
