// Stand-in for the native panel capture (see CaptureHost): a page as its agent reports it.
namespace quadaTro.PanelCapture;

public sealed class CapturePage
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public int Width { get; set; }
    public int Height { get; set; }
    public bool GpuMatched { get; set; }
    public string ExternalUrl { get; set; } = "";
    public int ExternalX { get; set; }
    public int ExternalY { get; set; }
    public int ExternalWidth { get; set; }
    public int ExternalHeight { get; set; }
    public int Candidates { get; set; }
    public int Pick { get; set; }
}
