namespace quadaTro.Core.Panels;

/// <summary>A named set of fragments, templates and a window layout, run for the aircraft its pattern names.</summary>
public sealed class PanelProfile
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    /// <summary>A regular expression matched against the aircraft title, ignoring case; blank matches nothing.</summary>
    public string AircraftPattern { get; set; } = "";
    /// <summary>The touch click delay of this profile; null follows the user setting.</summary>
    public int? TouchClickDelayMs { get; set; }
    public List<PanelFragment> Fragments { get; set; } = new();
    public List<PanelTemplate> Templates { get; set; } = new();
    public PanelLayout? Layout { get; set; }
}
