using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave.SampleProviders;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Display;
using quadaTro.Functions.Raas.Messages;
using Xunit;

namespace quadaTro.Tests.Settings;

/// <summary>RAAS config layers, conditions, display binding and how a message is drawn.</summary>
public sealed class RaasTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-raas-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Not every test saves a layer, so the folder may never be made.
    /// </summary>
    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

    [Fact]
    public void An_aircraft_layer_overrides_the_global_layer_which_overrides_the_defaults_until_reset()
    {
        var configs = new RaasConfigs(dir);
        configs.SaveGlobal(new AircraftConfig { General = new() { PowerOnDelay = 30 }, ROP = new() { Enabled = true } });
        configs.SaveUser("Fenix A320", new AircraftConfig { General = new() { PowerOnDelay = 10 } });

        // The aircraft layer's delay of 10 wins over the global 30, ROP comes from the global
        // layer, and fields set in neither layer take the defaults 20 and 3.2.
        var effective = configs.Effective("Fenix A320");
        Assert.Equal(10, effective.General!.PowerOnDelay);
        Assert.True(effective.ROP!.Enabled);
        Assert.Equal(20, effective.General.PositionShiftMeters);
        Assert.Equal(3.2, effective.ROP.DryDecelerationRate);
        // The layer file keeps only what was set in it.
        Assert.Null(configs.LoadUser("Fenix A320").ROP);

        configs.Reset("Fenix A320");
        Assert.Equal(30, configs.Effective("Fenix A320").General!.PowerOnDelay);
        // Resetting with null clears the global layer and leaves the default delay of 5.
        configs.Reset(null);
        Assert.Equal(5, configs.Effective("Fenix A320").General!.PowerOnDelay);
    }

    [Fact]
    public void Filling_from_a_lower_layer_copies_rather_than_shares_it()
    {
        var global = new AircraftConfig { DisplayConfig = new() { Displays = new() { new RaasDisplay { ID = "CPT_ND" } } } };
        // FillNulls gives the effective config its own list, so the global config keeps a single
        // display.
        var effective = new AircraftConfig().FillNulls(global);
        effective.DisplayConfig!.Displays!.Add(new RaasDisplay { ID = "FO_ND" });
        Assert.Single(global.DisplayConfig.Displays);
    }

    /// <summary>
    /// Comparisons and logic give 1 or 0. -2 × 100 + 5 = -195, Max(-2, 0) = 0, 1 &amp;&amp; 0 = 0,
    /// and division by zero gives 0.
    /// </summary>
    [Theory]
    [InlineData("30", 30)]
    [InlineData("[L:SWITCH|number] > 0", 1)]
    [InlineData("Max([L:KNOB|double], 0)", 0)]
    [InlineData("[L:KNOB|double] * 100 + 5", -195)]
    [InlineData("!([L:SWITCH|number] == 1) || [L:KNOB|double] >= -2", 1)]
    [InlineData("[L:SWITCH|number] && [L:OFF|bool]", 0)]
    [InlineData("Abs(-3) / 0", 0)]
    public void Conditions_evaluate_over_simulator_variables(string text, double expected)
    {
        var values = new Dictionary<string, double> { ["L:SWITCH|number"] = 1, ["L:KNOB|double"] = -2, ["L:OFF|bool"] = 0 };
        // The dictionary indexer throws for any other name, so a condition may read only these
        // three variables.
        Assert.Equal(expected, new ConditionCheck(text).Evaluate(n => values[n]));
    }

    /// <summary>
    /// Each of these fails when the condition is constructed, not when it is evaluated.
    /// </summary>
    [Theory]
    [InlineData("[L:SWITCH|number] >")]
    [InlineData("Foo(1)")]
    [InlineData("(1 + 2")]
    [InlineData("[SWITCH]")]
    public void Unreadable_conditions_are_refused(string text) =>
        Assert.Throws<FormatException>(() => new ConditionCheck(text));

    private static RaasPanelConnection Panel(string id, string name, params string[] keys) => new(id, name, keys, true, _ => { });

    /// <summary>
    /// Key matching is exact, so pfd-a.html does not match pfd.html. Index 1 picks b, and the
    /// out-of-range index 5 falls back to a, though c connected first. A broken pattern gives None
    /// without throwing, and a blank key gives Unbound.
    /// </summary>
    [Theory]
    [InlineData("pfd.html", "1:^VCockpit\\d+.*", "VCockpit01", RaasDisplays.BindingSource.Key, "b")]
    [InlineData("gone.html", "1:^VCockpit\\d+.*", "", RaasDisplays.BindingSource.Regex, "b")]
    [InlineData("", "5:^VCockpit\\d+.*", "", RaasDisplays.BindingSource.FallbackIndex, "a")]
    [InlineData("", "0:^EFB", "VCockpit03", RaasDisplays.BindingSource.Legacy, "c")]
    [InlineData("", "", "VCockpit09", RaasDisplays.BindingSource.None, null)]
    [InlineData("", "0:([", "", RaasDisplays.BindingSource.None, null)]
    [InlineData(" ", "", "", RaasDisplays.BindingSource.Unbound, null)]
    public void A_display_binds_by_key_then_pattern_then_name(string key, string regex, string name, RaasDisplays.BindingSource source, string panel)
    {
        var server = new RaasDisplayServer();
        server.Connect(Panel("c", "VCockpit03 ND", "nd.html", "common.js"));
        server.Connect(Panel("a", "VCockpit01 PFD", "pfd-a.html", "common.js"));
        server.Connect(Panel("b", "VCockpit02 PFD", "pfd.html", "common.js"));
        var binding = new RaasDisplays(server).Resolve(key, regex, name);
        Assert.Equal(source, binding.Source);
        // FirstOrDefault gives null when the binding has no panels.
        Assert.Equal(panel, binding.Panels.FirstOrDefault()?.Id);
    }

    [Fact]
    public void A_key_every_panel_reports_is_not_stable()
    {
        var server = new RaasDisplayServer();
        server.Connect(Panel("a", "VCockpit01", "common.js", "pfd.html"));
        server.Connect(Panel("b", "VCockpit02", "common.js"));
        var displays = new RaasDisplays(server);
        Assert.Equal("pfd.html", displays.StableKeyOf(server.Panels[0]));
        Assert.Null(displays.StableKeyOf(server.Panels[1]));
    }

    private static RaasMessage Message(MessageType type) =>
        new(new MessageConstructor { MessageEnum = MessageEnum.Mm03, Type = type, AppendNumber = 9 }, new MessageHideConditions(null, false, false, false, false));

    [Fact]
    public void A_message_is_drawn_at_the_display_position_in_its_colour_dimmed_by_brightness()
    {
        var display = new RaasDisplay
        {
            ID = "CPT_ND", PosX = "40%", PosY = "60%", FontSize = 32, FontFamily = "Arial",
            BrightnessVariable = new ConditionCheck("[L:KNOB|number]"), AdditionalStyles = CssStyles.Parse("border: 0px solid green; nonsense"),
        };
        // The brightness value of 25 becomes opacity 0.25 and the Caution colour is #ffb000. The
        // unreadable "nonsense" declaration is dropped, and the number 9 is drawn as "09".
        var html = RaasDisplayServer.Frame(display, Message(MessageType.Caution), MessageType.Normal, false, _ => 25);
        Assert.Equal("<div id=\"CPT_ND\" style=\"position:absolute;left:40%;top:60%;font-family:&#39;Arial&#39;;font-size:32px;color:#ffb000;opacity:0.25;white-space:pre;transform:translate(-50%,-50%);border:0px solid green\">APPROACHING 09</div>", html);
    }

    [Fact]
    public void A_display_stays_dark_when_unpowered_on_terrain_below_its_level_or_filtering_raas_out()
    {
        var powered = new RaasDisplay { ID = "A", DisplayPower = new ConditionCheck("[L:POWER|bool]"), TerrainEnabled = new ConditionCheck("[L:TERR|bool]") };
        // With power reading 0 the display is dark, even though terrain reads 1.
        Assert.Equal("", RaasDisplayServer.Frame(powered, Message(MessageType.Warning), MessageType.Normal, false, n => n == "L:TERR|bool" ? 1 : 0));
        Assert.Equal("", RaasDisplayServer.Frame(powered, Message(MessageType.Warning), MessageType.Normal, true, _ => 1));
        Assert.NotEqual("", RaasDisplayServer.Frame(powered, Message(MessageType.Warning), MessageType.Normal, false, _ => 1));
        // A Callout is below the Advisory level asked for, so nothing is drawn.
        Assert.Equal("", RaasDisplayServer.Frame(new RaasDisplay(), Message(MessageType.Callout), MessageType.Advisory, false, _ => 0));
        Assert.Equal("", RaasDisplayServer.Frame(new RaasDisplay { MessageCategoryFilter = 2 }, Message(MessageType.Warning), MessageType.Normal, false, _ => 0));
        // With no message the display draws an empty string.
        Assert.Equal("", RaasDisplayServer.Frame(new RaasDisplay(), null, MessageType.Normal, false, _ => 0));
    }

    [Fact]
    public void The_most_severe_live_message_shows_until_its_time_runs_out()
    {
        var now = new DateTime(2026, 1, 1, 12, 0, 0);
        // The clock is injected so the test steps time itself. The Caution is gone 4.5 s after it
        // came, and the Callout that came 1 s later is gone 5.5 s after the start.
        var messages = new RaasMessages(() => now);
        messages.DisplayMessage(Message(MessageType.Caution));
        now = now.AddSeconds(1);
        messages.DisplayMessage(Message(MessageType.Callout));
        Assert.Equal(MessageType.Caution, messages.Current()!.Type);
        now = now.AddSeconds(3.5);
        Assert.Equal(MessageType.Callout, messages.Current()!.Type);
        now = now.AddSeconds(1);
        Assert.Null(messages.Current());
    }

    [Fact]
    public void Saved_displays_keep_their_conditions_and_styles()
    {
        var configs = new RaasConfigs(dir);
        configs.SaveUser("A20N", new AircraftConfig { DisplayConfig = new() { MessageLevel = MessageType.Caution, Displays = new()
        {
            new RaasDisplay { ID = "CPT_PFD", DisplayPower = new ConditionCheck("[L:SW|number] > 0"), AdditionalStyles = CssStyles.Parse("color: red") },
        } } });
        var display = configs.LoadUser("A20N").DisplayConfig!;
        Assert.Equal(MessageType.Caution, display.MessageLevel);
        Assert.Equal("[L:SW|number] > 0", display.Displays![0].DisplayPower!.Condition);
        // Style names are kept upper-cased, so "color" reads back as COLOR.
        Assert.Equal("red", display.Displays[0].AdditionalStyles!["COLOR"]);
    }

    [Fact]
    public void The_speaker_keeps_the_voice_band_as_chosen_and_a_worn_one_narrows_and_clips_it()
    {
        static double Level(SpeakerFilter filter, double hz)
        {
            // This gives one second at 16 kHz. Only the second half is measured, so the filter has
            // time to settle.
            var buffer = new float[16000];
            new RaasSpeaker(new SignalGenerator(16000, 1) { Frequency = hz, Gain = 0.5, Type = SignalGeneratorType.Sin }, filter).Read(buffer, 0, buffer.Length);
            return buffer.Skip(8000).Max(Math.Abs);
        }
        // The High setting passes 100 Hz at the full 0.5. A worn speaker clips 1000 Hz to 0.25,
        // half the input.
        Assert.Equal(0.5, Level(SpeakerFilter.High, 100), 2);
        Assert.True(Level(SpeakerFilter.Standard, 100) < 0.1);
        Assert.True(Level(SpeakerFilter.Standard, 1000) > 0.45);
        Assert.True(Level(SpeakerFilter.Worn, 300) < Level(SpeakerFilter.Standard, 300) / 2);
        Assert.Equal(0.25, Level(SpeakerFilter.Worn, 1000), 3);
    }
}
