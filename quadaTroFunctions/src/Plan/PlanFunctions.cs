using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using quadaTro.Core.Backend;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Functions.Plan;

/// <summary>
/// The flight plan: fetching it from SimBrief (https://{SimbriefHost}/api/xml.fetcher.php, by
/// the pilot's SimBrief username) or MyBrief, the simple mode's typed plan, and the plan's
/// departure and arrival. A plan taken in is published through <see cref="SimBrief.Set"/> and
/// fills the <see cref="FlightPlanStore"/>.
/// </summary>
public sealed class PlanFunctions
{
    private static readonly ILogger log = Log.ForContext<PlanFunctions>();
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>The settings the static dispatch link reads its host from.</summary>
    private static SettingsStore? settings;
    private readonly SettingsStore store;
    private readonly FlightPlanStore planStore;
    private readonly HttpClient http;
    private int fetching;

    public PlanFunctions(SettingsStore store, FlightPlanStore planStore, MyBriefLink myBrief, HttpClient http)
    {
        this.store = store;
        this.planStore = planStore;
        MyBrief = myBrief;
        this.http = http;
        settings = store;
    }

    public MyBriefLink MyBrief { get; }

    /// <summary>The source the pilot prefers, from the navigation source setting.</summary>
    public PlanSource PreferredSource => store.Current.NavSource == NavSource.MyBrief ? PlanSource.MyBrief : PlanSource.SimBrief;

    /// <summary>Sets the departure (true) or arrival airport of the plan, starting a typed plan when there is none.</summary>
    public void SetAirport(bool departure, string icao)
    {
        var plan = SimBrief.Current?.Copy() ?? new FlightPlan { Manual = true };
        var code = (icao ?? "").Trim().ToUpperInvariant();
        if (departure) plan.Origin = code;
        else plan.Arrival = code;
        SimBrief.Set(plan);
    }

    /// <summary>The simple mode's plan, from the home page's airline and cruise and the plan's airports; "simple_incomplete" when one is missing.</summary>
    public BackendResult<FlightPlan> PrepareSimpleStart()
    {
        var airline = (planStore.AirlineCode ?? "").Trim().ToUpperInvariant();
        var origin = FlightPlan.IcaoOf(SimBrief.Current?.Origin);
        var arrival = FlightPlan.IcaoOf(SimBrief.Current?.Arrival);
        if (airline.Length != 3 || planStore.CruiseAltitude < 1000 || origin.Length != 4 || arrival.Length != 4)
            return BackendResult<FlightPlan>.Fail("simple_incomplete");
        var plan = new FlightPlan
        {
            Manual = true,
            Airline = airline,
            Callsign = airline,
            Origin = origin,
            Arrival = arrival,
            InitialAltitude = planStore.CruiseAltitude.ToString(Inv),
        };
        SimBrief.Set(plan);
        return BackendResult<FlightPlan>.Ok(plan);
    }

    /// <summary>Fetches the plan from a source for the start.</summary>
    public Task<BackendResult<FlightPlan>> PrepareSimBriefStartAsync(PlanSource source) => TakeAsync(source);

    /// <summary>Replaces the plan with the one the other source holds; "busy" while a fetch runs.</summary>
    public Task<BackendResult<FlightPlan>> SwitchSourceAsync(PlanSource source) => TakeAsync(source);

    /// <summary>Puts a flight into MyBrief.</summary>
    public async Task<BackendResult<bool>> CreateWithMyBriefAsync(MyBriefLink.Request request, CancellationToken token = default)
    {
        var result = await MyBrief.PushAsync(request, token).ConfigureAwait(false);
        if (result.Success) await MyBrief.ProbeAsync().ConfigureAwait(false);
        return result;
    }

    /// <summary>The OFP as plain text: an HTML briefing loses its tags; no plan gives "".</summary>
    public static string OfpText(FlightPlan? plan)
    {
        var ofp = plan?.Ofp ?? "";
        if (ofp.IndexOf('<') < 0) return ofp;
        var text = Regex.Replace(ofp, @"<br\s*/?>|</(p|div|tr|h\d)>", "\n", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, "<[^>]*>", "");
        return WebUtility.HtmlDecode(text).Trim('\r', '\n');
    }

