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
/// placed in metres past 09's threshold and right of its centre line; "!" marks a caution or warning.
/// The landing monitors fly 09's centre line at heights above ground (0 on the ground), a stall speed of 100 knots and
/// four flap positions.
/// </summary>
public sealed class RaasRunwayTests
{
    private static readonly NavAirport Test = new()
    {
        Icao = "TEST", Latitude = 50.0, Longitude = 8.0, MagneticVariation = 0,
        Runways = [new NavRunway { Id = "09", Latitude = 50.0, Longitude = 7.99, WidthFeet = 150 }, new NavRunway { Id = "27", Latitude = 50.0, Longitude = 8.01, WidthFeet = 150 }],
    };

    private readonly RaasRunwayCallouts raas = new();
    private readonly RaasLandingMonitors monitors = new();
    private readonly AircraftConfig config = AircraftConfig.Default;
    private DateTime time = new(2026, 1, 1, 12, 0, 0);

    private string Step(double along, double cross, double heading, double gs, bool ground = true, double agl = 0, double vs = 0, double seconds = 1)
    {
        time = time.AddSeconds(seconds);
        var (lat, lon) = ApronGeo.Move(50.0, 7.99, along, -cross);
        return Texts(raas.Step(new RaasSample(lat, lon, heading, gs, ground, agl, vs, time), Test, config));
    }

    private string Land(double along, double agl, double gs = 140, double ias = 0, double flaps = 4, double altitude = 0,
        double altimeter = 1013.25, bool autobrake = false, int ta = 0)
    {
        time = time.AddSeconds(1);
        var (lat, lon) = ApronGeo.Move(50.0, 7.99, along, 0);
        var now = new RaasSample(lat, lon, 90, gs, agl <= 0, agl, agl > 0 ? -700 : 0, time, ias, 100, altitude, flaps, 4, altimeter, 1020, autobrake);
        raas.Step(now, Test, config);
        return Texts(monitors.Step(now, raas, config, ta));
    }

    private static string Texts(IEnumerable<RaasMessage> calls) =>
        string.Join(", ", calls.Select(m => m.Text + (m.Type >= MessageType.Caution ? "!" : "")));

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
        config.SmartRunway!.AnnounceUnit = true;
        Assert.Equal("REMAINING 2000 FEET", Step(400, 0, 270, 90));
    }

    [Fact]
    public void Taking_off_or_landing_off_the_runways_is_called_on_taxiway()
    {
        Assert.Equal("ON TAXIWAY", Step(200, -100, 90, 60));
        Assert.Equal("", Step(400, -100, 90, 80));
        Assert.Equal("ON TAXIWAY!", Step(600, -300, 90, 130, false, 100, -500));
    }

    [Fact]
    public void On_final_flaps_short_of_landing_a_steep_path_and_a_fast_speed_are_called_once_below_their_heights()
    {
        Assert.Equal("", Land(-5000, 1200, flaps: 2, ias: 170));
        Assert.Equal("FLAPS, TOO FAST!", Land(-4500, 940, flaps: 2, ias: 170));
        Assert.Equal("", Land(-3000, 700, flaps: 2, ias: 160));
        Assert.Equal("FLAPS!, TOO HIGH!", Land(-2000, 590, flaps: 2, ias: 140));
        // Above 1500 ft a new approach begins: landing flaps and a speed within 20 knots of 130 call nothing.
        Assert.Equal("", Land(-6000, 1600));
        Assert.Equal("", Land(-4500, 940, flaps: 3, ias: 150));
        config.SmartLanding!.LandingFlapMonitorLowerEnabled = false;
        config.SmartLanding.ApproachAngleMonitor = false;
        Assert.Equal("FLAPS", Land(-2000, 590, flaps: 2, ias: 140));
    }

    [Fact]
    public void Still_in_the_air_past_the_first_third_of_the_runway_is_a_long_or_deep_landing()
    {
        Assert.Equal("", Land(-200, 60));
        Assert.Equal("", Land(400, 40));
        Assert.Equal("LONG LANDING!", Land(500, 30));
        Assert.Equal("", Land(600, 20));
        Land(-6000, 1600);
        config.SmartLanding!.DeepLandingCall = true;
        Assert.Equal("DEEP LANDING!", Land(500, 30));
    }

    [Fact]
    public void The_altimeter_off_standard_above_the_transition_altitude_or_on_it_below_is_called_once_a_side()
    {
        Assert.Equal("", Land(-50000, 5000, altitude: 5000, altimeter: 1020, ta: 6000));
        Assert.Equal("", Land(-50000, 6000, altitude: 6300, altimeter: 1020, ta: 6000));
        Assert.Equal("ALTIMETER SETTING!", Land(-50000, 7000, altitude: 7000, altimeter: 1020, ta: 6000));
        Assert.Equal("", Land(-50000, 7000, altitude: 7000, altimeter: 1020, ta: 6000));
        Assert.Equal("", Land(-50000, 8000, altitude: 8000, ta: 6000));
        Assert.Equal("ALTIMETER SETTING!", Land(-50000, 5000, altitude: 5000, ta: 6000));
        Assert.Equal("", Land(-50000, 5000, altitude: 5000, ta: 0));
    }

    [Fact]
    public void Rolling_out_faster_than_the_runway_left_stops_is_a_warning_in_the_variants_wording()
    {
        config.ROP!.Enabled = true;
        Assert.Equal("", Land(-100, 20));
        Assert.Equal("", Land(300, 0, 120, autobrake: true));
        // 500 m to stop from 110 knots at 3.2 m/s² with 430 m left; the autobrake off is left out unless the config allows it.
        Assert.Equal("", Land(1000, 0, 110));
        Assert.Equal("BRAKE, MAX REVERSE!", Land(1000, 0, 110, autobrake: true));
        Assert.Equal("", Land(1050, 0, 100, autobrake: true));

        // On a condition 5 runway the 500 m become 575, more than the 530 m left.
        config.ROP.Variant = 1;
        config.ROP.RunwayCondition = 5;
        config.ROP.AutobrakeOffEnabled = true;
        Assert.Equal("", Land(-100, 20));
        Assert.Equal("RUNWAY END!", Land(900, 0, 110));
    }
}
