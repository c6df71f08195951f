using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using quadaTro.Core.Auth;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Core.Ads;

/// <summary>
/// The ad client: asks https://{BackendHost}/ads for the current creative (<c>click</c>, <c>pages</c>,
/// <c>corner</c>, each page <c>url</c> and <c>click</c>). A purchased licence sees no ads.
/// </summary>
public sealed class AdService : IAdService
{
    private static readonly ILogger log = Log.ForContext<AdService>();
    private readonly SettingsStore store;
    private readonly HttpClient http;

    public AdService(SettingsStore store, HttpClient http)
    {
        this.store = store;
        this.http = http;
    }

    public async Task<AdCreative?> NextAsync()
    {
        if (License.Current.IsPurchased) return null;
        try
        {
            var text = await http.GetStringAsync(new Uri("https://" + store.Current.BackendHost + "/ads")).ConfigureAwait(false);
            using var answer = JsonDocument.Parse(text);
            var root = answer.RootElement;
            return new AdCreative { ClickUrl = Text(root, "click"), Pages = Pages(root, "pages"), CornerPages = Pages(root, "corner") };
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException or UriFormatException or InvalidOperationException)
        {
            log.Warning(e, "Ad server unreachable");
            return null;
        }
    }

    public bool OpenLink(AdCreative ad)
    {
        if (ad.ClickUrl.Length == 0) return false;
        try { Process.Start(ad.ClickUrl)?.Dispose(); return true; }
        catch (Exception e) when (e is System.ComponentModel.Win32Exception or InvalidOperationException) { return false; }
    }

    private static string Text(JsonElement e, string name) =>
        e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString()! : "";

    private static AdPage[] Pages(JsonElement e, string name) =>
        e.TryGetProperty(name, out var list) && list.ValueKind == JsonValueKind.Array
            ? [.. list.EnumerateArray().Select(p => new AdPage { Url = Text(p, "url"), ClickUrl = Text(p, "click") })]
            : [];
}
