/*
 * Builds and animates the title menu: a title graphic, four menu buttons with labels, a side bar,
 * a footer text, a Facebook icon, and a zone icon assigned from outside. All of them slide between
 * off-screen and resting positions. Start creates the sprites, moves them off-screen and sets
 * bStart, so the first frames of Update slide them in. HideMenu sets bEnded so that Update slides
 * them back out while a backing plane fades in, and ShowMenu starts the slide-in again. Each
 * animated value keeps its own slot in the velocity array for Mathf.SmoothDamp, and both calls
 * clear the array so a new slide starts from rest. The Check methods compare positions in the same
 * space as the sprite transforms, and the State methods enlarge an item while it is pressed.
 */
using UnityEngine;

/*
    메인 화면 타이틀 화면
 */
public class UITitleSprite : MonoBehaviour
{
	public RF_SpriteManager spriteMan;
	public GameObject 		backPlane;
	public Transform		renmenexZoneIcon;

	/// <summary>
	/// True while the slide-in runs; Update clears it once the title and the last button have
	/// settled.
	/// </summary>
	private bool			bStart;
	/// <summary>
	/// True while the slide-out runs; Update clears it once the title passes y 750.
	/// </summary>
	private bool			bEnded;
	private GameObject		cameraObj;
	
	private Sprite			titleText;
	private Sprite			sideBar;
	private Sprite[]		menuButton;
	private Sprite			menuText01;
	private Sprite			menuText02;
	private Sprite			menuText03;
	private Sprite			menuText04;
	private Sprite			rightText;
	private Sprite			faceBookIcon;
	
	/// <summary>
	/// One SmoothDamp velocity per animated value: slot 0 for the title, 1 to 4 for the buttons, 6
	/// for the Facebook icon, 8 for the side bar, 9 for the plane's alpha and 11 for the zone icon.
	/// Awake allocates 13 slots.
	/// </summary>
	private float[]			velocity;
	private float			fAlpha = 1.0f;
	
	public bool IsStart
	{
		get { return bStart; }
	}
	

	// Use this for initialization
	void Awake () 
	{
		menuButton	 = new Sprite[4];
		velocity	 = new float[13];	

		// The plane stays inactive until HideMenu turns it on for the fade.
		backPlane.active = false;
	}
	
