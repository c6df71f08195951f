namespace quadaTro.Core.Settings;

/// <summary>
/// Which readouts the flight info bar shows on its left and right, stored as
/// <c>"gs,vs,hdg,alt|com1,phase,eta"</c> (<see cref="UserSettings.FlightInfoBarLayout"/>); items
/// on neither side are hidden.
/// </summary>
public sealed class FlightInfoBarLayout
{
    /// <summary>One readout the bar can show: its key, name (Tr key), short label and unit.</summary>
    public sealed record Item(string Key, string NameKey, string Label, string Unit, bool IsText = false);

    public const string Default = "gs,vs,hdg,alt|com1,phase,eta";

    /// <summary>Every readout, in the order the hidden zone lists them.</summary>
    public static readonly IReadOnlyList<Item> Catalog = new List<Item>
    {
        new("gs", "flightInfoBar.item.gs", "GS", "kt"),
        new("ias", "flightInfoBar.item.ias", "IAS", "kt"),
        new("tas", "flightInfoBar.item.tas", "TAS", "kt"),
        new("vs", "flightInfoBar.item.vs", "VS", "fpm"),
        new("hdg", "flightInfoBar.item.hdg", "HDG", "°"),
        new("alt", "flightInfoBar.item.alt", "ALT", "ft"),
        new("agl", "flightInfoBar.item.agl", "AGL", "ft"),
        new("pitch", "flightInfoBar.item.pitch", "PITCH", "°"),
        new("bank", "flightInfoBar.item.bank", "BANK", "°"),
        new("slip", "flightInfoBar.item.slip", "SLIP", "°"),
        new("gforce", "flightInfoBar.item.gforce", "G", ""),
        new("com1", "flightInfoBar.item.com1", "COM1", "", true),
        new("squawk", "flightInfoBar.item.squawk", "XPDR", "", true),
        new("phase", "flightInfoBar.item.phase", "PHASE", "", true),
        new("eta", "flightInfoBar.item.eta", "ETA", "", true),
        new("remain", "flightInfoBar.item.remain", "REM", "", true),
        new("ftime", "flightInfoBar.item.ftime", "FLT", "", true),
        new("flightno", "flightInfoBar.item.flightno", "FLT NO", "", true),
    };

    public List<string> Left { get; } = new();
    public List<string> Right { get; } = new();

    /// <summary>
    /// Reads a stored layout. A blank text gives <see cref="Default"/>; keys not in the catalog,
    /// and a key's second appearance, are dropped.
    /// </summary>
    public static FlightInfoBarLayout Parse(string? text)
    {
        if (string.IsNullOrWhiteSpace(text)) text = Default;
        var layout = new FlightInfoBarLayout();
        var sides = text!.Split('|');
        var seen = new HashSet<string>(StringComparer.Ordinal);
        void Fill(List<string> into, string part)
        {
            foreach (var raw in part.Split(','))
            {
                var key = raw.Trim().ToLowerInvariant();
                if (Catalog.Any(i => i.Key == key) && seen.Add(key)) into.Add(key);
            }
        }
        Fill(layout.Left, sides[0]);
        if (sides.Length > 1) Fill(layout.Right, sides[1]);
        return layout;
    }

    /// <summary>Moves the key to the end of a side, or out of both for <see cref="FlightInfoBarSide.Hidden"/>.</summary>
    public void SetSide(string key, FlightInfoBarSide side)
    {
        Left.Remove(key);
        Right.Remove(key);
        if (side == FlightInfoBarSide.Left) Left.Add(key);
        else if (side == FlightInfoBarSide.Right) Right.Add(key);
    }

    public FlightInfoBarSide SideOf(string key) =>
        Left.Contains(key) ? FlightInfoBarSide.Left : Right.Contains(key) ? FlightInfoBarSide.Right : FlightInfoBarSide.Hidden;

    public override string ToString() => string.Join(",", Left) + "|" + string.Join(",", Right);
}
