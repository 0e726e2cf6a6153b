using UnityEngine;
using System;

public class BaseCandyTween : ICandyTween
{
    protected ICandyView Target;
    protected UITweener Tween;
    protected EventDelegate EventCallback;
    protected Action<ICandyView> Callback;
    public BaseCandyTween()
    {
        EventCallback = new EventDelegate(Finish);
    }
    public virtual void Start(ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve,Action<ICandyView> callback = null,UITweener.Method method = UITweener.Method.EaseIn)
    {
        Target = target;
        Callback = callback;
        Tween = TweenManager.TweenScaleStart(Target.gameObject, method, time, finish);
        Tween.onFinished.Add(EventCallback);
        Tween.animationCurve = animationCurve;
        // Follows Time.timeScale, so the scale animation freezes while the game time is stopped.
        Tween.ignoreTimeScale = false;
    }

    void Finish()
    {
        // Callback and target are copied out before the fields are cleared, so the callback runs
        // with everything reset and may start a new tween, on this object too.
        Action<ICandyView> tmpCallback = Callback;
        ICandyView tmpTarget = Target;
        Tween.onFinished.Remove(EventCallback);
        EventCallback.Clear();
        EventCallback = new EventDelegate(Finish);
        Callback = null;
        Tween = null;
        Target = null;
        if (tmpCallback != null)
        {
            tmpCallback(tmpTarget);
        }
    }
}
