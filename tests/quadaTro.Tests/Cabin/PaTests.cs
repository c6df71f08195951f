using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using NAudio.Wave;
using quadaTro.Core.Auth;
using quadaTro.Core.Pa;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Flight;
using quadaTro.Functions.Media;
using quadaTro.Functions.Pa;
using Xunit;

namespace quadaTro.Tests.Cabin;

/// <summary>
/// Tests in this collection do not run in parallel with each other, because one of them changes the
/// shared license through License.Set.
/// </summary>
[Collection("License")]
public sealed class PaTests
{
    /// <summary>
    /// Writes a tenth of a second of silence: 4410 bytes of 16-bit mono at 22050 Hz is 2205
    /// samples.
    /// </summary>
    private static void Wav(string path)
    {
        // Broadcast files sit in an airline/broadcast/NN folder layout that may not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        using var w = new WaveFileWriter(path, new WaveFormat(22050, 16, 1));
        w.Write(new byte[4410], 0, 4410);
    }

    [Fact]
    public async Task Playing_an_announcement_reaches_the_audio_output_and_reports_when_there_is_none()
    {
        using var scope = new CabinScope();
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        // One recording under Root/TST is enough to make TST appear as an airline after "default".
        Wav(Path.Combine(pa.Root, "TST", "Boarding Welcome", "01.wav"));
        var catalog = (await pa.LoadAsync()).Data;
        var airline = catalog.FindAirline("TST")!;
        Assert.Equal(new[] { "default", "TST" }, catalog.Airlines.Select(a => a.Key));

        var result = await pa.PlayAsync(airline, airline.Find("Boarding Welcome")!);
        // This machine has no audio output: the page's error path gets the reason.
        Assert.False(result.Success);
        // The failure comes from the output device, so the recording itself was found and
        // accepted.
        Assert.Equal("device", result.Reason);
        // A broadcast with nothing recorded and no standard text to read is "empty".
        airline.Broadcasts.Add(new PaBroadcast { Name = "Unknown" });
        Assert.Equal("empty", (await pa.PlayAsync(airline, airline.Find("Unknown")!)).Reason);
    }

    [Fact]
    public async Task The_standard_voice_failing_is_reported_not_played()
    {
        using var scope = new CabinScope();
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        // The captain's PA is read by the standard voice; the system synthesizer is not on this machine.
        var result = await pa.SpeakAsync("Captain", "Ladies and gentlemen", "en-US", true);
        Assert.False(result.Success);
        Assert.Equal("voice", result.Reason);
        // Whitespace-only text counts as empty before the voice is tried.
        Assert.Equal("empty", (await pa.SpeakAsync("Captain", " ", "en-US", true)).Reason);
    }

    [Fact]
    public async Task With_the_ai_engine_chosen_a_standard_announcement_is_read_by_the_voice_server()
    {
        using var scope = new CabinScope();
        using var server = new VoiceServer(scope.Store);
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        var airline = (await pa.LoadAsync()).Data.FindAirline(PaAirline.DefaultKey)!;
        var approach = airline.Find("Approach")!;
        // The standard engine is System.Speech, which this machine lacks; the server hears nothing.
        Assert.Equal("voice", (await pa.PlayAsync(airline, approach)).Reason);
        // The standard engine must never fall through to the AI server.
        Assert.Empty(server.Asked);

        scope.Store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        scope.Store.Current.AdvancedTtsSpeed = 1.25;
        // The server's line reaches the audio output, which this machine lacks.
        Assert.Equal("device", (await pa.PlayAsync(airline, approach)).Reason);
        var asked = Assert.Single(server.Asked);
        // The speed setting reaches the server as text, so 1.25 arrives as "1.25".
        Assert.Equal(("Cabin crew, please prepare the cabin for landing.", "en-US", "1.25"), (asked["text"], asked["lang"], asked["speed"]));
    }

