using UnityEngine;
using System.Collections;

// An item: tickets 0-2, fish tank 3, lottery bags 4-6, pheromone 7, coin bags 8-10, passes 11-13.
public class ItemData : MonoBehaviour {
	public int id;
	public string itemname;
	public string itemInfo;
	public int coins;			// coin price; 0: the item costs bucks
	public int coinFree;
	public int bucks;
	public int[] levelCost;		// tank: bucks price by next level; lottery bag: prize weights by prize id

	int quantity;
	int levelAdd;

	public string ItemInfo {
		get { return itemInfo; }
	}

	public int Quantity {
		get { return quantity; }
		set { quantity = value; }
	}

	// The fish tank's level, following Player.fishTankLevel; a change made here holds for this copy only.
	public int Level {
		get { return Player.Instance().fishTankLevel + levelAdd; }
		set { levelAdd = value - Player.Instance().fishTankLevel; }
	}
}
