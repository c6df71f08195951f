namespace quadaTro.Core.Replay;

/// <summary>A simulator object found near the aircraft, to record or to point the fly-by camera at.</summary>
public sealed class ReplayObject
{
    public uint Id { get; set; }
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public bool IsUser { get; set; }
}
