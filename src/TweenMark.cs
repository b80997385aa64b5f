using UnityEngine;

// the mark's win pulse: its scale out and back once
public class TweenMark : TweenScale
{
    public static TweenMark Begin(GameObject go, Vector3 scale)
    {
        return Pulse<TweenMark>(go, scale, 1f, 1.2f);
    }

    internal static T Pulse<T>(GameObject go, Vector3 scale, float duration, float grow) where T : TweenScale, new()
    {
        T tween = go.GetComponent<T>();
        if (tween != null && tween.enabled)
            scale = tween.from; //a pulse under way keeps its scale
        tween = Begin<T>(go, duration);
        tween.from = scale;
        tween.to = scale * grow;
        tween.animationCurve = SlotTweenManager.get_curve(ETweenType.elemet_win);
        return tween;
    }
}
