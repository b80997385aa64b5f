/*
 * Drives one scrolling column of mark sprites. Generate lays out the initial sprites, InitMarkList
 * splits the incoming marks into the final visible result and a pool to scroll through, and Spin
 * starts a long TweenValue whose values RotationEvent turns into downward movement. Update counts
 * time_rotation down; when it runs out, InitStopRotation queues one or two lead-in marks followed
 * by the result, and GetNextSprite hands these to each sprite that wraps from the bottom back to
 * the top. Once the queue is short enough, a timed tween carries the column past its rest point by
 * backRotationDelta, a second tween eases it back, and OnBarabanStop is raised. Stop and
 * ProlongRotation only adjust time_rotation, and canStop decides which of them takes effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBaraban : MonoBehaviour
{
    public int id;
    public ERotateDirection rotateDirection;
    public Vector2 visible_size = Vector2.one;
    /// <summary>
    /// Number of visible slots; visible_size is divided by it to get the slot spacing, e.g. 430 / 3
    /// ≈ 143.33.
    /// </summary>
    public int sprite_count = 3;
    /// <summary>
    /// Read position in marksList during free spin; it wraps to 0 at the end, so the pool repeats.
    /// </summary>
    int currentMarkInList = 0;

    /// <summary>
    /// Marks handed to wrapping sprites: the remaining pool while spinning, then, after
    /// InitStopRotation, a queue of lead-in marks followed by marksResult that GetNextSprite
    /// consumes from the front.
    /// </summary>
    List<MarkInfo> marksList = new List<MarkInfo>();
    /// <summary>
    /// Final marks for the slots, in the order they had at the end of the list given to
    /// InitMarkList.
    /// </summary>
    List<MarkInfo> marksResult = new List<MarkInfo>();
    /// <summary>
    /// Previous spin's result; Spin compares its last entry with the first pool mark to choose
    /// where to start reading the pool.
    /// </summary>
    List<MarkInfo> lastMarksResult = new List<MarkInfo>();


    public delegate void EventBaraban(UIBaraban baraban);
    /// <summary>
    /// Static, so every subscriber hears every column stop; UIBarabanSprite filters by its parent
    /// column.
    /// </summary>
    public static event EventBaraban OnBarabanStop;

    /// <summary>
    /// Index 0 is the leading sprite that RotationEvent moves; the others are laid out below it at
    /// fixed spacing, and a sprite that wraps and receives a new mark is moved back to index 0.
    /// </summary>
    private List<UIBarabanSprite> spriteList = new List<UIBarabanSprite>();

    /// <summary>
    /// Set by UIBarabanTools.CalcProperties; start_position and finish_position lie half a slot
    /// outside the visible area and are where a sprite re-enters and leaves.
    /// </summary>
    internal Rect visible_rect = new Rect();
    internal Vector3 start_position = Vector3.zero;
    internal Vector3 finish_position = Vector3.zero;

    internal Vector3 last_delta_position = Vector3.zero;

    //переменная движения барабана
    internal ERotationMode rotationMode = ERotationMode.rotation;
    /// <summary>
    /// Distance the column overshoots its rest position before the back tween in OnTweenFinish
    /// pulls it back.
    /// </summary>
    private float backRotationDelta = 40;
    private float time_rotation;
    /// <summary>
    /// Units per second: the spin tween covers 20 s × 2200 units, and the stop tween's duration is
    /// its distance divided by this value.
    /// </summary>
    private float speed_rotation = 2200f;

    /// <summary>
    /// Last value received from the active tween; RotationEvent moves by the difference, so it is
    /// reset to 0 whenever a tween starting at 0 begins.
    /// </summary>
    private float last_pos;
    private bool isPaused;
    /// <summary>
    /// Cleared by ProlongRotation and InitStopRotation so a later Stop cannot shorten the spin;
    /// Spin sets it again.
    /// </summary>
    bool canStop = true;

    /// <summary>
    /// rotation is only the initial value; Spin switches to start_rotation and Update to
    /// stop_rotation.
    /// </summary>
    internal enum ERotationMode
    {
        start_rotation,
        rotation,
        stop_rotation
    }

    internal List<MarkInfo> GetMarksResult()
    {
        return marksResult;
    }

    internal List<UIBarabanSprite> GetSpritesResult()
    {
        // First sprite_count entries of spriteList; List.GetRange throws if spriteList holds
        // fewer.
        return spriteList.GetRange(0, sprite_count);
    }

	/// <summary>
	/// Must run after rotateDirection, visible_size and sprite_count are set, since CalcProperties
	/// derives the wrap positions from them. Each new sprite is inserted at index 0, so the last
	/// initial mark ends up first in spriteList while GenerateSprite places it highest for Down.
	/// </summary>
	public void Generate(List<MarkInfo> initSprites, BarabanInfo bi)
	{
        if(rotateDirection == ERotateDirection.None)
        {
            throw new Exception("Incorrect Rotate Direction");
        }

        UIBarabanTools.CalcProperties(this);
        for (int i = 0; i < initSprites.Count; i++)
        {
            spriteList.Insert(0, UIBarabanTools.GenerateSprite(this, bi, initSprites[i], i));
            // lastMarksResult starts as the initial marks, so the first Spin has something to
            // compare against.
            lastMarksResult.Add(initSprites[i]);
        }
    }

    /// <summary>
    /// Gives a wrapped sprite its next mark and reports whether one was available; on false the
    /// caller leaves the sprite at its current index in spriteList.
    /// </summary>
    bool GetNextSprite(UIBarabanSprite sprite)
    {
        if(marksList.Count > 0)
        {
            // In stop mode the queue holds the lead-in marks plus sprite_count results, so a count
            // of sprite_count + 1 means this is the last lead-in sprite; from here a timed tween
            // takes over so the column lands on the results.
            if (marksList.Count == sprite_count + 1)
            {
                //последний спрайт в вызове этого метода
                float destination = start_position.y - finish_position.y - (start_position.y - sprite.transform.localPosition.y) + backRotationDelta;
                // destination reduces to sprite.y − finish.y + backRotationDelta. With height 430
                // and 3 slots the sprite has just wrapped to about 286.67, so 286.67 + 286.67 + 40
                // ≈ 613.3 units over 613.3 / 2200 ≈ 0.28 s, keeping the spin speed.
                TweenValue tween = TweenValue.Begin(gameObject, destination / speed_rotation, destination);
                tween.method = UITweener.Method.Linear;
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = "OnTweenFinish";
                // Both values restart at 0 so the new tween's first delta is not measured against
                // the old tween's last value.
                tween.from = 0;
                last_pos = 0;
            }
            MarkInfo current_mark = null;
            //if last rotation
            if (rotationMode == ERotationMode.stop_rotation)
            {
                // Stop mode consumes the queue from the front with the sharp atlas, so marks
                // arrive in queue order.
                current_mark = marksList[0];
                marksList.RemoveAt(0);
                sprite.atlas = current_mark.spriteAtlas;
            }
            else
            {
                // Free spin cycles through the pool without consuming it.
                current_mark = marksList[currentMarkInList];
                currentMarkInList++;
                if(currentMarkInList >= marksList.Count)
                {
                    currentMarkInList = 0;
                }

                // The blur atlas is used only if it holds a sprite of the same name; otherwise the
                // sharp atlas is used.
                if(current_mark.blurspriteAtlas.GetListOfSprites().Contains(current_mark.spriteName))
                {
                    sprite.atlas = current_mark.blurspriteAtlas; //ставим blur еще один спрайт чтоб заполнить анимационную дорожку
                }
                else
                {
                    sprite.atlas = current_mark.spriteAtlas;
                }
            }
            // The atlas is set before markInfo because the markInfo setter builds any sub-mark
            // from the sprite's current atlas.
            sprite.markInfo = current_mark;
            sprite.spriteName = current_mark.spriteName;
            sprite.MakePixelPerfect();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Takes the last sprite_count marks as marksResult, keeping their order, and keeps the rest,
    /// the same list object, as the pool; the caller's list is shortened. E.g. [A,B,C,D,E] with 3
    /// slots gives marksResult [C,D,E] and marksList [A,B]. marks needs at least sprite_count
    /// entries.
    /// </summary>
    public void InitMarkList(List<MarkInfo> marks)
    {
        // Copies the previous result before it is cleared, for Spin's comparison.
        if(marksResult.Count > 0)
        {
            lastMarksResult = new List<MarkInfo>(marksResult);
        }

        marksResult.Clear();
        for (int i = 0; i < sprite_count; i++) //инициализируем результат
        {
            marksResult.Insert(0, marks[marks.Count - 1]);
            marks.RemoveAt(marks.Count-1);
        }
        marksList = marks;
    }

    /// <summary>
    /// Reads the pool from InitMarkList and lastMarksResult, so InitMarkList must run first.
    /// </summary>
    public void Spin(float time_rotation, float delay)
    {
        canStop = true;
        this.time_rotation = time_rotation;
        rotationMode = ERotationMode.start_rotation;
        currentMarkInList = 0;

        // When the mark last shown and the first pool mark are both empty or both non-empty, the
        // spin starts reading at index 1, skipping that first pool mark.
        if (lastMarksResult[lastMarksResult.Count - 1].markType == EExtraMarkType.empty && marksList[currentMarkInList].markType == EExtraMarkType.empty)
        {
            currentMarkInList = 1; //если предыдущий и текущий спрайты пустые, запускаем вращение со второго спрайта т.к. первый уже был
        }
        if (lastMarksResult[lastMarksResult.Count - 1].markType != EExtraMarkType.empty && marksList[currentMarkInList].markType != EExtraMarkType.empty)
        {
            currentMarkInList = 1;
        }
        last_pos = 0;

        // Open-ended spin: 20 s covering 20 × speed_rotation units; the stop sequence begins its
        // own tween on this object once time_rotation runs out.
        TweenValue tween = TweenValue.Begin(gameObject, 20f, 20f * speed_rotation);
        tween.from = 0;
        tween.delay = delay;
        tween.ActionValue = RotationEvent;
    }

    /// <summary>
    /// Disables the tween while the app is paused so the column does not move on, and re-enables it
    /// on resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
        if (gameObject.GetComponent<TweenValue>() != null)
        {
            if (isPaused)
                gameObject.GetComponent<TweenValue>().enabled = false;
            else
                gameObject.GetComponent<TweenValue>().enabled = true;

        }
    }

    /// <summary>
    /// Same handling as OnApplicationPause, driven by loss and return of focus.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;
        if (gameObject.GetComponent<TweenValue>() != null)
        {
            if (isPaused)
                gameObject.GetComponent<TweenValue>().enabled = false;
            else
                gameObject.GetComponent<TweenValue>().enabled = true;

        }
    }

    /// <summary>
    /// pos is the tween's current value; movement is the difference from the previous value, so
    /// rising values move the column down. Only spriteList[0] is moved; each other sprite is placed
    /// i spacings below it, e.g. index 2 sits 286.67 below with 3 slots over 430. A sprite past
    /// finish_position is wrapped to the top and, if a mark is available, moved to index 0 as the
    /// new leader.
    /// </summary>
    void RotationEvent(object pos)
    {
        // Back-tween values run from 0 to −backRotationDelta, giving positive deltas that move the
        // column up again.
        Vector3 delta = new Vector3(0, last_pos - ((float)pos), 0);
        last_pos = (float) pos;
        Vector3 lastPos = Vector3.zero;
        for (int i = 0; i < spriteList.Count; i++)
        {
            UIBarabanSprite sprite = spriteList[i];

            if (i == 0)
            {
                sprite.transform.localPosition += delta;
                lastPos = sprite.transform.localPosition;
            }
            else
            {
                sprite.transform.localPosition = lastPos + new Vector3(0, -(visible_size.y / sprite_count) * i, 0);
            }

            if (UIBarabanTools.CheckSpritePosition(sprite, this))
            {
                //increment sprites positions
                i++; //обработали один спрайт

                //проверяем, есть ли еще спрайты на получение нового положения и свойств
                if (GetNextSprite(sprite))
                {
                    spriteList.Remove(sprite);
                    spriteList.Insert(0, sprite);
                }
            }
        }
    }

    /// <summary>
    /// Extends the remaining spin time and blocks later Stop calls; it has no effect once stop mode
    /// has begun, since Update counts down only in start_rotation.
    /// </summary>
    internal bool ProlongRotation(float time)
    {
        canStop = false;
        time_rotation += time;
        return true;
    }

    /// <summary>
    /// Makes the column enter stop mode after time_delay seconds, unless stopping has begun or
    /// ProlongRotation ran; speed_rotation is reset even when the call is ignored.
    /// </summary>
    public void Stop(float time_delay)
    {
        speed_rotation = 2200f;
        if (rotationMode == ERotationMode.stop_rotation || !canStop)
        {
            return;
        }
        time_rotation = time_delay;
    }



    /// <summary>
    /// вычисляем спрайты под результат и задаем их типы из Result
    /// </summary>
    private void InitStopRotation(float stop_time)
    {
        // Builds the final queue from count lead-in marks, taken from the pool where the spin left
        // off, followed by every result mark. A second lead-in is added when the first result mark
        // and the next pool mark are both empty or both non-empty. With 3 slots the queue is 4 or
        // 5 long, which GetNextSprite checks against sprite_count + 1.
        canStop = false;
        rotationMode = ERotationMode.stop_rotation;
        List<MarkInfo> newList = new List<MarkInfo>();
        int count = 1;
        if (marksResult[0].markType == EExtraMarkType.empty && marksList[currentMarkInList].markType == EExtraMarkType.empty)
        {
            count = 2;
        }
        if (marksResult[0].markType != EExtraMarkType.empty && marksList[currentMarkInList].markType != EExtraMarkType.empty)
        {
            count = 2;
        }
        for (int i = 0; i < count; i++) //добавляем первые спрайты, так как первый разворот нужен только для разгона
        {
            newList.Add(marksList[currentMarkInList]);
            currentMarkInList++;
            if (currentMarkInList >= marksList.Count)
            {
                currentMarkInList = 0;
            }
        }
        marksResult.ForEach(mark =>
        {
            newList.Add(mark);
        });

        marksList = newList;
    }

    void Update()
    {
        if (rotationMode == ERotationMode.start_rotation)
        {
            // Frames longer than 0.2 s, such as the first one after a pause, do not count against
            // the spin time.
            time_rotation -= Time.deltaTime > 0.2f ? 0 : Time.deltaTime;
            if (time_rotation <= 0)
            {
                rotationMode = ERotationMode.stop_rotation;
                InitStopRotation(0.5f);
            }
        }
    }

    /// <summary>
    /// Runs when the stop tween has carried the column backRotationDelta past its rest position.
    /// </summary>
    private void OnTweenFinish(UITweener sender)
    {
        // Only the column with the last index in the controller's barabans stops the long sound;
        // every column plays its own stop sound.
        if (id == UISlotController.instance.barabans.Length - 1)
        {
            SoundManager.StopLongFX();
        }
        SoundManager.PlayFX("baraban", true);

        // A 0.5 s tween from 0 to −backRotationDelta moves the column back up through
        // RotationEvent.
        TweenValue back_tween = TweenValue.Begin(gameObject, 0.5f, -backRotationDelta);
        back_tween.method = UITweener.Method.Baraban;
        last_pos = 0;
        back_tween.from = 0;
        back_tween.eventReceiver = gameObject;
        back_tween.callWhenFinished = "OnEndTweenBackRotation";
        back_tween.ActionValue = RotationEvent;
    }

    /// <summary>
    /// Removes the finished tween component, then raises the static stop event for this column.
    /// </summary>
    private void OnEndTweenBackRotation(UITweener sender)
    {
        Destroy(sender);
        if (OnBarabanStop != null)
        {
            OnBarabanStop(this);
        }
    }

    /// <summary>
    /// id indexes spriteList, which RotationEvent keeps ordered from top to bottom; out-of-range
    /// ids are ignored.
    /// </summary>
    internal void AnimateSprite(int id)
    {
        if (spriteList.Count > id)
            spriteList[id].Animate();
    }

    internal UIBarabanSprite GetSpriteById(int id)
    {
        if (spriteList.Count > id)
        {
            return spriteList[id];
        }
        return null;
    }

    /// <summary>
    /// Returns -1 for a sprite not in this column.
    /// </summary>
    internal int GetIdBySprite(UIBarabanSprite sprite)
    {
        if (spriteList.Contains(sprite))
        {
            return spriteList.IndexOf(sprite);
        }
        return -1;
    }

    /// <summary>
    /// Only Down has a formula; other directions give Vector3.zero. Slot id is centred id + 1
    /// spacings below start_position: with 430 over 3 slots, id 0 gives 286.67 − 143.33 = 143.33,
    /// the centre of the top slot, converted to world space.
    /// </summary>
    internal Vector3 GetSpritePosition(int id)
    {
        switch (rotateDirection)
        {
            case ERotateDirection.Down:
                return transform.TransformPoint(start_position - new Vector3(0, (visible_size.y / sprite_count) * (id + 1), 0));
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Same slot centre as GetSpritePosition, left in local space.
    /// </summary>
    internal Vector3 GetSpriteLocalPosition(int id)
    {
        switch (rotateDirection)
        {
            case ERotateDirection.Down:
                return start_position - new Vector3(0, (visible_size.y / sprite_count) * (id + 1), 0);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Draws the visible area as a green box in the editor's scene view.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(Vector3.zero, visible_size);
    }
}
