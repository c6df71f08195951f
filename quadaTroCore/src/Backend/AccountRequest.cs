using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Auth;
using quadaTro.Core.Settings;
using Serilog;

namespace quadaTro.Core.Backend;

/// <summary>
/// A request of the signed-in account to the program's own back end (the cloud backups): a JSON
/// post to https://{BackendHost}/{path} with the account's email and code, for a running subscription.
/// </summary>
public static class AccountRequest
{
    private static readonly ILogger log = Log.ForContext(typeof(AccountRequest));

    /// <summary>An account is signed in: a purchased licence with its email.</summary>
    public static bool SignedIn(UserSettings settings) => License.Current.IsPurchased && settings.ActivationEmail.Trim().Length > 0;

    /// <summary>
    /// The answer's object; null with why it is missing ("not_subscribed", "not_signed_in",
    /// "network_error" or "bad_response") and a message.
    /// </summary>
    public static async Task<(JsonObject? Answer, string Code, string Message)> PostAsync(HttpClient http, UserSettings settings, string path, JsonObject body)
    {
        if (!SubscriptionStatus.IsActive()) return (null, "not_subscribed", "");
        if (!SignedIn(settings)) return (null, "not_signed_in", "");
        body["email"] = settings.ActivationEmail.Trim();
        body["code"] = settings.ActivationCode.Trim();
        try
        {
            using var content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");
            using var response = await http.PostAsync($"https://{settings.BackendHost}/{path}", content).ConfigureAwait(false);
            // An answer without a body has no content under .NET Framework.
            var text = response.Content == null ? "" : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode && text.Trim().Length == 0)
                return (null, "network_error", ((int)response.StatusCode).ToString());
            return (JsonNode.Parse(text) as JsonObject ?? throw new JsonException("not an object"), "", "");
        }
        catch (HttpRequestException e)
        {
            log.Warning(e, "Back end {Path} unreachable", path);
            return (null, "network_error", e.Message);
        }
        catch (JsonException e)
        {
            return (null, "bad_response", e.Message);
        }
    }
}
