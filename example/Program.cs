// The host's part: builds a small scene, takes typed button presses, runs frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // Marks, blur-atlas names and frame names here are only the names that Print writes out.
        UIAtlas marks = new UIAtlas("marks", "mark_cherry", "mark_lemon", "mark_bell", "mark_seven", "mark_seven_glow",
            "mark_wild", "mark_wild_x5", "mark_wild_x10", "mark_bonus", "mark_scatter", "sub_bonus");
        UIAtlas blur = new UIAtlas("blur", "mark_cherry", "mark_lemon", "mark_bell");
        Func<string, EExtraMarkType, MarkInfo> mark = (name, type) => new MarkInfo { spriteName = name, spriteAtlas = marks, blurspriteAtlas = blur, markType = type };
        // The cherry and seven objects are reused across the strip, so the animationInfo set on
        // seven applies at both of its places.
        MarkInfo cherry = mark("mark_cherry", EExtraMarkType.normal), seven = mark("mark_seven", EExtraMarkType.normal);
        seven.animationInfo = new MarkInfo.AnimationInfo { atlas = new UIAtlas("seven_frames", "seven_0", "seven_1", "seven_2"), prefix = "seven_", sprite = "mark_seven_glow" };
        MarkInfo bell_bonus = mark("mark_bell", EExtraMarkType.normal);
        // HasMark(bonus, true) and UIExtraAnimation also count this bonus sub-mark, not only the
        // bell's own type.
        bell_bonus.subMarkInfo = mark("sub_bonus", EExtraMarkType.bonus);
        List<MarkInfo> strip = new List<MarkInfo> { cherry, seven, cherry, mark("mark_wild", EExtraMarkType.wild), mark("mark_lemon", EExtraMarkType.normal),
            cherry, mark("mark_bonus", EExtraMarkType.bonus), seven, cherry, mark("mark_scatter", EExtraMarkType.scatter), bell_bonus };

        SlotModel model = new SlotModel { strips = new List<MarkInfo>[5] };
        BarabanInfo[] barabans_info = new BarabanInfo[5];
        for (int i = 0; i < 5; i++)
        {
            // Each reel's strip is the shared strip turned left by three places per reel. Reel 1
            // starts at the wild and reel 3 at the scatter. For reel 4, Skip(12) is empty and
            // Take(12) yields all 11 marks, so it repeats reel 0's order.
            model.strips[i] = strip.Skip(i * 3).Concat(strip.Take(i * 3)).ToList();
            // The reels stand 160 apart, at x = -320, -160, 0, 160 and 320.
            barabans_info[i] = new BarabanInfo { id = i, pos = new Vector3(-320 + 160 * i, 0), rotate_direction = ERotateDirection.Down, marks_on_screen = 3 };
        }
        int[][] lines = { new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 } };
        for (int i = 0; i < lines.Length; i++)
            model.lines_info[i + 1] = new LineInfo { id = i + 1, rows = lines[i] };

        // Start reads barabans_info and model, so both are set before any frame runs.
        UISlotController slot = new GameObject("Slot").AddComponent<UISlotController>();
        slot.barabans_info = barabans_info;
        slot.model = model;
        // The first frame lets Start create slot.barabans, which Print reads.
        Engine.RunFrame(1f / 60);
        Console.WriteLine("buttons: spin, stop, lines N, bet X, pause, resume; an empty line presses nothing");
        Print(slot);

        string input;
        // ReadLine gives null at the end of input, and that ends the program.
        while ((input = Console.ReadLine()) != null)
        {
            string[] words = input.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line splits into no words and becomes the empty button, which
            // matches no branch and prints no message.
            string button = words.Length > 0 ? words[0] : "";
            if (button == "spin")
                slot.Spin();
            else if (button == "stop")
                slot.Stop();
            else if (button == "lines" && words.Length > 1 && int.TryParse(words[1], out int count) && count >= 1 && count <= lines.Length)
                Player.lines_count = count;
            else if (button == "bet" && words.Length > 1 && float.TryParse(words[1], out float bet))
                Player.bet = bet;
            else if (button == "pause" || button == "resume")
                Engine.Broadcast("OnApplicationPause", button == "pause");
            else if (button != "")
                Console.WriteLine("unknown: " + input);
            // Every input, an empty one included, advances 60 frames of 1/60, one second of play,
            // before the screen is printed.
            for (int frame = 0; frame < 60; frame++)
                Engine.RunFrame(1f / 60);
            Print(slot);
        }
    }

    // ~ blurred, * pulsing or shining, +sub-mark
    static void Print(UISlotController slot)
    {
        for (int row = 0; row < 3; row++)
        {
            string line = "";
            foreach (UIBaraban baraban in slot.barabans)
            {
                UIBarabanSprite sprite = baraban.GetSpriteById(row);
                // A cell is the sprite name without "mark_", led by ~ while the sprite uses the
                // blur atlas, so a blurred mark_bell reads ~bell.
                string cell = (sprite.atlas != null && sprite.atlas.name == "blur" ? "~" : "") + sprite.spriteName.Replace("mark_", "");
                // Any scale other than 1, from a TweenMark or TweenMarkShine pulse, or a blue
                // channel other than 1, from the shine's tint, adds *.
                if (sprite.transform.localScale.x != 1 || sprite.color.b != 1)
                    cell += "*";
                // Only the first child is read, giving cells such as bell+sub_bonus.
                if (sprite.transform.childCount > 0)
                    cell += "+" + sprite.transform.GetChild(0).GetComponent<UISprite>().spriteName;
                // Padding to 18 characters keeps the five reels in columns.
                line += cell.PadRight(18);
            }
            Console.WriteLine(line);
        }
        List<string> shown = new List<string>();
        for (int i = 0; i < slot.transform.childCount; i++)
        {
            // Paylines from LineInfo.ShowLine are children named Line plus their id, and they are
            // listed until their tween destroys them.
            if (slot.transform.GetChild(i).GetComponent<LineRenderer>() != null)
                shown.Add(slot.transform.GetChild(i).gameObject.name);
        }
        foreach (UIBaraban baraban in slot.barabans)
        {
            for (int i = 0; i < baraban.transform.childCount; i++)
            {
                // An animated child is listed by the frame it shows at that moment.
                if (baraban.transform.GetChild(i).GetComponent<UISpriteAnimation>() != null)
                    shown.Add("frame " + baraban.transform.GetChild(i).GetComponent<UISprite>().spriteName);
            }
        }
        Console.WriteLine("shown: " + string.Join(", ", shown));
        Console.WriteLine();
    }
}
