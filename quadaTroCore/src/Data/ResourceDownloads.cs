using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Settings;
using quadaTro.Core.State;

namespace quadaTro.Core.Data;

/// <summary>
/// Resource-pack client. The list comes from <c>https://{BackendHost}/resources</c>
/// (<c>{"items":[{"id","titleKey","optional","subscriptionOnly","size","version","url"}]}</c>);
/// each pack downloads to <c>{DataDirectory}/{id}</c>, and the versions installed are kept in
/// <c>resources.json</c> there. Downloads need a purchase, and subscription-only packs a running
/// subscription.
/// </summary>
public sealed class ResourceDownloads : IResourceDownloads
{
    private readonly SettingsStore store;
    private readonly HttpClient http;
    private List<ResourceItem> items = new();

    public ResourceDownloads(SettingsStore store, HttpClient http, string? dataDirectory = null)
    {
        this.store = store;
        this.http = http;
        DataDirectory = dataDirectory ?? AppData.Directory;
    }

    /// <summary>
    /// Raised on whichever thread a download resumes on, because the awaits here use
    /// ConfigureAwait(false).
    /// </summary>
    public event Action? Changed;
    public IReadOnlyList<ResourceItem> Items => items;
    public string DataDirectory { get; }
    private string InstalledPath => Path.Combine(DataDirectory, "resources.json");

    public async Task RefreshAsync()
    {
        // An HTTP failure throws before items is touched, so the previous list stays.
        var text = await http.GetStringAsync($"https://{store.Current.BackendHost}/resources").ConfigureAwait(false);
        var installed = Installed();
        var list = new List<ResourceItem>();
        foreach (var node in JsonNode.Parse(text)?["items"]?.AsArray() ?? new JsonArray())
        {
            if (node is null) continue;
            var item = new ResourceItem
            {
                Id = (string?)node["id"] ?? "",
                TitleKey = (string?)node["titleKey"] ?? "",
                Optional = (bool?)node["optional"] ?? false,
                SubscriptionOnly = (bool?)node["subscriptionOnly"] ?? false,
                Size = (long?)node["size"] ?? 0,
                Version = (string?)node["version"] ?? "",
                Url = (string?)node["url"] ?? "",
            };
            if (item.Id.Length == 0) continue;
            // No URL means Unavailable even when installed. A recorded version without its file
            // counts as NotInstalled. Versions compare as exact strings. A refresh turns
            // PendingRestart back into Downloaded.
            item.State = item.Url.Length == 0 ? ResourceState.Unavailable
                : !installed.TryGetValue(item.Id, out var version) || !File.Exists(Path.Combine(DataDirectory, item.Id)) ? ResourceState.NotInstalled
                : version == item.Version ? ResourceState.Downloaded : ResourceState.UpdateAvailable;
            list.Add(item);
        }
        items = list;
        Changed?.Invoke();
    }

    public Task RedownloadAsync(string id) => DownloadAsync(id);

    public async Task DownloadAllAsync()
    {
        // States are checked before the first download starts. The first failure throws, and the
        // rest are not fetched.
        foreach (var item in items.Where(i => i.State is ResourceState.NotInstalled or ResourceState.Failed or ResourceState.UpdateAvailable or ResourceState.Partial
                                              && Allowed(i)).ToList())
            await DownloadAsync(item.Id).ConfigureAwait(false);
    }

    private static bool Allowed(ResourceItem item) =>
        SubscriptionStatus.IsPurchased() && (!item.SubscriptionOnly || SubscriptionStatus.IsActive());

    public async Task DownloadAsync(string id)
    {
        var item = items.FirstOrDefault(i => i.Id == id) ?? throw new InvalidOperationException("Unknown resource " + id);
        // Permission is checked before state, so an item that is not allowed throws even when it
        // is Unavailable or already downloading.
        if (!Allowed(item)) throw new InvalidOperationException(item.SubscriptionOnly ? "A subscription is required." : "A purchase is required.");
        if (item.State is ResourceState.Downloading or ResourceState.Unavailable) return;
        item.State = ResourceState.Downloading;
        item.Percent = 0;
        Changed?.Invoke();
        var target = Path.Combine(DataDirectory, item.Id);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            using (var response = await http.GetAsync(item.Url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                // Content-Length is used, else the catalogue size; with neither, the percent stays
                // 0. For example, 40,960 of 163,840 bytes gives 25.
                var total = response.Content.Headers.ContentLength ?? item.Size;
                using var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                // The body goes to a .part file, so the target is replaced only once the whole
                // body has arrived.
                using var file = File.Create(target + ".part");
                var buffer = new byte[81920];
                long done = 0;
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                {
                    await file.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                    done += read;
                    var percent = total > 0 ? (int)Math.Min(100, done * 100 / total) : 0;
                    // Changed fires only when the whole percent moves, so at most about a hundred
                    // times per download.
                    if (percent != item.Percent) { item.Percent = percent; Changed?.Invoke(); }
                }
            }
            // The two-argument File.Move does not overwrite, so the old file goes first. The .part
            // file was closed when the using block ended.
            if (File.Exists(target)) File.Delete(target);
            File.Move(target + ".part", target);
            var installed = Installed();
            installed[item.Id] = item.Version;
            File.WriteAllText(InstalledPath, JsonSerializer.Serialize(installed));
            // The data files are read once, on first use (NavData), so a download takes effect after a restart.
            item.State = ResourceState.PendingRestart;
        }
        catch (Exception)
        {
            item.State = ResourceState.Failed;
            throw;
        }
        finally { Changed?.Invoke(); }
    }

    private Dictionary<string, string> Installed()
    {
        try
        {
            // Only a JSON error yields an empty map; a read error reaches the caller.
            return File.Exists(InstalledPath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(InstalledPath)) ?? new()
                : new();
        }
        catch (JsonException) { return new(); }
    }
}
