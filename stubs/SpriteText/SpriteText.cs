// Stand-in for SpriteText, the text-label component of an outside UI library: keeps its text, font and colour.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public TextAsset font;
	public Material fontMaterial;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetFont(TextAsset newFont, Material material)
	{
		font = newFont;
		fontMaterial = material;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
