using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using quadaTro.Core.Auth;
using quadaTro.Core.Nav;
using quadaTro.Core.State;
using quadaTro.Functions.History;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Phase;
using Xunit;

namespace quadaTro.Tests.Flight;

/// <summary>The rules under the flight jobs: scoring, landing analysis, the logbook's error paths and its cloud.</summary>
[Collection("License")]
public sealed class FlightRulesTests
{
    /// <summary>
    /// An airborne cruise sample at one altitude with both speed fields equal; only the overspeed
    /// and stall flags vary between the samples below.
    /// </summary>
    private static ScoreSample Air(double alt, double ias = 300, bool overspeed = false, bool stall = false) =>
        new(false, FlightPhaseFunctions.Cruise, ias, ias, alt, alt, 0, 2, 5, 1, overspeed, stall);

    [Fact]
    public void Unflown_checks_score_nothing_and_each_penalty_counts_every_time_it_begins()
    {
        var stats = new FlightStats();
        // The only ground sample, in TaxiOut at 35: the taxiSpeed row reports it as "35 kt".
        stats.Add(new ScoreSample(true, FlightPhaseFunctions.TaxiOut, 35, 0, 0, 0, 0, 0, 0, 1, false, false));
        // Overspeed is set, cleared, then set again for two samples, and stall is set for the last
        // two; the penalty rows and totals asserted below rest on exactly this pattern.
        stats.Add(Air(20000, overspeed: true));
        stats.Add(Air(20000));
        stats.Add(Air(20000, overspeed: true, stall: true));
        stats.Add(Air(20000, overspeed: true, stall: true));

        var report = FlightScoring.Report(stats, null, 600, -1);

        Assert.Equal("35 kt", report.Rows.Single(r => r.Key == "taxiSpeed").Status);
        // Only cruise and taxi samples were added, so the takeoff, speed-limit and approach checks
        // have nothing to score and read notRecorded.
        Assert.Equal(new[] { "notRecorded", "notRecorded", "notRecorded", "ok" },
            new[] { "takeoffPitch", "speedLimit", "approachSink", "bankLimit" }.Select(k => report.Rows.Single(r => r.Key == k).Status));
        Assert.Equal(new[] { ("overspeed", 10), ("stall", 10) },
            report.Rows.Where(r => r.Kind == ScoreRowKind.Penalty).Select(r => (r.Key, r.Score)));
        // 10 points for the bank against 20 of penalty: the total stops at zero.
        Assert.Equal((10, 0, 20, 0), (report.Positive, report.Bonus, report.Penalty, report.Total));
    }

    /// <summary>
    /// Both runway ends lie on latitude 50 and 0.02° of longitude apart, so the runway runs
    /// east–west and is about 0.02 × 111319.49 × cos 50° ≈ 1431 m long.
    /// </summary>
    private static readonly NavAirport Test = new()
    {
        Icao = "TEST", Latitude = 50.0, Longitude = 8.0,
        Runways = { new NavRunway { Id = "09", Latitude = 50.0, Longitude = 7.99 }, new NavRunway { Id = "27", Latitude = 50.0, Longitude = 8.01 } },
    };

    /// <summary>
    /// Only position, wind and surface vary between tests; with no airport given, "PLAN" is what
    /// the analysis reports as the airport.
    /// </summary>
    private static LandingFacts Facts(double lon, double lat = 50.0, double windFrom = 0, double wind = 0, int surface = 4) =>
        new(lat, lon, 100, 90, windFrom, wind, surface, false, 130, 135, 3, "PLAN");

    [Fact]
    public void A_bounced_landing_in_a_crosswind_away_from_a_runway_scores_on_descent_g_and_attitude_less_the_bounce()
    {
        var touchdowns = new List<TouchdownSample>
        {
            new() { VerticalSpeedFpm = -400, GForce = 1.6, Pitch = -1, Bank = 4, Sideslip = 8 },
            new() { VerticalSpeedFpm = -100, GForce = 1.1 },
        };

        // No airport is passed, so there is no runway, no aiming-point distance and a
        // touchdown-point score of 0. The second touchdown sample makes one bounce.
        var a = LandingAnalyzer.Analyze(Facts(7.0, windFrom: 180, wind: 20, surface: 1), touchdowns, null);

        Assert.Equal(("PLAN", "", 1, 1), (a.Airport, a.Runway, a.Bounces, a.RunwaySurface));
        // A 20 kt wind from 180 comes out entirely as crosswind here, with a headwind of zero in
        // either sign.
        Assert.Equal((20.0, 0.0), (a.Crosswind.Value, Math.Abs(a.Headwind.Value)));
        Assert.Null(a.DistanceFromAimingPoint);
        Assert.Equal((40, 60, 50, 0), (a.DescentRateScore, a.GForceScore, a.AttitudeScore, a.TouchdownPointScore));
        // (0.35·40 + 0.25·60 + 0.2·50) / 0.8 = 48.75, less 10 for the bounce.
        Assert.Equal(39, a.CombinedScore);
    }

