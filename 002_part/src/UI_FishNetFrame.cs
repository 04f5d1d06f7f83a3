/*
 * Sets up the frame sprites for the fish net screen: half-transparent next and previous arrows on
 * either side, a lock mark shown through FishLock, and a mark placed from HalfCamerHeight near the
 * top left. Update swings the two arrows in opposite directions, so they bob sideways.
 */
using UnityEngine;

public class UI_FishNetFrame : MonoBehaviour 
{
	public RF_SpriteManager spriteMan;
	
	private Sprite titleLine;
	private Sprite nextButton;
	private Sprite prevButton;
	private Sprite fishLock;
	private Sprite fishMark;
	
	/// <summary>
	/// 0 moves the next arrow right and the previous arrow left, and 1 does the reverse; it starts
	/// at 0.
	/// </summary>
	private int buttonDir;
	
	// Use this for initialization
	void Start () 
	{
		GameObject obj = new GameObject("nextButton");		
		obj.transform.position = new Vector3(266.0f, 0.0f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = transform;
		nextButton = spriteMan.AddSprite(obj,
												80.0f, 
												140.0f, 
												430, 
												380, 
												80, 
												140,
												false
												);		 	
		// Both arrows keep their colour but are drawn at half alpha.
		Color color = nextButton.color;
		color.a = 0.5f;
		nextButton.SetColor(color);
		
		obj = new GameObject("prevButton");		
		obj.transform.position = new Vector3(-266.0f, 0.0f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = transform;
		prevButton = spriteMan.AddSprite(obj,
												80.0f, 
												140.0f, 
												350, 
												380, 
												80, 
												140,
												false
												);		 	
		color = prevButton.color;
		color.a = 0.5f;
		prevButton.SetColor(color);		
		
		
		obj = new GameObject("fishLock");		
		obj.transform.position = new Vector3(205.0f, -125.0f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = transform;
		fishLock = spriteMan.AddSprite(obj,
												100.0f, 
												100.0f, 
												350, 
												480, 
												100, 
												100,
												false
												);		 	
		fishLock.hidden = true;
		
		
		obj = new GameObject("fishMark");		
		// y is set 38.7 below the HalfCamerHeight value, which keeps the mark a fixed distance
		// from that edge.
		obj.transform.position = new Vector3(-278.3f, GlobalData.Instance().HalfCamerHeight-38.7f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = transform;
		fishMark = spriteMan.AddSprite(obj,
												80.0f, 
												80.0f, 
												940, 
												608, 
												80, 
												80,
												false
												);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each step is one unit per frame and is not scaled by time, so the bobbing speed follows
		// the frame rate. Starting from 266, the next arrow takes 4 frames to reach 270, swings
		// back to 260, and keeps moving between the two, while the previous arrow mirrors it
		// between -270 and -260.
		if(buttonDir == 0)
		{
			Vector3 pos = nextButton.clientTransform.position;
			pos.x += 1;
			nextButton.clientTransform.position = pos;
			
			if(pos.x >= 270.0f)
			{
				buttonDir = 1;
			}
			
			Vector3 prevPos = prevButton.clientTransform.position;
			prevPos.x -= 1;
			prevButton.clientTransform.position = prevPos;			
		}
		else if(buttonDir == 1)
		{
			Vector3 pos = nextButton.clientTransform.position;
			pos.x -= 1;
			nextButton.clientTransform.position = pos;
			
			if(pos.x <= 260.0f)
			{
				buttonDir = 0;
			}		

			Vector3 prevPos = prevButton.clientTransform.position;
			prevPos.x += 1;
			prevButton.clientTransform.position = prevPos;				
		}		
	}
	
	public void FishLock(bool bLock)
	{
		if(bLock)
		{
			fishLock.hidden = false;
		}
		else
		{
			fishLock.hidden = true;
		}
	}
}
