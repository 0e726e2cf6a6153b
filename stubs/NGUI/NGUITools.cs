// Stand-in for NGUI's NGUITools: the helpers the game calls (adding a prefab's copy under a parent,
// destroying, reading an object's active state).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent, with a local position, rotation and scale reset.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab, parent != null ? parent.transform : null);
		var t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		if (parent != null)
			go.layer = parent.layer;
		return go;
	}

	/// <summary>Destroys at the end of the frame; a game object leaves its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		var go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}
}
