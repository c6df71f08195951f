namespace quadaTro.Forms;

/// <summary>
/// How a window shows its title bar.
/// </summary>
public enum TitleBarStyle
{
    Fixed = 0,
    AutoHide = 1,
    None = 2,
}
