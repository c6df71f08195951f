namespace quadaTro.Functions.GroundComms;

/// <summary>Whether the ground crew is on the line.</summary>
public enum GroundCommsStatus
{
    /// <summary>Switched off, or no simulator.</summary>
    Off,
    /// <summary>On the ground with the simulator connected.</summary>
    Active,
    /// <summary>Airborne: the crew waits until the aircraft is back on the ground.</summary>
    Paused,
}
