namespace quadaTro.Core.Aircraft;

/// <summary>Which licences the loaded aircraft's support is open to.</summary>
public enum AircraftSupportLock
{
    None,
    PermanentOnly,
    SubscriptionOnly,
}