    [Fact]
    public async Task Fill_gaps_has_the_tts_engine_read_what_the_official_pack_lacks()
    {
        using var scope = new CabinScope(subscribed: true);
        using var server = new VoiceServer(scope.Store);
        scope.Store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        var pack = Path.Combine(PaPaths.Official, "TST");
        Directory.CreateDirectory(pack);
        // The pack declares only "en", and its one recording is for Approach.
        File.WriteAllText(Path.Combine(pack, "pack.json"), "{\"languages\":[\"en\"]}");
        Wav(Path.Combine(pack, "en", "Approach", "01.wav"));
        var airline = (await pa.LoadAsync()).Data.FindAirline("TST")!;
        // A null blocker means the pack is both subscribed and installed.
        Assert.Null(pa.OfficialBlocker(airline));
        airline.VoiceSource = PaVoiceSource.Official;

        scope.Store.Current.OfficialPaTtsSupplement = false;
        // With the supplement off, a broadcast the pack lacks has nothing to play.
        Assert.Equal("empty", (await pa.PlayAsync(airline, airline.Find("Arrival")!)).Reason);
        scope.Store.Current.OfficialPaTtsSupplement = true;
        Assert.Equal("device", (await pa.PlayAsync(airline, airline.Find("Approach")!)).Reason);
        // A broadcast the pack has is played from its recording, even with the supplement on.
        Assert.Empty(server.Asked);
        Assert.Equal("device", (await pa.PlayAsync(airline, airline.Find("Arrival")!)).Reason);
        Assert.Equal("Thank you for flying with us. We hope to see you again soon.", Assert.Single(server.Asked)["text"]);
    }

    [Fact]
    public async Task A_video_bound_to_the_safety_demonstration_goes_to_the_video_players()
    {
        using var scope = new CabinScope();
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        var videos = scope.Services.GetRequiredService<VideoStore>();
        var runtime = scope.Services.GetRequiredService<FlightRuntimeStore>();
        var mp4 = Path.Combine(scope.Dir, "safety.mp4");
        File.WriteAllBytes(mp4, new byte[16]);
        // The video is exported under the safety broadcast and comes back as 01.mp4.
        var bound = new Dictionary<string, List<PaMediaFile>> { [PaBroadcastEditor.VideoBroadcast] = [new PaMediaFile(mp4)] };
        await pa.ExportAsync("TST", bound, new Progress<PaExportProgress>(), CancellationToken.None);
        var airline = (await pa.LoadAsync()).Data.FindAirline("TST")!;

        // Played from the PA page, it plays in the page's own player; stopping ends it.
        Assert.True((await pa.PlayAsync(airline, airline.Find(PaBroadcastEditor.VideoBroadcast)!)).Success);
        Assert.Equal((Path.Combine(pa.Root, "TST", PaBroadcastEditor.VideoBroadcast, "01.mp4"), true), (videos.Current!.Path, videos.Current.Inline));
        Assert.Equal(PaBroadcastEditor.VideoBroadcast, runtime.CurrentPaName);
        Assert.True((await pa.PauseAsync(PaBroadcastEditor.VideoBroadcast)).Success);
        Assert.True(videos.Paused);
        // Stopping with no name ends whatever is playing and clears the current PA name.
        Assert.True((await pa.StopAsync(null)).Success);
        Assert.Null(videos.Current);
        Assert.Equal("", runtime.CurrentPaName);
        // A player that cannot show it (no browser) finishes it at once: nothing is left playing.
        System.ComponentModel.PropertyChangedEventHandler cannotShow = (_, _) => videos.Finish(videos.Current);
        videos.PropertyChanged += cannotShow;
        Assert.True((await pa.PlayAsync(airline, airline.Find(PaBroadcastEditor.VideoBroadcast)!)).Success);
        // The handler is removed so that the taxi-out check below sees a normal player.
        videos.PropertyChanged -= cannotShow;
        Assert.Equal("", runtime.CurrentPaName);

        // Taxiing out as that airline's flight (the home page's code), it opens the video page.
        var plan = scope.Services.GetRequiredService<FlightPlanStore>();
        // The airline code must match the exported airline for taxi-out to pick its video.
        plan.AirlineCode = "TST";
        try
        {
            runtime.CurrentPhase = (int)FlightPhase.TaxiOut;
            // The phase change is handled asynchronously, so the test polls for the video.
            Assert.True(Wait.Until(() => videos.Current != null));
            Assert.False(videos.Current!.Inline);
        }
        finally { plan.AirlineCode = ""; runtime.CurrentPhase = 0; }
    }

