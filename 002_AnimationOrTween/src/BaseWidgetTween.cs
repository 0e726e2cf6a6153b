/*
 * Base for widget show and hide animations. It holds a target object, open and close callbacks and
 * motion parameters. It wraps its Open and Close steps in EventDelegates so a derived tween can
 * run them when its UITweener finishes. Open and Close each detach their own delegate from Tween
 * before calling the stored callback.
 */
using System;
using UnityEngine;

public class BaseWidgetTween : IWidgetTween
{
    protected UITweener Tween;
    protected GameObject Target;

    protected float Time;                           
    protected float TimeFactor;                     
    protected Vector3 PointStart;                   
    protected Vector3 PointTarget;                  
    protected Vector3 PointFinish;                  
    protected UITweener.Method Method;     

    protected EventDelegate EventOpen;
    protected EventDelegate EventClose;

    private Action _open;
    private Action _close;

    public virtual void SetData(GameObject target, Action open, Action close)
    {
        Target = target;
        _open = open;
        _close = close;
   
        // Created once here so the same delegate objects can later be handed to RemoveOnFinished.
        EventOpen = new EventDelegate(Open);
        EventClose = new EventDelegate(Close);
    }

    public void SetData(float time, float timeFactor, Vector3 pointStart, Vector3 pointTarget, Vector3 pointFinish, UITweener.Method method = UITweener.Method.EaseIn)
    {
        Time = time;
        TimeFactor = timeFactor;
        Method = method;
        PointStart = pointStart;
        PointTarget = pointTarget;
        PointFinish = pointFinish;
    }

    public virtual void Show()
    {
        Open();
    }

    /// <summary>
    /// Detaching first means a finish that triggered this call won't trigger it again on the
    /// tween's next finish.
    /// </summary>
    void Open()
    {
        if (Tween != null)
            Tween.RemoveOnFinished(EventOpen);

        if (_open != null)
            _open();
    }

    public virtual void Hide()
    {
        Close();
    }

    void Close()
    {
        if (Tween != null)
            Tween.RemoveOnFinished(EventClose);

        if (_close != null)
            _close();
    }

    /// <summary>
    /// Expects SetData(GameObject, ...) to have run first, because it clears EventOpen and
    /// EventClose.
    /// </summary>
    public virtual void Destroy()
    {
        if (Tween != null)
        {
            Tween.RemoveOnFinished(EventOpen);
            Tween.RemoveOnFinished(EventClose);
            Tween = null;
        }
        Target = null;

        _open = null;
        _close = null;

        EventOpen.Clear();
        EventClose.Clear();
        EventOpen = null;
        EventClose = null;
    }
}
