using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps objects made from prefabs under Resources for reuse, by the prefab's path. It lives
/// across scenes until DestroyPool; a freed object waits inactive under the pool's object.
/// </summary>
public class ObjectsPool : MonoBehaviour
{
	private static ObjectsPool _instance;

	private readonly Dictionary<string, Stack<GameObject>> _free = new Dictionary<string, Stack<GameObject>>();
	private readonly Dictionary<GameObject, string> _keys = new Dictionary<GameObject, string>();

	public static ObjectsPool Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("ObjectsPool");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ObjectsPool>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A freed object of the path, or a new one from its prefab, named as the prefab.
	/// </summary>
	public GameObject GetObject(string path, bool active = false)
	{
		Stack<GameObject> free;
		GameObject go = null;
		while (go == null && _free.TryGetValue(path, out free) && free.Count > 0)
			go = free.Pop();
		if (go == null)
		{
			var prefab = Resources.Load(path, typeof(GameObject));
			go = (GameObject) Instantiate(prefab);
			go.name = prefab.name;
		}
		go.transform.parent = null;
		go.SetActive(active);
		_keys[go] = path;
		return go;
	}

	/// <summary>
	/// Frees the object under the path it was taken by.
	/// </summary>
	public void FreeObject(GameObject go)
	{
		string path;
		if (_keys.TryGetValue(go, out path))
			FreeObject(go, path);
		else
			Destroy(go);
	}

	public void FreeObject(GameObject go, string path)
	{
		_keys.Remove(go);
		go.SetActive(false);
		go.transform.parent = transform;
		Stack<GameObject> free;
		if (!_free.TryGetValue(path, out free))
			_free[path] = free = new Stack<GameObject>();
		if (!free.Contains(go))
			free.Push(go);
	}

	public void DestroyPool()
	{
		foreach (var free in _free.Values)
			foreach (var go in free)
				Destroy(go);
		_free.Clear();
		_keys.Clear();
	}
}
