/*
 * Plays the win animation of one special mark type. It animates each result sprite whose mark or
 * sub-mark has that type, then waits time seconds on the lines manager's coroutine and asks it for
 * the next won line. The wait carries on only while this object is still
 * UILinesManager.extraAnimation.
 */
using System.Collections;
using UnityEngine;

// the special's animation, played by UILinesManager after the won lines
public class UIExtraAnimation
{
    public EExtraMarkType markType;
    public float time;

    public UIExtraAnimation(EExtraMarkType markType, float time)
    {
        this.markType = markType;
        this.time = time;
    }

    public void AnimateExtra(UILinesManager lines)
    {
        int wild_multiplier = UISlotController.instance.model.GetSpinResult().wild_multiplier;
        foreach (UIBaraban baraban in UISlotController.instance.barabans)
        {
            foreach (UIBarabanSprite sprite in baraban.GetSpritesResult())
            {
                // A main mark gets the spin's wild multiplier, and a sub-mark gets 0 with the sub
                // flag set.
                if (sprite.markInfo.markType == markType)
                    sprite.AnimateExtra(markType, wild_multiplier);
                else if (sprite.markInfo.subMarkInfo != null && sprite.markInfo.subMarkInfo.markType == markType)
                    sprite.AnimateExtra(markType, 0, true);
            }
        }
        lines.StartCoroutine(GoOn(lines));
    }

    IEnumerator GoOn(UILinesManager lines)
    {
        yield return new WaitForSeconds(time);
        if (UILinesManager.extraAnimation == this)
            lines.AnimateNextWonLine();
    }
}