    [Fact]
    public async Task Airline_settings_are_kept_and_the_boarding_steps_follow_them()
    {
        using var scope = new CabinScope();
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        // Home asks before the PA page has read the catalogue: it is read then.
        Assert.True(pa.ManualBoarding(0).Success);
        var airline = (await pa.LoadAsync()).Data.FindAirline(PaAirline.DefaultKey)!;
        var start = airline.Find("Boarding Start")!;
        start.IsChecked = false;
        start.Chime = PaChime.Ding;
        Assert.True((await pa.ChangeBroadcastAsync(airline, start)).Success);
        Assert.True((await pa.ChangeLanguageAsync(airline, "ja-JP")).Success);

        var again = (await pa.LoadAsync()).Data.FindAirline(PaAirline.DefaultKey)!;
        Assert.Equal((false, PaChime.Ding, "ja-JP"), (again.Find("Boarding Start")!.IsChecked, again.Find("Boarding Start")!.Chime, again.Language));
        // Step 0 follows Boarding Start, which is now unchecked.
        Assert.Equal("off", pa.ManualBoarding(0).Reason);
        int? step = null;
        Action<int> seen = s => step = s;
        // BoardingStep is static, so the handler is always detached to keep it out of other tests.
        PaFunctions.BoardingStep += seen;
        try { Assert.True(pa.ManualBoarding(1).Success); }
        finally { PaFunctions.BoardingStep -= seen; }
        Assert.Equal(1, step);
    }

    [Fact]
    public void A_flight_without_the_cabin_fills_the_announcements_from_its_plan()
    {
        using var scope = new CabinScope();
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        var runtime = scope.Services.GetRequiredService<FlightRuntimeStore>();
        SimBrief.Set(new FlightPlan { Airline = "JAL", FlightNumber = "123", Callsign = "JAL123", Origin = "RJTT", Arrival = "RJAA" });
        // The plan reaches the runtime readouts asynchronously, so Fill must wait for them.
        Assert.True(Wait.Until(() => runtime.Readouts.Arrival == "RJAA"));
        Assert.Equal("JAL123 RJTT RJAA", pa.Fill("{FlightNo} {DepAirport} {ArrAirport}", "en-US"));
    }

    [Fact]
    public void A_phase_change_plays_the_announcements_of_every_phase_passed_in_order()
    {
        var airline = PaCatalog.NewAirline("TST");
        airline.Find("Before Takeoff")!.IsChecked = false;
        // Going from phase 0 to 4 plays each phase passed in order and skips the unchecked Before
        // Takeoff; going backwards plays nothing.
        Assert.Equal(new[] { "Safety Demonstration", "After Takeoff", "Cruise" }, PaFunctions.ForPhaseChange(airline, 0, 4).Select(b => b.Name));
        Assert.Equal(new[] { "Arrival" }, PaFunctions.ForPhaseChange(airline, 8, 9).Select(b => b.Name));
        Assert.Empty(PaFunctions.ForPhaseChange(airline, 5, 3));
    }

    [Fact]
    public async Task Voice_sources_keep_their_gates()
    {
        using var scope = new CabinScope(subscribed: false);
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        Directory.CreateDirectory(Path.Combine(pa.Root, "TST"));
        var airline = (await pa.LoadAsync()).Data.FindAirline("TST")!;
        // The subscription is checked before installation.
        Assert.Equal("subscription", pa.OfficialBlocker(airline));
        Assert.Equal("subscription", (await pa.ChangeVoiceSourceAsync(airline, PaVoiceSource.Dedicated)).Reason);
        // A refused change leaves the voice source as it was.
        Assert.Equal(PaVoiceSource.Standard, airline.VoiceSource);
        License.Set(License.Current with { SubscriptionActive = true });
        // A plain folder under Root is not an installed official pack.
        Assert.Equal("notInstalled", pa.OfficialBlocker(airline));
        Assert.True((await pa.ChangeVoiceSourceAsync(airline, PaVoiceSource.Dedicated)).Success);
    }

