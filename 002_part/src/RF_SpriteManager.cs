using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the quads of many sprites drawn with this object's material. A sprite follows its client
/// transform: every quad is refreshed in LateUpdate, and Sprite.Transform() refreshes one at once.
/// Pixel coordinates count from the top-left corner of the texture.
/// </summary>
public class RF_SpriteManager : MonoBehaviour
{
	const int DEFAULT_TEX_SIZE = 1024;

	static List<RF_SpriteManager> managers = new List<RF_SpriteManager>();
	List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
	{
		if(!managers.Contains(this))
			managers.Add(this);
		Sprite s = new Sprite(client.transform, width, height, billboarded);
		s.lowerLeftUV = PixelCoordToUVCoord(left, bottom);
		s.uvDimensions = new Vector2(pixelWidth / TextureWidth(), pixelHeight / TextureHeight());
		s.Transform();
		sprites.Add(s);
		return s;
	}

	public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight)
	{
		return AddSprite(client, width, height, left, bottom, pixelWidth, pixelHeight, false);
	}

	public void RemoveSprite(Sprite sprite)
	{
		sprites.Remove(sprite);
	}

	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return new Vector2(x / TextureWidth(), 1.0f - y / TextureHeight());
	}

	Texture MainTexture()
	{
		return renderer != null && renderer.material != null ? renderer.material.mainTexture : null;
	}

	float TextureWidth()
	{
		Texture t = MainTexture();
		return t != null ? t.width : DEFAULT_TEX_SIZE;
	}

	float TextureHeight()
	{
		Texture t = MainTexture();
		return t != null ? t.height : DEFAULT_TEX_SIZE;
	}

	void LateUpdate()
	{
		foreach(Sprite s in sprites)
		{
			if(s.clientTransform != null)
				s.Transform();
		}
	}

	/// <summary>
	/// The shown sprite whose client is obj, over every live and active manager; null if none.
	/// </summary>
	public static Sprite ShownSpriteOf(GameObject obj)
	{
		managers.RemoveAll(m => m == null);
		foreach(RF_SpriteManager m in managers)
		{
			if(!m.gameObject.active)
				continue;
			foreach(Sprite s in m.sprites)
			{
				if(!s.hidden && s.clientTransform != null && s.clientTransform == obj.transform)
					return s;
			}
		}
		return null;
	}
}
