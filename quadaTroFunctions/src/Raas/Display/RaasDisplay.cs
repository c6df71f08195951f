using quadaTro.Functions.Raas.Messages;

namespace quadaTro.Functions.Raas.Display;

/// <summary>
/// One place RAAS writes its messages: a cockpit panel (by stable key, <c>index:regex</c> or
/// legacy name), a position in percent of the panel, the font and the conditions that power,
/// dim or switch it.
/// </summary>
public sealed class RaasDisplay
{
    public bool Enabled { get; set; } = true;
    public string ID { get; set; } = "";
    public string? PanelName { get; set; }
    public string? PanelRegex { get; set; }
    public string? PanelKey { get; set; }
    public string? PosX { get; set; } = "50%";
    public string? PosY { get; set; } = "50%";
    public int FontSize { get; set; } = 50;
    public string? FontFamily { get; set; }
    /// <summary>Centres the text on the position instead of starting it there.</summary>
    public bool CenterOnSpace { get; set; } = true;
    /// <summary>The display shows nothing while this is false; null: always powered.</summary>
    public ConditionCheck? DisplayPower { get; set; }
    /// <summary>Brightness in percent; null: full.</summary>
    public ConditionCheck? BrightnessVariable { get; set; }
    /// <summary>While true the display shows terrain instead (with "link terrain switch"); null: never.</summary>
    public ConditionCheck? TerrainEnabled { get; set; }
    /// <summary>Bit 1: RAAS messages, bit 2: ROP messages.</summary>
    public int MessageCategoryFilter { get; set; } = 1;
    public CssStyles? AdditionalStyles { get; set; }
}
