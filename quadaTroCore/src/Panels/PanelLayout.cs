namespace quadaTro.Core.Panels;

/// <summary>The panel windows of a profile as they were saved, with the aircraft and monitor set of that moment.</summary>
public sealed class PanelLayout
{
    public List<PanelLayoutPlacement> Placements { get; set; } = new();
    public string Aircraft { get; set; } = "";
    /// <summary>The monitor signature when saved; empty for layouts saved without one.</summary>
    public string Screens { get; set; } = "";
}
