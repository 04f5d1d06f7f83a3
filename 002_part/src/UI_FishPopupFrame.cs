/*
 * Creates the backing panel and title label of the fish info popup below the screen centre;
 * HideFrame hides both, and this class has no call that shows them again.
 */
using UnityEngine;

public class UI_FishPopupFrame : MonoBehaviour 
{
	public RF_SpriteManager spriteMan;
	
	private Sprite infoBack;
	private Sprite text_FishInfo;
	
	// Use this for initialization
	void Start () 
	{
		GameObject obj;							
		float yrange = GlobalData.Instance().HalfCamerHeight;
		
		obj = new GameObject("UI_FishNet_InfoBack");										
		// Offsets scale with HalfCamerHeight: at 480 the panel sits at y -300 and the label at
		// (-120, -216).
		obj.transform.position = new Vector3(0, -(yrange*0.625f), 0.0f);
		obj.layer = 8;
		obj.transform.parent = transform;
		infoBack = spriteMan.AddSprite(obj,
												490.0f, 
												240.0f,
												0, 
												240, 
												490, 
												240,
												false
												);		
		
		obj = new GameObject("UI_FishNet_InfoTxt");										
		obj.transform.position = new Vector3(0-120, -(yrange*0.45f), 0.0f); 
		obj.layer = 8;
		obj.transform.parent = transform;
		text_FishInfo = spriteMan.AddSprite(obj,
												210.0f, 
												48.0f,
												512, 
												48, 
												210, 
												48,
												false
												);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void HideFrame()
	{
		infoBack.hidden = true;
		text_FishInfo.hidden = true;
	}
}
