/*
 * Draws a sweeping radar at the top centre of the screen. Update turns the sweep line, LateUpdate
 * redraws it with the enemy dots, and RadarCheck, on a timer, fades every dot and relights enemies
 * the sweep has just passed. Dot slots share indices with Manager.use.enemies, and both arrays are
 * sized by enemyLimit.
 */
using UnityEngine;

public class PlayerRadar : MonoBehaviour
{
	public float radarSpeed = 225;
	public float radarSize = 0.1f;
	public float radarInterval = 0.05f;
	public float dotFadeRate = 0.98f;
	public float refreshThreshold = 0.25f;
	
	private VectorLine line;
	private VectorPoints dots;
	public Transform myTransform;
	private AudioSource myAudio;
	private Camera myCam;
	private Transform tank;
	
	private Vector2[] radarDotPoints;
	private Color[] radarDotColors;
	
	[HideInInspector]
	public Vector2 radarPosition;
	private float sqrViewDistance;
	
	private Vector2[] radarLinePoints;
	
	
	public virtual void Awake ()
	{
		// The centre sits half a screen width across and radarSize + 0.015 screen heights below
		// the top.
		radarPosition = new Vector2(Screen.width / 2, Screen.height - Screen.height * (radarSize + 0.015f));
	}
	
	
	public virtual void Start ()
	{
		myAudio = audio;
		myCam = camera;
		
		sqrViewDistance = Manager.use.playerViewDistance * Manager.use.playerViewDistance;
		
		radarLinePoints = new Vector2[2];
		SetLine();
		line = Vector.MakeLine("RadarLine", radarLinePoints, Manager.use.uiColor);
		line.depth = Manager.use.uiDepth;
		
		radarDotPoints = new Vector2[Manager.use.enemyLimit];
		radarDotColors = new Color[Manager.use.enemyLimit];
		dots = new VectorPoints("RadarDots", radarDotPoints, radarDotColors, Manager.use.dotMaterial, Manager.use.lineWidth*2);
		dots.depth = Manager.use.uiDepth;
		
		InvokeRepeating("RadarCheck", 0.01f, radarInterval);
	}
	
	
	public virtual void SetLine ()
	{
		radarPosition = new Vector2(Screen.width / 2, Screen.height - Screen.height * (radarSize + 0.015f));
		radarLinePoints[0] = Vector2.zero;
		// The sweep line runs from the centre up one radar radius, which is radarSize screen
		// heights.
		radarLinePoints[1] = new Vector2(0, Screen.height * radarSize);
		myTransform.position = radarPosition;
	}
	
	
	public virtual void Update ()
	{
		myTransform.Rotate(-Vector3.forward * radarSpeed * Time.deltaTime);
	}
	
	
	public virtual void LateUpdate ()
	{
		Vector.DrawLine(line, myTransform);
		Vector.DrawPoints(dots);
	}
	
	
	public virtual void RadarCheck ()
	{
		for (var a  = 0; a < radarDotColors.Length; a++)
			radarDotColors[a] = radarDotColors[a] * dotFadeRate;
		
		if (Manager.playerTransform == null)
			Vector.SetColors(dots, radarDotColors);
		else
		{
			for (var a  = 0; a < Manager.use.enemies.Count; a++)
			{
				if (Manager.use.enemies[a] == null)
					continue;
				
				if ((Manager.use.enemies[a].position - Manager.playerTransform.position).sqrMagnitude >= sqrViewDistance)
					continue;
				
				Vector3 dif = Manager.playerTransform.InverseTransformPoint(Manager.use.enemies[a].position);
				float difAngle  = Vector3.Angle(Manager.use.enemies[a].position - Manager.playerTransform.position, Manager.playerTransform.forward);
				if (dif.x < 0) difAngle = 360 - difAngle;
				
				// The sweep turns towards negative z, so 360 minus z gives a clockwise angle that
				// matches difAngle.
				float myAngle  = 360 - myTransform.eulerAngles.z;
				// Wrap case: at myAngle 20 the window becomes 335 to 380, and an enemy at 10
				// degrees becomes 370, so it falls inside.
				if (myAngle <= 45)
				{
					myAngle += 360;
					if (difAngle <= 45) difAngle += 360;
				}
				
				if (difAngle <= myAngle && difAngle > myAngle - 45)
					if (radarDotColors[a].grayscale < refreshThreshold)
				{
					radarDotColors[a] = Manager.use.uiColor;
					myAudio.Play();
				}
					
				// An enemy at playerViewDistance lands one radar radius from the centre.
				radarDotPoints[a] = new Vector2(dif.x / Manager.use.playerViewDistance * (Screen.height * radarSize), dif.z / Manager.use.playerViewDistance * (Screen.height * radarSize)) + radarPosition;
			}
			
			Vector.SetColors(dots, radarDotColors);
		}
	}
}
