using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Core.Apron;
using quadaTro.Core.Nav;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Messages;
using Xunit;

namespace quadaTro.Tests.Settings;

/// <summary>
/// The RAAS runway callouts on runway 09/27 of TEST (1430 m by 46 m, 09 heading east), the aircraft
/// placed in metres past 09's threshold and right of its centre line; "!" marks a caution.
/// </summary>
public sealed class RaasRunwayTests
{
    private static readonly NavAirport Test = new()
    {
        Icao = "TEST", Latitude = 50.0, Longitude = 8.0, MagneticVariation = 0,
        Runways = [new NavRunway { Id = "09", Latitude = 50.0, Longitude = 7.99, WidthFeet = 150 }, new NavRunway { Id = "27", Latitude = 50.0, Longitude = 8.01, WidthFeet = 150 }],
    };

    private readonly RaasRunwayCallouts raas = new();
    private readonly AircraftConfig config = AircraftConfig.Default;
    private DateTime time = new(2026, 1, 1, 12, 0, 0);

    private string Step(double along, double cross, double heading, double gs, bool ground = true, double agl = 0, double vs = 0, double seconds = 1)
    {
        time = time.AddSeconds(seconds);
        var (lat, lon) = ApronGeo.Move(50.0, 7.99, along, -cross);
        return string.Join(", ", raas.Step(new RaasSample(lat, lon, heading, gs, ground, agl, vs, time), Test, config)
            .Select(m => m.Text + (m.Type == MessageType.Caution ? "!" : "")));
    }

    [Fact]
    public void Taxiing_up_to_a_runway_and_on_final_to_it_is_called_approaching_once()
    {
        Assert.Equal("", Step(200, -90, 180, 10));
        Assert.Equal("APPROACHING 09", Step(200, -60, 180, 10));
        Assert.Equal("", Step(200, -45, 180, 10));
        // Alongside, not heading for it.
        Assert.Equal("", Step(1000, 60, 95, 10));

        config.General!.UnitMetric = true;
        Assert.Equal("", Step(-3500, 0, 90, 140, false, 900, -700));
        Assert.Equal("APPROACHING 09!, REMAINING 1400", Step(-2500, 10, 92, 140, false, 600, -700));
        Assert.Equal("", Step(-2000, 5, 90, 140, false, 450, -700));
        config.SmartRunway!.ApproachingRunwayGround = false;
        Assert.Equal("", Step(200, -60, 180, 10));
    }

    [Fact]
    public void Entering_a_runway_is_called_with_the_distance_ahead_and_again_while_held_on_it()
    {
        Assert.Equal("ON RUNWAY 09!, REMAINING 4000", Step(200, 0, 90, 8));
        Assert.Equal("", Step(200, 0, 90, 0, seconds: 118));
        Assert.Equal("ON RUNWAY 09!", Step(200, 0, 90, 0, seconds: 2));
        Assert.Equal("", Step(200, 0, 90, 0, seconds: 179));
        Assert.Equal("ON RUNWAY 09!", Step(200, 0, 90, 0, seconds: 1));
        // Off it and back on, facing the other way: what is ahead counts, and 600 m is no caution below 500.
        config.SmartRunway!.TakeoffShortRunwayLength = 500;
        Assert.Equal("", Step(600, 200, 0, 10));
        Assert.Equal("ON RUNWAY 27, REMAINING 1900", Step(600, 0, 270, 10));
        // Entering at the far end leaves no distance to call.
        Assert.Equal("", Step(1420, 200, 0, 10));
        Assert.Equal("ON RUNWAY 09!, RUNWAY END", Step(1420, 0, 90, 5));
        config.SmartRunway.OnRunwayGround = false;
        Assert.Equal("", Step(600, 200, 0, 10));
        Assert.Equal("", Step(600, 0, 270, 10));
    }

    [Fact]
    public void Rolling_out_or_rejecting_the_distances_left_are_called_as_passed_and_the_runway_end_when_slow()
    {
        Assert.Equal("", Step(-100, 0, 90, 140, false, 20, -300));
        Assert.Equal("", Step(300, 0, 90, 130));
        Assert.Equal("", Step(500, 0, 90, 100));
        Assert.Equal("REMAINING 3000", Step(550, 0, 90, 90));
        Assert.Equal("REMAINING 2000", Step(900, 0, 90, 60));
        Assert.Equal("REMAINING 1000", Step(1150, 0, 90, 45));
        Assert.Equal("RUNWAY END", Step(1410, 0, 90, 10));
        Assert.Equal("", Step(1415, 0, 90, 5));

        // A takeoff roll calls nothing until it slows down.
        Step(1400, 40, 180, 10);
        Assert.Equal("ON RUNWAY 27!, REMAINING 4600", Step(1420, 0, 270, 10));
        Assert.Equal("", Step(1000, 0, 270, 80));
        Assert.Equal("", Step(700, 0, 270, 100));
        Assert.Equal("REMAINING 2000", Step(400, 0, 270, 90));
    }

    [Fact]
    public void Taking_off_or_landing_off_the_runways_is_called_on_taxiway()
    {
        Assert.Equal("ON TAXIWAY", Step(200, -100, 90, 60));
        Assert.Equal("", Step(400, -100, 90, 80));
        Assert.Equal("ON TAXIWAY!", Step(600, -300, 90, 130, false, 100, -500));
    }
}
