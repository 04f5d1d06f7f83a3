/*
 * Keeps a static handle to the last instance that woke, and offers a coroutine that eases a
 * transform's rotation about Y by a given angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveObject : MonoBehaviour
{
	public static MoveObject use;
	
	
	public virtual void Awake ()
	{
		use = this;
	}
	
	
	public virtual IEnumerator Rotation (Transform thisTransform, float rotateAmount, float speed)
	{
		Quaternion start  = thisTransform.rotation;
		Quaternion end  = start * Quaternion.Euler(0, rotateAmount, 0);
		// speed is in degrees per second: 90 degrees at speed 45 gives rate 0.5, so t reaches 1 in
		// about two seconds.
		float rate  = 1f / Mathf.Abs(rotateAmount) * speed;
		float t = 0;
		
		while (t < 1.0f)
		{
			t += Time.deltaTime * rate;
			
			if (!thisTransform)
			{
				yield break;
			}
			
			thisTransform.rotation = Quaternion.Slerp(start, end, MathS.SmoothStep(0, 1, t));
			
			yield return null;
		}
	}
}
