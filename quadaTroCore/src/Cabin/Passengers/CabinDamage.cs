namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Something broken at a seat that stays broken on later flights of the same layout ("ife", "tray" …).</summary>
public sealed class CabinDamage
{
    public string Seat { get; set; } = "";
    public string Item { get; set; } = "";
}
