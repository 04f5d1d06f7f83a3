/*
 * Drives the fish sales screen. It slides the UISalesObject panel in and out, fills the panel's
 * text from Player, and once the sell button is pressed and released it pays the pending coins
 * into Player.Coins over several frames. Update does nothing unless GuiStatus is GUI_FISHSALES. It
 * clears bMovedIn and bMovedOut when the panel reports that its slide has ended, and it calls
 * SalesFish every frame while bSales is set. ShowSalesUI has to run before a sale, because
 * SetInfoData is the only place in this class that can raise SalesCoins.
 */
using UnityEngine;

public class UISalesManager : MonoBehaviour 
{
	// Object
	public UISalesObject			salesObject;
	public GameObject				popupPrefab;
	
	// Touch
	private bool					bMovedIn;
	private bool					bMovedOut;
	private bool					bTouched;
	private bool					bSales;
	private int 					fingerId;
	
	// Sales
	private int						SalesCoins;
	
	// Popup
	private UIPopupMessage			popupMsg;
	
	// Properties
	public bool IsMoveInEnd
	{
		get { return !bMovedIn; }
	}
	
	public bool IsMoveOutEnd
	{
		get { return !bMovedOut; }
	}
	
	// MonoBehaviour Functions 
	void Awake ()
	{
		salesObject.gameObject.active = false;
		gameObject.SetActiveRecursively(true);
	}
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// If not ingame
		if(GlobalData.Instance().GuiStatus != (int)_GuiStatus.GUI_FISHSALES)	return;
		
		if(bMovedIn)
		{
			// The panel clears its own MoveIn flag when its slide ends; this copies that state so
			// IsMoveInEnd becomes true.
			if(!salesObject.MoveIn)
				bMovedIn = false;
		}
		if(bMovedOut)
		{
			if(!salesObject.MoveOut)
			{
				bMovedOut = false;
				salesObject.gameObject.active = false;
			}
		}
		
		// Sales fish
		if(bSales)
		{
			SalesFish();
			return;
		}
	}
	
	//
	// Touch Event
	//
	private void TouchBegin(Touch touch)
	{
		// Only one finger is tracked at a time, and touches are ignored while coins are being paid
		// out.
		if(bTouched || bSales)	return;
		
		fingerId = touch.fingerId;
		bTouched = true;		
		
		if(salesObject.CheckButtonTouch(touch.position))
		{
			salesObject.SetButtonState(true);
		}
	}
	
	private void TouchMoved(Touch touch)
	{
	}
	
	private void TouchEnded(Touch touch)
	{
		// A release counts only for the finger that began the touch. Releasing inside the button
		// starts the payout; releasing outside only restores the button's scale.
		if(!bTouched || bSales || touch.fingerId != fingerId)	return;
		
		if(salesObject.CheckButtonTouch(touch.position))
		{	
			bSales = true;
			
			Player.Instance().RemoveUnlockFish();
		}
	
		salesObject.SetButtonState(false);	
		bTouched = false;
	}
	
	
	//
	// Sales Manage
	//
	public void ShowSalesUI()
	{
print("ShowSalesUI aaaaa");        
		salesObject.gameObject.active = true;
print("ShowSalesUI bb");        		
		salesObject.ShowSales();
print("ShowSalesUI cc");        				
		bMovedIn = true;
print("ShowSalesUI ss");        						
		salesObject.MoveIn = true;
print("ShowSalesUI ff");        						
		SetInfoData();
	}
	
	public bool HideSalesUI()
	{
		// If MoveIn
		if(bMovedIn)	return false;
		
		// Reached only after the slide-in has finished; a false return above tells the caller to
		// try again later.
		salesObject.MoveOut = true; 
		bMovedOut = true;
		
		SalesCoins = 0;
		return true;
	}
	
	// 
	// UI function
	//
	
	public void SetInfoData()
	{		
		int totalFish = Player.Instance().GetTotalFishCount();
print("SetInfoData" + totalFish);        
		// SalesCoins is passed by ref, so whatever this call leaves in it is what gets displayed
		// and later paid out by SalesFish.
		int unlockFish = Player.Instance().GetUnlockFishCount(ref SalesCoins);
print("SetInfoData" + unlockFish);        
		string fishnum = unlockFish + "/" + totalFish;
print("SetInfoData" + fishnum);        
		string coins = SalesCoins.ToString();
print("SetInfoData" + coins);        
		string totalCoins = Player.Instance().Coins.ToString();
print("SetInfoData" + totalCoins);        
		
		salesObject.SetInfoText(fishnum, coins, totalCoins);						
	}
	
	// 
	// Sales fish
	//
	public void SalesFish()
	{
		// Pays 10% of the remainder each frame, never less than 10 and never more than what is
		// left. For example, 250 pays 25 and then 22 (22.5 truncated), 95 pays 10, and 5 pays 5
		// and ends the sale. With 0 pending the payout is clamped to 0 and the sale ends at once.
		int payout = (int)(SalesCoins*0.1f);
		
		if(payout < 10)	payout = 10;
		
		if(payout > SalesCoins)	payout = SalesCoins;
		
		SalesCoins -= payout;
		
		Player.Instance().Coins += payout;
		
		if(SalesCoins == 0)
		{
			bSales = false;		
			
			Achievement.CheckAchievement((int)Achievement._ACHIEVEMENT.Coin, Player.Instance().Coins);			
			
			// Close Sales UI
			MapSelectManager manager 
				= (MapSelectManager)GameObject.FindObjectOfType(typeof(MapSelectManager));
			manager.Back();
		}
		
		// Update ui info
		string fishnum = 0 + "/" + Player.Instance().GetTotalFishCount();
		string coins = SalesCoins.ToString();
		string totalCoins = Player.Instance().Coins.ToString();
		salesObject.SetInfoText(fishnum, coins, totalCoins);
	}
}
