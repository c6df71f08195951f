namespace quadaTro.Forms.Overlays;

/// <summary>The ground-comms subtitle strip over the simulator. Only the type the settings page takes is here so far.</summary>
public sealed class C2gSubtitleOverlay
{
}
