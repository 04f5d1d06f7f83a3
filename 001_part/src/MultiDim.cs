using UnityEngine;

public class MultiDim {
	
	// An array of count Vector3 arrays, each still null.
	public static Vector3[][] JaggedVector3 (int count) {
		return new Vector3[count][];
	}
}
