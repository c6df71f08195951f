namespace quadaTro.Core.Cabin.Passengers;

/// <summary>A product sold on board.</summary>
public sealed class CabinProduct
{
    /// <summary>food, drink, perfume, cosmetics, liquor, chocolate, souvenir or airline.</summary>
    public string Category { get; set; } = "food";
    public string Name { get; set; } = "";
    public decimal Price { get; set; }
    public int Stock { get; set; }
}
