/*
 * On start, builds the obstacle's line from the shared shape table and scales its box collider's
 * height to that shape's factor.
 */
using UnityEngine;

public class ObstacleControl : MonoBehaviour
{
	[HideInInspector]
	public int shapeNumber;
	
	
	public virtual void Start ()
	{
		name = "Obstacle";
		VectorLine line  = Vector.MakeLine("Obstacle", LineData.use.shapePoints[shapeNumber]);
		VectorManager.ObjectSetup(gameObject, line, Visibility.Static, Brightness.Fog);
		BoxCollider boxCollider  = (BoxCollider)collider;
		Vector3 boxSize = boxCollider.size;
		boxSize.y = boxCollider.size.y * LineData.use.shapeSizeY[shapeNumber];
		boxCollider.size = boxSize;
		Vector3 boxCenter = boxCollider.center;
		// The center scales with the size, so factor 2 turns size 1 at center 0.5 into size 2 at
		// center 1, keeping the base put.
		boxCenter.y = boxCollider.center.y * LineData.use.shapeSizeY[shapeNumber];
		boxCollider.center = boxCenter;
	}
}
