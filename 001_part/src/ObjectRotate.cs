/*
 * Spins an object about Y at rotateSpeed degrees per second once Startup has registered its line
 * with fog; RemoveFog registers it again without fog.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
	public float rotateSpeed = 90;
	private Transform myTransform;
	[HideInInspector]
	public VectorLine line;
	
	
	public virtual void Startup ()
	{
		VectorManager.ObjectSetup(gameObject, line, Visibility.Dynamic, Brightness.Fog);
		myTransform = transform;
	}
	
	
	public virtual void RemoveFog ()
	{
		VectorManager.ObjectSetup(gameObject, line, Visibility.Dynamic, Brightness.None);
	}
	
	
	public virtual void Update ()
	{
		// myTransform is only set in Startup, so nothing spins before Startup runs.
		if (myTransform)
			myTransform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
	}
}
