using UnityEngine;

public class MateriaChange : MonoBehaviour {
	public Material[] mat;
	// Use this for initialization
	void Start () {
		// Device model 3 shifts non-zero languages two entries further into mat, so language 1
		// uses mat[3] there and mat[1] elsewhere.
		int offset =  0;
		if(GlobalData.Instance().DeviceModel == GlobalData._DeviceModel.IPAD)
		{
			offset = 2;
		}
		
		if(GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN)
		{
		renderer.material = mat[GlobalData.Instance().Language];
		}
		else
		{
		renderer.material = mat[offset +GlobalData.Instance().Language];	
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
