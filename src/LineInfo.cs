/*
 * Draws one payline through the reels' sprites at the given rows, and for a won line it animates
 * the marks that won. The line object is parented to the controller and lasts one second, until
 * its TweenValue destroys it and then sends OnEndLineAnimation to the receiver.
 */
using UnityEngine;

public class LineInfo
{
    public int id;
    // the row of each reel, 0 at the top
    public int[] rows;

    public void ShowLine(UISlotController controller, SpinResult.WonLineInfo won_line, GameObject receiver)
    {
        GameObject go = new GameObject("Line" + id);
        go.transform.parent = controller.transform;
        LineRenderer line = go.AddComponent<LineRenderer>();
        line.positionCount = rows.Length;
        for (int i = 0; i < rows.Length; i++)
        {
            line.SetPosition(i, controller.barabans[i].GetSpritePosition(rows[i]));
            // Only the winning run from the left is animated; marks_count 3 animates reels 0 to 2
            // only.
            if (won_line != null && i < won_line.marks_count)
                controller.barabans[i].AnimateSprite(rows[i]);
        }

        TweenValue tween = TweenValue.Begin(go, 1f, 1f);
        tween.SetOnFinished(() => Object.Destroy(go));
        // These are set after Begin, because Begin clears eventReceiver and callWhenFinished.
        tween.eventReceiver = receiver;
        tween.callWhenFinished = "OnEndLineAnimation";
    }
}
