using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BarabanTests
{
    [Fact]
    public void ReelsAreBuiltAtTheirPositionsAndSizes()
    {
        using (SlotScene scene = new SlotScene())
        {
            UIBaraban baraban = scene.slot.barabans[2];
            Assert.Equal(320, baraban.transform.localPosition.x);
            Assert.Equal(430, baraban.visible_size.y);
            // the first of the four marks lowest, hidden under the rows
            Assert.Equal(new[] { 143, 0, -143, -287 }, Enumerable.Range(0, 4).Select(i => (int)Math.Round(baraban.GetSpriteById(i).transform.localPosition.y)));
            Assert.Same(scene.slot.model.strips[2][3], baraban.GetSpriteById(0).markInfo);
            BarabanInfo none = new BarabanInfo { rotate_direction = ERotateDirection.None };
            Assert.Throws<Exception>(() => UIBarabanTools.GenerateBaraban(none, scene.slot, scene.slot.model.strips[0]));
        }
    }

    [Fact]
    public void SpinLandsEveryReelOnTheModelsRows()
    {
        using (SlotScene scene = new SlotScene())
        {
            scene.slot.Spin();
            scene.Run(0.5f);
            List<UIBarabanSprite> sprites = scene.slot.barabans.SelectMany(b => b.GetSpritesResult()).ToList();
            Assert.Contains(sprites, s => s.atlas == SlotScene.blur);
            Assert.All(sprites, s => Assert.Same(SlotScene.blur.GetListOfSprites().Contains(s.spriteName) ? SlotScene.blur : SlotScene.marks, s.atlas));

            scene.Run(4);
            Assert.Equal(5, scene.stops);
            for (int i = 0; i < 5; i++)
            {
                List<UIBarabanSprite> rows = scene.slot.barabans[i].GetSpritesResult();
                Assert.Equal(scene.slot.model.GetSpinResult().rows[i], rows.Select(s => s.markInfo));
                Assert.Equal(new[] { 143, 0, -143 }, rows.Select(s => (int)Math.Round(s.transform.localPosition.y)));
                Assert.All(rows, s => Assert.Same(SlotScene.marks, s.atlas));
            }
            Assert.Equal(5, scene.log.Count(l => l == "sound: play baraban"));
            Assert.Single(scene.log, l => l.StartsWith("sound: stop"));
            Assert.Equal("sound: stop baraban", scene.log[scene.log.LastIndexOf("sound: play baraban") - 1]);
        }
    }

    [Fact]
    public void StopShortensASpinAndTwoScattersProlongIt()
    {
        List<MarkInfo> plain = SlotScene.Strip(SlotScene.Mark("a"), SlotScene.Mark("b"));
        using (SlotScene scene = new SlotScene(plain, plain, plain, plain, plain))
        {
            scene.slot.Spin();
            scene.slot.Stop();
            scene.Run(2.4f);
            Assert.Equal(5, scene.stops);
        }
        List<MarkInfo> scatters = SlotScene.Strip(SlotScene.Mark("scatter", EExtraMarkType.scatter));
        using (SlotScene scene = new SlotScene(scatters, plain, plain, plain, plain))
        {
            scene.slot.Spin();
            scene.Run(3.2f);
            Assert.Equal(3, scene.stops);
            scene.Run(1.2f);
            Assert.Equal(5, scene.stops);
        }
    }

    [Fact]
    public void PauseFreezesTheReelsAndResumeLetsThemGoOn()
    {
        using (SlotScene scene = new SlotScene())
        {
            scene.slot.Spin();
            scene.Run(0.3f);
            Engine.Broadcast("OnApplicationPause", true);
            Transform sprite = scene.slot.barabans[0].GetSpriteById(0).transform;
            float y = sprite.localPosition.y;
            scene.Run(4);
            Assert.Equal(y, sprite.localPosition.y);
            Assert.Equal(0, scene.stops);
            Engine.Broadcast("OnApplicationPause", false);
            scene.Run(4);
            Assert.Equal(5, scene.stops);
        }
    }

    [Fact]
    public void VisibleCoeffsOfASpriteAcrossTheLowerEdge()
    {
        using (SlotScene scene = new SlotScene())
        {
            Transform sprite = new GameObject("Sprite").transform;
            sprite.localPosition = new Vector3(0, -200);
            sprite.localScale = new Vector3(100, 100);
            Rect coeffs = UIBarabanTools.GetVisibleCoeffs(scene.slot.barabans[0], sprite);
            Assert.Equal(0.35, coeffs.yMin, 3);
            Assert.Equal(0, coeffs.yMax);
        }
    }
}
