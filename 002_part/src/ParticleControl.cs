using UnityEngine;

/// <summary>
/// A map's water particle effect, off until Show.
/// </summary>
public class ParticleControl : MonoBehaviour
{
	GameObject particle;

	void Awake()
	{
		particle = new GameObject("WaterParticle");
		particle.transform.parent = transform;
		particle.transform.localPosition = Vector3.zero;
		particle.AddComponent<MeshRenderer>();
		particle.active = false;
	}

	public void Show()
	{
		particle.active = true;
	}
}
