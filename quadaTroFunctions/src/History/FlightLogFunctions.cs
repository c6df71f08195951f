using System.Globalization;
using System.Text.Json;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Data;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Phase;
using Serilog;

namespace quadaTro.Functions.History;

/// <summary>
/// The logbook: the flights kept in history/flights.json under the app data folder, the flight
/// just flown waiting to be submitted into it, and its cloud backup (<see cref="Cloud"/>).
/// </summary>
public sealed class FlightLogFunctions
{
    private static readonly ILogger log = Log.ForContext<FlightLogFunctions>();
    private static readonly JsonSerializerOptions Json = new() { WriteIndented = true };

    private readonly FlightLogStore store;
    private readonly FlightScoreStore scores;
    private readonly LandingStore landings;
    private readonly FlightRuntimeStore runtime;
    private readonly ISimHost sim;
    private readonly INavData nav;
    private readonly SemaphoreSlim gate = new(1, 1);
    private LandingAnalysis? submitted;

    public FlightLogFunctions(FlightLogStore store, FlightScoreStore scores, LandingStore landings, FlightRuntimeStore runtime,
        ISimHost sim, INavData nav, HistoryCloud cloud)
    {
        this.store = store;
        this.scores = scores;
        this.landings = landings;
        this.runtime = runtime;
        this.sim = sim;
        this.nav = nav;
        Cloud = cloud;
        cloud.Attach(this);
    }

    /// <summary>The logbook file; tests point it elsewhere.</summary>
    internal string FilePath { get; set; } = Path.Combine(AppData.Root, "history", "flights.json");

    public HistoryCloud Cloud { get; }

    /// <summary>A flight has landed with its score and has not been submitted yet.</summary>
    public bool CanSubmit => landings.Analysis is { } a && a != submitted && scores.Score != null
        && runtime.CurrentPhase >= FlightPhaseFunctions.Landing;

    /// <summary>Reads the logbook into the store.</summary>
    public async Task LoadAsync()
    {
        await gate.WaitAsync().ConfigureAwait(false);
        try
        {
            var list = Read();
            Core.Threading.UiThread.Post(() => store.Records = list);
        }
        finally
        {
            gate.Release();
        }
    }

    /// <summary>
    /// Logs the flight just flown (its score, landing, route and cabin report) as the newest
    /// record; null when there is none waiting.
    /// </summary>
    public async Task<FlightLogRecord?> SubmitAsync(bool career)
    {
        if (!CanSubmit) return null;
        var record = Record(career);
        submitted = landings.Analysis;
        var added = await ChangeAsync(list => { list.Insert(0, record); return true; }).ConfigureAwait(false);
        if (!added.Success) return null;
        _ = Cloud.AutoBackupAsync();
        return record;
    }

    public Task<FlightLogResult> DeleteAsync(FlightLogRecord record)
        => record.Career ? Task.FromResult(FlightLogResult.Fail("career")) : ChangeAsync(list => list.RemoveAll(r => r.Id == record.Id) > 0);

    /// <summary>Adds the cloud's records the logbook lacks; how many were added.</summary>
    internal async Task<int> MergeAsync(IReadOnlyList<FlightLogRecord> records)
    {
        var added = 0;
        await ChangeAsync(list =>
        {
            var have = new HashSet<string>(list.Select(r => r.Id));
            foreach (var r in records.Where(r => have.Add(r.Id))) { list.Add(r); added++; }
            list.Sort((a, b) => b.TimestampUnix.CompareTo(a.TimestampUnix));
            return added > 0;
        }).ConfigureAwait(false);
        return added;
    }

    /// <summary>The records on disk, newest first.</summary>
    internal List<FlightLogRecord> Read()
    {
        return JsonFiles.Read<List<FlightLogRecord>>(FilePath) ?? [];
    }

    /// <summary>Changes the logbook on disk and then in the store; nothing is written when the change finds nothing to do.</summary>
    private async Task<FlightLogResult> ChangeAsync(Func<List<FlightLogRecord>, bool> change)
    {
        await gate.WaitAsync().ConfigureAwait(false);
        try
        {
            var list = Read();
            if (!change(list)) return FlightLogResult.Fail("notFound");
            JsonFiles.Write(FilePath, list, Json);
            Core.Threading.UiThread.Post(() => store.Records = list);
            return FlightLogResult.Ok();
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Writing the logbook {Path} failed", FilePath);
            return FlightLogResult.Fail(e.Message);
        }
        finally
        {
            gate.Release();
        }
    }

    private FlightLogRecord Record(bool career)
    {
        // The loaded plan names the flight; the readouts carry what it put there otherwise.
        var r = runtime.Readouts;
        var plan = SimBrief.Current;
        var landing = landings.Analysis!;
        var score = scores.Score!;
        var depIcao = plan?.Origin is { Length: > 0 } o ? o : r.Departure;
        var arrIcao = plan?.Arrival is { Length: > 0 } a ? a : r.Arrival.Length > 0 ? r.Arrival : landing.Airport;
        var dep = nav.Airport(depIcao);
        var arr = nav.Airport(arrIcao);
        var record = new FlightLogRecord
        {
            TimestampUnix = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            Callsign = plan?.Callsign is { Length: > 0 } c ? c : plan?.FlightNumber is { Length: > 0 } n ? n : r.FlightNumber,
            Career = career,
            Departure = depIcao.Length > 0 ? depIcao.ToUpperInvariant() : "--",
            Arrival = arrIcao.Length > 0 ? arrIcao.ToUpperInvariant() : "--",
            DepartureLatitude = dep?.Latitude, DepartureLongitude = dep?.Longitude,
            // Without the arrival airport's position the flight ends where it touched down.
            ArrivalLatitude = arr?.Latitude ?? landing.TouchdownLatitude, ArrivalLongitude = arr?.Longitude ?? landing.TouchdownLongitude,
            Aircraft = runtime.AircraftCode.Length > 0 ? runtime.AircraftCode : sim.AircraftTitle.Length > 0 ? sim.AircraftTitle : "--",
            Duration = score.AirTimeSeconds > 0 ? TimeSpan.FromSeconds(score.AirTimeSeconds).ToString(@"h\:mm", CultureInfo.InvariantCulture) : "--",
            OverallScore = score.Total, Score = score, Landing = landing,
            Cabin = CabinSim.SessionActive ? CabinSim.Current.Report : null,
        };
        if (record.DepartureLatitude is { } la && record.DepartureLongitude is { } lo)
            record.Distance = (Geo.Meters(la, lo, record.ArrivalLatitude.Value, record.ArrivalLongitude.Value) / 1852).ToString("0", CultureInfo.InvariantCulture) + " nm";
        return record;
    }
}
