namespace quadaTro.Core.Apron;

/// <summary>What the apron knows of a type before the user changes anything.</summary>
public sealed class ApronAircraftDefaults
{
    /// <summary>Service point id → a fixed offset shipped for the type.</summary>
    public Dictionary<string, ApronOffset> Factory { get; set; } = new(StringComparer.Ordinal);
    /// <summary>The wingspan in metres last read from the simulator for this type; null when never seen.</summary>
    public double? SeenSpan { get; set; }
    /// <summary>Cargo hold door positions read from the model.</summary>
    public Dictionary<string, double> Holds { get; set; } = new(StringComparer.Ordinal);
}
