using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using quadaTro.Core.Gsx;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.GroundComms.Aircraft;
using Xunit;

namespace quadaTro.Tests.Ops;

/// <summary>What the ground comms settings rest on: GSX's settings file, aircraft profiles and overrides.</summary>
public class GroundSettingsTests
{
    [Fact]
    public async Task Recommended_GSX_settings_are_checked_and_written_in_its_file()
    {
        // GetTempFileName creates the file. The finally block deletes it, so the checks after it
        // see no GSX installation.
        var path = Path.GetTempFileName();
        try
        {
            var gsx = new GsxInstallation(path);
            // wait_engine_start=1 matches the On setting and not the Off setting.
            File.WriteAllLines(path, ["[pushback]", "wait_engine_start=1", "[other]", "x=1"]);
            var on = GsxRecommendedSetting.GoodEngineStartOn;
            var off = GsxRecommendedSetting.GoodEngineStartOff;
            Assert.True(gsx.IsSettingCorrect(on.IniSection, on.IniKey, on.IniExpected));
            Assert.False(gsx.IsSettingCorrect(off.IniSection, off.IniKey, off.IniExpected));

            // Off rewrites the key in place, and UiVerbosity appends a new [ui] section. Applying
            // Off again changes nothing.
            Assert.Equal(GsxSettingApplyResult.Applied, await gsx.ApplyRecommendedAsync(off));
            Assert.Equal(GsxSettingApplyResult.Applied, await gsx.ApplyRecommendedAsync(GsxRecommendedSetting.UiVerbosity));
            Assert.Equal(GsxSettingApplyResult.NoChange, await gsx.ApplyRecommendedAsync(off));
            Assert.Equal(new[] { "[pushback]", "wait_engine_start=0", "[other]", "x=1", "[ui]", "verbosity=0" }, File.ReadAllLines(path));
        }
        finally { File.Delete(path); }
        // Without GSX there is nothing to set.
        Assert.True(new GsxInstallation(path).IsSettingCorrect("ui", "verbosity", "0"));
        Assert.Equal(GsxSettingApplyResult.NotInstalled, await new GsxInstallation(path).ApplyRecommendedAsync(GsxRecommendedSetting.UiVerbosity));
    }

    [Fact]
    public void The_aircraft_profile_takes_the_pilots_overrides()
    {
        // Directory.Delete at the end throws if the folder is missing, so saving an override must
        // create it.
        var dir = Path.Combine(Path.GetTempPath(), "quadaTro-ground-" + Guid.NewGuid().ToString("N"));
        var overrides = new AircraftOverrides(Path.Combine(dir, "overrides.json"));
        string changed = null;
        overrides.OverrideChanged += k => changed = k;
        overrides.SetProperty("A20N", "single_engine_taxi_default", JsonValue.Create(false), "A320neo");
        Assert.Equal("A20N", changed);
        // A fresh instance reads the file, and the fallback of true shows that the stored false is
        // what is returned.
        Assert.False(ProfileFlag.Read(new AircraftOverrides(Path.Combine(dir, "overrides.json")).Get("A20N", "single_engine_taxi_default"), true));
        overrides.RemoveKey("A20N");
        Assert.Null(overrides.Get("A20N", "single_engine_taxi_default"));
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Booleans, numbers and yes/no strings are read. An unknown string or null gives the fallback.
    /// </summary>
    [Theory]
    [InlineData("true", false, true)]
    [InlineData("0", true, false)]
    [InlineData("\"yes\"", false, true)]
    [InlineData("\"maybe\"", true, true)]
    [InlineData(null, false, false)]
    public void Profile_flags_read_as_yes_or_no(string json, bool fallback, bool value)
        => Assert.Equal(value, ProfileFlag.Read(json == null ? null : JsonNode.Parse(json), fallback));

    [Fact]
    public void Engine_orders_and_features_describe_the_profile()
    {
        // Engines started together are joined with "+", and the steps are joined with " → ".
        Assert.Equal("1+2 → 3+4", AircraftFeatureSupport.Describe((JsonArray)JsonNode.Parse("[[1,2],[3,4]]")));
        var profile = new GroundProfile("A320neo", (JsonObject)JsonNode.Parse("""{"features":{"gpu":"supported","audioControl":"partial"}}"""));
        var settings = new quadaTro.Core.Settings.UserSettings { C2gRealisticAudioControl = false };
        // A feature the profile does not list, such as callAlerts, reads as NotSupported. With
        // C2gRealisticAudioControl off, the partial audioControl row carries an off hint.
        var rows = AircraftFeatureSupport.Describe(profile, settings).ToDictionary(r => r.Id);
        Assert.Equal(FeatureLevel.Supported, rows["gpu"].Level);
        Assert.Null(rows["gpu"].OffHintKey);
        Assert.Equal(FeatureLevel.Partial, rows["audioControl"].Level);
        Assert.Equal("c2g.feature.offHint", rows["audioControl"].OffHintKey);
        Assert.Equal(FeatureLevel.NotSupported, rows["callAlerts"].Level);
    }
}
