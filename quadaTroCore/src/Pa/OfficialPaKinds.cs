namespace quadaTro.Core.Pa;

/// <summary>The kinds of file a wish-list request may carry; the recordings come first.</summary>
public static class OfficialPaKinds
{
    public static readonly string[] All = ["recordings", "safety", "chime", "bgm"];
}
