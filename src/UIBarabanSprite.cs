/*
 * Shows one mark in a column and manages its visual state across a spin. Static events wire it in:
 * the controller's spin event resets animations and switches to the blurred atlas, the column's
 * stop event restores the sharp atlas and a final tilt, and the controller's bonus and scatter
 * events reach only sprites whose current mark has that type. Assigning markInfo, which the column
 * does on every wrap, drops earlier subscriptions and any overlay animation before subscribing
 * again and rebuilding the sub-mark child. While spinning, the sprite is tilted about x in
 * proportion to its height on each physics step.
 */
using UnityEngine;
using System.Collections;

public class UIBarabanSprite : UISprite
{
    MarkInfo m_markInfo;
    UISpriteAnimation markAnimation;
    bool isRotate = false;
    /// <summary>
    /// Set when the wild animation starts so it runs once per spin; OnStartSpin clears it.
    /// </summary>
    bool isAnimate;

    /// <summary>
    /// Subscriptions to static events; OnDestroy removes each of them.
    /// </summary>
    protected override void Awake()
    {
        UISlotController.OnSpinEvent += ResetAnimation;
        UISlotController.OnSpinEvent += OnStartSpin;
        UIBaraban.OnBarabanStop += OnBarabanStop;
    }

    protected override void OnStart()
    {
        // Keeps the sub-mark child drawn just above the mark.
        depth = 5;
        if(transform.childCount > 0)
            transform.GetChild(0).GetComponent<UISprite>().depth = 6;
        SetRotation();
    }

