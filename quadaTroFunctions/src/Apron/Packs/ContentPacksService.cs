using System.IO.Compression;
using System.Net.Http;
using System.Text.RegularExpressions;
using quadaTro.Core.Replay;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Functions.Apron.Packs;

/// <summary>
/// The apron's content packs (jetway and people models), installed as packages in the simulator's
/// Community folder. A request fetches <c>https://{BackendHost}/packs/{pack}.zip</c> and unpacks it
/// there; it needs a running subscription. The <see cref="HttpClient"/> given to it decides which
/// server answers.
/// </summary>
public sealed class ContentPacksService : ICommunityPackages
{
    private static readonly ILogger log = Log.ForContext<ContentPacksService>();
    private readonly SettingsStore store;
    private readonly HttpClient http;
    /// <summary>
    /// When null, no pack can be installed or found on disk.
    /// </summary>
    private readonly string? community;
    private readonly object gate = new();
    /// <summary>Packs with a state of their own this run (downloading, failed, installed), replaced whole, never changed; the rest are read from disk.</summary>
    private readonly Dictionary<string, ContentPackStatus> states = new(StringComparer.Ordinal);

    public ContentPacksService(SettingsStore store, HttpClient http, string? communityFolder = null)
    {
        this.store = store;
        this.http = http;
        community = communityFolder ?? Core.Sim.SimCommunityFolder.Find();
        // Current is the last instance constructed.
        Current = this;
    }

    public static ContentPacksService? Current { get; private set; }

    public event EventHandler? Changed;

    public ContentPackStatus Status(string pack)
    {
        // A stored state other than Ready wins. A stored Ready is checked against the disk again,
        // since the pack may have been removed.
        lock (gate)
            if (states.TryGetValue(pack, out var s) && s.State != ContentPackState.Ready) return s;
        var dir = community is null ? null : Path.Combine(community, pack);
        if (dir is null || !File.Exists(Path.Combine(dir, "manifest.json")))
            return new ContentPackStatus { Pack = pack, State = ContentPackState.NeverDownloaded };
        bool restart;
        // RestartNeeded is kept only for packs installed during this run.
        lock (gate) restart = states.TryGetValue(pack, out var s) && s.RestartNeeded;
        return new ContentPackStatus
        {
            Pack = pack, State = ContentPackState.Ready, RestartNeeded = restart,
            TotalBytes = Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length),
        };
    }

    /// <summary>Fetches the pack unless it is installed already, and tells how that ended.</summary>
    public CommunityPackageSync Sync(string pack)
    {
        // Blocks until the download and install have ended.
        if (Status(pack).State != ContentPackState.Ready) RequestAsync(pack).GetAwaiter().GetResult();
        var status = Status(pack);
        return new CommunityPackageSync { Status = status.State + (status.Error is { Length: > 0 } e ? ": " + e : "") };
    }

    /// <summary>Starts fetching the pack; <see cref="Changed"/> tells how it goes.</summary>
    public void Request(string pack) => _ = RequestAsync(pack);

    internal async Task RequestAsync(string pack)
    {
        lock (gate)
        {
            // A second request while one is downloading returns at once; any other state is
            // replaced.
            if (states.TryGetValue(pack, out var now) && now.State == ContentPackState.Downloading) return;
            states[pack] = new ContentPackStatus { Pack = pack, State = ContentPackState.Downloading };
        }
        Raise();
        ContentPackStatus result;
        try
        {
            // The subscription is checked first, before the pack name or folder.
            if (!SubscriptionStatus.IsActive()) result = new() { Pack = pack, State = ContentPackState.NeedsSubscription };
            else if (community is null || !Regex.IsMatch(pack, "^[a-z0-9-]+$"))
                result = new() { Pack = pack, State = ContentPackState.Failed, Error = "The simulator's Community folder was not found." };
            else result = await InstallAsync(pack, community).ConfigureAwait(false);
        }
        catch (Exception e) when (e is HttpRequestException or IOException or InvalidDataException or UnauthorizedAccessException or TaskCanceledException)
        {
            log.Warning(e, "Content pack {Pack} failed", pack);
            result = new() { Pack = pack, State = ContentPackState.Failed, Error = e.Message };
        }
        lock (gate) states[pack] = result;
        Raise();
    }

    private async Task<ContentPackStatus> InstallAsync(string pack, string folder)
    {
        using var answer = await http.GetAsync(new Uri("https://" + store.Current.BackendHost + "/packs/" + pack + ".zip")).ConfigureAwait(false);
        if (!answer.IsSuccessStatusCode)
            return new() { Pack = pack, State = ContentPackState.Failed, Error = "The pack server answered " + (int)answer.StatusCode + "." };
        var bytes = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        // Both counts equal the body size, because the whole body is read before this update.
        lock (gate) states[pack] = new() { Pack = pack, State = ContentPackState.Downloading, DownloadBytes = bytes.Length, DownloadedBytes = bytes.Length };
        Raise();
        var target = Path.Combine(folder, pack);
        // The pack is unpacked beside the target first, so a broken archive or one without a
        // manifest leaves the installed pack as it was.
        var temp = target + ".part";
        if (Directory.Exists(temp)) Directory.Delete(temp, true);
        using (var zip = new ZipArchive(new MemoryStream(bytes))) zip.ExtractToDirectory(temp);
        if (!File.Exists(Path.Combine(temp, "manifest.json"))) throw new InvalidDataException("The pack has no manifest.");
        // Between this delete and the move, the pack is absent from the Community folder.
        if (Directory.Exists(target)) Directory.Delete(target, true);
        Directory.Move(temp, target);
        // The simulator only loads Community packages at start, which is what RestartNeeded
        // reports.
        return new() { Pack = pack, State = ContentPackState.Ready, RestartNeeded = true };
    }

    private void Raise() => Changed?.Invoke(this, EventArgs.Empty);
}
