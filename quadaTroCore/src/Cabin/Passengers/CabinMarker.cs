namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// Someone or something at a place in the cabin: a walking passenger ("pax"), crew, the captain, a
/// cleaner, a cart, or a fault ("fire", "broken", "doorSeal", "oven", "lavInop", "lavLocked", "lavSmoke").
/// </summary>
public sealed class CabinMarker
{
    public string Kind { get; set; } = "";
    public string? Seat { get; set; }
    public int Deck { get; set; }
    public int Column { get; set; }
    public int Lane { get; set; }
    /// <summary>Crew index, −1 for none.</summary>
    public int Crew { get; set; } = -1;
    /// <summary>Second crew index (a cart has two), −1 for none.</summary>
    public int Crew2 { get; set; } = -1;
    /// <summary>What is carried or what broke ("ife", "tray" …).</summary>
    public string? Tool { get; set; }
    /// <summary>Facing the tail.</summary>
    public bool Aft { get; set; }
}
