using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using quadaTro.Core.Auth;
using quadaTro.Core.Backend;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;
using License = quadaTro.Core.Auth.License;

namespace quadaTro.Core.Plan;

/// <summary>
/// The link to the pilot's MyBrief, the briefing kept with the licence on the program's own back
/// end (https://{BackendHost}/mybrief/…). It is only there while the licence grants MyBrief.
/// <see cref="Changed"/> comes on the thread that probed.
/// </summary>
public sealed class MyBriefLink
{
    /// <summary>
    /// Logs under this class's name, so MyBrief warnings can be filtered apart from other back-end
    /// traffic.
    /// </summary>
    private static readonly ILogger log = Log.ForContext<MyBriefLink>();
    private readonly SettingsStore store;
    private readonly HttpClient http;

    public MyBriefLink(SettingsStore store, HttpClient http)
    {
        this.store = store;
        this.http = http;
    }

    /// <summary>A flight to put into MyBrief, which then plans it.</summary>
    public sealed class Request
    {
        public string Airline { get; set; } = "";
        public string FlightNumber { get; set; } = "";
        public string Callsign { get; set; } = "";
        public string Aircraft { get; set; } = "";
        public string Origin { get; set; } = "";
        public string Destination { get; set; } = "";
        /// <summary>0 lets MyBrief choose.</summary>
        public int CruiseFeet { get; set; }
    }

    /// <summary>True after a probe reached MyBrief.</summary>
    public bool Connected { get; private set; }

    /// <summary>The plan MyBrief holds, as "CCA981 ZBAA → KJFK"; empty when none.</summary>
    public string PlanSummary { get; private set; } = "";

    public event Action? Changed;

    /// <summary>Asks MyBrief whether it is there and what plan it holds; false without the licence's MyBrief.</summary>
    public async Task<bool> ProbeAsync()
    {
        var connected = false;
        var summary = "";
        if (License.Current.MyBriefActive)
        {
            // No token is passed, so the probe cannot be cancelled. Only the HttpClient's own
            // timeout bounds it.
            var answer = await GetAsync("plan/summary", CancellationToken.None).ConfigureAwait(false);
            // A 404 still counts as reached, because MyBrief answered but holds no plan. GetAsync
            // gives no other failure reason than "mybrief_offline", and that one leaves this
            // false.
            connected = answer.Reason is "" or "mybrief_no_plan";
            if (answer.Success && answer.Data!.RootElement.TryGetProperty("summary", out var s) && s.ValueKind == JsonValueKind.String)
                summary = s.GetString()!;
            // Data is null on failure. A 404, or a missing or non-string "summary", leaves the
            // summary empty.
            answer.Data?.Dispose();
        }
        // Without the licence both fall back to false and empty. Losing the licence raises Changed
        // once, and later probes stay quiet.
        var changed = connected != Connected || summary != PlanSummary;
        Connected = connected;
        PlanSummary = summary;
        if (changed) Changed?.Invoke();
        return connected;
    }

    /// <summary>The plan MyBrief holds, marked as from MyBrief.</summary>
    public async Task<BackendResult<FlightPlan>> FetchAsync()
    {
        if (!License.Current.MyBriefActive) return BackendResult<FlightPlan>.Fail("mybrief_offline");
        var answer = await GetAsync("plan", CancellationToken.None).ConfigureAwait(false);
        if (!answer.Success) return BackendResult<FlightPlan>.Fail(answer.Reason, answer.Message);
        // Disposed on every return below, including the JsonException path.
        using var document = answer.Data!;
        try
        {
            var plan = document.RootElement.Deserialize<FlightPlan>(SettingsJson.Options);
            if (plan == null) return BackendResult<FlightPlan>.Fail("mybrief_no_plan");
            // Overwrites any Source or Manual the JSON carried, so a fetched plan always reads as
            // from MyBrief.
            plan.Source = PlanSource.MyBrief;
            plan.Manual = false;
            return BackendResult<FlightPlan>.Ok(plan);
        }
        catch (JsonException e)
        {
            log.Warning(e, "MyBrief sent a plan that does not read");
            // MyBrief was reached but the plan could not be read, so this is "incomplete" rather
            // than "mybrief_offline".
            return BackendResult<FlightPlan>.Fail("incomplete");
        }
    }

    /// <summary>Puts a flight into MyBrief.</summary>
    public async Task<BackendResult<bool>> PushAsync(Request request, CancellationToken token)
    {
        if (!License.Current.MyBriefActive) return BackendResult<bool>.Fail("mybrief_offline");
        try
        {
            // Default serializer options, so keys go out as the Request property names are spelled
            // (Airline, FlightNumber, …).
            using var content = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json");
            using var response = await http.PostAsync(Url("flight"), content, token).ConfigureAwait(false);
            // Read before the status test so that a refusal can carry the back end's "message".
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (response.IsSuccessStatusCode) return BackendResult<bool>.Ok(true);
            return BackendResult<bool>.Fail("mybrief_refused", MessageOf(text));
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            log.Warning(e, "MyBrief unreachable (push)");
            // HttpClient timeouts also throw TaskCanceledException. Only the caller's own token
            // turns the result into "cancelled".
            return BackendResult<bool>.Fail(token.IsCancellationRequested ? "cancelled" : "mybrief_offline");
        }
    }

    private Uri Url(string path) => new("https://" + store.Current.BackendHost + "/mybrief/" + path);

    /// <summary>A JSON answer, or "mybrief_offline" (unreachable) / "mybrief_no_plan" (nothing there).</summary>
    private async Task<BackendResult<JsonDocument>> GetAsync(string path, CancellationToken token)
    {
        try
        {
            using var response = await http.GetAsync(Url(path), token).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Tested before success: 404 means no plan, not offline. Any other failing status
            // reads as offline.
            if (response.StatusCode == HttpStatusCode.NotFound) return BackendResult<JsonDocument>.Fail("mybrief_no_plan");
            if (!response.IsSuccessStatusCode) return BackendResult<JsonDocument>.Fail("mybrief_offline", MessageOf(text));
            // The caller owns the document and must dispose it. A body that is not JSON is caught
            // below and also reads as offline.
            return BackendResult<JsonDocument>.Ok(JsonDocument.Parse(text));
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException or UriFormatException)
        {
            log.Warning(e, "MyBrief unreachable ({Path})", path);
            return BackendResult<JsonDocument>.Fail("mybrief_offline");
        }
    }

    /// <summary>
    /// Takes a string "message" from an error body. Returns "" when the body is not JSON or has no
    /// such string.
    /// </summary>
    private static string MessageOf(string text)
    {
        try
        {
            using var doc = JsonDocument.Parse(text);
            return doc.RootElement.TryGetProperty("message", out var m) && m.ValueKind == JsonValueKind.String ? m.GetString()! : "";
        }
        catch (JsonException) { return ""; }
    }
}
