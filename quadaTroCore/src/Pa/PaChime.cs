namespace quadaTro.Core.Pa;

/// <summary>The chime before an announcement, in the order of the page's options.</summary>
public enum PaChime
{
    None,
    Ding,
    DingDong,
}
