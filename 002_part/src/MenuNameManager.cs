using UnityEngine;

/// <summary>
/// The menu-name meshes of the fish collection, whose texture Map_FishChange switches to English.
/// </summary>
public class MenuNameManager : MonoBehaviour
{
	public GameObject[] menuName;
}
