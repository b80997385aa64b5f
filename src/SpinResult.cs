using System.Collections.Generic;

public class SpinResult
{
    public class WonLineInfo
    {
        public int line_id;
        public int marks_count;
    }

    // for each reel: its rows on screen from the top, and the marks that UIBaraban.InitMarkList takes
    public List<MarkInfo>[] rows;
    public List<MarkInfo>[] mark_lists;
    // 1 (x5) or 2 (x10) when a wild is on screen
    public int wild_multiplier;
    List<WonLineInfo> m_won_lines = new List<WonLineInfo>();

    public SpinResult(int reels_count)
    {
        rows = new List<MarkInfo>[reels_count];
        mark_lists = new List<MarkInfo>[reels_count];
        for (int i = 0; i < reels_count; i++)
        {
            rows[i] = new List<MarkInfo>();
            mark_lists[i] = new List<MarkInfo>();
        }
    }

    public List<WonLineInfo> GetWonLines()
    {
        return m_won_lines;
    }

    public List<MarkInfo> GetMarkList(int reel)
    {
        return new List<MarkInfo>(mark_lists[reel]);
    }

    public bool HasMark(EExtraMarkType type, bool sub_marks = false)
    {
        foreach (List<MarkInfo> reel in rows)
        {
            if (reel.Exists(m => m.markType == type || (sub_marks && m.subMarkInfo != null && m.subMarkInfo.markType == type)))
                return true;
        }
        return false;
    }

    // a line wins with three or more of the same mark from the first reel
    internal void CheckLine(LineInfo line)
    {
        MarkInfo first = rows[0][line.rows[0]];
        int count = 1;
        while (count < rows.Length && rows[count][line.rows[count]].spriteName == first.spriteName)
            count++;
        if (count >= 3 && first.markType != EExtraMarkType.empty)
            m_won_lines.Add(new WonLineInfo { line_id = line.id, marks_count = count });
    }
}
