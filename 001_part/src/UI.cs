/*
 * Builds and redraws a vector-line HUD: two corner rectangles and a radar view wedge inside one
 * ring, five text rows, a row of life icons and two target reticles. Awake publishes the instance
 * through the static use. StartUp then needs Manager.use and LineData.use to exist, and it must
 * run before any other method, because it allocates every array and line. Text and icons are
 * recomputed from Screen sizes on each call. Rows and reticles are hidden by moving them to y =
 * 10000 rather than disabling them. The high score is read from PlayerPrefs at startup and written
 * back only on quit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UI : MonoBehaviour {
	public Camera demoCam;
	
	[HideInInspector] public int score = 0;
	[HideInInspector] public int highscore = 0;
	
	/// <summary>
	/// Points 0-7 and 8-15 hold the two rectangles and points 16-19 the radar wedge arms. The
	/// circle starts at 20, so the array is 20 + radarCircleResolution long.
	/// </summary>
	private VectorLine uiLine;
	/// <summary>
	/// Rows 0-2 are message lines, 3 is the score and 4 is the high score.
	/// </summary>
	private VectorLine[] charLines;
	private VectorLine livesLine;
	private Vector2[] uiPoints;
	private Vector2[] lifePoints;
	
	/// <summary>
	/// Cached so the flash coroutines can toggle rows 0, 1 and 2 without lookups.
	/// </summary>
	private Renderer lineRenderer1;
	private Renderer lineRenderer2;
	private Renderer lineRenderer3;
	
	private Camera myCam;
	/// <summary>
	/// Padding that AddToScore trims so the digits stay right-aligned.
	/// </summary>
	private string scoreString = "score    ";
	private string highscoreString = "high score    ";
	private string[] currentStrings;
	/// <summary>
	/// Point count of the radar circle, drawn as half as many discrete segments.
	/// </summary>
	private int radarCircleResolution = 40;
	
	public static VectorLine targetReticleNormal;
	public static VectorLine targetReticleActive;
	
	public static UI use;
	
	public void Awake () {
		use = this;
	}
	
	public void StartUp () {
		highscore = PlayerPrefs.GetInt("HighScore", 0);
		myCam = GetComponent<Camera>();
		
		uiPoints = new Vector2[20+radarCircleResolution];
		charLines = new VectorLine[5];
		currentStrings = new string[5];
		
		// Lines made from here use the UI color and depth; the parameters switch to normalColor
		// and depth 0 before the reticles are made.
		Vector.SetLineParameters (Manager.use.uiColor, Manager.use.lineMaterial, Manager.use.lineWidth, Manager.use.capLength, Manager.use.uiDepth, LineType.Discrete, Joins.None);
		uiLine = Vector.MakeLine ("UI", uiPoints);
		charLines[0] = Vector.MakeLine ("Chars1", new Vector2[2]);
		lineRenderer1 = charLines[0].vectorObject.GetComponent<Renderer>();
		charLines[1] = Vector.MakeLine ("Chars2", new Vector2[2]);
		lineRenderer2 = charLines[1].vectorObject.GetComponent<Renderer>();
		charLines[2] = Vector.MakeLine ("Chars3", new Vector2[2]);
		lineRenderer3 = charLines[2].vectorObject.GetComponent<Renderer>();
		// Enough room for extraLifeLimit copies of the life icon.
		lifePoints = new Vector2[LineData.use.lifePoints.Length*Manager.use.extraLifeLimit];
		livesLine = Vector.MakeLine ("Lives", lifePoints);
		
		charLines[3] = Vector.MakeLine ("Score", new Vector2[2]);
		charLines[4] = Vector.MakeLine ("Highscore", new Vector2[2]);
		
		SetLines();
		StartCoroutine(FlashLines());
		StartCoroutine(FlashLine2());
		// Rows 0 and 2 start off-screen; ShowLine brings them back.
		ShowLine (0, false);
		ShowLine (2, false);
		
		Vector.SetLineParameters (Manager.use.normalColor, Manager.use.lineMaterial, Manager.use.lineWidth, Manager.use.capLength, 0, LineType.Discrete, Joins.None);
		
		// Shifts the shared reticle templates in place, so StartUp must run only once or they move
		// again.
		for (var i = 0; i < LineData.use.reticleNormalPoints.Length; i++) LineData.use.reticleNormalPoints[i].y -= 3.8f;
		for (var w = 0; w < LineData.use.reticleActivePoints.Length; w++) LineData.use.reticleActivePoints[w].y -= 3.8f;
		
		var activeColors = new Color[10];
		for (var z = 0; z < activeColors.Length; z++) { activeColors[z] = Manager.use.normalColor; }
		// All ten colors are normalColor except the last two, which are at 70% brightness.
		activeColors[8] = activeColors[9] = Manager.use.normalColor * 0.7f;
		
		targetReticleNormal = Vector.MakeLine ("ReticleNormal", LineData.use.reticleNormalPoints, Manager.use.normalColor * 0.75f);
		targetReticleActive = Vector.MakeLine ("ReticleActive", LineData.use.reticleActivePoints, activeColors);
		SetReticleLines();
		// Both reticles start invisible until something enables their renderers.
		targetReticleNormal.vectorObject.GetComponent<Renderer>().enabled = false;
		targetReticleActive.vectorObject.GetComponent<Renderer>().enabled = false;
		
		SetLines();
	}
	
	public void SetLines () {
		var h = Screen.height;
		var w = Screen.width;
		
		// The camera is reset to the origin so ScreenToWorldPoint gives a direction free of the
		// camera's pose, and it is restored at the end.
		var oldPos = demoCam.transform.position;
		var oldRot = demoCam.transform.rotation;
		demoCam.transform.position = Vector3.zero;
		demoCam.transform.rotation = Quaternion.identity;
		
		PlayerRadar radar = GetComponent<PlayerRadar>();
		uiPoints[16] = uiPoints[18] = radar.radarPosition;
		// A point at the left screen edge at mid-height is normalized and scaled to h * radarSize.
		// Copying z into y then turns it into a 2D arm, and negating x mirrors it into the second
		// arm.
		Vector3 ad = demoCam.ScreenToWorldPoint(new Vector3(0, h/2, Manager.use.playerViewDistance)).normalized * (h * radar.radarSize);
		ad.y = ad.z;
		uiPoints[17] = radar.radarPosition + (Vector2)ad;
		ad.x *= -1;
		uiPoints[19] = radar.radarPosition + (Vector2)ad;
		
		// With h = 1000 the left box spans x 20 to 500 and y 980 to 820; the right box mirrors it
		// from the right edge.
		Vector.MakeRectInLine (uiLine, new Vector2(h*0.02f, h - h*0.02f), new Vector2(h*0.50f, h - h*0.18f), 0);
		Vector.MakeRectInLine (uiLine, new Vector2(w - h*0.02f, h - h*0.02f), new Vector2(w - h*0.50f, h - h*0.18f), 8);
		// The circle radius equals the length of the first arm, so the wedge reaches the rim.
		Vector.MakeCircleInLine (uiLine, new Vector3(radar.radarPosition.x, radar.radarPosition.y), Vector2.Distance(uiPoints[16], uiPoints[17]), radarCircleResolution/2, 20);
		
		Vector.DrawLine (uiLine);
		Vector.DrawLine (charLines[0]);
		Vector.DrawLine (charLines[1]);
		Vector.DrawLine (charLines[2]);
		
		demoCam.transform.position = oldPos;
		demoCam.transform.rotation = oldRot;
	}
	
	/// <summary>
	/// Each icon is the template scaled by 0.025h and shifted 0.07h further right. With h = 800
	/// that is scale 20 and spacing 56. numberOfLives times the template size must fit in
	/// lifePoints.
	/// </summary>
	public void SetLives (int numberOfLives) {
		int k = 0;
		Vector2 offset = new Vector2(Screen.width-Screen.height*0.485f, Screen.height-Screen.height*0.065f);
		Vector2 scale = new Vector2(Screen.height*0.025f, Screen.height*0.025f);
		for (var i = 0; i < numberOfLives; i++) {
			for (var j = 0; j < LineData.use.lifePoints.Length; j++) {
				lifePoints[k] = LineData.use.lifePoints[j];
				lifePoints[k] = Vector2.Scale(lifePoints[k], scale);
				lifePoints[k++] += new Vector2(offset.x+Screen.height*0.07f*i, offset.y);
			}
		}
		// Unused slots are zeroed so leftover icons collapse to nothing.
		for (var i = k; i < lifePoints.Length; i++) lifePoints[i] = new Vector2(0,0);
		Vector.DrawLine (livesLine);
	}
	
	/// <summary>
	/// The text is stored so SetAllText can redraw it. Row n sits 0.05h + 0.04h·n from the top, so
	/// row 2 is at 0.13h.
	/// </summary>
	public void SetText (int lineNumber, string text) {
		currentStrings[lineNumber] = text;
		Vector.MakeTextInLine (charLines[lineNumber], text, new Vector2(Screen.height*0.05f, Screen.height-Screen.height*(0.05f+0.04f*lineNumber)), Screen.height*0.016f);
		Vector.DrawLine (charLines[lineNumber]);
	}
	
	public void SetAllText () {
		for (var i = 0; i < 3; i++) if (currentStrings[i] != null) SetText (i, currentStrings[i]);
		Vector.MakeTextInLine (charLines[3], currentStrings[3], new Vector2(Screen.width-Screen.height*0.485f, Screen.height-Screen.height*0.08f), Screen.height*0.034f);
		Vector.MakeTextInLine (charLines[4], currentStrings[4], new Vector2(Screen.width-Screen.height*0.485f, Screen.height-Screen.height*0.141f), Screen.height*0.017f);
		Vector.DrawLine (charLines[3]);
		Vector.DrawLine (charLines[4]);
		SetLives (Manager.lives);
	}
	
	/// <summary>
	/// Moving the row works even while the flash coroutines keep switching its renderer back on.
	/// </summary>
	public void ShowLine (int lineNumber, bool active) {
		float pos = (active) ? 0f : 10000f;
		Vector3 pos3 = charLines[lineNumber].vectorObject.transform.position;
		pos3.y = pos;
		charLines[lineNumber].vectorObject.transform.position = pos3;
	}
	
	/// <summary>
	/// Rows 0 and 2 blink off for 0.10 s in every 0.25 s, for as long as the object runs.
	/// </summary>
	public IEnumerator FlashLines () {
		while (true) {
			lineRenderer1.enabled = false;
			lineRenderer3.enabled = false;
			yield return new WaitForSeconds (0.10f);
			lineRenderer1.enabled = true;
			lineRenderer3.enabled = true;
			yield return new WaitForSeconds (0.15f);
		}
	}
	
	/// <summary>
	/// Row 1 blinks off for 0.15 s in every 0.5 s.
	/// </summary>
	public IEnumerator FlashLine2 () {
		while (true) {
			lineRenderer2.enabled = false;
			yield return new WaitForSeconds (0.15f);
			lineRenderer2.enabled = true;
			yield return new WaitForSeconds (0.35f);
		}
	}
	
	public void AddToScore (int points) {
		score += points;
		string scoreRight = score.ToString("0000");
		// For a score of 250, "0250" keeps 13 − 4 = 9 characters of padding, giving "score
		// 0250".
		currentStrings[3] = scoreString.Substring(0, 13-scoreRight.Length) + scoreRight;
		Vector.MakeTextInLine (charLines[3], currentStrings[3], new Vector2(Screen.width-Screen.height*0.485f, Screen.height-Screen.height*0.08f), Screen.height*0.034f);
		// The counter advances even when lives are capped, so each threshold gives at most one
		// life.
		if (score >= Manager.bonusLifeScores[Manager.bonusCounter]) {
			if (Manager.lives < Manager.use.extraLifeLimit) Manager.lives++;
			Manager.bonusCounter++;
			SetLives (Manager.lives);
		}
		// The score wraps to 0 before the high-score check, so a wrapped score cannot replace the
		// high score.
		if (score > 9999999) score = 0;
		if (score > highscore) {
			highscore = score;
			PrintHighScore();
		}
		Vector.DrawLine (charLines[3]);
	}
	
	public void PrintHighScore () {
		string highscoreRight = highscore.ToString("0000");
		currentStrings[4] = highscoreString.Substring(0, 18-highscoreRight.Length) + highscoreRight;
		Vector.MakeTextInLine (charLines[4], currentStrings[4], new Vector2(Screen.width-Screen.height*0.485f, Screen.height-Screen.height*0.141f), Screen.height*0.017f);
		Vector.DrawLine (charLines[4]);
	}
	
	public void SetReticleLines () {
		Manager.use.ScalePointsToScreen (LineData.use.reticleNormalPoints);
		Manager.use.ScalePointsToScreen (LineData.use.reticleActivePoints);
		
		Vector.DrawLine (targetReticleNormal);
		Vector.DrawLine (targetReticleActive);
	}
	
	/// <summary>
	/// The reticles alternate hidden and shown every 0.15 s. The loop exits when Manager.playerHit
	/// is seen after a hidden phase, which leaves them hidden.
	/// </summary>
	public IEnumerator BlinkReticle () {
		while (true) {
			SetReticlePositions (10000f);
			yield return new WaitForSeconds (0.15f);
			if (Manager.playerHit) break;
			SetReticlePositions (0f);
			yield return new WaitForSeconds (0.15f);
		}
	}
	
	public void SetReticlePositions (float pos) {
		Vector3 pos3 = targetReticleActive.vectorObject.transform.position;
		pos3.y = pos;
		targetReticleActive.vectorObject.transform.position = pos3;
		pos3 = targetReticleNormal.vectorObject.transform.position;
		pos3.y = pos;
		targetReticleNormal.vectorObject.transform.position = pos3;
	}
	
	/// <summary>
	/// Quitting is the only point where the high score is saved.
	/// </summary>
	public void OnApplicationQuit () {
		PlayerPrefs.SetInt("HighScore", highscore);
	}
}
