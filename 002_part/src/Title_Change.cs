using UnityEngine;

public class Title_Change : MonoBehaviour {

	public Material free;
	// Use this for initialization
	void Start () {

		if(GlobalData.freeVersion){
			// The free version swaps in its own material on start.
			transform.renderer.material = free;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
