/*
 * Shows slot paylines in three ways: every won line at once, the first N configured lines, or won
 * lines one at a time in a loop. The loop keeps an index into won_lines and passes this gameObject
 * to ShowLine; OnEndLineAnimation moves the index on and calls AnimateNextWonLine again. After the
 * last line, the static extra animation runs if it is set, and the index goes back to zero. A
 * spin, a line-count change or a bet change empties won_lines. Init must run before any Show
 * method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILinesManager : MonoBehaviour
{
    public Texture winLinesTex;
    int current_animationLine;
    public List<SpinResult.WonLineInfo> won_lines = new List<SpinResult.WonLineInfo>();

    //анимация спеца
    public static UIExtraAnimation extraAnimation;
    private SlotModel m_slot;
    private UISlotController m_slot_controller;

    void Awake()
    {
        UISlotController.OnSpinEvent += ResetAnimation;
        Player.onLinesCountUpdated += OnLinesCountChanged;
        Player.onPlayerBetChanged += OnBetChanged;
    }

    private void OnLinesCountChanged(int lines_count)
    {
        ResetAnimation();
    }

    private void OnBetChanged(float _old, float _new)
    {
        ResetAnimation();
    }

    public void Init(SlotModel model, UISlotController controller)
    {
        m_slot = model;
        m_slot_controller = controller;
    }

    internal void ResetAnimation()
    {
        // An empty list stops the loop at the next callback, unless an extra animation is set.
        won_lines = new List<SpinResult.WonLineInfo>();
    }

    internal void ShowAllLines()
    {
        won_lines = m_slot.GetSpinResult().GetWonLines();

        foreach (var win_line in won_lines)
        {
            m_slot.lines_info[win_line.line_id].ShowLine(m_slot_controller, null, null);
        }
    }
    

    internal void ShowWonLines()
    {
        current_animationLine = 0;
        won_lines = m_slot.GetSpinResult().GetWonLines();
        AnimateNextWonLine();
    }

    internal void ShowCurrentLines(int lines)
    {
        // Indices start at 1 and include lines, so lines_info needs lines+1 entries; for lines=3
        // this shows entries 1, 2 and 3.
        for(int i = 1; i <= lines; i++)
        {
            m_slot.lines_info[i].ShowLine(m_slot_controller, null, null);
            
        }
    }

    public void AnimateNextWonLine()
    {
        if (won_lines.Count > 0 || extraAnimation != null)
        {
            // With 2 won lines, index 2 goes back to 0, or goes to the extra animation first.
            if (current_animationLine >= won_lines.Count)
            {
                if (extraAnimation != null)
                {
                    current_animationLine = 0;
                    extraAnimation.AnimateExtra(this);
                    return;
                }
                else
                    current_animationLine = 0;
            }
            SoundManager.PlayFX("win_line");
            m_slot.lines_info[won_lines[current_animationLine].line_id].ShowLine(m_slot_controller, won_lines[current_animationLine], gameObject);
        }
    }

    private void OnEndLineAnimation(UITweener sender)
    {
        current_animationLine++;
        AnimateNextWonLine();
    }
    void OnDestroy()
    {
        // These events are static, so they must be removed here, or a destroyed instance would
        // still be called.
        UISlotController.OnSpinEvent -= ResetAnimation;
        Player.onLinesCountUpdated -= OnLinesCountChanged;
        Player.onPlayerBetChanged -= OnBetChanged;
    }
}
