using UnityEngine;
using System.Collections;

// A quest: ids below 50 catch fish id, 50-64 a weight goal, 65-74 a tour of a map (two ids a map).
public class QuestData : MonoBehaviour {
	public int id;
	public string questTitle;
	public int infoText;		// key in GlobalData.questTextSetup
	public int targetCount;
	public float targetWeight;	// lbs, for weight goals
	public int rewardExp;
	public int rewardCoin;
	public int rewardBuck;
	public int CurCount;

	bool progressed;

	public string QuestTitle {
		get { return questTitle; }
	}

	// Accepted and held by the player.
	public bool Progressed {
		get { return progressed; }
		set { progressed = value; }
	}

	public bool Enabled {
		get { return (State & GlobalData.QUEST_ENABLED) != 0; }
	}

	public bool NewQuest {
		get { return (State & GlobalData.QUEST_NEW) != 0; }
	}

	// The goal is reached, or the reward was claimed before.
	public bool Completed {
		get { return CurCount >= targetCount || (State & GlobalData.QUEST_CLEARED) != 0; }
	}

	int State {
		get { return GlobalData.Instance().questState[id]; }
	}
}
