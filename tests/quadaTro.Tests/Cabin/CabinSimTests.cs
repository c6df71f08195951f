using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Flight;
using quadaTro.Core.State;
using quadaTro.Functions.Cabin.Sim;
using Xunit;

namespace quadaTro.Tests.Cabin;

[Collection("License")]
public sealed class CabinSimTests
{
    private static (CabinSimModule Sim, FlightRuntimeStore Runtime) Start(CabinScope scope, int passengers)
    {
        var setup = CabinSetup.Current;
        setup.Flight = "TST1"; setup.Airline = "TST"; setup.AircraftCode = "A320"; setup.LayoutKey = "";
        setup.Passengers = passengers; setup.Block = System.TimeSpan.FromHours(3);
        CabinManifest.Set(ManifestBuilder.Build(setup, "EGLL", "LFPG"));
        CabinSim.SessionActive = true;
        return (scope.Services.GetRequiredService<CabinSimModule>(), scope.Services.GetRequiredService<FlightRuntimeStore>());
    }

    [Fact]
    public void A_flight_boards_serves_and_deboards_its_passengers_and_ends_in_a_report()
    {
        using var scope = new CabinScope();
        var (sim, runtime) = Start(scope, 40);
        sim.CaptainTopic("readyToBoard");
        for (int i = 0; i < 40 && CabinSim.Current.BoardingStage != "complete"; i++) sim.Tick(60);
        Assert.Equal("complete", CabinSim.Current.BoardingStage);
        Assert.Equal(40, CabinManifest.Boarded);

        runtime.CurrentPhase = (int)FlightPhase.Climb;
        for (int i = 0; i < 20; i++) sim.Tick(60);
        Assert.Equal("Completed", CabinManifest.Services.First(s => s.Name == "drinks").Status);
        runtime.CurrentPhase = (int)FlightPhase.Cruise;
        for (int i = 0; i < 40; i++) sim.Tick(60);
        Assert.Equal(40, CabinManifest.Services.First(s => s.Name == "meal").Served + CabinManifest.Services.First(s => s.Name == "meal").Declined);
        Assert.True(CabinSim.Current.WifiQuality > 0);
        Assert.NotEmpty(CabinManifest.Opinions);

        runtime.CurrentPhase = (int)FlightPhase.Parked;
        for (int i = 0; i < 10 && CabinSim.Current.Report == null; i++) sim.Tick(60);
        var report = Assert.IsType<CabinFlightReport>(CabinSim.Current.Report);
        Assert.Equal(40, report.Passengers);
        Assert.Contains("service.drinks", report.Checks);
        Assert.NotEmpty(report.Curve);
        Assert.Equal(CabinGrade.Of(report.Average), CabinGrade.Of(report));
    }

    [Fact]
    public void Pressing_needs_cost_satisfaction_and_a_drink_round_eases_thirst()
    {
        using var scope = new CabinScope();
        var (sim, runtime) = Start(scope, 20);
        foreach (var p in CabinManifest.Passengers) { p.Status = "Seated"; p.Thirst = 80; p.Satisfaction = 70; p.Anxiety = 0; p.Ptc = "ADT"; p.FirstFlight = false; }
        runtime.CurrentPhase = (int)FlightPhase.Takeoff;
        sim.Tick(120);
        // Two minutes of pressing thirst with the belts on: two points down, no service yet.
        Assert.All(CabinManifest.Passengers, p => Assert.Equal(68, p.Satisfaction));
        Assert.Equal("Scheduled", CabinManifest.Services[0].Status);
        runtime.CurrentPhase = (int)FlightPhase.Climb;
        for (int i = 0; i < 10; i++) sim.Tick(60);
        Assert.All(CabinManifest.Passengers, p => Assert.True(p.Thirst < 50));
        // Nothing pressing any more: satisfaction stops falling.
        var after = CabinManifest.Passengers.Select(p => p.Satisfaction).ToList();
        sim.Tick(120);
        Assert.Equal(after, CabinManifest.Passengers.Select(p => p.Satisfaction));
    }

    [Fact]
    public void Services_left_undone_by_the_descent_are_cancelled()
    {
        using var scope = new CabinScope();
        var (sim, runtime) = Start(scope, 20);
        foreach (var p in CabinManifest.Passengers) p.Status = "Seated";
        runtime.CurrentPhase = (int)FlightPhase.Descent;
        sim.Tick(1);
        Assert.All(CabinManifest.Services, s => Assert.Equal("Cancelled", s.Status));
    }
}
