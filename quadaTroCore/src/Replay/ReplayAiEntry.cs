namespace quadaTro.Core.Replay;

/// <summary>A recording played as an AI aircraft: its livery (0 keeps the recorded one) and its offset from the path.</summary>
public sealed class ReplayAiEntry
{
    public string Path { get; set; } = "";
    public int LiveryIndex { get; set; }
    public double Distance { get; set; }
    public double Altitude { get; set; }
    public double Angle { get; set; }
}
