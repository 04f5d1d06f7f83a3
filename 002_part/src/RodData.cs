using UnityEngine;
using System.Collections;

// A rod: on the rod prefabs, and the player's live copies.
public class RodData : MonoBehaviour {
	public int id;				// below 13 bought with coins, from 13 with bucks
	public string rodname;
	public int power;
	public int coins;
	public int bucks;
	public float duration;		// base maximum durability
	public int rank;			// player level needed to equip

	float curDuration;
	float curMaxDuration;
	int upgradeLevel;
	bool sClass;

	public float CurDuration {
		get { return curDuration; }
		set { curDuration = value; }
	}

	// The maximum a coin repair refills to; it can wear below duration.
	public float CurMaxDuration {
		get { return curMaxDuration; }
		set { curMaxDuration = value; }
	}

	public int UpgradeLevel {
		get { return upgradeLevel; }
	}

	// Up to level 5; each level adds a tenth of the power, at least 1.
	public void Upgrade() {
		if (upgradeLevel >= 5) return;
		upgradeLevel++;
		power += Mathf.Max(1, power / 10);
	}

	// The bucks repair: durability and its maximum back to the base maximum.
	public void SetMaxDuration() {
		curMaxDuration = duration;
		curDuration = duration;
	}

	// The S class variant of a lottery prize: a fifth more power and durability.
	public bool SClass {
		get { return sClass; }
		set {
			if (value && !sClass) {
				power += power / 5;
				duration += duration / 5;
				curMaxDuration = curDuration = duration;
				rodname += " S";
			}
			sClass = value;
		}
	}
}
