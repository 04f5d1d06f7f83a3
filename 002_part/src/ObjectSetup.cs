using UnityEngine;
using System.Collections;

// A set of prefabs indexed by id.
public class ObjectSetup : MonoBehaviour {
	public GameObject[] objectList;

	int selectedIndex;
	GameObject selected;

	public int ObjectCount {
		get { return objectList.Length; }
	}

	public int SelectedIndex {
		get { return selectedIndex; }
		set { selectedIndex = value; }
	}

	// A new live copy of prefab index; the caller owns it.
	public GameObject GetObject(int index) {
		GameObject go = (GameObject)Instantiate(objectList[index]);
		go.active = true;
		return go;
	}

	// A copy of the selected prefab, kept until DeleteObject.
	public GameObject GetObject() {
		selected = GetObject(selectedIndex);
		return selected;
	}

	public void DeleteObject() {
		if (selected != null) Destroy(selected);
		selected = null;
	}
}
