using quadaTro.Core.Gsx;

namespace quadaTro.Functions.GroundComms.Scenarios;

/// <summary>
/// A short exchange between cockpit and ground crew: the lines in order, each a string table key
/// ("c2g.scenario.{Id}.{n}") said by one side.
/// </summary>
public sealed record GroundScenario(string Id, IReadOnlyList<SpeakerRole> Lines)
{
    public static readonly GroundScenario RadioCheck = new("radioCheck", [SpeakerRole.Cockpit, SpeakerRole.Ground]);
    public static readonly GroundScenario Boarding = new("boarding", [SpeakerRole.Ground, SpeakerRole.Cockpit]);
    public static readonly GroundScenario Pushback = new("pushback", [SpeakerRole.Ground, SpeakerRole.Cockpit, SpeakerRole.Ground, SpeakerRole.Cockpit]);
    public static readonly GroundScenario EngineStart = new("engineStart", [SpeakerRole.Cockpit, SpeakerRole.Ground]);
    public static readonly GroundScenario EngineStartSingle = new("engineStartSingle", [SpeakerRole.Cockpit, SpeakerRole.Ground]);
    public static readonly GroundScenario Disconnect = new("disconnect", [SpeakerRole.Ground, SpeakerRole.Cockpit, SpeakerRole.Ground]);

    /// <summary>The scenarios a GSX service starts when it enters a state.</summary>
    public static GroundScenario? For(string service, GsxCore.ServiceState state, bool singleEngineTaxi) => (service, state) switch
    {
        ("Boarding", GsxCore.ServiceState.Completed) => Boarding,
        ("Departure", GsxCore.ServiceState.Requested) => Pushback,
        ("Departure", GsxCore.ServiceState.Performing) => singleEngineTaxi ? EngineStartSingle : EngineStart,
        ("Departure", GsxCore.ServiceState.Completed) => Disconnect,
        _ => null,
    };
}
