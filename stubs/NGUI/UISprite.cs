// A small working replacement for NGUI, written from its callers: widgets hold their state,
// tweens and sprite animation run. Atlases hold sprite names only: the art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIAtlas
{
    public string name;
    List<string> m_sprites;

    public UIAtlas(string name, params string[] sprites)
    {
        this.name = name;
        m_sprites = new List<string>(sprites);
    }

    public List<string> GetListOfSprites()
    {
        return m_sprites;
    }
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas;
    public string spriteName;
    public int depth;
    public Color color = Color.white;

    protected virtual void Awake()
    {
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    // sizes the widget to its sprite; blank art has no size
    public void MakePixelPerfect()
    {
    }
}

public static class NGUITools
{
    public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName, int depth)
    {
        GameObject go = new GameObject("Sprite");
        go.transform.parent = parent.transform;
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = depth;
        return sprite;
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";
    public bool loop = true;
    public int framesPerSecond = 30;
    List<string> m_frames = new List<string>();
    int m_index;
    float m_time;

    public void ResetToBeginning()
    {
        UISprite sprite = GetComponent<UISprite>();
        m_frames = sprite.atlas.GetListOfSprites().Where(s => s.StartsWith(namePrefix)).OrderBy(s => s).ToList();
        m_index = 0;
        m_time = 0;
        enabled = true;
        if (m_frames.Count > 0)
            sprite.spriteName = m_frames[0];
    }

    void Update()
    {
        if (m_frames.Count == 0 || framesPerSecond <= 0)
            return;
        for (m_time += Time.deltaTime; m_time >= 1f / framesPerSecond; m_time -= 1f / framesPerSecond)
        {
            if (m_index + 1 >= m_frames.Count && !loop)
            {
                enabled = false;
                return;
            }
            m_index = (m_index + 1) % m_frames.Count;
            GetComponent<UISprite>().spriteName = m_frames[m_index];
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        Baraban
    }

    public float duration = 1f;
    public float delay;
    public Method method = Method.Linear;
    public AnimationCurve animationCurve;
    public GameObject eventReceiver;
    public string callWhenFinished;
    Action m_on_finished;
    float m_time;
    int m_run;

    public void SetOnFinished(Action on_finished)
    {
        m_on_finished = on_finished;
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        // NGUI's Begin also puts back a default animation curve, but this stub leaves
        // animationCurve as it was, so a reused tween keeps its earlier curve unless the caller
        // sets one.
        tween.duration = duration;
        tween.delay = 0;
        tween.eventReceiver = null;
        tween.callWhenFinished = null;
        tween.m_time = 0;
        tween.m_run++;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        m_time += Time.deltaTime;
        float factor = duration > 0 ? Math.Min(1f, m_time / duration) : 1f;
        int run = m_run;
        float value = method == Method.Baraban ? (float)Math.Sin(factor * Math.PI / 2) : factor;
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(value) : value, factor >= 1f);
        if (factor < 1f || run != m_run)
            return;
        // disabled before reporting its end, so that a Begin from there restarts it
        enabled = false;
        if (m_on_finished != null)
            m_on_finished();
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
