namespace quadaTro.Core.Panels;

/// <summary>A rectangle cut out of one panel, in the panel's pixels.</summary>
public sealed class PanelFragment
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public string PanelId { get; set; } = "";
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
