using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using quadaTro.Core.Diagnostics;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Update;

namespace quadaTro.Functions.Diagnostics;

/// <summary>
/// Sends bug reports: a multipart post to <c>https://{BackendHost}/bugreport</c> with the text,
/// contact, program version, this session's log (<see cref="SessionLog"/>) when asked and the
/// screenshots. The answer is <c>{"ok", "reportId", "code", "message"}</c>. Reports need a running
/// subscription, as the settings section does.
/// </summary>
public sealed class BugReportService
{
    private readonly SettingsStore store;
    private readonly HttpClient http;

    public BugReportService(SettingsStore store, HttpClient http)
    {
        this.store = store;
        this.http = http;
    }

    /// <summary>The licence e-mail, offered as the contact.</summary>
    public string AccountEmail => store.Current.ActivationEmail;

    public async Task<BugReportResult> SubmitAsync(BugReportRequest request)
    {
        // Both checks run before anything is built or sent.
        if (string.IsNullOrWhiteSpace(request.Description)) return new BugReportResult(false, Code: "empty_description");
        if (!SubscriptionStatus.IsActive()) return new BugReportResult(false, Code: "subscription_required");
        // Disposing the form also disposes the parts added to it.
        using var form = new MultipartFormDataContent
        {
            { new StringContent(request.Description, Encoding.UTF8), "description" },
            { new StringContent(request.Contact ?? "", Encoding.UTF8), "contact" },
            { new StringContent(AppUpdater.CurrentVersion, Encoding.UTF8), "version" },
        };
        if (request.IncludeLog)
        {
            var lines = SessionLog.Lines();
            // Invariant culture keeps the count plain digits whatever the locale.
            form.Add(new StringContent(lines.Length.ToString(System.Globalization.CultureInfo.InvariantCulture)), "logLines");
            form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, lines))), "log", "session.log");
        }
        foreach (var shot in request.Screenshots)
        {
            var image = new ByteArrayContent(shot.Value);
            // Every screenshot is labelled JPEG whatever its bytes; the key is its file name.
            image.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
            form.Add(image, "screenshots", shot.Key);
        }
        try
        {
            using var response = await http.PostAsync($"https://{store.Current.BackendHost}/bugreport", form).ConfigureAwait(false);
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            JsonNode? answer = null;
            // A body that isn't JSON leaves answer null; the code then falls back to the HTTP
            // status, e.g. "http_502".
            try { answer = JsonNode.Parse(body); } catch (System.Text.Json.JsonException) { }
            var ok = response.IsSuccessStatusCode && ((bool?)answer?["ok"] ?? false);
            var id = (string?)answer?["reportId"] ?? "";
            // Success needs a 2xx status, "ok" true and a non-empty report id.
            if (ok && id.Length > 0) return new BugReportResult(true, id);
            return new BugReportResult(false, "", (string?)answer?["code"] ?? "http_" + (int)response.StatusCode, (string?)answer?["message"] ?? "");
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            return new BugReportResult(false, "", "network", e.GetBaseException().Message);
        }
    }
}
