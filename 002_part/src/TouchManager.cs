/*
 * Each frame, sends every touch to all objects tagged TouchObject as a TouchBegin, TouchMoved or
 * TouchEnded message. TouchPoint converts screen pixels into a 640-unit-wide space.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour {

	public static bool touchMove = false;
	public static float touchX = 0;
	public static float touchY = 0;
	void Start (){
	}


	void Update () {		
		// gets all the game object tagged to touch
		GameObject[] tchObj = GameObject.FindGameObjectsWithTag("TouchObject");

		for(int i=0; i < Input.touchCount; i++){
			Touch touch = Input.touches[i];

			if(touch.phase == TouchPhase.Began){
				foreach(GameObject eachObj in tchObj)
				{
					if(eachObj == null)
						continue;		
						
					eachObj.SendMessage("TouchBegin", touch, SendMessageOptions.DontRequireReceiver);
				}	
			}else if(touch.phase == TouchPhase.Moved){
				foreach(GameObject eachObj in tchObj)
				{
					if(eachObj == null)
						continue;
						
					touchMove = true;
					
					touchX = touch.position.x;
					touchY = touch.position.y;
						
					eachObj.SendMessage("TouchMoved", touch, SendMessageOptions.DontRequireReceiver);
				}
			}else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				foreach(GameObject eachObj in tchObj)
				{
					if(eachObj == null)
						continue;
					
					touchMove = false;
						
					eachObj.SendMessage("TouchEnded", touch, SendMessageOptions.DontRequireReceiver);			
				}
			}
		}
	}

	/// <summary>
	/// Scales x to 640 units across and y to 2*HalfCamerHeight units high; with half set, it moves
	/// the origin to the screen center. For example, on a 1280x720 screen with HalfCamerHeight 480,
	/// pixel (1280,0) becomes (640,0) and then (320,-480).
	/// </summary>
	public static void TouchPoint(ref float x, ref float y, bool half)
	{
		float halfHeight = GlobalData.Instance().HalfCamerHeight;
		
		float touchRateX = 640f/Screen.width;
		float touchRateY = (halfHeight * 2)/Screen.height;
		
		x = x * touchRateX;
		y = y * touchRateY;
		
		if( half )
		{
			x -= 320;
			y -=  halfHeight;	
		}
	}
}
