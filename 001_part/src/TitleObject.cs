/*
 * Moves a title line backward each frame and redraws it in LateUpdate, after the move. Activate
 * shows it in normal colour, then fades it after six seconds.
 */
using UnityEngine;

// CONTES title

[System.Serializable]
public class TitleObject : MonoBehaviour {
	
	public float speed = 10.0f;
	VectorLine line;
	float timer;
	
	void Start () {
        line = Vector.MakeLine("Title", LineData.use.titlePoints);
	}

	void Update () {
		transform.Translate (Vector3.forward * Time.deltaTime * -speed);
	}
	
	void LateUpdate () {
		Vector.DrawLine (line, transform);
	}
	
	void Activate (bool isActive) {
		enabled = isActive;
		line.vectorObject.renderer.enabled = isActive;
		if (isActive) {	// (De)activates title: on if player dies, off if player chooses to play again
			timer = 0;
			Vector.SetColor (line, Manager.use.normalColor);
			InvokeRepeating ("FadeOut", 6.0f, 0.2f);
		}
		else CancelInvoke("FadeOut");
	}
	
	void FadeOut() {
		// At 0.015 per 0.2 second call, timer reaches 1 after about 67 calls, roughly 13 seconds.
		timer += 0.015f;
		Vector.SetColor (line, MathS.ColorLerp(Manager.use.normalColor, Color.black, timer));
	}
}
