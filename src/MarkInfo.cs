/// <summary>
/// Describes one reel symbol: its sprite and its atlas for blurred spinning, its special kind, an
/// optional sub-mark drawn on it, and optional frame animation.
/// </summary>
public enum EExtraMarkType
{
    normal,
    empty,
    wild,
    bonus,
    scatter
}

public class MarkInfo
{
    public string spriteName;
    public UIAtlas spriteAtlas;
    public UIAtlas blurspriteAtlas;
    public EExtraMarkType markType = EExtraMarkType.normal;
    public bool in3places;
    public MarkInfo subMarkInfo;
    public AnimationInfo animationInfo;

    public class AnimationInfo
    {
        public UIAtlas atlas;
        public string prefix;
        public string sprite;
        public float dy;
    }
}
