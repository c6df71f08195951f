namespace quadaTro.Core.Panels;

/// <summary>A panel or fragment placed on a template, in canvas pixels.</summary>
public sealed class PanelTemplateItem
{
    public string Id { get; set; } = "";
    public PanelTemplateItemType Type { get; set; }
    /// <summary>The panel id, or the fragment id for a fragment item.</summary>
    public string SourceId { get; set; } = "";
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public bool LockAspect { get; set; }
}
