/*
 * Scales a GameObject with a tween from TweenManager.TweenScaleStart and, when the tween's
 * onFinished list fires Finish, hands the target to the caller's callback and then clears every
 * field.
 */
using UnityEngine;
using System;

public class BaseTween
{
    protected GameObject Target;
    protected UITweener Tween;
    protected EventDelegate EventCallback;
    protected Action<GameObject> Callback;
    public BaseTween()
    {
        // One delegate wraps Finish so that Finish can later remove that same entry from
        // onFinished.
        EventCallback = new EventDelegate(Finish);
    }
    public virtual void Start(GameObject target,float delay,float time, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenScaleStart(Target.gameObject, method, time, finish);
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        Tween.ignoreTimeScale = false;
    }

    void Finish()
    {
        // The callback runs before the fields are cleared, so it still receives the target.
        if (Callback != null)
        {
            Callback(Target);
        }
        Tween.onFinished.Remove(EventCallback);
        EventCallback.Clear();
        EventCallback = null;
        Callback = null;
        Tween = null;
        Target = null;
    }
}
