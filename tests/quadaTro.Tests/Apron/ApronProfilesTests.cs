using System;
using System.IO;
using System.Linq;
using quadaTro.Core.Apron;
using quadaTro.Functions.Apron.Profiles;
using Xunit;

namespace quadaTro.Tests.Apron;

/// <summary>The aircraft and airport profiles as the profile windows edit, save, export and import them.</summary>
public sealed class ApronProfilesTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "quadaTro-apron-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    private ApronProfiles Profiles(string sub = "a") => new(Path.Combine(folder, sub));

    [Fact]
    public void Aircraft_profile_saved_in_the_window_reloads_and_resets()
    {
        var window = Profiles();
        string changed = null;
        window.AircraftChanged += t => changed = t;
        var profile = window.GetAircraft("a20n") ?? new ApronAircraftProfile { Type = "a20n" };
        profile.Adjust["fuel"] = new ApronOffset { F = 1.5, R = 2, G = 15 };
        profile.Services["catering"] = false;
        profile.Vehicles["gpu"] = "ASO GPU";
        profile.Holds["rear"] = -8.25;
        profile.Stairs = "rear";
        window.SaveAircraft(profile);
        Assert.Equal("A20N", changed);

        var again = Profiles();
        var loaded = again.GetAircraft("A20N");
        Assert.Equal(1.5, loaded.Adjust["fuel"].F);
        Assert.Equal(15, loaded.Adjust["fuel"].G);
        Assert.False(loaded.Services["catering"]);
        Assert.Equal("ASO GPU", loaded.Vehicles["gpu"]);
        Assert.Equal(-8.25, loaded.Holds["rear"]);
        Assert.Equal("rear", loaded.Stairs);
        Assert.Contains(again.AircraftTypes(), t => t.Type == "A20N" && t.UserProfile);

        again.ResetAircraft("A20N");
        Assert.Null(again.GetAircraft("A20N"));
        Assert.False(again.HasUserAircraft("A20N"));
    }

    [Fact]
    public void Airport_profile_saved_in_the_window_reloads_with_stands_and_overrides()
    {
        var window = Profiles();
        var profile = window.GetAirport("EDDM") ?? new ApronAirportProfile { Icao = "EDDM" };
        profile.Default.Bus = "off";
        profile.Stands["GATE A 12"] = new ApronStandProfile { Jetway = "off", Services = { ["fuel"] = false } };
        profile.Overrides["ApronMaxVehicles"] = "40";
        window.SaveAirport(profile);

        var again = Profiles();
        var loaded = again.GetAirport("EDDM");
        Assert.Equal("off", loaded.Default.Bus);
        Assert.Equal("off", loaded.Stands["GATE A 12"].Jetway);
        Assert.False(loaded.Stands["GATE A 12"].Services["fuel"]);
        Assert.Equal("40", loaded.Overrides["ApronMaxVehicles"]);
        Assert.Contains(again.Airports(), a => a.Icao == "EDDM" && a.HasProfile && !a.HasMap);

        again.ResetAirport("EDDM");
        Assert.False(again.HasAirportProfile("EDDM"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Export_then_import_on_another_machine_restores_the_profile(bool aircraft)
    {
        var here = Profiles("here");
        string json;
        if (aircraft)
        {
            here.SaveAircraft(new ApronAircraftProfile { Type = "B38M", FuelSide = "left", Adjust = { ["gpu"] = new ApronOffset { F = -3 } } });
            json = here.ExportAircraft("B38M");
        }
        else
        {
            here.SaveAirport(new ApronAirportProfile { Icao = "LSZH", Default = { Fuel = "hydrant" } });
            here.SetRotunda("LSZH", 7, false, new ApronRotunda { F = 1.2 });
            json = here.ExportAirport("LSZH");
        }

        var there = Profiles("there");
        var result = there.Import(json);
        Assert.Equal(aircraft ? ApronImportKind.Aircraft : ApronImportKind.Airport, result.Kind);
        if (aircraft)
        {
            Assert.Equal("B38M", result.Id);
            Assert.Equal("left", there.GetAircraft("B38M").FuelSide);
            Assert.Equal(-3, there.GetAircraft("B38M").Adjust["gpu"].F);
        }
        else
        {
            Assert.Equal("LSZH", result.Id);
            Assert.Equal("hydrant", there.GetAirport("LSZH").Default.Fuel);
            Assert.Equal(1.2, there.GetRotunda("LSZH", 7, false).F);
        }
    }

    [Theory]
    [InlineData("not json at all")]
    [InlineData("{\"foo\":1}")]
    [InlineData("{\"kind\":\"aircraft\",\"profile\":{\"Type\":\"../../x\"}}")]
    [InlineData("{\"kind\":\"airport\",\"profile\":{\"Icao\":\"\"}}")]
    public void Import_of_what_is_not_a_profile_is_invalid_and_stores_nothing(string json)
    {
        var profiles = Profiles();
        Assert.Equal(ApronImportKind.Invalid, profiles.Import(json).Kind);
        Assert.Empty(profiles.AircraftTypes());
        Assert.Empty(profiles.Airports());
    }

    [Fact]
    public void Saving_a_type_or_code_that_is_no_file_name_fails()
    {
        var profiles = Profiles();
        Assert.Throws<ArgumentException>(() => profiles.SaveAircraft(new ApronAircraftProfile { Type = "A3/20" }));
        Assert.Throws<ArgumentException>(() => profiles.SaveAirport(new ApronAirportProfile { Icao = "..\\EDDM" }));
        Assert.False(Directory.Exists(Path.Combine(folder, "a", "aircraft")) && Directory.GetFiles(Path.Combine(folder, "a", "aircraft")).Any());
    }

    [Fact]
    public void A_stand_rotunda_survives_the_window_saving_the_copy_it_opened_before()
    {
        var profiles = Profiles();
        var opened = profiles.GetAirport("KSEA") ?? new ApronAirportProfile { Icao = "KSEA" };
        profiles.SetRotunda("KSEA", 3, false, new ApronRotunda { L = -0.4, G = 5 });
        opened.Default.Bus = "on";
        profiles.SaveAirport(opened);

        Assert.Equal(5, profiles.GetRotunda("KSEA", 3, false).G);
        profiles.SetRotunda("KSEA", 3, false, null);
        Assert.Null(profiles.GetRotunda("KSEA", 3, false));
        Assert.Equal("on", profiles.GetAirport("KSEA").Default.Bus);
    }
}
