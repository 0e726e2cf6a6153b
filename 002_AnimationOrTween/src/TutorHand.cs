/*
 * Animated hand that loops a fade-in and a straight slide between two points to show the player
 * where to act. Awake builds both looping tweens disabled, and Start hides the hand and measures
 * half its scaled sprite height. SetLinePoints picks the path, and Play restarts both tweens from
 * the start point before showing the hand.
 */
using UnityEngine;

public class TutorHand : MonoBehaviour
{
    private const float Speed = 1f;

    private TweenAlpha _tweenAlpha;
    private TweenPosition _tweenPosition;

    private Vector3 _from;
    private Vector3 _to;
    private float _length;
    private GameObject _gameObject;
    private Transform _transform;
    private UISprite _sprite;

    private void Awake()
    {
        _gameObject = gameObject;
        _transform = transform;
        _sprite = GetComponent<UISprite>();
        if (_tweenAlpha == null)
        {
            _tweenAlpha = (TweenAlpha)TweenManager.TweenAlphaStart(gameObject, Speed, 0.0f, 1f);
        }
        if (_tweenPosition == null)
        {
            _tweenPosition = (TweenPosition)TweenManager.TweenPositionStart(gameObject, UITweener.Method.Linear, Speed, Vector3.zero, Vector3.zero);
        }
        var style = _tweenPosition.style = _tweenAlpha.style = UITweener.Style.Loop;
        _tweenPosition.enabled = _tweenAlpha.enabled = false;
    }

    private void Start()
    {
        Stop();
        // Example: a sprite 80 high at scale 1 gives _length 40, which is used for the x offset
        // and the stroke length below.
        _length = _sprite.height*transform.localScale.x*0.5f;
    }

    public void Play()
    {
        StartTween();
        _gameObject.SetActive(true);
    }

    public void Stop()
    {
        _gameObject.SetActive(false);
    }

    public void SetLinePoints(Vector2 from, Vector2 to)
    {
        _from = from;
        _to = to;
        // Two equal points would give no movement, so they fall back to the single-target stroke.
        if (_from == _to)
        {
            SetLinePoints(_to);
            return;
        }
        _from.x += _length*0.5f;
        _to.x += _length*0.5f;
    }

    /// <summary>
    /// Single target: the hand rises by _length into it. With to=(100,50) and _length=40, x becomes
    /// 120, giving a path from (120,10) to (120,50).
    /// </summary>
    public void SetLinePoints(Vector2 to)
    {
        to.x += _length*0.5f;
        _from = _to = to;
        _from.y -= _length;
    }

    private void StartTween()
    {
        _sprite.alpha = 0f;
        _tweenPosition.from = _transform.localPosition = _from;
        _tweenPosition.to = _to;
        _tweenAlpha.ResetToBeginning();
        _tweenPosition.ResetToBeginning();
        _tweenAlpha.PlayForward();
        _tweenPosition.PlayForward();
    }
}
