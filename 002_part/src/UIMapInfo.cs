using UnityEngine;

/// <summary>
/// The info panel of the selected map, in the upper half of the screen: the map's name and the
/// names of the fish living there (map m holds fish m*10 to m*10+9). It slides in from the side
/// of the move and out to the right; while it moves, the map cannot be changed.
/// </summary>
public class UIMapInfo : MonoBehaviour
{
	static readonly string[] mapNames = {
		"Sunny Beach", "Sea around the lighthouse", "Twin rocky island", "Marian Trench", "Drift ice sea"
	};
	const int FISH_PER_MAP = 10;
	const float MOVE_TIME = 0.3f;

	GameObject panel;
	GameObject mapName;
	SpriteText[] fishNames;
	int mapIndex;
	float moveTime;
	float fromX;
	float toX;
	bool moving;
	bool infoOut;

	/// <summary>True while the slide-out runs.</summary>
	public bool InfoOut	{ get { return infoOut; } }

	void Awake()
	{
		panel = UILayOut.Piece(transform, "MapInfo", 0, 0, true, null);
		mapName = UILayOut.Piece(panel.transform, "MapName", 0, 400, false, "");
		fishNames = new SpriteText[FISH_PER_MAP];
		for(int i = 0; i < FISH_PER_MAP; i++)
			fishNames[i] = UILayOut.Piece(panel.transform, "FishName" + i, 0, 350 - i * 30, false, "").GetComponent<SpriteText>();
		panel.SetActiveRecursively(false);
	}

	void Update()
	{
		if(!moving)
			return;
		moveTime += Time.deltaTime;
		float t = Mathf.Clamp01(moveTime / MOVE_TIME);
		panel.transform.localPosition = new Vector3(Mathf.Lerp(fromX, toX, t), 0, 0);
		if(t < 1)
			return;
		moving = false;
		if(infoOut)
		{
			infoOut = false;
			panel.SetActiveRecursively(false);
		}
	}

	void Move(float from, float to)
	{
		fromX = from;
		toX = to;
		moveTime = 0;
		moving = true;
		panel.transform.localPosition = new Vector3(from, 0, 0);
	}

	public void SelectMap(int index)
	{
		mapIndex = index;
		panel.SetActiveRecursively(true);
		mapName.GetComponent<SpriteText>().Text = mapNames[index];
		for(int i = 0; i < FISH_PER_MAP; i++)
		{
			int id = index * FISH_PER_MAP + i;
			fishNames[i].Text = string.Empty;
			if(id < GlobalData.Instance().fishObject.ObjectCount)
			{
				GameObject obj = GlobalData.Instance().fishObject.GetObject(id);
				fishNames[i].Text = obj.GetComponent<FishData>().Fishname;
				Destroy(obj);
			}
		}
		Move(640, 0);
	}

	public bool NextMap()
	{
		if(moving)
			return false;
		SelectMap((mapIndex + 1) % mapNames.Length);
		return true;
	}

	public bool PrevMap()
	{
		if(moving)
			return false;
		SelectMap((mapIndex + mapNames.Length - 1) % mapNames.Length);
		Move(-640, 0);
		return true;
	}

	/// <summary>
	/// Starts the slide-out; false while the panel is still moving. With the panel already out it
	/// only reports success.
	/// </summary>
	public bool SelectOut()
	{
		if(moving)
			return false;
		if(panel.active)
		{
			infoOut = true;
			Move(0, 640);
		}
		return true;
	}

	/// <summary>
	/// Empties and hides the panel, which re-enabling the map scene would show again.
	/// </summary>
	public void FishNameClear()
	{
		foreach(SpriteText t in fishNames)
			t.Text = string.Empty;
		panel.SetActiveRecursively(false);
	}
}
