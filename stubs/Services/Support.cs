// Stand-in for Support, the native bridge (in-app purchase, logs, Facebook sign-in, promotion page): prints what it is asked.
using UnityEngine;

public class Support
{
	// What a purchase ends in: 3 bought, 4 failed. Only a test's own call may change it.
	public static int purchaseAnswer = 4;

	static int purchaseState;

	public static void PurchaseItem(int row)
	{
		Debug.Log("Support.PurchaseItem " + row);
		purchaseState = purchaseAnswer;
	}

	// 3 bought, 4 failed, anything else pending.
	public static int GetPurchaseState()
	{
		return purchaseState;
	}

	public static void SendLog(int code, int value)
	{
		Debug.Log("Support.SendLog " + code + " " + value);
	}

	public static void FacebookLogin()
	{
		Debug.Log("Support.FacebookLogin");
	}

	public static void ShowRENMENEXZone()
	{
		Debug.Log("Support.ShowRENMENEXZone");
	}
}
