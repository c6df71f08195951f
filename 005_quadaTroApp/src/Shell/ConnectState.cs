namespace quadaTro.App.Shell;

/// <summary>What the footer's connect key shows: start, busy while connecting, or stop.</summary>
public enum ConnectState
{
    Disconnected,
    Connecting,
    Connected,
}
