using UnityEngine;
using System.Collections;

/// <summary>
/// The rod of a map scene. Its tip (rodEdgePos) carries the SpringJoint that holds the lure while
/// idle. A cast frees the lure from the spring and flies it in an arc onto the water; during a
/// battle the rod bends with the line tension.
/// </summary>
public class RodControl : MonoBehaviour {
	public Transform	rodEdgePos;
	public float		waterHeight = -1.5f;		// y of the water surface where the lure lands
	public float		distanceScale = 0.2f;		// world units per unit of cast distance
	public float		flightTime = 1.0f;
	public float		arcHeight = 3.0f;
	public float		maxBend = 30.0f;			// degrees at full tension

	static RodControl	s_Instance;
	Quaternion			baseRotation;
	Rigidbody			lureBody;
	Vector3				castFrom;
	Vector3				castTo;
	float				castTime;
	bool				bFlying;

	public static RodControl Instance() {
		if(s_Instance == null)
			s_Instance = FindObjectOfType(typeof(RodControl)) as RodControl;
		return s_Instance;
	}

	void Awake () {
		s_Instance = this;
		baseRotation = transform.rotation;
	}

	public bool Flying {
		get { return bFlying; }
	}

	/// <summary>
	/// Where a cast of the given distance lands: straight out (+z) from the tip, on the water.
	/// </summary>
	public Vector3 CastPoint(float distance) {
		Vector3 pos = rodEdgePos.position;
		pos.z += distance * distanceScale;
		pos.y = waterHeight;
		return pos;
	}

	/// <summary>
	/// Frees the lure from the tip's spring and flies it to target; lureControl reconnects the
	/// spring when fishing returns to idle.
	/// </summary>
	public void CastLure(Vector3 target) {
		SpringJoint joint = rodEdgePos.GetComponent<SpringJoint>();
		lureBody = joint.connectedBody;
		joint.connectedBody = null;
		castFrom = lureBody.position;
		castTo = target;
		castTime = 0.0f;
		bFlying = true;
	}

	/// <summary>
	/// tension runs 0 to 100; the rod tips forward by up to maxBend degrees.
	/// </summary>
	public void SetBend(float tension) {
		transform.rotation = baseRotation * Quaternion.Euler(Mathf.Clamp(tension, 0.0f, 100.0f) * maxBend / 100.0f, 0.0f, 0.0f);
	}

	void FixedUpdate () {
		if(!bFlying)	return;

		castTime += Time.deltaTime;
		float t = Mathf.Clamp01(castTime / flightTime);
		Vector3 pos = Vector3.Lerp(castFrom, castTo, t);
		pos.y += arcHeight * 4.0f * t * (1.0f - t);
		lureBody.position = pos;
		lureBody.velocity = Vector3.zero;
		if(t >= 1.0f)
			bFlying = false;
	}
}
