using UnityEngine;
using System.Collections;

// A lure: on the lure prefabs (with a Rigidbody), and the player's live entries.
public class LureData : MonoBehaviour {
	public int id;					// below 28 bought with coins, from 28 with bucks
	public string lurename;
	public int coins;				// unit price
	public int bucks;
	public int level;				// player level needed to equip
	public int[] fishLevelPercent;	// catch chance for fish grades E, D, C, B, A, S, SS

	int quantity;

	public int Quantity {
		get { return quantity; }
		set { quantity = value; }
	}
}
