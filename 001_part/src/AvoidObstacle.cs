/*
 * Steers the object away from obstacles by repeatedly casting rays ahead of it, on a timer started
 * in Awake. When a check finds something ahead, side rays pick a turn direction. RotateSelf then
 * yaws the object in turnDegrees steps until the forward rays are clear, and ChangeSpeed eases
 * modSpeed toward 0. Once the path clears, modSpeed eases back to 1. RaycastCheck, RotateSelf and
 * ThisRaycast share checkPos, boundDist and hit, and isTurning stops checks and rotations from
 * overlapping.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AvoidObstacle : MonoBehaviour
{
    public AvoidObstacle()
    {
        raycastDistance = 30f;
        raycastHeight = 1f;
        turnDegrees = 10f;
        turnTime = 0.2f;
        raycastCheckFrequency = 0.2f;
        accelerationTime = 2f;
        decelerationTime = 2f;
        modSpeed = 1f;
        raycastDir = 1;
    }

    public virtual void Awake()
    {
        // Half the collider's width; each check flips its sign so the offset ray alternates
        // between the two edges.
        boundDist = collider.bounds.extents.x;
        // Stored as a reciprocal so modSpeed crosses the whole 0-to-1 range in accelerationTime
        // seconds; for example, 2 seconds gives 0.5 per second.
        speedupRate = 1f / accelerationTime;
        slowdownRate = 1f / decelerationTime;
        myTransform = transform;
        InvokeRepeating("RaycastCheck", 0.01f, raycastCheckFrequency);
    }
    public virtual void RaycastCheck()
    {
        checkPos = myTransform.position + Vector3.up * raycastHeight;
        // Flipped before the early return, so the offset ray changes sides on every call, even
        // while turning.
        boundDist = -boundDist;
        if (dontCheck || isTurning)
            return;
        if (ThisRaycast())
        {
            if (!obstacleDetected)
            {
                // Lengthens the look-ahead by about root two while an obstacle is present; the
                // clear branch divides it back, so the two steps must stay paired.
                raycastDistance *= 1.414f;
                turnDir = 0;
                if (Physics.Raycast(checkPos, myTransform.right, out hit, raycastDistance))
                    turnDir = -raycastDir;
                hitDistanceRight = (hit.point - myTransform.position).sqrMagnitude;
                if (Physics.Raycast(checkPos, -myTransform.right, out hit, raycastDistance))
                    if (turnDir == 0)
                        turnDir = raycastDir;
                    else if (!(hitDistanceRight <= (hit.point - myTransform.position).sqrMagnitude))
                        turnDir = raycastDir;
                    else
                        turnDir = -raycastDir;
                // Neither side ray hit, so a coin flip chooses the direction.
                if (turnDir == 0)
                    turnDir = (UnityEngine.Random.value >= 0.5f ? 1 : -1);
                if (modSpeed != 0)
                {
                    // Stopped by name first so that a running speed-up and this slow-down never
                    // both change modSpeed.
                    StopCoroutine("ChangeSpeed");
                    StartCoroutine("ChangeSpeed", -1);
                }
            }
            obstacleDetected = true;
            StartCoroutine(RotateSelf());
        }
        else
        {
            if (obstacleDetected)
            {
                raycastDistance /= 1.414f;
                if (modSpeed != 1f)
                {
                    StopCoroutine("ChangeSpeed");
                    StartCoroutine("ChangeSpeed", 1);
                }
            }
            obstacleDetected = false;
        }
    }
    public virtual IEnumerator RotateSelf()
    {
        if (isTurning)
            yield break;
        isTurning = true;
        // Keeps turning while either forward ray still hits; checkPos is refreshed by the
        // repeating check, not here.
        while (ThisRaycast())
        {
            Quaternion start = myTransform.rotation;
            // Each pass adds turnDegrees of yaw, for example 10 degrees spread over a turnTime of
            // 0.2 seconds.
            Quaternion end = myTransform.rotation * Quaternion.Euler(0, turnDegrees * turnDir, 0);
            float rate = 1f / turnTime, t = 0;
            while (t < 1f)
            {
                myTransform.rotation = Quaternion.Slerp(start, end, t);
                yield return null;
                t += Time.deltaTime * rate;
            }
        }
        isTurning = false;
    }
    public virtual IEnumerator ChangeSpeed(int dir)
    {
        if (dir == -1)
        {
            while (modSpeed > 0)
            {
                yield return null;
                modSpeed -= Time.deltaTime * slowdownRate;
            }
            // Clamps the overshoot left by the last frame's step.
            modSpeed = 0;
        }
        else
        {
            while (modSpeed < 1f)
            {
                yield return null;
                modSpeed += Time.deltaTime * speedupRate;
            }
            modSpeed = 1f;
        }
    }

    public float raycastDistance;
    public float raycastHeight;
    public float turnDegrees;
    public float turnTime;
    public float raycastCheckFrequency;
    public float accelerationTime;
    public float decelerationTime;
    [HideInInspector]
    public float modSpeed;
    [HideInInspector]
    public int raycastDir;
    private Transform myTransform;
    private RaycastHit hit;
    private float hitDistanceRight;
    private int turnDir;
    private bool obstacleDetected;
    [HideInInspector]
    public bool dontCheck;
    [HideInInspector]
    public bool isTurning;
    private float boundDist;
    private Vector3 checkPos;
    private float speedupRate;
    private float slowdownRate;
    public virtual bool ThisRaycast()
    {
        // Casts from the offset edge first, then from the centre; a hit on either counts.
        return Physics.Raycast(checkPos + myTransform.right * boundDist, myTransform.forward * raycastDir, out hit, raycastDistance) || Physics.Raycast(checkPos, myTransform.forward * raycastDir, out hit, raycastDistance);
    }
}
