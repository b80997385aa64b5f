using UnityEngine;

// the mark's win pulse: its scale out and back once
public class TweenMark : TweenScale
{
    public static TweenMark Begin(GameObject go, Vector3 scale)
    {
        TweenMark tween = go.GetComponent<TweenMark>();
        if (tween != null && tween.enabled)
            scale = tween.from; //a pulse under way keeps its scale
        tween = Begin<TweenMark>(go, 0.5f);
        tween.from = scale;
        tween.to = scale * 1.2f;
        tween.animationCurve = SlotTweenManager.get_curve(ETweenType.elemet_win);
        return tween;
    }
}
