namespace quadaTro.Core.Gsx;

/// <summary>What the GSX add-on reports through the simulator. Events come on the UI thread.</summary>
public interface IGsxState
{
    GsxLinkState Link { get; }
    /// <summary>Whether GSX runs; null while not known.</summary>
    bool? GsxRunning { get; }
    GsxServices Current { get; }
    /// <summary>Raised when a service state changes.</summary>
    event EventHandler? Changed;
    event EventHandler? LinkChanged;
}

/// <summary>One reading of the GSX services.</summary>
public sealed class GsxServices
{
    public static readonly GsxServices Empty = new(false, new Dictionary<string, int?>());

    private readonly IReadOnlyDictionary<string, int?> states;

    public GsxServices(bool connected, IReadOnlyDictionary<string, int?> states)
    {
        Connected = connected;
        this.states = states;
    }

    /// <summary>True while GSX is detected in the simulator.</summary>
    public bool Connected { get; }

    /// <summary>A service by id ("Refueling"), or null when GSX does not report it.</summary>
    public GsxService? Service(string id) => states.TryGetValue(id, out var raw) ? new GsxService(id, raw) : null;
}

/// <summary>A GSX service and its raw state (<see cref="GsxCore.ServiceState"/>); null before GSX has set one.</summary>
public sealed record GsxService(string Id, int? StateRaw);
