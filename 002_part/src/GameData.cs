using UnityEngine;
using System.Collections;

/// <summary>
/// The fishing session: belongs to the current GlobalData.
/// </summary>
public class GameData {
	public int mapIndex;				// the current map, 0-4

	float distance;
	LureData lureData;

	public static GameData Instance() {
		return GlobalData.Instance().gameData;
	}

	// Cast strength, 0-30.
	public float CastPower { get; set; }
	// A strong fish that drifts sideways.
	public bool PowerFishMode { get; set; }
	// 1: drifts +x, 2: drifts -x.
	public int FishDir { get; set; }
	// Where the lure landed.
	public Vector3 LurePos { get; set; }
	// A pheromone pill is active.
	public bool UsePeromon { get; set; }

	// The line distance.
	public float Distance {
		get { return distance; }
	}

	public void SetDistance(float d) {
		distance = d;
	}

	// The longest cast, set when casting.
	public float MaxDistance { get; set; }

	// The equipped lure's data, kept for the session.
	public void SetLureData(LureData data) {
		lureData = data;
	}

	public LureData GetLureData() {
		return lureData;
	}
}