	void Start()
	{
		/* 
			カメラ　事前セット
		*/
		cameraObj = GameObject.FindGameObjectWithTag("UITITLECAM");
		
		// The footer and the Facebook icon are placed relative to -yRange. With yRange 480, for
		// example, the footer sits at y -430 and the icon at -310.
		float   yRange    = GlobalData.Instance().HalfCamerHeight; 

		
		GameObject obj = new GameObject("button01");		
		obj.transform.position = new Vector3(192, 48.0f, 0.0f);
		obj.AddComponent<MeshCollider>();
		obj.transform.parent = transform;
		obj.layer = 8;
		menuButton[0] = spriteMan.AddSprite(obj, 
												370.0f, 
												120.0f, 
												1, 
												480, 
												370, 
												120,
												false
												);	
		obj = new GameObject("buttonText01");		
		obj.transform.position = new Vector3(160, 48.0f, 0.0f);
		// Each label is positioned and then parented to its button's sprite transform, so it
		// follows the button's slide and its 1.2 press scale.
		obj.transform.parent = menuButton[0].clientTransform;
		obj.layer = 8;
		menuText01 = spriteMan.AddSprite(obj, 
												188.0f, 
												39.0f, 
												700, 
												320, 
												188, 
												39,
												false
												);		 


		obj = new GameObject("button02");		
		obj.transform.position = new Vector3(161, -62.0f, 0.0f);
		obj.transform.parent = transform;
		obj.layer = 8;
		menuButton[1] = spriteMan.AddSprite(obj, 
												370.0f, 
												120.0f, 
												1,
												480, 
												370, 
												120,
												false
												);	
		obj = new GameObject("buttonText02");		
		obj.transform.position = new Vector3(129, -62.0f, 0.0f);
		obj.transform.parent = menuButton[1].clientTransform;
		obj.layer = 8;
		menuText02 = spriteMan.AddSprite(obj, 
												188.0f, 
												40.0f, 
												700, 
												360, 
												188, 
												40,
												false
												);	


		obj = new GameObject("button03");		
		obj.transform.position = new Vector3(130, -172.0f, 0.0f);
		obj.transform.parent = transform;
		obj.layer = 8;
		menuButton[2] = spriteMan.AddSprite(obj, 
												370.0f, 
												120.0f, 
												1,
												480, 
												370, 
												120,
												false
												);	
		obj = new GameObject("buttonText03");		
		obj.transform.position = new Vector3(111, -172.0f, 0.0f);
		obj.transform.parent = menuButton[2].clientTransform;
		obj.layer = 8;
		menuText03 = spriteMan.AddSprite(obj, 
												210.0f, 
												40.0f, 
												670, 
												400, 
												210, 
												40,
												false
												);	


		obj = new GameObject("button04");		
		obj.transform.position = new Vector3(104, -282.0f, 0.0f);
		obj.transform.parent = transform;
		obj.layer = 8;
		menuButton[3] = spriteMan.AddSprite(obj, 
												370.0f, 
												120.0f, 
												1,
												480, 
												370, 
												120,
												false
												);	
		obj = new GameObject("buttonText04");		
		obj.transform.position = new Vector3(75, -282.0f, 0.0f);
		obj.transform.parent = menuButton[3].clientTransform;
		obj.layer = 8;
		menuText04 = spriteMan.AddSprite(obj, 
												210.0f, 
												40.0f, 
												670, 
												440, 
												210, 
												40,
												false
												);	
		
		obj = new GameObject("sideBar");		
		// The resting x depends on the device model, and Update makes the same choice for the side
		// bar's slide-in target.
		if(GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.IPAD)
		{
			obj.transform.position = new Vector3(225, 0.0f, 0.0f);
		}
		else
		{
			obj.transform.position = new Vector3(185, 0.0f, 0.0f);
		}
		// The scale grows with the aspect ratio; a ratio of 0.5, for example, gives 1.2.
		obj.transform.localScale = Vector3.one*(0.7f + GlobalData.Instance().GetAspectRatio());
		obj.transform.parent = transform;
		obj.layer = 8;
		sideBar = spriteMan.AddSprite(obj, 
												136.0f, 
												480.0f, 
												888, 
												480, 
												136, 
												480,
												false
												);


		obj = new GameObject("titleText");		
		obj.transform.position = new Vector3(0, 297, 0.0f);
		obj.transform.parent = transform;
		obj.layer = 8;
		titleText = spriteMan.AddSprite(obj, 
												700.0f, 
												360.0f, 
												0, 
												360, 
												700, 
												360,
												false
												);	
	



		obj = new GameObject("rightText");		
		obj.transform.position = new Vector3(0, -yRange+50, 0.0f);
		obj.transform.parent = transform;
		obj.layer = 8;
		rightText = spriteMan.AddSprite(obj, 
												435.0f, 
												30.0f, 
												0, 
												510, 
												435, 
												30,
												false
												);		



		// These lines override the resting positions set above with off-screen ones, the title
		// high above and the buttons and side bar to the right, so Update's slide-in starts from
		// here.
		titleText.clientTransform.position = new Vector3(0, 750, 0.0f);
		sideBar.clientTransform.position = new Vector3(520, 0.0f, 0.0f);
		menuButton[0].clientTransform.position = new Vector3(577, 48.0f, 0.0f);
		menuButton[1].clientTransform.position = new Vector3(577, -62.0f, 0.0f);
		menuButton[2].clientTransform.position = new Vector3(577, -172.0f, 0.0f);
		menuButton[3].clientTransform.position = new Vector3(577, -282.0f, 0.0f);
		
		//
		// Facebook Icon 
		//
		obj = new GameObject("faceBook");		
		obj.transform.position = new Vector3(100, GlobalData.ConvertRatioPointY(-500), 0.0f);
		obj.transform.parent = transform;
		obj.layer = 8;
		faceBookIcon = spriteMan.AddSprite(obj, 
												100.0f, 
												100.0f, 
												370, 
												460, 
												100, 
												100,
												false
												);
		// The icon is moved to x -450, the same off-screen x used by the slide-out; Update's
		// slide-in brings it to -230.
		faceBookIcon.clientTransform.position = new Vector3(-450, -(yRange - 170), 0.0f);			
		
		
		//
		// renmenexZoneIcon
		//
		Vector3 pos = renmenexZoneIcon.position;
		// The zone icon starts above the screen at y 700 and slides down to 30 below the
		// HalfCamerHeight value.
		pos.y = 700.0f;
		renmenexZoneIcon.position = pos;
		
		bStart = true;
	}
	
