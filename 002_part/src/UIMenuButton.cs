using UnityEngine;

/// <summary>
/// The stacked panel buttons of the map-select screen, 360 by 100 centred at y 250, 100, -50 and
/// -200 in the centred layout space (MapSelectManager tests those boxes itself). They slide in from
/// the right and out to the left.
/// </summary>
public class UIMenuButton : MonoBehaviour
{
	static readonly string[][] buttonNames = {
		new string[] { "StatsButton", "EquipButton", "OptionButton", "FishCollectionButton" },
		new string[] { "FishSalesButton", "BuyButton", "SellButton", "RepairButton" },
		new string[] { "BucksShopButton", "QuestButton" }
	};
	static readonly float[] buttonY = { 250, 100, -50, -200 };
	const float MOVE_TIME = 0.3f;

	GameObject[] buttons = new GameObject[0];
	float moveTime;
	float fromX;
	float toX;
	bool moving;
	bool moveInEnd;
	bool moveOutEnd;

	public bool MoveInEnd	{ get { return moveInEnd; } }
	public bool MoveOutEnd	{ get { return moveOutEnd; } }

	/// <summary>
	/// 0 the menu (4 buttons), 1 the store (4), 2 the harbor (2); they wait off screen on the right.
	/// </summary>
	public void CreateButton(int type)
	{
		foreach(GameObject b in buttons)
			Destroy(b);
		buttons = new GameObject[buttonNames[type].Length];
		for(int i = 0; i < buttons.Length; i++)
			buttons[i] = UILayOut.Piece(transform, buttonNames[type][i], 640, buttonY[i], true, null);
	}

	public void MoveButton()
	{
		Move(640, 0);
		moveInEnd = false;
	}

	public void MoveOut()
	{
		Move(0, -640);
		moveOutEnd = false;
	}

	void Move(float from, float to)
	{
		fromX = from;
		toX = to;
		moveTime = 0;
		moving = true;
	}

	void Update()
	{
		if(!moving)
			return;
		moveTime += Time.deltaTime;
		float t = Mathf.Clamp01(moveTime / MOVE_TIME);
		for(int i = 0; i < buttons.Length; i++)
		{
			Vector3 pos = buttons[i].transform.localPosition;
			pos.x = Mathf.Lerp(fromX, toX, t);
			buttons[i].transform.localPosition = pos;
		}
		if(t < 1)
			return;
		moving = false;
		if(toX == 0)
		{
			moveInEnd = true;
		}
		else
		{
			foreach(GameObject b in buttons)
				Destroy(b);
			buttons = new GameObject[0];
			moveOutEnd = true;
		}
	}

	public void ButtonSelect(int index, bool pressed)
	{
		if(index >= 0 && index < buttons.Length)
			UILayOut.Press(buttons[index], pressed);
	}
}