    [Fact]
    public async Task Dedicated_texts_go_through_a_spreadsheet_and_back()
    {
        using var scope = new CabinScope(subscribed: true);
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        var airline = PaCatalog.NewAirline("TST");
        var table = pa.LoadDedicated(airline);
        Assert.Equal(new[] { "en-US", "zh-CN" }, table.Languages);
        table.Set("Cruise", "en-US", "Welcome aboard {FlightNo}");
        Assert.True(pa.SaveDedicated(airline, table).Success);
        var read = pa.LoadDedicated(airline);
        // Lookups ignore case in both the broadcast name and the language.
        Assert.Equal("Welcome aboard {FlightNo}", read.Get("cruise", "EN-US"));
        Assert.Equal(1, read.CountFilled("Cruise"));
        Assert.Equal("empty", (await pa.PreviewDedicatedAsync(airline, " ", "en-US", false)).Reason);
        // No AI voice server listens here.
        scope.Store.Current.AiTtsPort = 1;
        Assert.Equal("voice", (await pa.PreviewDedicatedAsync(airline, "Hello", "en-US", false)).Reason);
    }

    [Fact]
    public async Task The_broadcast_editor_binds_files_by_name_and_exports_them()
    {
        using var scope = new CabinScope();
        var pa = scope.Services.GetRequiredService<PaFunctions>();
        var src = Path.Combine(scope.Dir, "src");
        // Every file holds WAV data, so only the name decides what Scan keeps; notes.txt is
        // dropped, which leaves 5.
        foreach (var name in new[] { "03 Boarding Welcome.wav", "boarding-welcome-2.wav", "Boarding Start.mp3", "cruise.ogg", "notes.txt", "safety.mp4" })
            Wav(Path.Combine(src, name));
        var files = PaBroadcastEditor.Scan(src).ToList();
        Assert.Equal(5, files.Count);
        var bound = PaBroadcastEditor.AutoBind(files, pa.Broadcasts);
        // A leading number, a trailing number, case and hyphens are ignored when matching names.
        Assert.Equal(2, bound["Boarding Welcome"].Count);
        Assert.Equal("paAudioImport.videoOnlySafety", PaBroadcastEditor.CheckBinding("Cruise", [], files.First(f => f.Name == "safety.mp4")));
        Assert.Equal("paAudioImport.alreadyBound", PaBroadcastEditor.CheckBinding("Cruise", bound["Cruise"], bound["Cruise"][0]));
        Assert.True(PaBroadcastEditor.NeedsConversion(bound["Cruise"][0]));
        // Airline codes are trimmed and upper-cased; a code with a digit is rejected as null.
        Assert.Equal(("TST", null), (PaBroadcastEditor.NormalizeAirline(" tst "), PaBroadcastEditor.NormalizeAirline("T1T")));

        // The .ogg bound to Cruise needs conversion, so it is left out of the export.
        bound.Remove("Cruise");
        var summary = await pa.ExportAsync("TST", bound, new Progress<PaExportProgress>(), CancellationToken.None);
        Assert.Equal(3, summary.Copied);
        // A broadcast's files are numbered in order, so the second Boarding Welcome file becomes
        // 02.wav.
        Assert.True(File.Exists(Path.Combine(pa.Root, "TST", "Boarding Welcome", "02.wav")));
        Assert.Contains((await pa.LoadAsync()).Data.Airlines, a => a.Key == "TST");
        if (!Ffmpeg.IsAvailable)
            await Assert.ThrowsAsync<FileNotFoundException>(() => Ffmpeg.ConvertToMp3Async(files[0].Path, Path.Combine(scope.Dir, "x.mp3")));
    }

    [Theory]
    [InlineData(false, true, 0, OfficialPaState.NotSubscribed)]
    [InlineData(true, false, 0, OfficialPaState.Locked)]
    [InlineData(true, true, 0, OfficialPaState.NotOwned)]
    public void An_official_pack_needs_a_subscription_and_ownership(bool subscribed, bool owned, int version, OfficialPaState state)
    {
        using var scope = new CabinScope(subscribed);
        // A missing subscription outranks ownership; subscribed but not owned is Locked.
        Assert.Equal(state, OfficialPaService.StateOf(new OfficialPaItem { Icao = "CCA", Owned = owned, Version = version }));
    }
}
