using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// a scene of 5 reels of 3 rows turning Down, lines 1 to 3 across the middle, top and bottom rows
public class SlotScene : IDisposable
{
    public static UIAtlas marks = new UIAtlas("marks", "a", "b", "c", "wild", "mark_wild_x5", "mark_wild_x10", "bonus", "scatter", "glow");
    public static UIAtlas blur = new UIAtlas("blur", "a", "b");
    public UISlotController slot;
    public List<string> log = new List<string>();
    public int stops;

    public static MarkInfo Mark(string name, EExtraMarkType type = EExtraMarkType.normal)
    {
        return new MarkInfo { spriteName = name, spriteAtlas = marks, blurspriteAtlas = blur, markType = type };
    }

    public static List<MarkInfo> Strip(params MarkInfo[] strip_marks)
    {
        return Enumerable.Range(0, 8).Select(i => strip_marks[i % strip_marks.Length]).ToList();
    }

    public static SlotModel Model(params List<MarkInfo>[] strips)
    {
        SlotModel model = new SlotModel { strips = strips, random = new System.Random(1) };
        int[] rows = { 1, 0, 2 };
        for (int i = 1; i <= 3; i++)
            model.lines_info[i] = new LineInfo { id = i, rows = Enumerable.Repeat(rows[i - 1], 5).ToArray() };
        return model;
    }

    public SlotScene(params List<MarkInfo>[] strips)
    {
        Player.lines_count = 3;
        if (strips.Length == 0)
            strips = Enumerable.Range(0, 5).Select(i => Strip(Mark("a"), Mark("b"), Mark("c"), Mark("wild", EExtraMarkType.wild))).ToArray();
        slot = new GameObject("Slot").AddComponent<UISlotController>();
        slot.model = Model(strips);
        slot.barabans_info = Enumerable.Range(0, 5).Select(i => new BarabanInfo { id = i, pos = new Vector3(160 * i, 0), rotate_direction = ERotateDirection.Down }).ToArray();
        Application.logMessageReceived += log.Add;
        UIBaraban.OnBarabanStop += OnStop;
        Engine.RunFrame(0.02f);
    }

    void OnStop(UIBaraban baraban)
    {
        stops++;
    }

    public void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
            Engine.RunFrame(0.02f);
    }

    public void SpinUntilStopped()
    {
        int target = stops + 5;
        slot.Spin();
        while (stops < target)
            Engine.RunFrame(0.02f);
    }

    public List<string> Shown()
    {
        return Enumerable.Range(0, slot.transform.childCount).Select(slot.transform.GetChild)
            .Where(t => t.GetComponent<LineRenderer>() != null).Select(t => t.gameObject.name).ToList();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= log.Add;
        UIBaraban.OnBarabanStop -= OnStop;
        UILinesManager.extraAnimation = null;
        Engine.Clear();
    }
}
