using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LinesTests
{
    static List<MarkInfo> a = SlotScene.Strip(SlotScene.Mark("a"));

    static string Won(params List<MarkInfo>[] strips)
    {
        SlotModel model = SlotScene.Model(strips);
        model.Spin();
        return string.Join(" ", model.GetSpinResult().GetWonLines().Select(w => w.line_id + "x" + w.marks_count));
    }

    [Fact]
    public void ThreeSameMarksFromTheFirstReelWinALine()
    {
        List<MarkInfo> b = SlotScene.Strip(SlotScene.Mark("b"));
        List<MarkInfo> empty = SlotScene.Strip(SlotScene.Mark("", EExtraMarkType.empty));
        Player.lines_count = 3;
        Assert.Equal("1x3 2x3 3x3", Won(a, a, a, b, a));
        Assert.Equal("", Won(a, b, a, a, a));
        Assert.Equal("", Won(empty, empty, empty, empty, empty));
        Player.lines_count = 2;
        Assert.Equal("1x5 2x5", Won(a, a, a, a, a));
    }

    [Fact]
    public void WonLinesAreShownOneAfterAnotherAndRoundAgain()
    {
        List<MarkInfo> b = SlotScene.Strip(SlotScene.Mark("b"));
        using (SlotScene scene = new SlotScene(a, a, a, b, b))
        {
            scene.SpinUntilStopped();
            Assert.Equal(new[] { "Line1", "Line2", "Line3", "Line1" }, scene.Shown());
            scene.Run(0.2f);
            Assert.All(scene.slot.barabans.Take(3), r => Assert.True(r.GetSpriteById(1).transform.localScale.x > 1));
            Assert.Equal(1, scene.slot.barabans[3].GetSpriteById(1).transform.localScale.x);
            Assert.Equal(1, scene.slot.barabans[0].GetSpriteById(0).transform.localScale.x);
            scene.Run(1);
            Assert.Equal(new[] { "Line2" }, scene.Shown());
            scene.Run(2);
            Assert.Equal(new[] { "Line1" }, scene.Shown());
            Assert.Equal(4, scene.log.Count(l => l == "sound: play win_line"));
        }
    }

    [Fact]
    public void AWinningMarkWithAnAnimationAtlasPlaysItsFrames()
    {
        MarkInfo seven = SlotScene.Mark("a");
        seven.animationInfo = new MarkInfo.AnimationInfo { atlas = new UIAtlas("frames", "seven_0", "seven_1", "other"), prefix = "seven_", sprite = "glow" };
        List<MarkInfo> sevens = SlotScene.Strip(seven);
        using (SlotScene scene = new SlotScene(sevens, sevens, sevens, sevens, sevens))
        {
            scene.SpinUntilStopped();
            Transform reel = scene.slot.barabans[0].transform;
            UISprite frames = Enumerable.Range(0, reel.childCount).Select(reel.GetChild).Single(t => t.GetComponent<UISpriteAnimation>() != null).GetComponent<UISprite>();
            HashSet<string> shown = new HashSet<string>();
            for (int i = 0; i < 10; i++)
            {
                scene.Run(0.02f);
                shown.Add(frames.spriteName);
            }
            Assert.Equal(new[] { "seven_0", "seven_1" }, shown.OrderBy(s => s));
            Assert.Equal("glow", scene.slot.barabans[0].GetSpriteById(1).spriteName);
        }
    }

    [Fact]
    public void ALinesCountChangeShowsLinesOneToN()
    {
        using (SlotScene scene = new SlotScene())
        {
            Player.lines_count = 2;
            Assert.Equal(new[] { "Line1", "Line2" }, scene.Shown());
            LineRenderer top = Enumerable.Range(0, scene.slot.transform.childCount).Select(i => scene.slot.transform.GetChild(i).GetComponent<LineRenderer>()).Last(l => l != null);
            Assert.Equal(new Vector3(640, 143.33333f), top.GetPosition(4));
            scene.Run(1.1f);
            Assert.Empty(scene.Shown());
        }
    }

    [Fact]
    public void ABetChangeAndANewSpinClearTheWonLines()
    {
        using (SlotScene scene = new SlotScene(a, a, a, a, a))
        {
            scene.SpinUntilStopped();
            Assert.Equal(3, scene.slot.m_lines_manager.won_lines.Count);
            Player.bet = 2;
            Assert.Empty(scene.slot.m_lines_manager.won_lines);
            scene.Run(1.1f);
            Assert.Empty(scene.Shown());

            scene.SpinUntilStopped();
            Assert.Equal(3, scene.slot.m_lines_manager.won_lines.Count);
            scene.slot.Spin();
            Assert.Empty(scene.slot.m_lines_manager.won_lines);
        }
    }
}
