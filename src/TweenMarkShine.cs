using System;
using UnityEngine;

// the mark shines: its scale and its sprite's colour out and back once
public class TweenMarkShine : TweenScale
{
    public static TweenMarkShine Begin(GameObject go, Vector3 scale, Action onFinished)
    {
        TweenMarkShine tween = TweenMark.Pulse<TweenMarkShine>(go, scale, 1f, 1.1f);
        tween.SetOnFinished(onFinished);
        return tween;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        base.OnUpdate(factor, isFinished);
        GetComponent<UISprite>().color = new Color(1f, 1f, 1f - 0.5f * factor);
    }
}
