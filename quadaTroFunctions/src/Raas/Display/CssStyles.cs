namespace quadaTro.Functions.Raas.Display;

/// <summary>Extra CSS declarations for a display's text, property → value.</summary>
public sealed class CssStyles : Dictionary<string, string>
{
    public CssStyles() : base(StringComparer.OrdinalIgnoreCase) { }

    /// <summary>Reads <c>"color: red; border: 0px solid green"</c>; declarations without a colon are skipped.</summary>
    public static CssStyles Parse(string? text)
    {
        var styles = new CssStyles();
        foreach (var declaration in (text ?? "").Split(';'))
        {
            var colon = declaration.IndexOf(':');
            if (colon <= 0) continue;
            var key = declaration.Substring(0, colon).Trim();
            var value = declaration.Substring(colon + 1).Trim();
            if (key.Length > 0 && value.Length > 0) styles[key] = value;
        }
        return styles;
    }
}