    [Theory]
    [InlineData(305 + 100, 100)]  // within 150 m of the aiming point
    [InlineData(305 + 400, 50)]   // 250 m beyond that: 50 points off
    [InlineData(305 - 300, 70)]   // short of it
    [InlineData(305 + 1000, 0)]
    public void The_touchdown_point_scores_by_its_distance_from_the_aiming_point(double along, int score)
    {
        // Converts metres along the runway into degrees of longitude at latitude 50. For example,
        // 405 m / (111319.49 × 0.643) ≈ 0.00566°. The 305 places the aiming point that far past
        // the 09 threshold.
        var lon = 7.99 + along / (111319.49 * Math.Cos(50 * Math.PI / 180));
        var a = LandingAnalyzer.Analyze(Facts(lon), new List<TouchdownSample> { new() { VerticalSpeedFpm = -100, GForce = 1 } }, Test);
        Assert.Equal("09", a.Runway);
        Assert.Equal(score, a.TouchdownPointScore);
    }

    [Theory]
    [InlineData("16L", "34R")]
    [InlineData("01", "19")]
    [InlineData("36", "18")]
    [InlineData("09C", "27C")]
    public void A_runway_end_knows_its_other_end(string id, string other) => Assert.Equal(other, LandingAnalyzer.Opposite(id));

    [Fact]
    public async Task A_damaged_logbook_reads_empty_a_career_flight_stays_and_nothing_is_submitted_before_a_landing()
    {
        using var scope = new FlightScope();
        var log = scope.Get<FlightLogFunctions>();
        Directory.CreateDirectory(Path.GetDirectoryName(log.FilePath));
        // The logbook file is not valid JSON; loading must not throw and must leave the store
        // empty.
        File.WriteAllText(log.FilePath, "{ not a logbook");
        await log.LoadAsync();
        Assert.Empty(scope.Get<FlightLogStore>().Records);

        // Still on the ground at 15 kt, so there is no landing yet. Submission is refused and
        // SubmitAsync returns null.
        scope.Readout(true, gs: 15);
        Assert.False(log.CanSubmit);
        Assert.Null(await log.SubmitAsync(false));

        scope.FlyToLanding();
        var career = await log.SubmitAsync(career: true);
        // A career flight cannot be deleted: the delete answers "career" and the record is still
        // there.
        Assert.Equal("career", (await log.DeleteAsync(career)).Message);
        Assert.Single(log.Read());
    }

    /// <summary>A logbook server that answers from what the test gives it.</summary>
    private sealed class Server(Func<string, string> answer) : HttpMessageHandler
    {
        /// <summary>
        /// Answers by the last segment of the request path, so each cloud action gets its own
        /// reply.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(answer(request.RequestUri.Segments.Last()), Encoding.UTF8, "application/json"),
            });
    }

    [Fact]
    public async Task The_cloud_needs_a_subscription_and_an_account_and_restores_what_the_logbook_lacks()
    {
        using var scope = new FlightScope(new LicenseInfo { Kind = LicenseKind.Licensed });
        var log = scope.Get<FlightLogFunctions>();
        var flight = new FlightLogRecord { TimestampUnix = 1700000000, Callsign = "TST1", Departure = "DEPT", Arrival = "TEST" };
        // Serialised twice because the cloud's "data" field is a JSON string holding the record's
        // JSON.
        var data = JsonSerializer.Serialize(JsonSerializer.Serialize(flight));
        var cloud = new HistoryCloud(scope.Settings, new HttpClient(new Server(action => action switch
        {
            "status" => """{ "ok": true, "count": 2, "ids": ["1700000000TST1", "broken"] }""",
            "restore" => """{ "ok": true, "records": [ { "id": "1700000000TST1", "data": """ + data + """ }, { "id": "broken", "data": "{" } ] }""",
            _ => """{ "ok": false, "code": "unknown" }""",
        })), Path.Combine(scope.Dir, "cloud2.json"));
        cloud.Attach(log);

        // The subscription is checked before the account, so this fails as not_subscribed even
        // with no email set.
        Assert.Equal("not_subscribed", (await cloud.RestoreAsync()).Code);
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        Assert.Equal("not_signed_in", (await cloud.RestoreAsync()).Code);
        // An activation email is what counts as signed in.
        scope.Settings.Current.ActivationEmail = "pilot@example.org";
        var status = await cloud.StatusAsync();
        // The logbook is empty, so both cloud ids are pending download and none are pending
        // upload.
        Assert.Equal((true, 0, 2, 0), (status.CloudOk, status.LocalCount, status.PendingDownload, status.PendingUpload));

        var restored = await cloud.RestoreAsync();
        // The "broken" entry's data "{" does not parse. It is counted as corrupted, not restored.
        Assert.Equal((true, 1, 1), (restored.Ok, restored.Restored, restored.Corrupted));
        Assert.Equal("TST1", Assert.Single(log.Read()).Callsign);
        // The restored id (timestamp followed by callsign) is now in the logbook, so a second
        // restore adds nothing.
        Assert.Equal(0, (await cloud.RestoreAsync()).Restored);
    }
}
