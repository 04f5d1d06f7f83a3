using UnityEngine;
using System.Collections;

// Achievement ids not named in Achievement._ACHIEVEMENT.
public class ACHIEVEMENT {
	public const int TRAVEL_MODE = 8;		// value: the map index visited
}

/// <summary>
/// Records progress per achievement id (saved with the profile); an achievement is reached when
/// its progress meets its goal. Reporting to a game service is not rebuilt.
/// </summary>
public class Achievement {
	public enum _ACHIEVEMENT { Quest = 2, Coin = 5, Bucks = 6, Enhancement = 7 }

	// Goal per id: quests completed, coins held, bucks held, upgrade level, maps visited (a bit each).
	static readonly int[] goal = { 0, 0, 30, 0, 0, 100000, 1000, 5, 31 };
	internal static int[] progress = new int[goal.Length];

	public static void CheckAchievement(int id, int value) {
		if (id == (int)_ACHIEVEMENT.Quest)
			value = progress[id] + 1;
		else if (id == ACHIEVEMENT.TRAVEL_MODE)
			value = progress[id] | (1 << value);
		if (value > progress[id]) progress[id] = value;
	}

	public static bool Reached(int id) {
		return goal[id] > 0 && progress[id] >= goal[id];
	}
}
