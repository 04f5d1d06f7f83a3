/*
 * Drives a fragment of an exploded tank. Its line is tinted to the brightness at its spawn point,
 * it joins the manager's object list and ignores the player's collider, and it fades toward black
 * every 0.2 seconds until the fade ends or it lands.
 */
using UnityEngine;

// Parts of exploded tank

[System.Serializable]
public class TankPart : MonoBehaviour {
	
	public VectorLine line;
	float timer;
	Color initialColor;
	int objectNumber;
	bool collided;

	void Start () {
		initialColor = Manager.use.normalColor * VectorManager.GetBrightnessValue(transform.position);
		Vector.SetColor (line, initialColor);
        VectorManager.ObjectSetup(gameObject, line, Visibility.Dynamic, Brightness.None);
		objectNumber = Manager.use.ArrayAdd (transform, Manager.use.objects);
		Physics.IgnoreCollision (collider, Manager.playerCollider);	// Prevent colliding with player
		InvokeRepeating ("FadeOut", 0.2f, 0.2f);
	}
	
	void OnCollisionEnter (Collision collisionInfo) {
		// The flag means a burst of contacts with Ground or Obstacle removes the part from the
		// manager's list just once.
		if (!collided && (collisionInfo.collider.gameObject.name == "Ground" || collisionInfo.collider.gameObject.name == "Obstacle")) {
			collided = true;
			DestroySelf();
		}
	}
	
	void DestroySelf () {
		Destroy (gameObject);
		Manager.use.ArrayRemove (objectNumber, Manager.use.objects);
	}
	
	void FadeOut() {	// Called repetitively by "InvokeRepeating" above
		// At 0.05 per call, timer passes 1 after about 20 calls, roughly 4 seconds.
		timer += 0.05f;
		Vector.SetColor (line, MathS.ColorLerp(initialColor, Color.black, timer));
		if (timer > 1) DestroySelf();
	}

}
