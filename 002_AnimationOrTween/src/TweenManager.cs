/*
 * Static helpers that start NGUI tweens on a GameObject through UITweener.Begin, which takes the
 * value named speed or time as the tween duration. They then set delay, easing method and
 * endpoints on the returned component and hand it back to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenManager
{
  /// <summary>
  /// Note the order here is speed then delay, while the full TweenPositionStart takes delay then
  /// speed.
  /// </summary>
  public static UITweener TweenScaleStart(GameObject go, UITweener.Method method, float speed, float delay, Vector3 @from,
                                          Vector3 to)
  {
    var tweenScale = UITweener.Begin<TweenScale>(go, speed);
    tweenScale.delay = delay;
    tweenScale.method = method;
    tweenScale.from = @from;
    tweenScale.to = to;
    return tweenScale;
  }

  public static UITweener TweenScaleStart(GameObject go, UITweener.Method method, float speed, Vector3 @from, Vector3 to)
  {
    return TweenScaleStart(go, method, speed, 0f, @from, to);
  }

  /// <summary>
  /// Starts from the object's current local scale with no delay.
  /// </summary>
  public static UITweener TweenScaleStart(GameObject go, UITweener.Method method, float speed, Vector3 to)
  {
    return TweenScaleStart(go, method, speed, 0f, go.transform.localScale, to);
  }

  public static UITweener TweenPositionStart(GameObject go, UITweener.Method method, float delay, float speed,
                                             Vector3 @from, Vector3 to)
  {
    var tweenPosition = UITweener.Begin<TweenPosition>(go, speed);
    tweenPosition.delay = delay;
    tweenPosition.method = method;
    tweenPosition.from = @from;
    tweenPosition.to = to;
    return tweenPosition;
  }

  public static UITweener TweenPositionStart(GameObject go, UITweener.Method method, float speed, Vector3 @from,
                                             Vector3 to)
  {
    return TweenPositionStart(go, method, 0f, speed, @from, to);
  }

  public static UITweener TweenPositionStart(GameObject go, UITweener.Method method, float speed, Vector3 to)
  {
    // Overloads without a start point begin at the object's local position at the moment of the
    // call.
    return TweenPositionStart(go, method, 0f, speed, go.transform.localPosition, to);
  }

  public static UITweener TweenPositionStart(GameObject go, UITweener.Method method, float delay, float speed, Vector3 to)
  {
    return TweenPositionStart(go, method, delay, speed, go.transform.localPosition, to);
  }

  public static UITweener TweenPathPositionStart(GameObject go, UITweener.Method method, float delay, float time, Vector3 to,
                                                 IEnumerable<Vector3> intermediatePositions)
  {
    // The intermediate points are copied into a new list, so the caller's sequence is not changed,
    // and the target is appended as the last point of the path.
    var iList = new List<Vector3>(intermediatePositions);
    iList.Add(to);
    var path = iList;
    var tweenPosition = UITweener.Begin<TweenPathPosition>(go, time);
    tweenPosition.delay = delay;
    tweenPosition.method = method;
    // The path starts from wherever the object is when the tween is created.
    tweenPosition.from = go.transform.localPosition;
    tweenPosition.path = path;
    return tweenPosition;
  }

  public static UITweener TweenAlphaStart(GameObject go, float speed, float from, float to)
  {
    // Neither delay nor method is set here, so both stay as the component has them after Begin.
    var tweenAlpha = UITweener.Begin<TweenAlpha>(go, speed);
    tweenAlpha.from = from;
    tweenAlpha.to = to;
    return tweenAlpha;
  }

  public static UITweener TweenRotationStart(GameObject go, float speed, Vector3 from, Vector3 to)
  {
    var tweenRotation = UITweener.Begin<TweenRotation>(go, speed);
    tweenRotation.from = from;
    tweenRotation.to = to;
    // Rotation always uses BounceIn easing, and callers cannot choose another method.
    tweenRotation.method = UITweener.Method.BounceIn;
    return tweenRotation;
  }
}
