using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of the map's objects (Prefabs/Map/NAME): a freed object waits inactive under Parent
/// until Get hands it out again. Setting Parent drops the pool.
/// </summary>
public static class MapObjectPull
{
    private const string Folder = "Prefabs/Map/";

    private static readonly Dictionary<string, Stack<GameObject>> Free = new Dictionary<string, Stack<GameObject>>();
    private static Transform _parent;

    public static Transform Parent
    {
        get { return _parent; }
        set
        {
            _parent = value;
            Free.Clear();
        }
    }

    public static GameObject Get(string name, Transform parent)
    {
        Stack<GameObject> free;
        GameObject result = Free.TryGetValue(name, out free) && free.Count > 0
                                ? free.Pop()
                                : (GameObject)Object.Instantiate(Resources.Load(Folder + name));
        result.name = name;
        result.transform.parent = parent;
        result.SetActive(true);
        return result;
    }

    public static void Release(string name, GameObject item)
    {
        item.SetActive(false);
        item.transform.parent = Parent;
        Stack<GameObject> free;
        if (!Free.TryGetValue(name, out free))
        {
            Free.Add(name, free = new Stack<GameObject>());
        }
        free.Push(item);
    }
}
