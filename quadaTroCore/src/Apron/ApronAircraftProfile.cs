namespace quadaTro.Core.Apron;

/// <summary>
/// The user's apron settings for one aircraft type, saved as JSON. Option strings are
/// <c>"auto"</c> unless set; a service missing from <see cref="Services"/> is on.
/// </summary>
public sealed class ApronAircraftProfile
{
    public string Type { get; set; } = "";
    /// <summary>Service point id → the user's offset, replacing the factory or calculated one.</summary>
    public Dictionary<string, ApronOffset> Adjust { get; set; } = new(StringComparer.Ordinal);
    /// <summary>Service group or part → false when switched off.</summary>
    public Dictionary<string, bool> Services { get; set; } = new(StringComparer.Ordinal);
    public string Stairs { get; set; } = "auto";
    public string BeltLoaders { get; set; } = "auto";
    public string FuelSide { get; set; } = "auto";
    public string FuelType { get; set; } = "auto";
    public string BaggageCart { get; set; } = "auto";
    /// <summary>Service → the vehicle model chosen for it.</summary>
    public Dictionary<string, string> Vehicles { get; set; } = new(StringComparer.Ordinal);
    /// <summary>Cargo hold ("front", "rear") → door position forward of the reference point, in metres.</summary>
    public Dictionary<string, double> Holds { get; set; } = new(StringComparer.Ordinal);
}
