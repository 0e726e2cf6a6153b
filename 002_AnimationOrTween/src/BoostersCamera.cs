/*
 * Keeps one camera object, found through static fields, and shows it only while something needs
 * it. Callers pair IncreaseRenderTarget with DecreaseRenderTarget, and the camera stays active
 * while the count is above zero. The static methods dereference fields set in Awake, so they need
 * an awakened instance.
 */
using UnityEngine;

public class BoostersCamera : MonoBehaviour
{
    private static GameObject _cameraObj;
    private static BoostersCamera _boostersCamera;

    /// <summary>
    /// Holds the number of current users. Only the change from 0 to 1 calls Show.
    /// </summary>
    private int _renderTargets;

    void Awake ()
    {
        _cameraObj = this.gameObject;
        _boostersCamera = this;
        Hide();
    }

    void OnDestroy()
    {
        _cameraObj = null;
        _boostersCamera = null;
    }

    public static void IncreaseRenderTarget()
    {
        _boostersCamera._renderTargets++;
        if (_boostersCamera._renderTargets == 1)
            Show();
    }

    public static void DecreaseRenderTarget()
    {
        _boostersCamera._renderTargets--;
        // An extra Decrease is clamped back to 0 and hides again, so a later Increase still shows
        // the camera.
        if (_boostersCamera._renderTargets <= 0)
        {
            _boostersCamera._renderTargets = 0;
            Hide();
        }
    }

    public static void Show()
    {
        _cameraObj.SetActive(true);
    }

    public static void Hide()
    {
        _cameraObj.SetActive(false);
    }

}
