using quadaTro.Controls;

namespace quadaTro.Forms.Mirror;

/// <summary>One window layer's rendered frame, as a mirror session sends it.</summary>
public sealed class MirrorLayerFrame
{
    public int LayerId { get; set; }
    public SkOffscreenFrame Frame { get; set; } = null!;
}
