/*
 * Gives the win-pulse curves, built anew on each call. Each rises from 0 to 1 and falls back to 0,
 * peaking at 0.3 of the time, or at half for elemet_win_sub.
 */
using UnityEngine;

public enum ETweenType
{
    elemet_win,
    elemet_win_sub
}

public static class SlotTweenManager
{
    public static AnimationCurve get_curve(ETweenType type)
    {
        switch (type)
        {
            case ETweenType.elemet_win_sub:
                return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            default:
                return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(1, 0));
        }
    }
}
