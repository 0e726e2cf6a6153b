/*
 * Moves the object to a distant point when created, then restores its original position and
 * deactivates it once the level loads.
 */
using UnityEngine;

public class PulledObjectInitializer : AdvancedBehaviour
{
    private static readonly Vector3 InitPosition = new Vector3(0, 0, -1000);
    private Vector3 _position;

    void Awake()
    {
        _position = transform.position;
        transform.position = InitPosition;
    }

    public override void OnLevelLoaded()
    {
        transform.position = _position;
        gameObject.SetActive(false);
    }
}
