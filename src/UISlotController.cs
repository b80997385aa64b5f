/*
 * Drives a spin from the button to the won lines. Spin clears the last win's animations, spins the
 * model and starts each reel with its own time. Every reel-stop event is counted, and reaching two
 * scatters prolongs the reels still turning. When every reel has stopped, it raises the scatter
 * and bonus events, picks the wild or else the bonus extra animation, and has UILinesManager show
 * the lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISlotController : MonoBehaviour
{
    public static UISlotController instance;

    public delegate void SlotEvent();
    public static event SlotEvent OnSpinEvent;
    public static event SlotEvent AnimateBonusEvent;
    public static event SlotEvent AnimateScatterEvent;

    public BarabanInfo[] barabans_info;
    public SlotModel model;
    public float spin_time = 1f;
    public float spin_time_step = 0.3f;
    public float prolong_time = 1f;

    public UIBaraban[] barabans;
    public UILinesManager m_lines_manager;

    List<UIBaraban> m_stopped_barabans = new List<UIBaraban>();
    int m_scatters_count;

    void Awake()
    {
        // UIExtraAnimation reaches the controller and its model through this, so it holds the last
        // controller that woke.
        instance = this;
        // These static subscriptions are undone in OnDestroy, so a destroyed controller is no
        // longer called.
        UIBaraban.OnBarabanStop += OnBarabanStop;
        Player.onLinesCountUpdated += OnLinesCountUpdated;
    }

    void Start()
    {
        barabans = new UIBaraban[barabans_info.Length];
        for (int i = 0; i < barabans_info.Length; i++)
        {
            // Before any spin, each reel shows the first marks_on_screen + 1 marks of its strip, 4
            // of the 11 here.
            List<MarkInfo> initMarks = model.strips[i].GetRange(0, barabans_info[i].marks_on_screen + 1);
            barabans[i] = UIBarabanTools.GenerateBaraban(barabans_info[i], this, initMarks);
        }
        // m_lines_manager exists only from here on, which OnBarabanStop and OnLinesCountUpdated
        // rely on.
        m_lines_manager = gameObject.AddComponent<UILinesManager>();
        m_lines_manager.Init(model, this);
    }

    public void Spin()
    {
        foreach (UIBaraban baraban in barabans)
        {
            foreach (UIBarabanSprite sprite in baraban.GetSpritesResult())
            {
                sprite.StopAnimateExtra();
                if (sprite.GetComponent<TweenMarkShine>() != null)
                    sprite.GetComponent<TweenMarkShine>().enabled = false;
            }
        }
        // With this cleared, a pending UIExtraAnimation wait ends without asking for the next won
        // line.
        UILinesManager.extraAnimation = null;
        // The stop list and scatter count belong to one spin; if they were left over, the
        // all-stopped check below would pass after the first stop.
        m_stopped_barabans.Clear();
        m_scatters_count = 0;
        if (OnSpinEvent != null)
            OnSpinEvent();

        SoundManager.PlayFX("spin", true);
        // The model spins before InitMarkList, because GetMarkList reads the new result.
        model.Spin();
        for (int i = 0; i < barabans.Length; i++)
        {
            barabans[i].InitMarkList(model.GetSpinResult().GetMarkList(i));
            // Reel i is given spin_time + spin_time_step * i, which is 1, 1.3, 1.6, 1.9 and 2.2
            // with the defaults.
            barabans[i].Spin(spin_time + spin_time_step * i, 0);
        }
    }

    public void Stop()
    {
        // Reel i stops after a delay of spin_time_step * i, so 0 for the first reel and 1.2 for
        // the fifth.
        for (int i = 0; i < barabans.Length; i++)
            barabans[i].Stop(spin_time_step * i);
    }

    private void OnBarabanStop(UIBaraban baraban)
    {
        m_stopped_barabans.Add(baraban);
        int scatters_before = m_scatters_count;
        m_scatters_count += baraban.GetMarksResult().FindAll(m => m.markType == EExtraMarkType.scatter).Count;
        // This holds only when the count crosses to two, so it happens once per spin. Say reels 0
        // and 2 each show a scatter: reel 2's stop takes the count from 1 to 2, and the reels not
        // yet stopped run prolong_time longer.
        if (scatters_before < 2 && m_scatters_count >= 2)
        {
            foreach (UIBaraban spinning in barabans)
            {
                if (!m_stopped_barabans.Contains(spinning))
                    spinning.ProlongRotation(prolong_time);
            }
        }
        if (m_stopped_barabans.Count < barabans.Length)
            return;

        SpinResult result = model.GetSpinResult();
        if (result.HasMark(EExtraMarkType.scatter) && AnimateScatterEvent != null)
            AnimateScatterEvent();
        if (result.HasMark(EExtraMarkType.bonus) && AnimateBonusEvent != null)
            AnimateBonusEvent();
        // Wild outranks bonus, and bonus also counts sub-marks, so a bell carrying sub_bonus alone
        // starts the 1.2-second bonus animation.
        if (result.HasMark(EExtraMarkType.wild))
            UILinesManager.extraAnimation = new UIExtraAnimation(EExtraMarkType.wild, 2f);
        else if (result.HasMark(EExtraMarkType.bonus, true))
            UILinesManager.extraAnimation = new UIExtraAnimation(EExtraMarkType.bonus, 1.2f);
        m_lines_manager.ShowAllLines();
        m_lines_manager.ShowWonLines();
    }

    private void OnLinesCountUpdated(int lines_count)
    {
        m_lines_manager.ShowCurrentLines(lines_count);
    }

    void OnDestroy()
    {
        UIBaraban.OnBarabanStop -= OnBarabanStop;
        Player.onLinesCountUpdated -= OnLinesCountUpdated;
    }
}
