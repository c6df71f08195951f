using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using quadaTro.Core.State;
using quadaTro.Core.Traffic;
using quadaTro.Functions.Atc;
using quadaTro.Functions.Cabin;
using quadaTro.Functions.Checklist;
using quadaTro.Functions.FirstOfficer;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.History;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Phase;
using quadaTro.Functions.Raas;

namespace quadaTro.Functions;

/// <summary>
/// Starts with the program the modules that follow the flight by themselves: the scoring, the
/// landing analysis, the checklists, the landing recorder, the flight phase, the map track, live
/// traffic, ATC, the ground crew, the cabin crew, the first officer and RAAS. Each runs from its constructor, so resolving
/// it is all it takes. The first four listen to the readouts in that order: the recorder keeps
/// the analysis of the landing it stops after with its recording.
/// </summary>
internal sealed class FlightModulesStartup(IServiceProvider services) : IHostedService
{
    public Task StartAsync(CancellationToken cancellationToken)
    {
        _ = services.GetRequiredService<FlightScoring>();
        _ = services.GetRequiredService<LandingAnalyzer>();
        _ = services.GetRequiredService<ChecklistFunctions>();
        _ = services.GetRequiredService<LandingRecordingFunctions>();
        _ = services.GetRequiredService<FlightPhaseFunctions>();
        _ = services.GetRequiredService<MapStore>();
        _ = services.GetRequiredService<LiveTrafficStore>();
        _ = services.GetRequiredService<AtcFunctions>();
        _ = services.GetRequiredService<GroundCommsModule>();
        _ = services.GetRequiredService<CabinCommsModule>();
        _ = services.GetRequiredService<FirstOfficerModule>();
        _ = services.GetRequiredService<RaasModule>();
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
