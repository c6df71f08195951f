namespace quadaTro.Core.Aircraft;

/// <summary>What is known of the loaded aircraft.</summary>
public interface IAircraftSystems
{
    AircraftSystems Current { get; }
}

public sealed record AircraftSystems
{
    public static readonly AircraftSystems Empty = new();

    public AircraftIdentity Identity { get; init; } = new();
}

public sealed record AircraftIdentity
{
    /// <summary>The ICAO type designator, e.g. "A20N"; empty when not known.</summary>
    public string IcaoType { get; init; } = "";
    public AircraftSupportLock SupportLock { get; init; }
}
