/*
 * Keeps one object per name across scenes. Awake first renames this object so GameObject.Find can
 * only match another one, and destroys this one if such exists.
 */
using UnityEngine;

public class SingletonGameObject : MonoBehaviour
{
    protected virtual void Awake()
    {
        string name = gameObject.name;
        gameObject.name += "_temp";

        if (GameObject.Find(name) != null)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.name = name;
            DontDestroyOnLoad(gameObject);
        }
    }
}
