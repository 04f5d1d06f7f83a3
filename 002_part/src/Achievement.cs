using UnityEngine;
using System.Collections;

// Achievement ids not named in Achievement._ACHIEVEMENT.
public class ACHIEVEMENT {
	public const int TRAVEL_MODE = 8;		// value: the map index visited
}

/// <summary>
/// Records progress per achievement id (saved with the profile); nothing is reported to a game service.
/// </summary>
public class Achievement {
	public enum _ACHIEVEMENT { Quest = 2, Coin = 5, Bucks = 6, Enhancement = 7 }

	// Progress per id: quests completed, coins held, bucks held, upgrade level, maps visited (a bit each).
	internal static int[] progress = new int[9];

	public static void CheckAchievement(int id, int value) {
		if (id == (int)_ACHIEVEMENT.Quest)
			value = progress[id] + 1;
		else if (id == ACHIEVEMENT.TRAVEL_MODE)
			value = progress[id] | (1 << value);
		if (value > progress[id]) progress[id] = value;
	}
}
