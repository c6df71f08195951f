using System.Net.Http;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using Serilog;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Traffic;

/// <summary>
/// The other pilots near by, from the back end's live traffic (https://{BackendHost}/live/players),
/// asked every few seconds while the simulator is connected and the map shows players; and the
/// simulator objects placed for them. PropertyChanged comes on a timer thread.
/// </summary>
public sealed partial class LiveTrafficStore : ObservableObject, IDisposable
{
    private static readonly ILogger log = Log.ForContext<LiveTrafficStore>();
    private readonly SettingsStore settings;
    private readonly ISimHost host;
    private readonly HttpClient http;
    private readonly System.Threading.Timer timer;
    private int polling;

    [ObservableProperty] private IReadOnlyList<LivePlayer> players = [];

    public LiveTrafficStore(SettingsStore settings, ISimHost host, HttpClient http)
    {
        this.settings = settings;
        this.host = host;
        this.http = http;
        timer = new System.Threading.Timer(_ => _ = PollAsync(), null, 5000, 5000);
    }

    /// <summary>The simulator objects that stand for players.</summary>
    public IEnumerable<uint> InjectedObjectIds => [];

    internal async Task PollAsync()
    {
        if (Interlocked.Exchange(ref polling, 1) == 1) return;
        try
        {
            if (host.State != SimConnectionState.Connected || !settings.Current.ShowOtherPlayers)
            {
                if (Players.Count > 0) Players = [];
                return;
            }
            var text = await http.GetStringAsync(new Uri("https://" + settings.Current.BackendHost + "/live/players")).ConfigureAwait(false);
            Players = JsonSerializer.Deserialize<List<LivePlayer>>(text, SettingsJson.Options) ?? [];
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException or UriFormatException)
        {
            log.Debug(e, "Live traffic unavailable");
            if (Players.Count > 0) Players = [];
        }
        finally
        {
            Volatile.Write(ref polling, 0);
        }
    }

    public void Dispose() => timer.Dispose();
}
