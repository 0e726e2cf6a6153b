/*
 * Page-indicator dot whose index is parsed from its GameObject name, so int.Parse throws unless
 * the name is an integer. Show hides points whose index is at or above the count. Activation
 * lights the dot and restores full scale only for the matching index.
 */
using UnityEngine;

public class ScrollPoint : MonoBehaviour
{
    private readonly Vector3 _backScale = new Vector3(0.8f, 0.8f);


    [SerializeField]
    private GameObject _dot;
    [SerializeField]
    private Transform _back;
    private int _index;

    private void Start()
    {
        _index = int.Parse(name);
    }

    public void Show(int count)
    {
        gameObject.SetActive(_index < count);
    }

    public void Activation(int index)
    {
        bool isActive = (index == _index);
        _dot.SetActive(isActive);
        _back.localScale = isActive ? Vector3.one : _backScale;
    }
}