    /// <summary>
    /// The tilt is refreshed only while spinning; OnBarabanStop applies it once more after
    /// stopping.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isRotate)
            return;
        SetRotation();
    }

    /// <summary>
    /// Tilt in degrees is local y × 95/360, or × 27/360 for marks with in3places: at y = 143.33
    /// that is about 37.8° or 10.75°. Needs markInfo set, which GenerateSprite does right after
    /// adding the component and before Start.
    /// </summary>
    public void SetRotation()
    {
        if (m_markInfo.in3places)
            transform.rotation = Quaternion.Euler((27 * transform.localPosition.y) / 360,0,0);
        else
            transform.rotation = Quaternion.Euler((95 * transform.localPosition.y) / 360, 0, 0);
    }

    public MarkInfo markInfo
    {
        get
        {
            return m_markInfo;
        }

        set
        {
            // Stored first so ResetAnimation reads the new mark's sprite name.
            m_markInfo = value;

            // Unsubscribes from bonus and scatter events, so subscribing again below does not add
            // a second handler when a mark is reassigned.
            ResetAnimation();

            if (m_markInfo.markType == EExtraMarkType.bonus)
            {
                UISlotController.AnimateBonusEvent += AnimateBonus;
            }
            if (m_markInfo.markType == EExtraMarkType.scatter)
            {
                UISlotController.AnimateScatterEvent += AnimateScatter;
            }

            if (transform.childCount > 0)
            {
                // The old sub-mark is removed; Unity destroys it at the end of the frame.
                Destroy(transform.GetChild(0).gameObject);
            }

            if(m_markInfo.subMarkInfo != null)
            {
                // The sub-mark uses the sprite's current atlas at depth 6, shrunk to 0.6 and
                // offset down and to the right.
                UISprite subMarkSprite = NGUITools.AddSprite(gameObject, atlas, m_markInfo.subMarkInfo.spriteName, 6);

                subMarkSprite.MakePixelPerfect();
                subMarkSprite.transform.localScale = new Vector3(0.6f, 0.6f);
                subMarkSprite.transform.localPosition = new Vector3(30f, -50f);
            }
        }
    }

    /// <summary>
    /// Pulses the scale, and creates the overlay animation only if none exists yet and the mark's
    /// animation info has an atlas.
    /// </summary>
    public void Animate()
    {
        TweenMark.Begin(gameObject, transform.localScale);

        if (markAnimation == null && m_markInfo.animationInfo != null && m_markInfo.animationInfo.atlas != null)
            StartCoroutine(CreateAnimation());
    }


    //анимация для вайлдов
    internal void AnimateExtra(EExtraMarkType animateType, int WildMultipleRnd = 0, bool subMark = false)
    {
        if (!isAnimate && animateType == EExtraMarkType.wild)
        {
            isAnimate = true;
            StartCoroutine(animateWild(WildMultipleRnd));
        }

        if (animateType == EExtraMarkType.bonus)
        {
            if (subMark && transform.childCount > 0)
            {
                transform.GetChild(0).GetComponent<UISprite>().depth = 16;
                // Raised to depth 16 during the pulse so the sub-mark draws above marks at depth 5
                // and 6, then restored to 6.
                TweenScale tw = TweenScale.Begin(transform.GetChild(0).gameObject, 1.2f, new Vector3(0.72f, 0.72f, 1f));
                tw.animationCurve = SlotTweenManager.get_curve(ETweenType.elemet_win_sub);
                tw.SetOnFinished(() =>
                {
                    transform.GetChild(0).GetComponent<UISprite>().depth = 6;

                    if (UISlotController.instance.m_lines_manager.won_lines.Count == 0)
                        AnimateExtra(EExtraMarkType.bonus, 0, true);
                }
                );
            }
            else
            {
                TweenMarkShine.Begin(gameObject, transform.localScale, () =>
                {
                    AnimateExtra(EExtraMarkType.bonus);
                });
            }
        }
        else if (animateType != EExtraMarkType.wild) //wild у нас отдельно анимируется
            TweenMark.Begin(gameObject, transform.localScale);
    }

    /// <summary>
    /// Alternates between two wild sprite names with waits from a linear curve that falls from 0.25
    /// s to 0.05 s over 1.5 units, so switching speeds up: 0.25 s, then about 0.217 s, and so on
    /// until the summed waits pass 1.5. WildMultipleRnd 1 or 2 then picks the final name; other
    /// values keep the last one shown.
    /// </summary>
    IEnumerator animateWild(int WildMultipleRnd)
    {
        float AnimatedTime = 0f;

        AnimationCurve curve = AnimationCurve.Linear(0, 0.25f, 1.5f, 0.05f);

        for (int i = 0; AnimatedTime <= 1.5f; i++)
        {
            switch (i % 2)
            {
                case 0:
                    spriteName = "mark_wild_x5";
                    break;
                case 1:
                    spriteName = "mark_wild_x10";
                    break;
                default:
                    break;
            }
            SoundManager.PlayFX("wheel_click", true);

            yield return new WaitForSeconds(curve.Evaluate(AnimatedTime));
            AnimatedTime += curve.Evaluate(AnimatedTime);
        }

        switch (WildMultipleRnd)
        {
            case 1:
                spriteName = "mark_wild_x5";
                break;
            case 2:
                spriteName = "mark_wild_x10";
                break;
            default:
                break;
        }
        SoundManager.PlayFX("mystery_win");
    }

    /// <summary>
    /// Removes the overlay and restores the mark's own sprite name.
    /// </summary>
    internal void StopAnimateExtra()
    {
        if (markAnimation != null)
            Destroy(markAnimation.gameObject);
        spriteName = markInfo.spriteName;
    }

    /// <summary>
    /// Handlers for controller events, checked again against the current mark type.
    /// </summary>
    private void AnimateBonus()
    {
        if (m_markInfo.markType == EExtraMarkType.bonus)
        {
            Animate();
        }
    }


    private void AnimateScatter()
    {
        if (m_markInfo.markType == EExtraMarkType.scatter)
        {
            TweenMarkShine.Begin(gameObject, transform.localScale, null);
        }
    }
    /// <summary>
    /// Restarts an existing overlay with the given loop and fps. Otherwise creates a separate
    /// object under the same parent at the sprite's position, shifted by dy and one unit nearer in
    /// z, then after 0.1 s switches this sprite to animationInfo.sprite.
    /// </summary>
    private IEnumerator CreateAnimation(bool loop = true, int fps = 15)
    {
        if(markAnimation != null)
        {
            markAnimation.loop = loop;
            markAnimation.framesPerSecond = fps;
            markAnimation.ResetToBeginning();
            yield break;
        }
        else
        {
            GameObject go = new GameObject("Animation");
            go.transform.parent = transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = transform.localPosition + new Vector3(0, m_markInfo.animationInfo.dy, -1);
            UISprite animSprite = go.AddComponent<UISprite>();
            animSprite.atlas = m_markInfo.animationInfo.atlas;
            markAnimation = go.AddComponent<UISpriteAnimation>();
            markAnimation.namePrefix = m_markInfo.animationInfo.prefix;
            markAnimation.loop = loop;
            markAnimation.framesPerSecond = fps;
            markAnimation.ResetToBeginning();
            yield return new WaitForSeconds(0.1f);
            spriteName = m_markInfo.animationInfo.sprite;
        }
    }

    /// <summary>
    /// The static event fires for every column, so only a sprite whose parent column is the sender
    /// reacts: final tilt, no more per-step tilt, and the sharp atlas.
    /// </summary>
    private void OnBarabanStop(UIBaraban baraban)
    {
        if (GetComponentInParent<UIBaraban>().Equals(baraban))
        {
            SetRotation();
            isRotate = false;
            atlas = markInfo.spriteAtlas;
        }
    }

    /// <summary>
    /// Clears the once-per-spin wild flag and any colour or scale changes, then starts per-step
    /// tilting.
    /// </summary>
    private void OnStartSpin()
    {
        isAnimate = false;
        color = Color.white;
        transform.localScale = Vector3.one;
        spriteName = m_markInfo.spriteName;
        // The blur atlas is used only when it holds a sprite of the same name.
        if (markInfo.blurspriteAtlas.GetListOfSprites().Contains(markInfo.spriteName))
        {
            atlas = markInfo.blurspriteAtlas; //ставим blur еще один спрайт чтоб заполнить анимационную дорожку
        }
        else
        {
            atlas = markInfo.spriteAtlas;
        }
        isRotate = true;
    }

    /// <summary>
    /// Also subscribed to the spin event, so every spin clears overlays and bonus/scatter
    /// subscriptions until a new markInfo is assigned.
    /// </summary>
    private void ResetAnimation()
    {
        spriteName = markInfo.spriteName;
        UISlotController.AnimateBonusEvent -= AnimateBonus;
        UISlotController.AnimateScatterEvent -= AnimateScatter;
        if (markAnimation != null)
        {
            Destroy(markAnimation.gameObject);
        }
    }

    /// <summary>
    /// Static events keep references to their handlers, so each subscription is removed here to
    /// stop calls reaching a destroyed sprite.
    /// </summary>
    void OnDestroy()
    {
        UISlotController.AnimateBonusEvent -= AnimateBonus;
        UISlotController.AnimateScatterEvent -= AnimateScatter;
        UISlotController.OnSpinEvent -= ResetAnimation;
        UISlotController.OnSpinEvent -= OnStartSpin;
        UIBaraban.OnBarabanStop -= OnBarabanStop;
    }
}
