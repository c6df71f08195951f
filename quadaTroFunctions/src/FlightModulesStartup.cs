using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using quadaTro.Core.State;
using quadaTro.Core.Traffic;
using quadaTro.Functions.Atc;
using quadaTro.Functions.Cabin;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.Phase;

namespace quadaTro.Functions;

/// <summary>
/// Starts with the program the modules that follow the flight by themselves: the flight phase,
/// the map track, live traffic, ATC, the ground crew and the cabin crew. Each runs from its
/// constructor, so resolving it is all it takes.
/// </summary>
internal sealed class FlightModulesStartup(IServiceProvider services) : IHostedService
{
    public Task StartAsync(CancellationToken cancellationToken)
    {
        _ = services.GetRequiredService<FlightPhaseFunctions>();
        _ = services.GetRequiredService<MapStore>();
        _ = services.GetRequiredService<LiveTrafficStore>();
        _ = services.GetRequiredService<AtcFunctions>();
        _ = services.GetRequiredService<GroundCommsModule>();
        _ = services.GetRequiredService<CabinCommsModule>();
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
