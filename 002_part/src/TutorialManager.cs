/*
 * Shows eleven tutorial message boxes, each at most once. CreateTutorial builds them as hidden
 * sprites placed off screen. ViewTutorial marks a box and Update slides it along x to its entry in
 * pos, while HideTutorial hides every box on show. Box 8 also brings in an animated device sprite,
 * and box 9 a rotating spin marker. The parent object survives scene loads, and a counter limits
 * the equipment help popup to three showings.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	
	public RF_SpriteManager spriteMan;
	public RF_SpriteManager spriteDevice;
	
	public Material[] tutorialMat;
	public GameObject popupPrefab;
	
	/// <summary>
	/// Awake gives messageBox, moveIn and velocity 11 slots each, indexed in step with pos and
	/// tutorialLevel.
	/// </summary>
	Sprite[] messageBox = null;
	Sprite deviceMark = null;
	Sprite spinMark = null;
	bool[] moveIn = null;
	float[] velocity = null;
	
	/// <summary>
	/// Resting positions for the message boxes. Only x is used, as the slide target; y comes from
	/// where CreateTutorial places each box.
	/// </summary>
	Vector3[] pos = new Vector3[]{
		new Vector3(-47.75f, 196.7f, 0f),
		new Vector3(46.3f, 160.58f, 0f),
		new Vector3(120f, -253f, 0f),
		new Vector3(120f, -253f, 0f),
		new Vector3(-2.97f, 190.97f, 0f),
		new Vector3(107.023f, 134.52f, 0f),
		new Vector3(53.5f, 134.52f, 0f),
		new Vector3(-115.64f, 360.24f, 0f),
		new Vector3(-0.64f, -43.24f, 0f),
		new Vector3(-0.64f, 71.5f, 0f),
		new Vector3(-0.64f, 71.5f, 0f)
	};
	
	/// <summary>
	/// Entry i is set once box i has been shown, and ViewTutorial never shows that box again.
	/// IsEnded reports it.
	/// </summary>
	public bool[] tutorialLevel = {false, false, false, false, false, false, false, false, false, false, false}; 
	bool bDeviceShow = false;
	int deviceAniFrame = 0;
	float deviceAniTime = 0;
	
	bool bSpinShow = false;
	
	//help message
	PopupManager popupMan;
	private int helpEquipReduce = 0;
	public int HelpEquipCount{
		get{ return helpEquipReduce; }
		set{ helpEquipReduce = value; }
	}
	
	// Use this for initialization
	void Awake () {
		// The material is chosen by language index, so tutorialMat needs one entry per language.
		spriteMan.renderer.material = tutorialMat[GlobalData.Instance().Language];		
		messageBox = new Sprite[11];
		moveIn = new bool[11];
		velocity = new float[11];
		// Keeps the parent alive across scene loads, so the viewed flags persist.
		DontDestroyOnLoad(this.gameObject.transform.parent.gameObject);
		
	}
	
	void Start () {
		CreateTutorial();
	}
		
	// Update is called once per frame
	void Update () {
		//move in
		for(int i=0 ; i<moveIn.Length ; i++){
			// moveIn stays true after the box arrives, and SmoothDamp simply holds x at the target
			// until HideTutorial clears the flag.
			if(moveIn[i]){
				Vector3 moveVec = messageBox[i].clientTransform.position;

				moveVec.x = Mathf.SmoothDamp( moveVec.x, pos[i].x, ref velocity[i], 0.3f);
				messageBox[i].clientTransform.position = moveVec;
				
			}
		}
		
		if(bDeviceShow){
			DeviceAnim();	
		}
		
		if(bSpinShow){
			// Turns 3 degrees about z each frame, so the spin rate follows the frame rate.
			spinMark.clientTransform.Rotate(0f,0f,-3f);	
		}
	}
	
	/// <summary>
	/// Boxes 2 and 3 start off screen to the right at x 750, and the others start to the left at x
	/// -660. Each is a rectangle from spriteMan's atlas on layer 8, hidden until ViewTutorial shows
	/// it.
	/// </summary>
	public void CreateTutorial(){
		//0
		GameObject obj = new GameObject("MessageBox00");
		obj.transform.position = new Vector3(-660f,196.7f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[0] = spriteMan.AddSprite(obj,426.0f,136.0f,0,136,426,136,false); 
		
		messageBox[0].hidden = true;
		
		//1
		obj = new GameObject("MessageBox01");
		obj.transform.position = new Vector3(-660f,160.58f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[1] = spriteMan.AddSprite(obj,418.0f,186.0f,426,977,418,186,false); 
		
		messageBox[1].hidden = true;
		
		//2
		obj = new GameObject("MessageBox02");
		obj.transform.position = new Vector3(750,-253f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[2] = spriteMan.AddSprite(obj,426.0f,186.0f,0,977,426,186,false); 
		
		messageBox[2].hidden = true;
		
		//3
		obj = new GameObject("MessageBox03");
		obj.transform.position = new Vector3(750,-253f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[3] = spriteMan.AddSprite(obj,418f,193f,426,626,418,193,false); 
		
		messageBox[3].hidden = true;
		
		//4
		obj = new GameObject("MessageBox04");
		obj.transform.position = new Vector3(-660f,190.97f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[4] = spriteMan.AddSprite(obj,426,165,0,791,426,165,false); 
		
		messageBox[4].hidden = true;
		
		//5
		obj = new GameObject("MessageBox05");
		obj.transform.position = new Vector3(-660,134.52f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[5] = spriteMan.AddSprite(obj,418,162,426,433,418,162,false); 
		
		messageBox[5].hidden = true;
		
		//6
		obj = new GameObject("MessageBox06");
		obj.transform.position = new Vector3(-660,134.52f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[6] = spriteMan.AddSprite(obj,426,135,0,271,426,135,false); 
		
		messageBox[6].hidden = true;
		
		//7
		obj = new GameObject("MessageBox07");
		obj.transform.position = new Vector3(-660f,360.24f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[7] = spriteMan.AddSprite(obj,426,162,0,433,426,162,false);
		
		messageBox[7].hidden = true;
		
		//8
		obj = new GameObject("MessageBox08");
		obj.transform.position = new Vector3(-660f,-43.24f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[8] = spriteMan.AddSprite(obj,418,165,426,791,418,165,false);
		
		messageBox[8].hidden = true;
		
		//9
		obj = new GameObject("MessageBox09");
		obj.transform.position = new Vector3(-660f,71.5f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[9] = spriteMan.AddSprite(obj,426,193,0,626,426,193,false);
		
		messageBox[9].hidden = true;
		
		//10
		obj = new GameObject("MessageBox10");
		obj.transform.position = new Vector3(-660f,71.5f,0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		messageBox[10] = spriteMan.AddSprite(obj,418,271,426,271,418,271,false);
		
		messageBox[10].hidden = true;
		
		//spin button
		obj = new GameObject("Spin");
		// The spin marker starts at the saved reel position at 1.5 times scale; ShowSpin moves it
		// again when shown.
		obj.transform.position = new Vector3(GlobalData.Instance().option.reelPosX, GlobalData.Instance().option.reelPosY,0f);
		obj.transform.localScale = Vector3.one * 1.5f;
		obj.layer = 8;
		obj.transform.parent = this.transform;
		spinMark = spriteMan.AddSprite(obj, 180f,180f,844,180,180,180,false);
		spinMark.hidden = true;
		
		spriteMan.transform.Translate(0f,0f, -5f);

		//device mark
		obj = new GameObject("Device");
		obj.transform.position = new Vector3(0.0f, -284.0f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = this.transform;
		deviceMark = spriteDevice.AddSprite(obj, 292.0f, 341.0f, 0, 341, 292, 341, false);
		deviceMark.hidden = true;
	}
	
	/// <summary>
	/// A repeated call with an index already shown returns at once. An index outside 0 to 10
	/// throws.
	/// </summary>
	public void ViewTutorial(int index){
		if(tutorialLevel[index])
			return;
			
		tutorialLevel[index] = true;
		moveIn[index] = true;
		messageBox[index].hidden = false;
		
		if(index == 8){
			ShowDevice();
		}else if(index == 9){
			ShowSpin();			
		}
	}
	
	public void HideTutorial(){
		// Hides only boxes that were shown. Box 8 also hides the device sprite, and box 9 or 10
		// hides the spin marker. tutorialLevel stays set.
		for(int i=0 ; i< moveIn.Length ; i++){
			if(moveIn[i]){
				messageBox[i].hidden = true;
				moveIn[i] = false;
				
				if(i == 8){
					HideDevice();
				}
				
				if(i == 10 || i == 9){
					bSpinShow = false;
					spinMark.hidden = true;
				}
			}
		}
	}
	
	public bool IsEnded(int index){
		return tutorialLevel[index];
	}
	
	public void ShowDevice(){
		bDeviceShow = true;
		deviceMark.hidden = false;
		deviceAniFrame = 0;
		deviceAniTime = 0f;
	}
	
	public void HideDevice(){
		bDeviceShow = false;
		deviceMark.hidden = true;
		deviceAniFrame = 0;
		deviceAniTime = 0f;
	}
	
	/// <summary>
	/// Every 0.05 s, steps through frames 0 to 8 of a 3-column grid of 292x341 cells. Frame f uses
	/// column f%3 and row 1+f/3, so frame 5 maps to pixel (584, 682). After frame 8 the counter is
	/// set to -5, so five ticks, about 0.25 s, pass as a pause before frame 0 shows again.
	/// </summary>
	void DeviceAnim(){		
		deviceAniTime += Time.deltaTime;
		
		if(deviceAniTime < 0.05f)
			return;
		
		if(deviceAniFrame < 0){
			deviceAniTime = 0f;
			deviceAniFrame++;
			
			return;
		}

		deviceMark.lowerLeftUV = spriteDevice.PixelCoordToUVCoord(
			(deviceAniFrame % 3 ) * 292,
			( 1 + (deviceAniFrame / 3) ) * 341
		);
		deviceAniFrame++;
		
		if(deviceAniFrame > 8){
			deviceAniFrame = -5;
		}
		deviceAniTime = 0f;
	}
	
	public void ShowSpin(){
		bSpinShow = true;
		spinMark.hidden = false;
		
		float posX = GlobalData.Instance().option.reelPosX;
		float posY = GlobalData.Instance().option.reelPosY;

		// Generation 0 doubles the saved reel position; otherwise, screens wider than 768 pixels
		// halve it. For example, (100,-200) becomes (200,-400) on generation 0.
		if(GlobalData.Instance().Generation == 0){
				posX = posX * 2;
				posY = posY * 2;
		}else{
			if(Screen.width > 768){
				posX = posX / 2;
				posY = posY / 2;
			}
		}
		
		Vector3 tutorialSpinPos = spinMark.clientTransform.position;
			
		tutorialSpinPos.x = posX;
		tutorialSpinPos.y = posY;
		
		spinMark.clientTransform.position = tutorialSpinPos;
	}
	
	/// <summary>
	/// Shows the help popup and returns true until the counter reaches 3, then returns false.
	/// HelpEquipCount can reset or preset that counter.
	/// </summary>
	public bool ShowEquipHelp(){
		if(helpEquipReduce >= 3)
			return false;
			
		helpEquipReduce++;
				
		popupMan = new PopupManager();
		popupMan.ShowPopup(3, 4, 45, new Vector3(0.0f,-25.0f,-10.0f));
		return true;
	}
	
	/// <summary>
	/// Needs a popup opened by a successful ShowEquipHelp, since popupMan is null otherwise.
	/// </summary>
	public void CloseEquipHelp(){
		popupMan.ClosePopup();
		popupMan = null;
	}
	
	/// <summary>
	/// True when the open popup reports any button hit, meaning a result above 0. A popup must be
	/// open.
	/// </summary>
	public bool CheckButton(Vector3 pos){
		return popupMan.CheckTouchButton(pos) > 0;
	}
}
