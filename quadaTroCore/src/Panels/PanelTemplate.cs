namespace quadaTro.Core.Panels;

/// <summary>A canvas of its own size with panels and fragments placed on it.</summary>
public sealed class PanelTemplate
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public int CanvasWidth { get; set; } = 1920;
    public int CanvasHeight { get; set; } = 1080;
    /// <summary>"#rrggbb" or "transparent".</summary>
    public string BackgroundColor { get; set; } = "#000000";
    /// <summary>The asset name of the background picture; empty for none.</summary>
    public string BackgroundImage { get; set; } = "";
    public List<PanelTemplateItem> Items { get; set; } = new();
}
