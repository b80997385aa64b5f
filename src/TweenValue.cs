/*
 * A tween that passes from + (to - from) * factor to ActionValue each frame. Begin sets only the
 * duration and to, so a reused tween keeps its earlier from, which is 0 by default.
 */
using System;
using UnityEngine;

public class TweenValue : UITweener
{
    public float from;
    public float to;
    public Action<object> ActionValue;

    public static TweenValue Begin(GameObject go, float duration, float to)
    {
        TweenValue tween = Begin<TweenValue>(go, duration);
        tween.to = to;
        return tween;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (ActionValue != null)
            ActionValue(from + (to - from) * factor);
    }
}
