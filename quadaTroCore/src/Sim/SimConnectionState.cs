namespace quadaTro.Core.Sim;

/// <summary>Where the simulator connection stands.</summary>
public enum SimConnectionState
{
    Disconnected,
    Connecting,
    Connected,
}
