/*
 * When the language is English, it puts material En on this object's grandparent and TeEn as the
 * main texture on every menuName renderer of the MenuNameManager on the same object. Otherwise it
 * changes nothing.
 */
using UnityEngine;

public class Map_FishChange : MonoBehaviour {
	
	public Material En;
	public Texture TeEn;
	MenuNameManager mn;
	void Start () {
	mn = GetComponent<MenuNameManager>();
		if(GlobalData.Instance().Language == (int)GlobalData._Language.LAN_EN)
		{
			transform.parent.transform.parent.renderer.material = En;
			for(int i = 0; i < mn.menuName.Length; i++)
			{
				mn.menuName[i].renderer.material.SetTexture("_MainTex",TeEn);
			}

			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
