/*
 * Builds a reel made of two sprites, a back plate and a handle that can rotate, at the reel
 * position stored in the options, and lets callers show, hide, fade, rotate and move it. The
 * bEnable flag is shared state: ShowReel sets it and HideReel clears it. SetAlpha and every rotate
 * call do nothing while it is false, so a caller must call ShowReel before any of them has an
 * effect. Start ends by hiding the reel, so it stays invisible until ShowReel is called.
 */
using UnityEngine;

public class UIReel : MonoBehaviour 
{	
	public RF_SpriteManager spriteMan;
	private Sprite			reelBackSprite;
	private Sprite			reelHandleSprite;
	/// <summary>
	/// True between ShowReel and HideReel; SetAlpha and the rotation methods return early while it
	/// is false.
	/// </summary>
	private bool			bEnable;
	
	// Use this for initialization
	void Start () 
	{
		GameObject obj = new GameObject();		
		obj.name = "ReelBack";
		print(GlobalData.Instance().option.reelPosY);
		obj.transform.position = new Vector3(GlobalData.Instance().option.reelPosX, GlobalData.Instance().option.reelPosY, 0.0f);
		obj.transform.rotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one*0.9f;
		obj.layer = 8;
		reelBackSprite = spriteMan.AddSprite(obj, 
												380.0f, 
												380.0f, 
												0, 
												380, 
												380, 
												380,
												true
												);		 
		reelBackSprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.3f));
	
		GameObject handleObj = new GameObject();		
		handleObj.name = "ReelHandle";	
		handleObj.transform.position = new Vector3(GlobalData.Instance().option.reelPosX, GlobalData.Instance().option.reelPosY, 0.0f);
		handleObj.transform.rotation = Quaternion.identity;
		handleObj.transform.localScale = Vector3.one*0.9f;
		handleObj.layer = 8;
		reelHandleSprite = spriteMan.AddSprite(handleObj, 
												460.0f, 
												140.0f, 
												0, 
												1024, 
												460, 
												140,
												true
												);						
		reelHandleSprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.3f));
		
		HideReel();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void ShowReel()
	{
		reelBackSprite.hidden = false;
		reelHandleSprite.hidden = false;		
		
		bEnable = true; 
	}
	
	public void HideReel()
	{
		// SetAlpha runs before bEnable is cleared, so hiding a shown reel puts back the 0.3 alpha
		// and 0.9 scale. On a reel that is already hidden it returns at once.
		SetAlpha(0.3f);
		
		reelBackSprite.hidden = true;
		reelHandleSprite.hidden = true;		
		
		bEnable = false; 
	}
	
	public void SetAlpha(float alpha)
	{
		if(!bEnable)	return;
		
		reelBackSprite.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
		reelHandleSprite.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
		
		// The comparison is exact, so only alpha 1.0 gives full scale; 0.99, for example, keeps
		// the 0.9 scale used while dimmed.
		if(alpha == 1.0f)
		{
			reelBackSprite.clientTransform.localScale = Vector3.one;
			reelHandleSprite.clientTransform.localScale = Vector3.one;
		}
		else
		{
			reelBackSprite.clientTransform.localScale = Vector3.one*0.9f;
			reelHandleSprite.clientTransform.localScale = Vector3.one*0.9f;
		}
		
		reelBackSprite.Transform();
		reelHandleSprite.Transform();
	}
	
	public void RotateReel(float angle)
	{
		if(!bEnable) return;
		
		// Sets an absolute, negated z angle, so the result does not depend on earlier rotations;
		// RotateReelCurPos adds to the current rotation instead.
		reelHandleSprite.clientTransform.eulerAngles = -Vector3.forward*angle;
		reelHandleSprite.Transform();
	}
	
	public void RotateReelCurPos(float angle)
	{
		if(!bEnable) return;
		
		// Only one turn is removed: 370 becomes 10, but 800 becomes 440, which Rotate still treats
		// as a full turn plus 80.
		if(angle > 360.0f)
			angle -= 360.0f;

		reelHandleSprite.clientTransform.Rotate(-Vector3.forward*angle);
		reelHandleSprite.Transform();
	}
	
	public void RotateReset()
	{
		if(!bEnable) return;
		
		reelHandleSprite.clientTransform.eulerAngles = Vector3.zero;
		reelHandleSprite.Transform();
	}
	
	public void SetReelPos()
	{
		float posX = GlobalData.Instance().option.reelPosX;
		float posY = GlobalData.Instance().option.reelPosY;
		
		// Generation 0 doubles the stored offsets, so a stored (100, -50) is placed at (200,
		// -100).
		if(GlobalData.Instance().Generation == 0)
		{
			posX *= 2.0f;
			posY *= 2.0f;
		}
		
		// ShowReel and HideReel bracket the move, so the reel always ends hidden with bEnable
		// false, whatever its state before the call.
		ShowReel();
		Vector3 pos = new Vector3(posX, posY, 0.0f);
		reelBackSprite.clientTransform.position = pos;
		reelHandleSprite.clientTransform.position = pos;	
		reelBackSprite.Transform();
		reelHandleSprite.Transform();
		
		HideReel();
	}
}