    /// <summary>The SimBrief dispatch page filled with a flight; a cruise of 0 lets SimBrief choose.</summary>
    public static string SimBriefDispatchUrl(string airline, string number, string origin, string destination, int cruiseFeet)
    {
        var host = settings?.Current.SimbriefHost ?? new UserSettings().SimbriefHost;
        var query = new StringBuilder("https://" + host + "/system/dispatch.php?");
        query.Append("airline=").Append(Uri.EscapeDataString((airline ?? "").Trim().ToUpperInvariant()));
        query.Append("&fltnum=").Append(Uri.EscapeDataString((number ?? "").Trim()));
        query.Append("&orig=").Append(Uri.EscapeDataString((origin ?? "").Trim().ToUpperInvariant()));
        query.Append("&dest=").Append(Uri.EscapeDataString((destination ?? "").Trim().ToUpperInvariant()));
        if (cruiseFeet > 0) query.Append("&fl=").Append(cruiseFeet.ToString(Inv));
        return query.ToString();
    }

    private async Task<BackendResult<FlightPlan>> TakeAsync(PlanSource source)
    {
        if (Interlocked.Exchange(ref fetching, 1) == 1) return BackendResult<FlightPlan>.Fail("busy");
        try
        {
            var result = source == PlanSource.MyBrief ? await MyBrief.FetchAsync().ConfigureAwait(false) : await FetchSimBriefAsync().ConfigureAwait(false);
            if (!result.Success) return result;
            var plan = result.Data!;
            if (plan.Airline.Length == 0) return BackendResult<FlightPlan>.Fail("airline_missing");
            if (FlightPlan.IcaoOf(plan.Origin).Length != 4 || FlightPlan.IcaoOf(plan.Arrival).Length != 4)
                return BackendResult<FlightPlan>.Fail("incomplete");
            planStore.AirlineCode = plan.Airline.ToUpperInvariant();
            if (Feet(plan.InitialAltitude) is > 0 and var cruise) planStore.CruiseAltitude = cruise;
            planStore.TransitionAltitude = (int)plan.Ta;
            planStore.TransitionLevel = (int)plan.Tl;
            SimBrief.Set(plan);
            return result;
        }
        finally
        {
            Volatile.Write(ref fetching, 0);
        }
    }

    /// <summary>"35000" or "FL350" in feet; 0 when it does not read.</summary>
    internal static int Feet(string text)
    {
        var digits = new string((text ?? "").Where(char.IsDigit).ToArray());
        if (!int.TryParse(digits, NumberStyles.None, Inv, out var value)) return 0;
        return (text ?? "").TrimStart().StartsWith("FL", StringComparison.OrdinalIgnoreCase) || value < 1000 ? value * 100 : value;
    }

    private async Task<BackendResult<FlightPlan>> FetchSimBriefAsync()
    {
        var user = store.Current.SimbriefUsername.Trim();
        if (user.Length == 0) return BackendResult<FlightPlan>.Fail("no_username");
        try
        {
            var url = new Uri("https://" + store.Current.SimbriefHost + "/api/xml.fetcher.php?json=1&username=" + Uri.EscapeDataString(user));
            using var response = await http.GetAsync(url).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (response.StatusCode is HttpStatusCode.BadRequest or HttpStatusCode.NotFound) return BackendResult<FlightPlan>.Fail("user_not_found");
            if (!response.IsSuccessStatusCode) return BackendResult<FlightPlan>.Fail("network");
            using var ofp = JsonDocument.Parse(text);
            return BackendResult<FlightPlan>.Ok(SimBriefOfp.Read(ofp.RootElement, text));
        }
        catch (JsonException e)
        {
            log.Warning(e, "SimBrief sent an OFP that does not read");
            return BackendResult<FlightPlan>.Fail("incomplete");
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            log.Warning(e, "SimBrief unreachable");
            return BackendResult<FlightPlan>.Fail("network");
        }
    }
}
