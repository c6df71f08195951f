namespace quadaTro.Core.Panels;

/// <summary>A cockpit panel the capture found.</summary>
public sealed class PanelInfo
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public int Width { get; set; }
    public int Height { get; set; }
    /// <summary>True once the panel's texture was found on the GPU, so frames can come.</summary>
    public bool GpuMatched { get; set; }
    /// <summary>The address of a page shown in the simulator's own content window; empty for captured panels.</summary>
    public string ExternalUrl { get; set; } = "";
    /// <summary>Where that content sits in the panel; empty for all of it.</summary>
    public Rectangle ExternalRect { get; set; }
}
