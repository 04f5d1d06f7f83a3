/*
 * Draws a wire-box gizmo in the object's local space that roughly outlines its collider, but only
 * while draw is set. A capsule collider becomes a box sized by its axis and radius, and a box
 * collider becomes a unit cube at the local origin.
 */
using UnityEngine;

public class SplineColliderDraw : MonoBehaviour
{
    public bool draw;

    void OnDrawGizmos()
    {
        if (draw)
        {
            // Drawing in local space makes the scale and rotation of the transform apply to the
            // box.
            Gizmos.matrix = transform.localToWorldMatrix;
            if (GetComponent<CapsuleCollider>())
            {
                CapsuleCollider cap = GetComponent<CapsuleCollider>();
                Vector3 capShape = Vector3.one;
                // The capsule axis (0 = X, 1 = Y, 2 = Z) gets the height, and the other two axes
                // get the diameter; for example, direction 1 with radius 0.5 and height 2 gives a
                // box of 1×2×1.
                switch (cap.direction)
                {
                    case 0:
                        capShape.x = cap.height;
                        capShape.y = cap.radius * 2;
                        capShape.z = cap.radius * 2;
                        break;

                    case 1:
                        capShape.x = cap.radius * 2;
                        capShape.y = cap.height;
                        capShape.z = cap.radius * 2;
                        break;

                    case 2:
                        capShape.x = cap.radius * 2;
                        capShape.y = cap.radius * 2;
                        capShape.z = cap.height;
                        break;
                }
                Gizmos.DrawWireCube(Vector3.zero, capShape);
            }
            else if (GetComponent<BoxCollider>())
            {
                Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
            }
        }
    }
}
