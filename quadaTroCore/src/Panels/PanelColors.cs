using System.Globalization;

namespace quadaTro.Core.Panels;

/// <summary>Template background colours: "#rgb" or "#rrggbb" (the '#' may be left out), or "transparent".</summary>
public static class PanelColors
{
    /// <summary>The red, green and blue of a hex colour; false for anything else, "transparent" included.</summary>
    public static bool TryRgb(string? value, out int r, out int g, out int b)
    {
        r = g = b = 0;
        var hex = (value ?? "").Trim().TrimStart('#');
        if (hex.Length == 3) hex = string.Concat(hex.Select(c => new string(c, 2)));
        if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var rgb)) return false;
        r = (rgb >> 16) & 0xFF;
        g = (rgb >> 8) & 0xFF;
        b = rgb & 0xFF;
        return true;
    }

    /// <summary>Accepts a colour as the user typed it and gives its stored form ("#rrggbb" or "transparent").</summary>
    public static bool TryParse(string value, out string normalized)
    {
        normalized = "";
        if (string.Equals((value ?? "").Trim(), "transparent", StringComparison.OrdinalIgnoreCase))
        {
            normalized = "transparent";
            return true;
        }
        if (!TryRgb(value, out var r, out var g, out var b)) return false;
        normalized = $"#{r:x2}{g:x2}{b:x2}";
        return true;
    }
}
