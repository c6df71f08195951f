using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Apron;
using quadaTro.Core.I18n;
using quadaTro.Core.Replay;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Forms.Pages.Flight;
using quadaTro.Forms.Pages.History;
using quadaTro.Forms.Pages.Landing;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Forms.Pages.Settings.Sections;
using quadaTro.Forms.Pages.Video;
using quadaTro.Functions.Checklist;
using quadaTro.Functions.History;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Raas.Config;
using quadaTro.Tests.Settings;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Flight;

/// <summary>The flight, landing, history, checklist, logbook and video jobs, through the program's host and the pages it makes.</summary>
[Collection("License")]
public sealed class FlightJobsTests
{
    /// <summary>
    /// Waiting pumps the message loop, so work queued to the UI thread can run. The default wait is
    /// 5 seconds.
    /// </summary>
    private static bool Soon(Func<bool> done, int seconds = 5) => Wait.Until(done, Application.DoEvents, seconds);

    [Fact]
    public async Task A_flight_is_scored_landed_and_logged_and_the_history_page_lists_filters_and_deletes_it()
    {
        using var scope = new FlightScope();
        var page = ActivatorUtilities.CreateInstance<FlightPage>(scope.Services);
        page.OnActivated();
        scope.FlyToLanding();

        var score = scope.Get<FlightScoreStore>().Score;
        // Comparing tuples shows every value at once when one is off.
        Assert.Equal((89, 5, 0, 94), (score.Positive, score.Bonus, score.Penalty, score.Total));
        Assert.Equal("40°", score.Rows.Single(r => r.Key == "bankLimit").Status);
        Assert.True(scope.Get<FlightScoreStore>().Profile.Count >= 3);
        var landing = scope.Get<LandingStore>().Analysis;
        Assert.Equal(("TEST", "09", 0, 96), (landing.Airport, landing.Runway, landing.Bounces, landing.CombinedScore));

        var log = scope.Get<FlightLogFunctions>();
        Assert.True(log.CanSubmit);
        var record = await log.SubmitAsync(career: false);
        // A flight can be submitted only once.
        Assert.False(log.CanSubmit);
        Assert.Equal(("--", "TEST", 94), (record.Departure, record.Arrival, record.OverallScore));

        // The history page reads the logbook from its file when shown.
        scope.Get<FlightLogStore>().Records = Array.Empty<FlightLogRecord>();
        var history = ActivatorUtilities.CreateInstance<HistoryPage>(scope.Services);
        history.OnActivated();
        Assert.True(Soon(() => scope.Get<FlightLogStore>().Records.Count == 1), "records " + scope.Get<FlightLogStore>().Records.Count + " file " + File.Exists(scope.Get<FlightLogFunctions>().FilePath));
        var empty = Tree(history).OfType<SkLabel>().Single(l => l.Text.Resolve() == Tr.T("historyNoFlightData"));
        Assert.False(empty.Visible);
        var filter = Tree(history).OfType<SkTabStrip>().First();
        filter.Choose(1); // career flights only
        Assert.True(empty.Visible);
        filter.Choose(2); // the others
        Assert.False(empty.Visible);

        Assert.True((await log.DeleteAsync(scope.Get<FlightLogStore>().Records[0])).Success);
        // Once the only record is deleted, the "no data" label shows even under the second filter.
        Assert.True(empty.Visible);
        Assert.Empty(log.Read());
    }

    [Fact]
    public void The_first_officer_calls_from_the_start_without_the_settings_opened_until_callouts_are_switched_off()
    {
        var voice = new SilentVoice();
        using var scope = new FlightScope(more: s => s.AddSingleton<ISpeechSynthesizer>(voice));
        string[] Said() { lock (voice.Asked) return voice.Asked.Select(r => r.Text).ToArray(); }
        scope.Sim.Set("SIM ON GROUND", 1);
        // The aircraft is on the ground at 85 kt, enough for the eighty-knots call.
        scope.Sim.Set("AIRSPEED INDICATED", 85);
        Assert.True(Soon(() => Said().Contains("Eighty knots")), string.Join(",", Said()));

        scope.Settings.Current.EnableFirstOfficerBroadcast = false;
        scope.Sim.Set("DESIGN TAKEOFF SPEED", 140);
        scope.Sim.Set("AIRSPEED INDICATED", 145);
        // Even though 145 kt passes the 140 kt design speed, nothing more may be said once
        // callouts are off. The sleep gives a late call time to show up.
        System.Threading.Thread.Sleep(1500);
        Assert.Equal(new[] { "Eighty knots" }, Said());
    }

