/*
 * Holds the reel strips and paylines and makes each spin's outcome. The outcome is kept for
 * GetSpinResult, which gives null until the first Spin.
 */
using System;
using System.Collections.Generic;

public class SlotModel
{
    public List<MarkInfo>[] strips;
    public Dictionary<int, LineInfo> lines_info = new Dictionary<int, LineInfo>();
    public int marks_on_screen = 3;
    public Random random = new Random();
    SpinResult m_spin_result;

    public SpinResult GetSpinResult()
    {
        return m_spin_result;
    }

    // picks a stop on each strip: the marks from the stop upwards fill the rows from the lowest
    public void Spin()
    {
        SpinResult result = new SpinResult(strips.Length);
        for (int reel = 0; reel < strips.Length; reel++)
        {
            List<MarkInfo> strip = strips[reel];
            int stop = random.Next(strip.Count);
            int spun_through = strip.Count == marks_on_screen + 1 ? strip.Count + 1 : strip.Count;
            // The scroll list takes spun_through + marks_on_screen marks from first and ends on
            // the marks that land. With 11 marks and stop 7, first is 18, the 14 indices run 7, 8,
            // …, 9 mod 11, and the last three are 7, 8 and 9.
            int first = stop + strip.Count - spun_through % strip.Count;
            for (int i = 0; i < spun_through + marks_on_screen; i++)
                result.mark_lists[reel].Add(strip[(first + i) % strip.Count]);
            // Inserting at 0 reverses the order, so stop 7 gives rows 9, 8, 7 from the top.
            for (int row = 0; row < marks_on_screen; row++)
                result.rows[reel].Insert(0, strip[(stop + row) % strip.Count]);
        }
        // Next(1, 3) gives 1 or 2.
        if (result.HasMark(EExtraMarkType.wild))
            result.wild_multiplier = random.Next(1, 3);
        foreach (LineInfo line in lines_info.Values)
        {
            // Line ids are compared with the count, so lines_count 3 checks ids 1 to 3.
            if (line.id <= Player.lines_count)
                result.CheckLine(line);
        }
        m_spin_result = result;
    }
}
