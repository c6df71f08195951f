namespace quadaTro.Functions.Raas.Display;

/// <summary>
/// A cockpit panel of the loaded aircraft connected to the display server: the panel's name in
/// the simulator (for example <c>"VCockpit03 … WasmInstrument"</c>), the identity keys it reports
/// (its instrument files) and how frames reach it.
/// </summary>
public sealed class RaasPanelConnection
{
    private readonly Action<string> send;

    public RaasPanelConnection(string id, string displayName, IReadOnlyList<string> keys, bool interactive, Action<string> send)
    {
        Id = id;
        DisplayName = displayName;
        Keys = keys;
        Interactive = interactive;
        this.send = send;
    }

    public string Id { get; }
    public string DisplayName { get; }
    public IReadOnlyList<string> Keys { get; }
    /// <summary>The panel reports clicks, so a position can be picked on it.</summary>
    public bool Interactive { get; }

    /// <summary>The last frame sent, so an unchanged frame is not sent again.</summary>
    public string? LastFrame { get; private set; }

    public void Send(string frame)
    {
        if (frame == LastFrame) return;
        LastFrame = frame;
        send(frame);
    }
}

/// <summary>The keys that identify a panel, each qualified by the panel's short name.</summary>
public sealed record PanelIdentity(IReadOnlyList<string> QualifiedKeys);
