namespace quadaTro.Core.Panels;

/// <summary>One captured picture of a panel.</summary>
public sealed class PanelFrame
{
    public byte[] Jpeg { get; set; } = [];
    /// <summary>When it was captured, in Unix milliseconds.</summary>
    public long CaptureTimeMs { get; set; }
    public long FrameNumber { get; set; }
    public int Quality { get; set; }
}