	public void ShowMenu()
	{
		// ShowMenu does not reactivate the plane. If HideMenu left it active, the slide-in fades
		// its alpha toward 0, and the settled check turns it off.
		bStart = true;
		if(bEnded)	bEnded = false;
		
		// The old SmoothDamp velocities are cleared, so the new animation starts from rest.
		System.Array.Clear(velocity, 0, velocity.Length);
		
		Vector3 pos = renmenexZoneIcon.position;
		pos.y = 700.0f;
		renmenexZoneIcon.position = pos;
		
		rightText.hidden = false;
	}
	
	public void HideMenu()
	{
		bEnded = true;
		
		// Clearing bStart matters because Update checks bStart first; a slide-in still running
		// would otherwise block the slide-out.
		if(bStart) bStart = false;
		// The plane is turned on at alpha 0 so the slide-out can fade it toward 0.5.
		backPlane.active = true;
		Color color = backPlane.renderer.material.color;
		color.a = 0.0f;
		backPlane.renderer.material.color = color;
	
		System.Array.Clear(velocity, 0, velocity.Length);	
		
		rightText.hidden = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The flag is cleared once the title text is within 1 unit of its target at 272 and the
		// slowest piece, the last button, within 1 unit of its target at 103.
		if(bStart)
		{		
			Vector3 pos;
			
			pos = titleText.clientTransform.position;
			pos.y = Mathf.SmoothDamp(pos.y, 272, ref velocity[0], 0.3f);
			titleText.clientTransform.position = pos;
			
			// The check sees this frame's title position but button 3's position from the previous
			// frame, because button 3 is moved further down.
			if(pos.y < 273.0f && menuButton[3].clientTransform.position.x < 104.0f)	
			{
				bStart = false;
				backPlane.active = false;
			}
			
			pos = menuButton[0].clientTransform.position;
			// Slide times grow by 0.05 per row and the targets step left by about 31, so the
			// buttons arrive one after another along a diagonal.
			pos.x = Mathf.SmoothDamp(pos.x, 191, ref velocity[1], 0.2f);
			menuButton[0].clientTransform.position = pos;
			pos = menuButton[1].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 160, ref velocity[2], 0.25f);
			menuButton[1].clientTransform.position = pos;		
			pos = menuButton[2].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 129, ref velocity[3], 0.3f);
			menuButton[2].clientTransform.position = pos;
			pos = menuButton[3].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 103, ref velocity[4], 0.35f);
			menuButton[3].clientTransform.position = pos;			
			pos = sideBar.clientTransform.position;
			float sideBarX= 185.0f;
			if(GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.IPAD)
			{
				sideBarX = 225.0f;
			}			
			pos.x = Mathf.SmoothDamp(pos.x, sideBarX, ref velocity[8], 0.35f);
			sideBar.clientTransform.position = pos;
			
			// 백플레인 
			Color color = backPlane.renderer.material.color;
			// Any alpha left from a slide-out fades toward 0; the plane is switched off when the
			// settled check passes.
			color.a = Mathf.SmoothDamp(color.a, 0.0f, ref velocity[9], 0.3f);
			backPlane.renderer.material.color = color;

			// faceBook icon 
			float  curCamSizeY = cameraObj.camera.orthographicSize;
			 
			pos = faceBookIcon.clientTransform.position; 	        	
			pos.x = Mathf.SmoothDamp(pos.x, -230, ref velocity[6], 0.27f);
			faceBookIcon.clientTransform.position = pos;
			
			// RENMENEXZone icon
			pos = renmenexZoneIcon.position; 
			// Only the slide-in moves this icon. The slide-out leaves it in place, and ShowMenu
			// snaps it back to y 700.
			pos.y = Mathf.SmoothDamp(pos.y, GlobalData.Instance().HalfCamerHeight-30, ref velocity[11], 0.35f);
			renmenexZoneIcon.position = pos;			
		}
		else if(bEnded)
		{					
			Vector3 pos;
			
			pos = titleText.clientTransform.position;
			// The targets 751 and 578 lie just past the off-screen values 750 and 577, so
			// SmoothDamp crosses them. Only the title decides when the slide-out ends.
			pos.y = Mathf.SmoothDamp(pos.y, 751, ref velocity[0], 0.3f);
			titleText.clientTransform.position = pos;
			
			if(pos.y > 750.0f)	
			{
				bEnded = false;
			}
			
			pos = menuButton[0].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 578, ref velocity[1], 0.2f);
			menuButton[0].clientTransform.position = pos;
			pos = menuButton[1].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 578, ref velocity[2], 0.25f);
			menuButton[1].clientTransform.position = pos;		
			pos = menuButton[2].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 578, ref velocity[3], 0.3f);
			menuButton[2].clientTransform.position = pos;
			pos = menuButton[3].clientTransform.position;
			pos.x = Mathf.SmoothDamp(pos.x, 578, ref velocity[4], 0.35f);
			menuButton[3].clientTransform.position = pos;			
			pos = sideBar.clientTransform.position;
			// The slide-out target is 520 for every device model.
			pos.x = Mathf.SmoothDamp(pos.x, 520, ref velocity[8], 0.35f);
			sideBar.clientTransform.position = pos;		
			
			// 백플레인 
			Color color = backPlane.renderer.material.color;
			color.a = Mathf.SmoothDamp(color.a, 0.5f, ref velocity[9], 0.3f);
			backPlane.renderer.material.color = color;
			
			// faceBook icon 					 
			pos = faceBookIcon.clientTransform.position; 	        	
			pos.x = Mathf.SmoothDamp(pos.x, -450, ref velocity[6], 0.27f);
			faceBookIcon.clientTransform.position = pos;
		}
	}
	
	//
	// Event Test
	//
	public bool CheckMenuButton(int index, Vector2 touchPos)
	{
		// Tests against a box built from the sprite's width and height around its centre, with the
		// edges excluded and the 1.2 press scale ignored. A width of 200 at x 100, for example,
		// accepts x strictly between 0 and 200. touchPos must already be in sprite space, since no
		// conversion is done here, and index must be 0 to 3.
		Vector3 pos = menuButton[index].clientTransform.position;
		
		float width = menuButton[index].width*0.5f;
		float height = menuButton[index].height*0.5f;	
		
		if(touchPos.x > pos.x - width &&
			touchPos.x < pos.x + width &&
			touchPos.y > pos.y - height && 
			touchPos.y < pos.y + height)
		{
			return true;
		}
		
		return false;
	}	
	
	public void MenuButtonState(int index, bool bTouch)
	{
		if(bTouch)
		{
			menuButton[index].clientTransform.localScale = Vector3.one*1.2f;
		}
		else
		{
			menuButton[index].clientTransform.localScale = Vector3.one;
		}
	}
	
	public bool CheckFacebook(Vector2 touchPos)
	{
		Vector3 pos = faceBookIcon.clientTransform.position;
		
		// A fixed 140 by 140 square around the icon's centre, edges excluded. With the icon
		// resting at x -230, a touch must lie strictly between x -300 and -160.
		if(pos.x + 70 > touchPos.x && pos.x - 70 < touchPos.x)
		{
			if(pos.y + 70 > touchPos.y && pos.y - 70 < touchPos.y)
			{
				return true;
			}	
		}
		
		return false;		
	}	
	
	public void FacebookState(bool bTouch)
	{
		if(bTouch)
		{
			faceBookIcon.clientTransform.localScale = Vector3.one*1.2f;
		}
		else
		{
			faceBookIcon.clientTransform.localScale = Vector3.one;
		}
	}
	
	//
	// renmenexZoneIcon Event Query
	//
	public bool CheckRENMENEXZone(Vector2 touchPos)
	{
		// The same 70-unit square test, made against the zone icon's own Transform rather than a
		// sprite transform.
		Vector3 pos = renmenexZoneIcon.position;
		
		if(pos.x + 70 > touchPos.x && pos.x - 70 < touchPos.x)
		{
			if(pos.y + 70 > touchPos.y && pos.y - 70 < touchPos.y)
			{
				return true;
			}	
		}
		
		return false;
	}
	
	public void ShowRENMENEXZoneIcon(bool bShow)
	{
		// Toggles the whole icon object; while it is inactive, its Transform still holds the
		// position that CheckRENMENEXZone tests against.
		renmenexZoneIcon.gameObject.active = bShow;
	}
	
}
