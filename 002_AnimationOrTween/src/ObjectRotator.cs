/*
 * Turns the object about its z axis toward a target angle with SmoothDampAngle, and raises
 * OnRotated once it snaps to the target.
 */
using System;
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    public event Action OnRotated;

    [SerializeField] private float _rotationPerSecond;

    private float _targetAngle;
    private bool _isActive;

    private float _currentVelocity;
    private float _speed = 0.1f;

    private void Start()
    {
    }

    public void RotateToAngle(float targetAngle)
    {
        Debug.Log("rotate to " + targetAngle);

        _isActive = true;
        _targetAngle = targetAngle;
        // The shorter way round sets the smoothing time. From 350 to 10 degrees the raw difference
        // of 340 becomes 20, and with a _rotationPerSecond of 90 the time is about 0.22 seconds.
        var angel = Mathf.Abs(transform.eulerAngles.z - _targetAngle);
        if (angel > 180)
        {
            angel = Mathf.Abs(360f - angel);
        }
        _speed = angel / _rotationPerSecond;
    }

    public void Update()
    {
        if (!_isActive)
        {
            return;
        }
        var angel = Mathf.Abs(transform.eulerAngles.z - _targetAngle);
        if (angel > 180)
        {
            angel = Mathf.Abs(360f - angel);
        }

        // Within one degree the angle is set exactly, rotation stops and the event fires once.
        if (angel > 1)
        {
            transform.eulerAngles = new Vector3(
                0, 0,
                Mathf.SmoothDampAngle(
                    transform.rotation.eulerAngles.z,
                    _targetAngle,
                    ref _currentVelocity,
                    _speed
                )
            );
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, _targetAngle);
            _isActive = false;
            if (OnRotated != null)
            {
                OnRotated();
            }
        }
    }
}
