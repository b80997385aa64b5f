/*
 * Static helpers that build columns and their sprites and do the position math they share.
 * GenerateBaraban creates a column object, picks its visible size from the number of slots and
 * calls Generate, which uses CalcProperties to set the visible rectangle and the entry and exit
 * points half a slot outside it, then GenerateSprite to place each initial sprite. During a spin,
 * CheckSpritePosition wraps a sprite that has passed the exit point back to the entry point, and
 * GetVisibleCoeffs measures how much of an object sticks out of the visible rectangle.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBarabanTools
{
    /// <summary>
    /// Sprites are spaced one slot apart from finish_position toward the entry side: for Down with
    /// 3 slots over 430, idx 0 sits at -286.67, idx 1 at -143.33 and idx 3 at 143.33.
    /// </summary>
    public static UIBarabanSprite GenerateSprite(UIBaraban baraban, BarabanInfo barabanInfo, MarkInfo markInfo, int idx)
    {
        GameObject newSpriteGO = new GameObject("BarabanSprite");
        // Parented to the column, so local positions are measured from the column's centre.
        newSpriteGO.transform.parent = baraban.transform;
        newSpriteGO.transform.localScale = Vector3.one;
        newSpriteGO.transform.localPosition = Vector3.zero;

        UIBarabanSprite newSprite = newSpriteGO.AddComponent<UIBarabanSprite>();
        newSprite.markInfo = markInfo;
        newSprite.atlas = markInfo.spriteAtlas;
        newSprite.spriteName = markInfo.spriteName;
        newSprite.MakePixelPerfect();
        Vector3 newSpritePosition = Vector3.zero;
        float spriteSize = 0;
        float spriteXSize = 0;
        switch (baraban.rotateDirection)
        {
            case ERotateDirection.Down:
                // Slot spacing is the visible length divided by sprite_count.
                spriteSize = baraban.visible_size.y / baraban.sprite_count;
                newSpritePosition.y = baraban.finish_position.y + spriteSize * idx;
                break;
            case ERotateDirection.Up:
                spriteSize = baraban.visible_size.y / baraban.sprite_count;
                newSpritePosition.y = baraban.finish_position.y - spriteSize * idx;
                break;
            case ERotateDirection.Left:
                spriteXSize = baraban.visible_size.x / baraban.sprite_count;
                newSpritePosition.x = baraban.finish_position.x + spriteXSize * idx;
                break;
            case ERotateDirection.Right:
                spriteXSize = baraban.visible_size.x / baraban.sprite_count;
                newSpritePosition.x = baraban.finish_position.x - spriteXSize * idx;
                break;
        }

        newSprite.transform.localPosition = newSpritePosition;

        return newSprite;
    }

    /// <summary>
    /// Must run after visible_size, sprite_count and rotateDirection are set. visible_rect is
    /// centred on the column's origin; entry and exit points sit half a slot past opposite edges.
    /// E.g. Down, 430 tall, 3 slots: spacing 143.33, start y = 215 + 71.67 = 286.67, finish y =
    /// -286.67, so a full pass is 573.33, four slots.
    /// </summary>
    public static void CalcProperties(UIBaraban baraban)
    {
        baraban.visible_rect = new Rect
        {
            xMin = -baraban.visible_size.x * 0.5f,
            yMin = -baraban.visible_size.y * 0.5f,
            xMax = baraban.visible_size.x * 0.5f,
            yMax = baraban.visible_size.y * 0.5f
        };

        float spriteSize = 0;
        float spriteXSize = 0;
        switch (baraban.rotateDirection)
        {
            case ERotateDirection.Down:
                spriteSize = baraban.visible_size.y / baraban.sprite_count;
                baraban.start_position.y = baraban.visible_size.y / 2 + spriteSize * 0.5f;
                baraban.finish_position.y = -(baraban.visible_size.y / 2) - spriteSize * 0.5f;
                break;
            case ERotateDirection.Up:
                spriteSize = baraban.visible_size.y / baraban.sprite_count;
                baraban.start_position.y = -(baraban.visible_size.y / 2) - spriteSize * 0.5f;
                baraban.finish_position.y = baraban.visible_size.y / 2 + spriteSize * 0.5f;
                break;
            case ERotateDirection.Left:
                spriteXSize = baraban.visible_size.x / baraban.sprite_count;
                baraban.start_position.x = baraban.visible_size.x / 2 + spriteXSize * 0.5f;
                baraban.finish_position.x = -(baraban.visible_size.x / 2) - spriteXSize * 0.5f;
                break;
            case ERotateDirection.Right:
                spriteXSize = baraban.visible_size.x / baraban.sprite_count;
                baraban.start_position.x = -(baraban.visible_size.x / 2) - spriteXSize * 0.5f;
                baraban.finish_position.x = baraban.visible_size.x / 2 + spriteXSize * 0.5f;
                break;
        }
    }

    /// <summary>
    /// For Down only, returns in yMin and yMax the fractions of the object's height, taken from
    /// localScale.y, that lie below and above visible_rect; other directions or null arguments give
    /// all zeros. E.g. visible yMin -215, object at y -200 with scale 100: its bottom is -250, so
    /// yMin = 35 / 100 = 0.35.
    /// </summary>
    public static Rect GetVisibleCoeffs(UIBaraban baraban, Transform trans)
    {
        Rect result = new Rect(0, 0, 0, 0);

        if (baraban == null || trans == null)
            return result;
        
        switch (baraban.rotateDirection)
        {
            case ERotateDirection.Down:
                float min = trans.localPosition.y - (trans.localScale.y * 0.5f); //крайнее левое положение объекта
                float max = trans.localPosition.y + (trans.localScale.y * 0.5f); //крайнее правое положение объекта

                if (min <= baraban.visible_rect.yMin)
                {
                    result.yMin = (baraban.visible_rect.yMin - min) / trans.localScale.y;
                }
                if (max >= baraban.visible_rect.yMax)
                {
                    result.yMax = (max - baraban.visible_rect.yMax) / trans.localScale.y;
                }
                Debug.LogWarning(result.yMin);
                break;
        }


        return result;
    }

    /// <summary>
    /// Visible size depends on the slot count: 7 or more give 150×710, 5 or 6 give 150×500, fewer
    /// give 150×430. These fields are set before Generate because it derives positions from them.
    /// </summary>
    public static UIBaraban GenerateBaraban(BarabanInfo bi, UISlotController parent, List<MarkInfo> initMarks)
    {
        GameObject newBarabanGO = new GameObject("Baraban" + bi.id);
        newBarabanGO.transform.parent = parent.transform;
        newBarabanGO.transform.localScale = Vector3.one;
        newBarabanGO.transform.localPosition = bi.pos;

        UIBaraban newBaraban = newBarabanGO.AddComponent<UIBaraban>();
        newBaraban.id = bi.id;
        newBaraban.rotateDirection = bi.rotate_direction;
        newBaraban.sprite_count = bi.marks_on_screen;
        if (newBaraban.sprite_count >= 7)
            newBaraban.visible_size = new Vector2(150, 710);
        else  if (newBaraban.sprite_count >= 5)
            newBaraban.visible_size = new Vector2(150, 500);
        else
            newBaraban.visible_size = new Vector2(150, 430);
        newBaraban.Generate(initMarks, bi);

        return newBaraban;
    }

    /// <summary>
    /// When a sprite reaches or passes the exit point, it moves to the entry point plus the
    /// distance it overshot, which keeps the spacing exact; returns true only then. E.g. Down with
    /// finish -286.67: a sprite at -290 moves to 286.67 − 3.33 = 283.34.
    /// </summary>
    public static bool CheckSpritePosition(UIBarabanSprite sprite, UIBaraban baraban)
    {
        bool result = false;
        //делаем рассчеты
        switch (baraban.rotateDirection)
        {
            case ERotateDirection.Down:
                if (sprite.transform.localPosition.y <= baraban.finish_position.y)
                {
                    sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    result = true;
                }
                break;
            case ERotateDirection.Up:
                if (sprite.transform.localPosition.y >= baraban.finish_position.y)
                {
                    sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    result = true;
                }
                break;
            case ERotateDirection.Left:
                if (sprite.transform.localPosition.x <= baraban.finish_position.x)
                {
                    sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    result = true;
                }
                break;
            case ERotateDirection.Right:
                if (sprite.transform.localPosition.x >= baraban.finish_position.x)
                {
                    sprite.transform.localPosition = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    result = true;
                }
                break;
        }

        return result;
    }
}
