using Microsoft.Extensions.Hosting;
using quadaTro.Functions.Checklist;
using quadaTro.Functions.Landing;

namespace quadaTro.Functions.History;

/// <summary>
/// Starts following the flight when the program starts: the scoring, the landing analysis, the
/// checklists and the landing recorder listen to the simulator's readouts from their creation on,
/// in this order: the recorder keeps the analysis of the landing it stops after with its recording.
/// </summary>
public sealed class FlightTracking : IHostedService
{
    public FlightTracking(FlightScoring scoring, LandingAnalyzer landing, ChecklistFunctions checklist,
        LandingRecordingFunctions recorder)
    {
    }

    public Task StartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
