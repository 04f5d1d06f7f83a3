/*
 * Swaps this renderer's material to En when the game language is English.
 */
using UnityEngine;

public class RF_MaterialChange : MonoBehaviour {
	public Material En;

	void Start () {
		if(GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN){
		    transform.renderer.material = En;
		}
	}
	
	void Update () {
	}
}
