using UnityEngine;
using System.Collections;

/// <summary>
/// The name label of the item in the centre of the carousel. Item names are indexed by item id;
/// past the ids come the fish tank levels (TANK_6 is level 1 ... TANK_10 level 5) and the name the
/// boat passes (ids 11-13) share in the inventory.
/// </summary>
public class ItemNameManager : MonoBehaviour
{
	public const int TYPE_ROD = 0;
	public const int TYPE_LINE = 1;
	public const int TYPE_LURE = 2;
	public const int TYPE_ITEM = 3;

	public enum _ItemName {
		TICKET_0, TICKET_1, TICKET_2, TANK_3, LOTTERY_ROD_4, LOTTERY_LURE_5, LOTTERY_LINE_6, PHEROMONE_7,
		COIN_8, COIN_9, COIN_10, PASS_11, PASS_12, PASS_13,
		TANK_6, TANK_7, TANK_8, TANK_9, TANK_10, LOTTERY_5
	};

	SpriteText label;

	void Awake()
	{
		label = UILayOut.Piece(transform, "ItemName", 0, 170 * GlobalData.Instance().HalfCamerHeight / 480f, false, "").GetComponent<SpriteText>();
	}

	public void SetActiveName(int type, int id)
	{
		label.Text = GetName(type, id);
	}

	public void AllDisable()
	{
		label.Text = string.Empty;
	}

	public void DisableActive()
	{
		label.Text = string.Empty;
	}

	string GetName(int type, int id)
	{
		GlobalData g = GlobalData.Instance();
		if(type == TYPE_ITEM && id >= (int)_ItemName.LOTTERY_5)
			return "Boat Pass";
		if(type == TYPE_ITEM && id >= (int)_ItemName.TANK_6)
			return GetName(TYPE_ITEM, (int)_ItemName.TANK_3) + " Lv " + (id - (int)_ItemName.TANK_6 + 1);

		ObjectSetup set = type == TYPE_ROD ? g.rodObject : type == TYPE_LINE ? g.lineObject : type == TYPE_LURE ? g.lureObject : g.itemObject;
		GameObject go = set.objectList[id];
		if(type == TYPE_ROD)
			return go.GetComponent<RodData>().rodname;
		if(type == TYPE_LINE)
			return go.GetComponent<LineData>().linename;
		if(type == TYPE_LURE)
			return go.GetComponent<LureData>().lurename;
		return go.GetComponent<ItemData>().itemname;
	}
}
