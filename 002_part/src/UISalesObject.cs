/*
 * Owns the sales panel's sprites and text and slides the whole panel sideways. ShowSales places it
 * at x 640 and starts the slide in, Update eases it toward the centre, and once MoveOut is set
 * Update eases it back out, after which HideSales resets everything. The text objects are
 * reparented under this transform, and the button's icon and label under the button, so moving the
 * panel or scaling the button carries the children along. UISalesManager reads the MoveIn and
 * MoveOut flags to find out when a slide has finished.
 */
using UnityEngine;

public class UISalesObject : MonoBehaviour 
{	
	public RF_SpriteManager spriteMan;
	public RF_SpriteManager spriteManButton;
	
	public SpriteText 		spSalesNumber;
	public SpriteText		spSalesCoins;
	public SpriteText		spTotalCoins;
	
	private Sprite salesBoard;
	private Sprite button;
	private Sprite buttonIcon;
	private Sprite buttontxt;
	private bool bMovedIn;
	private bool bMovedOut;
	/// <summary>
	/// SmoothDamp velocity shared by both slides. It is reset whenever a slide starts or ends, so
	/// one slide does not inherit the other's speed.
	/// </summary>
	private float vel;
	
	// Properties
	public bool MoveIn
	{
		get { return bMovedIn; }
		set { bMovedIn = value; }
	}
	
	public bool MoveOut
	{
		get { return bMovedOut; }
		set { bMovedOut = value; }
	}
	
	// 
	// MonoBehaviour Functions
	//
	
	void Awake ()
	{
		spSalesNumber.gameObject.active = false;
		spSalesCoins.gameObject.active = false;
		spTotalCoins.gameObject.active = false;
		
		spSalesNumber.transform.parent = transform;
		spSalesCoins.transform.parent = transform;
		spTotalCoins.transform.parent = transform;
		
		spriteMan.gameObject.active = false;
		spriteManButton.gameObject.active = false;
		
		CreateSales();
	}	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if(bMovedIn)
		{	
			Vector3 pos = transform.position;			
			
			// SmoothDamp only approaches its target, so aiming at -2 lets x actually cross the 0
			// threshold and end the slide.
			pos.x = Mathf.SmoothDamp(pos.x, -2.0f, ref vel, 0.3f);
			
			transform.position = pos;			
			
			if(pos.x <= 0)
			{
				bMovedIn = false;
				vel = 0.0f;
			}
		}
		else if(bMovedOut)
		{	
			Vector3 pos = transform.position;			
			
			// Likewise, 642 lies past the 640 threshold. When x reaches it, HideSales hides the
			// sprites and snaps the panel back to x 0.
			pos.x = Mathf.SmoothDamp(pos.x, 642, ref vel, 0.2f);
			
			transform.position = pos;
			
			if(pos.x >= 640.0f)
			{
				bMovedOut = false;
				HideSales();
			}
		}
	}
	
	//
	// UI Sales Functions
	// 
	public void CreateSales()
	{
		GameObject obj = new GameObject("SalesBoard");		
		obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		obj.layer = 8;
		// The position is set before parenting, and assigning Transform.parent keeps the world
		// position.
		obj.transform.parent = transform;
		salesBoard = spriteMan.AddSprite(obj,
												512.0f, 
												512.0f, 
												0, 
												512, 
												512, 
												512,
												false
												);		 
		salesBoard.hidden = true;						
	
		
		obj = new GameObject("SalesButton");		
		obj.transform.position = new Vector3(0.0f, -312.0f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = transform;
		button = spriteManButton.AddSprite(obj,
												240.0f, 
												120.0f, 
												260, 
												360, 
												240, 
												120,
												false
												);		 
		button.hidden = true;
		
		obj = new GameObject("SalesButtonIcon");	
		obj.transform.position = new Vector3(-65.0f, -316.0f, 0.0f);
		obj.layer = 8;
		// Parented to the button, so the 1.2 scale set by SetButtonState also enlarges the icon
		// and the label.
		obj.transform.parent = button.clientTransform;
		buttonIcon = spriteManButton.AddSprite(obj,
												88.0f, 
												88.0f, 
												0, 
												448, 
												88, 
												88,
												false
												);		 	
		buttonIcon.hidden = true;
		
		obj = new GameObject("SalesButtonText");	
		obj.transform.position = new Vector3(5.85f, -326.0f, 0.0f);
		obj.layer = 8;
		obj.transform.parent = button.clientTransform;
		buttontxt = spriteManButton.AddSprite(obj,
												140.0f, 
												28.0f, 
												722, 
												140, 
												140, 
												28,
												false
												);		 	
		buttontxt.hidden = true;
	}
	
	public void DestroySales()
	{
		spSalesNumber.gameObject.active = false;
		spSalesCoins.gameObject.active = false;
		spTotalCoins.gameObject.active = false;
		
		for(int i = 0; i < transform.GetChildCount(); ++i)
			Object.Destroy(transform.GetChild(i).gameObject);
		
		spriteMan.RemoveSprite(salesBoard);
		spriteManButton.RemoveSprite(button);
		spriteManButton.RemoveSprite(buttonIcon);
		spriteManButton.RemoveSprite(buttontxt);
		
		bMovedIn = false;
		bMovedOut = false;
		vel = 0.0f;
	}
	
	public void ShowSales()
	{
		salesBoard.hidden = false;
		button.hidden = false;
		buttonIcon.hidden = false;
		buttontxt.hidden = false;
		
		transform.position = new Vector3(640, 0.0f, 0.0f);
		 
		spSalesNumber.gameObject.active = true;
		spSalesCoins.gameObject.active = true;
		spTotalCoins.gameObject.active = true;
		 
		bMovedIn = true;
		bMovedOut = false;
		vel = 0.0f;
	}
	
	public void HideSales()
	{
		salesBoard.hidden = true;
		button.hidden = true;
		buttonIcon.hidden = true;
		buttontxt.hidden = true;
		
		transform.position = new Vector3(0.0f, 0.0f, 0.0f);
	
		spSalesNumber.gameObject.active = false;
		spSalesCoins.gameObject.active = false;
		spTotalCoins.gameObject.active = false;
		 
		bMovedIn = false;
		bMovedOut = false;
		vel = 0.0f;
	}	
	
	public void SetButtonState(bool on)
	{
		if(on)
		{
			button.clientTransform.localScale = Vector3.one*1.2f;
		}
		else
		{
			button.clientTransform.localScale = Vector3.one;
		}
	}
	
	public bool CheckButtonTouch(Vector2 touchpos)
	{
		Vector2 pos = button.clientTransform.position;
		// The touch is converted by TouchManager before it is compared with the button's world
		// position, which includes the panel's current slide offset.
		TouchManager.TouchPoint(ref touchpos.x, ref touchpos.y, true);
		
		// The hit box reaches 120 to each side and 60 up and down, with the edges excluded. With
		// the button at (0, -312), a touch at (100, -300) hits and one at (120, -312) misses.
		if(pos.x + 120 > touchpos.x && pos.x - 120 < touchpos.x)
		{
			if(pos.y + 60 > touchpos.y && pos.y - 60 < touchpos.y)
			{
				return true;
			}	
		}
		
		return false;
	}
	
	public void SetInfoText(string fishnum, string coins, string totalCoin)
	{
		spSalesNumber.Text = fishnum;
		spSalesCoins.Text = coins;		
		spTotalCoins.Text = totalCoin;		
print("SetInfoText : " );
	}	
}
