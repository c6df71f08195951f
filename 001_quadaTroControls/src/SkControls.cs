/*
 * Provides building blocks for a drawn element tree. SkNativeHost places a real WinForms control
 * inside an element: it registers with the element's Surface when attached, and hides the control
 * and unregisters when detached. SkOffscreenFrame and SkRemoteEdit carry plain data. The Ui class
 * builds labels, keys, badges, tables and stacks with preset sizes and tones. UiText holds either
 * a translation key or a function and produces its string again on every Resolve call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using quadaTro.Core.I18n;

namespace quadaTro.Controls;

/// <summary>Host for a real winforms control overlaid on a surface.</summary>
public abstract class SkNativeHost : SkElement
{
    /// <summary>
    /// The native control starts hidden, and nothing in this class makes it visible again.
    /// </summary>
    protected SkNativeHost(Control native)
    {
        Native = native;
        native.Visible = false;
    }

    public Control Native { get; }

    /// <summary>
    /// By default this covers the element's whole Bounds size, placed at the local origin (0,0),
    /// and overrides can narrow it.
    /// </summary>
    protected internal virtual RectangleF NativeRect() => new(PointF.Empty, Bounds.Size);
    protected internal virtual bool NativeSuppressed => false;

    /// <summary>
    /// When Surface is null the element attaches without registering anywhere.
    /// </summary>
    protected override void OnAttached() => Surface?.Register(this);
    protected override void OnDetached()
    {
        // The control is hidden even when Surface is null and there is nothing to unregister from.
        Native.Visible = false;
        Surface?.Unregister(this);
    }
}

public sealed class SkOffscreenFrame
{
    /// <summary>
    /// The width and height are not checked against the length of the pixel array.
    /// </summary>
    internal SkOffscreenFrame(int width, int height, byte[] pixels)
    {
        Width = width;
        Height = height;
        Pixels = pixels;
    }

    public int Width { get; }
    public int Height { get; }
    public byte[] Pixels { get; }
}

public readonly struct SkRemoteEdit(SkInputBase input, RectangleF rect)
{
    public SkInputBase Input { get; } = input;
    public RectangleF Rect { get; } = rect;
}

/// <summary>Quick constructors for the common element configurations.</summary>
public static class Ui
{
    public const float ButtonHeight = 24f;

    public static SkLabel Label(UiText text = default, float px = 11f, bool bold = false) => new SkLabel { Text = text, FontPx = px, Bold = bold, Dim = false };
    public static SkLabel Title(UiText text, float px = 14f) => new SkLabel { Text = text, FontPx = px, Bold = true, Dim = false, Engraved = true };
    public static SkLabel Muted(UiText text = default, float fontPx = 10f, bool wrap = false) => new SkLabel { Text = text, FontPx = fontPx, Bold = false, Dim = true, Wrap = wrap };

    /// <summary>
    /// Kind.Default leaves Tone null so the key keeps its own look, and any other kind goes through
    /// ToTone. A width of 0 sets no minimum width.
    /// </summary>
    public static SkKey Button(UiText text, string? icon = null, Kind type = Kind.Default, float width = 0f) =>
        new SkKey { Text = text, Icon = icon, Tone = type == Kind.Default ? null : type.ToTone(), FontPx = 11f, MinWidth = width };

    public static SkKey Primary(UiText text, string? icon = null, float width = 0f) => Button(text, icon, Kind.Primary, width);
    public static SkKey Danger(UiText text, string? icon = null, float width = 0f) => Button(text, icon, Kind.Error, width);
    /// <summary>
    /// With the default size of 24 the key is 24 wide, 27 high and has a 12 px icon. With size 20
    /// it is 20 wide, 23 high and has an 11 px icon.
    /// </summary>
    public static SkKey IconButton(string icon, UiText tooltip = default, float size = ButtonHeight) => new() { Icon = icon, IconSize = size >= ButtonHeight ? 12 : 11, PaddingX = 0, Width = size, Height = size + 3, ToolTip = tooltip };

    public static SkBadge Tag(UiText text, Kind type = Kind.Default) => new SkBadge { Text = text, Tone = type.ToTone() };
    public static SkAlert Alert(Kind type, UiText title = default, UiText text = default) => new SkAlert { Kind = type, Title = title, Text = text };

    public static SkDivider Divider(UiText text = default) => new SkDivider { Text = text };

    /// <summary>
    /// The value is raw text and is not translated: value "12" with suffix "ms" shows "12 ms". A
    /// null or empty suffix shows the value alone.
    /// </summary>
    public static SkStatistic Statistic(UiText title, string value = "--", string? suffix = null) =>
        new SkStatistic { Caption = title, Value = UiText.Raw(string.IsNullOrEmpty(suffix) ? value : $"{value} {suffix}") };

    public static SkTable Table(params SkColumn[] columns)
    {
        var table = new SkTable();
        table.SetColumns(columns);
        return table;
    }

    /// <summary>
    /// Any alignment other than Right or Center falls back to middle-left.
    /// </summary>
    public static SkColumn Column(UiText title, float width = 0f, ColumnAlign align = ColumnAlign.Left) => new(title, width, align switch
    {
        ColumnAlign.Right => ContentAlignment.MiddleRight,
        ColumnAlign.Center => ContentAlignment.MiddleCenter,
        _ => ContentAlignment.MiddleLeft
    });

    /// <summary>Elements stacked top to bottom; wrap one in <see cref="SkStack.Fill"/> to give it the spare height.</summary>
    public static SkStack Column(params SkElement[] children) => new(children);

    public static SkLabel Empty(UiText text) => new() { Text = text, FontPx = 12f, Dim = true, Bold = false, Align = ContentAlignment.MiddleCenter };
}

/// <summary>Displayed text: either a translation key (re-resolved each time, so it follows a language switch) or a live function.</summary>
public readonly struct UiText
{
    private readonly string? key;
    private readonly Func<string>? func;
    private UiText(string? key, Func<string>? func) { this.key = key; this.func = func; }
    public bool IsEmpty => key is null && func is null;
    /// <summary>
    /// The function takes priority and a null return from it becomes "". Otherwise the key is
    /// translated, and an empty UiText gives "".
    /// </summary>
    public string Resolve() => func is not null ? func() ?? "" : key is not null ? Tr.T(key) : "";
    public override string ToString() => Resolve();

    /// <summary>Same text resolved against a specific language (translation keys only — a function won't see it).</summary>
    public UiText In(Func<AppLanguage> language) => key is { } k ? new UiText(null, () => Tr.T(k, language())) : this;

    // implicit conversions, so parts that only take text keep taking string literals
    public static implicit operator UiText(string key) => new(key, null);
    /// <summary>
    /// A string converted this way becomes a translation key, so literal text has to go through Raw
    /// instead.
    /// </summary>
    public static implicit operator UiText(Func<string> func) => new(null, func);
    public static UiText From(Func<string> func) => new(null, func);
    /// <summary>A translation key, as the implicit conversion from string.</summary>
    public static UiText Key(string key) => new(key, null);
    /// <summary>
    /// Tran and Of build exactly what Key and the string conversion build.
    /// </summary>
    public static UiText Tran(string key) => new(key, null);
    public static UiText Of(string key) => new(key, null);
    /// <summary>
    /// The text is captured in a closure, so it skips translation entirely.
    /// </summary>
    public static UiText Raw(string text) => new(null, () => text);
    /// <summary>
    /// The arguments are captured now, but Tr.F runs again on every Resolve, so the result follows
    /// the current language.
    /// </summary>
    public static UiText Format(string key, params (string name, object? value)[] args) => new(null, () => Tr.F(key, args));
}
