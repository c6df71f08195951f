namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Something that happened in the cabin: an event key, the seat it concerns, when, and whether it helped (+) or hurt (−).</summary>
public sealed class CabinEvent
{
    public string Key { get; set; } = "";
    public string? Seat { get; set; }
    public string? Time { get; set; }
    public int Sign { get; set; }
}
