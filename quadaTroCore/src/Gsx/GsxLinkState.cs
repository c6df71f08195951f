namespace quadaTro.Core.Gsx;

/// <summary>How far the link to the GSX add-on has come.</summary>
public enum GsxLinkState
{
    /// <summary>GSX is switched off in the settings.</summary>
    Off,
    /// <summary>Wanted, but the simulator has not answered yet.</summary>
    Requested,
    /// <summary>The simulator answers and shows no sign of GSX.</summary>
    NotDetected,
    Detected,
}
