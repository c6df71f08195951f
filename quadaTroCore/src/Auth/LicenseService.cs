using System.Net.Http;
using System.Text;
using System.Text.Json;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Core.Auth;

/// <summary>
/// The licence client. Each request is a JSON post to https://{BackendHost}/license/{action};
/// the answer (<c>ok</c>, <c>reason</c>, <c>message</c>, <c>kind</c>, …) becomes a <see cref="LicenseInfo"/>.
/// The <see cref="HttpClient"/> given to it decides which server answers.
/// </summary>
public sealed class LicenseService : ILicenseService
{
    /// <summary>How long an unreachable server is left alone before verification runs again.</summary>
    internal static TimeSpan RetryDelay = TimeSpan.FromSeconds(30);

    private static readonly ILogger log = Log.ForContext<LicenseService>();
    private readonly SettingsStore store;
    private readonly HttpClient http;
    private int retryPending;

    public LicenseService(SettingsStore store, HttpClient http)
    {
        this.store = store;
        this.http = http;
    }

    private UserSettings Settings => store.Current;

    public async Task<LicenseInfo> VerifyAsync()
    {
        string email = Settings.ActivationEmail.Trim(), code = Settings.ActivationCode.Trim();
        var info = email.Length == 0 || code.Length == 0
            ? new LicenseInfo { Problem = LicenseProblem.NoCredentials }
            : await AskAsync("verify", ("email", email), ("code", code)).ConfigureAwait(false);
        License.Set(info);
        if (info.Problem == LicenseProblem.BackendUnreachable) RetryLater();
        return info;
    }

    public async Task<LicenseInfo> RedeemAsync(string email, string code, string invite)
    {
        var info = await AskAsync("redeem", ("email", email), ("code", code), ("invite", invite)).ConfigureAwait(false);
        info = info with { InviteAttempted = invite.Length > 0 };
        // A refusal leaves the licence and the stored credentials as they were.
        if (info.Problem == LicenseProblem.None && !string.IsNullOrEmpty(info.LicenseKey))
        {
            Settings.ActivationEmail = email;
            Settings.ActivationCode = info.LicenseKey!;
            if (info.IsPurchased) License.Set(info);
        }
        return info;
    }

    public async Task<LicenseInfo> SubscribeAsync(string code)
    {
        var info = await AskAsync("subscribe", ("email", Settings.ActivationEmail), ("code", Settings.ActivationCode), ("subscription", code)).ConfigureAwait(false);
        if (info.Problem == LicenseProblem.None) License.Set(info);
        return info;
    }

    public async Task<LicenseInfo> LogoutAsync()
    {
        var info = await AskAsync("logout", ("email", Settings.ActivationEmail), ("code", Settings.ActivationCode)).ConfigureAwait(false);
        if (info.Problem != LicenseProblem.None) return info;
        info = new LicenseInfo { Released = true };
        License.Set(info);
        return info;
    }

    public void ReleaseOnExit(int timeoutMs)
    {
        // Only a verified licence holds a seat.
        if (!License.Current.IsPurchased) return;
        AskAsync("release", ("email", Settings.ActivationEmail), ("code", Settings.ActivationCode)).Wait(timeoutMs);
    }

    /// <summary>One verification after <see cref="RetryDelay"/>, if the server is still unreachable by then.</summary>
    private void RetryLater()
    {
        if (Interlocked.Exchange(ref retryPending, 1) == 1) return;
        Task.Delay(RetryDelay).ContinueWith(_ =>
        {
            Volatile.Write(ref retryPending, 0);
            if (License.Current.Problem == LicenseProblem.BackendUnreachable) _ = VerifyAsync();
        }, TaskScheduler.Default);
    }

    private async Task<LicenseInfo> AskAsync(string action, params (string Name, string Value)[] fields)
    {
        var body = fields.Append((Name: "device", Value: Environment.MachineName)).ToDictionary(f => f.Name, f => f.Value);
        try
        {
            var url = new Uri("https://" + Settings.BackendHost + "/license/" + action);
            using var content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            using var response = await http.PostAsync(url, content).ConfigureAwait(false);
            using var answer = JsonDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            return Read(answer.RootElement);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException or UriFormatException or InvalidOperationException)
        {
            log.Warning(e, "Licence server unreachable ({Action})", action);
            return new LicenseInfo { Problem = LicenseProblem.BackendUnreachable };
        }
    }

    private static LicenseInfo Read(JsonElement answer)
    {
        bool Flag(string name) => answer.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.True;
        string Text(string name) => answer.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString()! : "";
        string[] List(string name) => answer.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.Array
            ? [.. v.EnumerateArray().Select(e => e.GetString() ?? "")]
            : [];

        var info = new LicenseInfo { Message = Text("message"), LicenseKey = Text("key"), InviteOk = Flag("invite_ok"), InviteReason = Text("invite_reason") };
        if (!Flag("ok"))
            return info with { Problem = Text("reason") == "refused" ? LicenseProblem.Refused : LicenseProblem.Unverifiable };
        return info with
        {
            Kind = Text("kind") switch { "permanent" => LicenseKind.Permanent, "subscription" => LicenseKind.Licensed, _ => LicenseKind.Unlicensed },
            IsTrial = Flag("trial"),
            SubscriptionActive = Flag("subscription"),
            SubscriptionExpiresDate = Text("expires"),
            SubscriptionDaysLeft = Text("days_left"),
            MyBriefActive = Flag("mybrief"),
            Dlcs = List("dlc"),
            Voices = List("voices"),
        };
    }
}
