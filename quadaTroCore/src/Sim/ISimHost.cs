namespace quadaTro.Core.Sim;

/// <summary>The program's connection to the simulator, as the shell and the pages see it.</summary>
public interface ISimHost
{
    /// <summary>True from <see cref="Start"/> until <see cref="Stop"/>, connected or not.</summary>
    bool Running { get; }
    SimConnectionState State { get; }
    /// <summary>Raised on a change of <see cref="State"/> or <see cref="Running"/>, on the connection's own thread.</summary>
    event EventHandler? StateChanged;
    /// <summary>The simulator's application name, empty while not connected.</summary>
    string SimName { get; }
    string AircraftTitle { get; }
    string AtcModel { get; }
    /// <summary>The modules that run beside the connection.</summary>
    IEnumerable<object> Modules { get; }

    /// <summary>Connects, and keeps reconnecting until <see cref="Stop"/>.</summary>
    void Start();
    /// <summary>Closes the connection; blocks until it is closed.</summary>
    void Stop();

    /// <summary>The variable <c>"S:NAME|unit"</c> (or <c>"L:NAME|unit"</c>) of the user aircraft.</summary>
    ISimVar Var(string name);

    /// <summary>The objects of a kind within <paramref name="radiusMeters"/> of the user aircraft; what came in before the timeout.</summary>
    Task<IReadOnlyList<SimObjectSighting>> ScanObjectsAsync(SimObjectKind kind, uint radiusMeters, TimeSpan timeout);
}