    [Fact]
    public void Raas_switched_on_tests_itself_at_power_on_then_calls_the_runway_the_aircraft_taxies_onto()
    {
        var voice = new SilentVoice();
        var folder = Path.Combine(Path.GetTempPath(), "quadaTro-raas-" + Guid.NewGuid().ToString("N"));
        // The global config is written before the module reads the folder. A power-on delay of 1
        // keeps the self test quick.
        new RaasConfigs(folder).SaveGlobal(new AircraftConfig { General = new() { PowerOnDelay = 1 } });
        try
        {
            using var scope = new FlightScope(more: s => s
                .AddSingleton<ISpeechSynthesizer>(voice)
                .AddSingleton(sp => ActivatorUtilities.CreateInstance<RaasModule>(sp, folder)));
            string[] Said() { lock (voice.Asked) return voice.Asked.Select(r => r.Text).ToArray(); }
            // On runway 09 of TEST, 200 m past its threshold, lined up and taxiing.
            var (lat, lon) = ApronGeo.Move(50.0, 7.99, 200, 0);
            scope.Sim.Set("SIM ON GROUND", 1);
            scope.Sim.Set("PLANE LATITUDE", lat);
            scope.Sim.Set("PLANE LONGITUDE", lon);
            scope.Sim.Set("PLANE HEADING DEGREES TRUE", 90);
            scope.Sim.Set("GROUND VELOCITY", 5);
            System.Threading.Thread.Sleep(1500);
            // While RAAS is off, nothing is said.
            Assert.Empty(Said());

            scope.Settings.Current.EnableRaas = true;
            Assert.True(Soon(() => Said().Length >= 3), string.Join(",", Said()));
            // The self test comes first, then the runway the aircraft is on.
            Assert.Equal(new[] { "RAAS TEST", "ON RUNWAY 09", "REMAINING 3900" }, Said());
        }
        finally { Directory.Delete(folder, true); }
    }

    [Fact]
    public void The_landing_page_shows_the_analysis_once_the_store_has_one()
    {
        using var scope = new FlightScope();
        var page = ActivatorUtilities.CreateInstance<LandingPage>(scope.Services);
        var none = Tree(page).OfType<SkAlert>().Single(a => a.Title.Resolve() == Tr.T("landing.none.title"));
        Assert.True(none.Visible);
        scope.Get<LandingStore>().Analysis = new LandingAnalysis { Airport = "TEST", Touchdowns = { new TouchdownSample { VerticalSpeedFpm = -120 } } };
        // Storing an analysis hides the alert without the page being activated again.
        Assert.False(none.Visible);
    }

    [Fact]
    public void Checklist_items_tick_from_the_simulator_and_by_hand_from_their_phase_on_and_reset()
    {
        using var scope = new FlightScope();
        var view = ActivatorUtilities.CreateInstance<ChecklistView>(scope.Services);
        view.Activate();
        var store = scope.Get<ChecklistStore>();
        var functions = scope.Get<ChecklistFunctions>();
        scope.Runtime.AircraftCode = "A20N";
        scope.Sim.Set("BRAKE PARKING POSITION", 1);
        // The aircraft code and parking brake are set before the readout, so the sheet and the
        // auto-tick see them.
        scope.Readout(true);
        ChecklistSectionState Section(string id) => store.State.Sections.Single(s => s.Id == id);

        Assert.Equal(("GENERIC", "A20N"), (store.State.Sheet, store.State.Aircraft));
        var brake = Section("beforeStart").Items.Single(i => i.Id == "beforeStart/parkingBrake");
        Assert.True(brake.Checked && brake.AutoChecked);
        // A later phase's items wait for it.
        functions.Toggle("taxi/controls");
        Assert.False(Section("taxi").Items.Single(i => i.Id == "taxi/controls").Checked);
        functions.Toggle("beforeStart/briefing");
        Assert.True(Section("beforeStart").Items.Single(i => i.Id == "beforeStart/briefing").Checked);

        functions.ResetSection("beforeStart");
        Assert.False(Section("beforeStart").Items.Single(i => i.Id == "beforeStart/briefing").Checked);
        // What the simulator still shows done ticks itself again.
        Assert.True(Section("beforeStart").Items.Single(i => i.Id == "beforeStart/parkingBrake").Checked);
        var revision = store.State.Revision;
        functions.Toggle("beforeStart/parkingBrake");
        functions.ResetAll();
        // The toggle and ResetAll together move Revision by exactly one.
        Assert.Equal(revision + 1, store.State.Revision);
        Assert.True(Section("beforeStart").Items.Single(i => i.Id == "beforeStart/parkingBrake").Checked);
    }

    [Fact]
    public void The_checklist_stays_locked_without_a_subscription()
    {
        // The licence has no active subscription.
        using var scope = new FlightScope(new LicenseInfo { Kind = LicenseKind.Licensed });
        var view = ActivatorUtilities.CreateInstance<ChecklistView>(scope.Services);
        view.Activate();
        var locked = Tree(view).OfType<SkAlert>().Single(a => a.Title.Resolve() == Tr.T("checklist.subscribeTitle"));
        Assert.True(locked.Visible);
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        // The view shows the new licence only after Refresh.
        view.Refresh();
        Assert.False(locked.Visible);
    }

