/*
 * Shows the left and right arrows for a scroll state and forwards their clicks to
 * ScrollController.Next. Both buttons share one delegate, so OnClick tells them apart through
 * UIButton.current: the right arrow passes true and the left passes false. The delegate is added
 * in Start and removed in OnDestroy.
 */
using UnityEngine;

public class ScrollButtonController : MonoBehaviour
{
    [SerializeField] private UIButton _left;
    [SerializeField] private UIButton _right;
    [SerializeField] private ScrollController _controller;

    private EventDelegate _click;
    private bool _isCenter;

    public enum State { Left, Right , Center}
    private void Start()
    {
        _click = new EventDelegate(OnClick);
        _left.onClick.Add(_click);
        _right.onClick.Add(_click);
    }

    public void UpdateView(State state)
    {
        switch (state)
        {
            case State.Left:
                _left.gameObject.SetActive(true);
                _right.gameObject.SetActive(false);
                break;
            case State.Right:
                _left.gameObject.SetActive(false);
                _right.gameObject.SetActive(true);
                break;
            case State.Center:
                // When the state is already Center, both arrows are already showing, so the
                // SetActive calls are skipped.
                if (_isCenter)
                    break;
                _right.gameObject.SetActive(true);
                _left.gameObject.SetActive(true);
                break;
        }
        // Remembered so that repeated Center updates can skip the work above.
        _isCenter = (state == State.Center);
    }

    private void OnClick()
    {
        _controller.Next(UIButton.current == _right);
    }

    private void OnDestroy()
    {
        _left.onClick.Remove(_click);
        _right.onClick.Remove(_click);
        _click = null;
    }
}
