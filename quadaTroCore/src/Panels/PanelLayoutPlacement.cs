namespace quadaTro.Core.Panels;

/// <summary>One window of a layout: what it shows and its normal-state bounds.</summary>
public sealed class PanelLayoutPlacement
{
    public string Id { get; set; } = "";
    public PanelPlacementType Type { get; set; }
    public string SourceId { get; set; } = "";
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public bool Maximized { get; set; }
    /// <summary>"contain", "stretch", "native", or empty for the user setting.</summary>
    public string Fit { get; set; } = "";
}
