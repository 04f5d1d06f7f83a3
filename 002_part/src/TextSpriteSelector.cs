/*
 * Sets the SpriteText on this object to the font text and material at GlobalData's Language index,
 * at Awake and on every Init call. Both arrays must hold one entry per language, in the same
 * order.
 */
using UnityEngine;

public class TextSpriteSelector : MonoBehaviour {

	public TextAsset[] fontText;
	public Material[] fontMaterial;
	SpriteText spriteText;

	// Use this for initialization
	void Awake (){
		spriteText = gameObject.GetComponent<SpriteText>();
		int select = GlobalData.Instance().Language;

		spriteText.SetFont(fontText[select], fontMaterial[select]);
		spriteText.SetColor(spriteText.color);
	}

	// Update is called once per frame
	void Update (){
		
	}

	public void Init(){
		spriteText = gameObject.GetComponent<SpriteText>();
		int select = GlobalData.Instance().Language;
		
		spriteText.SetFont(fontText[select], fontMaterial[select]);
		spriteText.SetColor(spriteText.color);
	}
}