    [Fact]
    public async Task The_logbook_section_counts_the_flights_and_the_cloud_restores_one_deleted_after_its_backup()
    {
        using var scope = new FlightScope();
        scope.Settings.Current.ActivationEmail = "pilot@example.org";
        scope.FlyToLanding();
        var log = scope.Get<FlightLogFunctions>();
        var flight = await log.SubmitAsync(false);
        // The section reads the logbook through this static field, so the field is set before the
        // section is built.
        SettingsSection.FlightLog = log;
        var section = Section("history");
        section.EnsureBuilt();

        var local = Tree(section).OfType<SkStatistic>().Single(s => s.Caption.Resolve() == Tr.T("history.backup.localCount"));
        Assert.True(Soon(() => local.Value.Resolve() == "1"), "local " + local.Value.Resolve());
        var cloud = scope.Get<HistoryCloud>();
        var backup = await cloud.BackupAsync("manual");
        Assert.Equal((true, 1), (backup.Ok, backup.Uploaded));
        await log.DeleteAsync(flight);
        var status = await cloud.StatusAsync();
        // After a local delete, the backed-up flight is counted in the cloud and waits for
        // download.
        Assert.Equal((true, 0, 1, 1), (status.CloudOk, status.LocalCount, status.CloudCount, status.PendingDownload));
        Assert.Equal(1, (await cloud.RestoreAsync()).Restored);
        Assert.Equal(flight.Id, Assert.Single(log.Read()).Id);
    }

    [Fact]
    public async Task Landing_recordings_are_kept_listed_and_deleted_and_play_only_with_the_replay_connected()
    {
        using var scope = new FlightScope();
        var functions = scope.Get<LandingRecordingFunctions>();
        var store = scope.Get<LandingRecordingStore>();
        // The replay's background recording writes the file the recorder names.
        var started = new List<string>();
        // The start callback records each path and writes path + ".iarp". The stop callback only
        // reports success.
        scope.Get<ReplayBackgroundRecording>().Attach((path, fps) =>
        {
            started.Add(path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".iarp", "frames");
            return Task.FromResult(true);
        }, discard => Task.FromResult(true));
        scope.Settings.Current.LandingRecEnabled = true;
        scope.FlyToLanding();

        Assert.Single(started);
        Assert.True(Soon(() => store.Recordings.Count == 1), string.Join(",", Directory.GetFiles(Path.GetDirectoryName(started[0]))));
        var kept = store.Recordings[0];
        // These values come from FlyToLanding's approach and touchdown.
        Assert.Equal(("TEST", "09", -140.0, 1.25), (kept.AirportIcao, kept.Runway, kept.TouchdownVerticalSpeed, kept.TouchdownGForce));
        var view = ActivatorUtilities.CreateInstance<LandingRecordingsView>(scope.Services);
        view.Activate();

        // Playing needs the replay connected. Only the .iarp file exists, so there is no video to
        // reveal.
        Assert.Equal(LandingRecordingResult.NotConnected, await functions.PlayAsync(kept.Id));
        Assert.Equal(LandingRecordingResult.NotFound, functions.RevealVideo(kept));
        Assert.Equal(LandingRecordingResult.Ok, await functions.DeleteAsync(kept.Id));
        Assert.Empty(store.Recordings);
        // Deleting the recording removes its files too.
        Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(started[0])));

        // The replay flying the aircraft down is no landing of the pilot's.
        scope.Get<ReplayStore>().Playing = true;
        scope.FlyToLanding();
        // The second landing, flown by the replay, starts no recording.
        Assert.Single(started);
    }

    [Fact]
    public void The_video_page_plays_audio_only_without_a_purchase_and_lets_go_of_a_video_it_cannot_show()
    {
        // A default LicenseInfo means no purchase, so only audio is offered.
        using var scope = new FlightScope(new LicenseInfo());
        var videos = scope.Get<VideoStore>();
        var page = ActivatorUtilities.CreateInstance<VideoPage>(scope.Services);
        var audioOnly = Tree(page).OfType<SkAlert>().Single(a => a.Text.Resolve() == Tr.T("video.audioOnly"));
        Assert.True(audioOnly.Visible);

        var file = Path.Combine(scope.Dir, "safety.mp4");
        File.WriteAllBytes(file, new byte[16]);
        videos.Current = new VideoRequest { Path = file, BroadcastName = "safety" };
        using var form = new Form { Width = 640, Height = 400 };
        // Playback only starts once the page is shown in a form.
        form.Controls.Add(new SkSurface { Dock = DockStyle.Fill, Content = page });
        form.Show();
        // No browser here: the page falls back and finishes the video, so the announcement goes on.
        Assert.True(Soon(() => videos.Current == null, 10));

        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        // The alert hides when the licence changes, with no refresh called.
        Assert.True(Soon(() => !audioOnly.Visible));
    }
}
