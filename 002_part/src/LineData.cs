using UnityEngine;
using System.Collections;

// A fishing line: on the line prefabs, and the player's live copies.
public class LineData : MonoBehaviour {
	public int id;				// below 15 bought with coins, from 15 with bucks
	public string linename;
	public int tension;
	public int coins;
	public int bucks;
	public float length;		// base maximum length
	public int rank;			// player level needed to equip

	float curLength;
	float curMaxLength;
	int upgradeLevel;
	bool sClass;

	public float CurLength {
		get { return curLength; }
		set { curLength = value; }
	}

	// The maximum a coin repair refills to; it can wear below length.
	public float CurMaxLength {
		get { return curMaxLength; }
		set { curMaxLength = value; }
	}

	public int UpgradeLevel {
		get { return upgradeLevel; }
	}

	// Up to level 5; each level adds a tenth of the tension, at least 1.
	public void Upgrade() {
		if (upgradeLevel >= 5) return;
		upgradeLevel++;
		tension += Mathf.Max(1, tension / 10);
	}

	// The bucks repair: length and its maximum back to the base maximum.
	public void SetMaxLength() {
		curMaxLength = length;
		curLength = length;
	}

	// The S class variant of a lottery prize: a fifth more tension and length.
	public bool SClass {
		get { return sClass; }
		set {
			if (value && !sClass) {
				tension += tension / 5;
				length += length / 5;
				curMaxLength = curLength = length;
				linename += " S";
			}
			sClass = value;
		}
	}
}
