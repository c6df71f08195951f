// Stand-in for the DirectWrite part of Vortice.Direct2D1: the text format and layout members D2DCanvas
// calls. No factory can be made here, so text is measured and drawn through GDI+ (SkText, GdiCanvas).
using SharpGen.Runtime;

namespace Vortice.DirectWrite;

public enum FontWeight { Normal = 400, Bold = 700 }
public enum FontStyle { Normal, Oblique, Italic }
public enum FontStretch { Undefined, UltraCondensed, ExtraCondensed, Condensed, SemiCondensed, Normal }
public enum TextAlignment { Leading, Trailing, Center, Justified }
public enum ParagraphAlignment { Near, Far, Center }
public enum WordWrapping { Wrap, NoWrap }
public enum TrimmingGranularity { None, Character, Word }

public struct Trimming
{
    public TrimmingGranularity Granularity { get; set; }
}

public readonly struct TextMetrics(float widthIncludingTrailingWhitespace, float height)
{
    public float WidthIncludingTrailingWhitespace { get; } = widthIncludingTrailingWhitespace;
    public float Height { get; } = height;
}

public class IDWriteInlineObject : ComObject { }

public class IDWriteTextLayout : ComObject
{
    public TextMetrics Metrics => throw Unsupported();
}

public class IDWriteTextFormat : ComObject
{
    public TextAlignment TextAlignment { get; set; }
    public ParagraphAlignment ParagraphAlignment { get; set; }
    public WordWrapping WordWrapping { get; set; }
    public void SetTrimming(Trimming trimming, IDWriteInlineObject sign) => throw Unsupported();
}

public class IDWriteFactory : ComObject
{
    public IDWriteTextFormat CreateTextFormat(string family, FontWeight weight, FontStyle style, FontStretch stretch, float size) => throw Unsupported();
    public IDWriteInlineObject CreateEllipsisTrimmingSign(IDWriteTextFormat format) => throw Unsupported();
    public IDWriteTextLayout CreateTextLayout(string text, IDWriteTextFormat format, float maxWidth, float maxHeight) => throw Unsupported();
}

public static class DWrite
{
    /// <summary>
    /// Throws on every call, unlike Vortice, which returns a new DirectWrite factory.
    /// </summary>
    public static T DWriteCreateFactory<T>() where T : ComObject => throw ComObject.Unsupported();
}
