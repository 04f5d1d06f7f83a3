using UnityEngine;

public class loadingPlane : MonoBehaviour {

	const int DM_iPAD = 3;

	// Use this for initialization
	void Start () {
		// On DM_iPAD devices the plane is enlarged 15 percent, once at start.
		if (GlobalData.Instance().DeviceModel == DM_iPAD)
			transform.localScale *= 1.15f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
