using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SpecialMarksTests
{
    static List<MarkInfo> plain = SlotScene.Strip(SlotScene.Mark("b"), SlotScene.Mark("c"));

    [Fact]
    public void AWildFlickersAndLandsOnItsMultiplier()
    {
        List<MarkInfo> wilds = SlotScene.Strip(SlotScene.Mark("wild", EExtraMarkType.wild));
        using (SlotScene scene = new SlotScene(wilds, plain, plain, plain, plain))
        {
            scene.SpinUntilStopped();
            UIBarabanSprite sprite = scene.slot.barabans[0].GetSpriteById(0);
            HashSet<string> shown = new HashSet<string>();
            for (int i = 0; i < 100; i++)
            {
                scene.Run(0.02f);
                shown.Add(sprite.spriteName);
            }
            Assert.Subset(shown, new HashSet<string> { "mark_wild_x5", "mark_wild_x10" });
            Assert.Equal(scene.slot.model.GetSpinResult().wild_multiplier == 1 ? "mark_wild_x5" : "mark_wild_x10", sprite.spriteName);
            Assert.Contains("sound: play mystery_win", scene.log);
        }
    }

    [Fact]
    public void TheBonusEventAnimatesTheBonusMarks()
    {
        List<MarkInfo> bonuses = SlotScene.Strip(SlotScene.Mark("bonus", EExtraMarkType.bonus));
        using (SlotScene scene = new SlotScene(plain, bonuses, plain, plain, plain))
        {
            scene.SpinUntilStopped();
            Assert.All(scene.slot.barabans[1].GetSpritesResult(), s => Assert.True(s.GetComponent<TweenMark>().enabled));
            Assert.Null(scene.slot.barabans[0].GetSpriteById(0).GetComponent<TweenMark>());
        }
    }

    [Fact]
    public void TheScatterEventMakesTheScatterMarksShine()
    {
        List<MarkInfo> scatters = SlotScene.Strip(SlotScene.Mark("scatter", EExtraMarkType.scatter));
        using (SlotScene scene = new SlotScene(plain, scatters, plain, plain, plain))
        {
            scene.SpinUntilStopped();
            scene.SpinUntilStopped();
            scene.Run(0.2f);
            Assert.All(scene.slot.barabans[1].GetSpritesResult(), s => Assert.True(s.color.b < 1 && s.transform.localScale.x > 1));
            Assert.Equal(1, scene.slot.barabans[0].GetSpriteById(0).color.b);
            Delegate handlers = (Delegate)typeof(UISlotController).GetField("AnimateScatterEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(handlers.GetInvocationList().Length, handlers.GetInvocationList().Select(h => h.Target).Distinct().Count());
        }
    }

    [Fact]
    public void ABonusSubMarkPulsesWhileThereAreNoWonLines()
    {
        MarkInfo bell = SlotScene.Mark("a");
        bell.subMarkInfo = SlotScene.Mark("bonus", EExtraMarkType.bonus);
        using (SlotScene scene = new SlotScene(SlotScene.Strip(bell), plain, plain, plain, plain))
        {
            scene.SpinUntilStopped();
            Transform sub = scene.slot.barabans[0].GetSpriteById(0).transform.GetChild(0);
            scene.Run(0.6f);
            Assert.True(sub.localScale.x > 0.7f);
            scene.Run(1.2f);
            Assert.True(sub.localScale.x > 0.7f);
            Assert.Equal(16, sub.GetComponent<UISprite>().depth);
        }
    }
}
