/*
 * Plays a short splash effect: four spark objects sink at random speeds while a message plane
 * fades and slides downward. Awake records the sparks' starting positions. ShowWaterSpark
 * activates the object and randomizes the effect, Update animates it while Show is true, and after
 * 1.5 seconds HideWaterSpark restores the positions and deactivates everything. waterSparks needs
 * at least four entries before Awake runs.
 */
using UnityEngine;

public class WaterSpark : MonoBehaviour {
	public GameObject[]   waterSparks;
	public GameObject		  messagePlane;

	float								  alpha = 1.0f;
	bool								  bShow;
	float								  showTime;
	/// <summary>
	/// Starting positions are kept so HideWaterSpark can put each spark back for the next showing.
	/// </summary>
	Vector3[]						  firstPosition;
	float[]							  downFactor;	

	#region Property
	public bool Show
	{
		get { return bShow; }
	}
	#endregion

	// Use this for initialization
	void Awake () {
		firstPosition = new Vector3[4];
		for(int i=0;i<4;i++) {
			firstPosition[i] = waterSparks[i].transform.position;
		}

		downFactor = new float[4];
	}
	
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if(bShow) {
			// Time since ShowWaterSpark is measured against the time stored in showTime.
			if(Time.time - showTime > 1.5f) {
				HideWaterSpark();
				return;
			}

			for(int i=0;i<4;i++) {
				Vector3 localTran = waterSparks[i].transform.position;
				// Each spark sinks by its own downFactor every frame, so the speed depends on the
				// frame rate.
				localTran.y -= downFactor[i];
				waterSparks[i].transform.position = localTran;
			}
			
			// text
			alpha -= 0.03f;
			Color color = messagePlane.renderer.material.color;
			color.a = alpha;
			messagePlane.renderer.material.color = color;
			Vector3 textTran = messagePlane.transform.position;
			textTran.y -= 2.0f;
			messagePlane.transform.position = textTran;
		}	      	
	}
	
	public void ShowWaterSpark() {
		this.gameObject.SetActiveRecursively(true);
		
		for(int i=0;i<4;i++) {	
			// The sink speed is between 1.5 and 3.5 units per frame, and the scale is between 1500
			// and 3000.
			downFactor[i] = 1.5f + Random.value * 2.0f;
			waterSparks[i].transform.localScale = Vector3.one * 1500.0f * (1.0f + Random.value);
		}
		
		bShow = true;
		showTime = Time.time;
		alpha = 1.0f;		
		Color color = messagePlane.renderer.material.color;
		color.a = alpha;
		messagePlane.renderer.material.color = color;
		// The message plane restarts at the same fixed height each time, and Update then moves it
		// down 2 units per frame.
		messagePlane.transform.position = new Vector3(0.0f, 137.0f, 0.0f);
	}
	public void HideWaterSpark() {
		bShow = false;
		showTime = 0.0f;
		
		for(int i=0;i<4;i++) {		
			waterSparks[i].transform.position = firstPosition[i];
		}
		
		this.gameObject.SetActiveRecursively(false);		
	}
}
