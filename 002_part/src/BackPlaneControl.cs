/*
 * Fades a grey material's alpha with SmoothDamp, toward 1 over about 0.8 s while bShow is set and
 * toward 0 over about 0.3 s while bHide is set; bShow wins when both are set.
 */
using UnityEngine;

public class BackPlaneControl : MonoBehaviour {

	float alpha = 0f;
	float vel = 0;
	public bool bShow = false;
	public bool bHide = false;

	// Use this for initialization
	void Start () {
		renderer.material.color = new Color(0.5f,0.5f,0.5f,alpha);
	}
	
	// Update is called once per frame
	void Update () {
		if(bShow){
			alpha = Mathf.SmoothDamp(alpha, 1f, ref vel, 0.8f);
			renderer.material.color = new Color(0.5f,0.5f,0.5f,alpha);
		}else if(bHide){
			alpha = Mathf.SmoothDamp(alpha, 0f, ref vel, 0.3f);
			renderer.material.color = new Color(0.5f,0.5f,0.5f,alpha);
		}
	}
	
	public void SetOpacity(float op){
		renderer.material.color = new Color(0.5f,0.5f,0.5f, op);
		// Clears the damping speed so the next fade starts from rest. The alpha field is not
		// changed here, so a later fade still starts from the last faded value.
		vel = 0;
	}
}
