using UnityEngine;

/// <summary>
/// Fills the pool with the scene's effects once, so the first match does not build them.
/// </summary>
public class ObjectsPoolInitializer : MonoBehaviour
{
	public static bool ObjectsPoolInited;

	/// <summary>
	/// Paths of the prefabs under Resources, and how many of each to make.
	/// </summary>
	public string[] Paths = new string[0];
	public int Count = 4;

	private void Awake()
	{
		if (ObjectsPoolInited)
			return;
		foreach (var path in Paths)
		{
			var made = new GameObject[Count];
			for (var i = 0; i < Count; i++)
				made[i] = ObjectsPool.Instance.GetObject(path);
			foreach (var go in made)
				ObjectsPool.Instance.FreeObject(go, path);
		}
		ObjectsPoolInited = true;
	}
}
