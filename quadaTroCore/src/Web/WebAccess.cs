using System.ComponentModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Core.Web;

/// <summary>
/// The built-in HTTP/WebSocket server: one thread accepts, each connection gets its own thread
/// and one request. It follows <c>WebAccessEnabled</c> and restarts when the address or port changes.
/// </summary>
public sealed class WebAccess : IWebAccess
{
    /// <summary>
    /// The request line and headers must fit in 16 KiB, or the request gets a 400.
    /// </summary>
    private const int MaxHeadBytes = 16 * 1024;
    private static readonly ILogger log = Log.ForContext<WebAccess>();
    private readonly UserSettings settings;
    /// <summary>
    /// Paths match without regard to case, both exact and by prefix.
    /// </summary>
    private readonly Dictionary<string, Action<HttpConnection>> routes = new(StringComparer.OrdinalIgnoreCase);
    private readonly object gate = new();
    private TcpListener? listener;
    private IReadOnlyList<string> urls = [];

    public WebAccess(SettingsStore store)
    {
        // The settings object is kept from construction on; its PropertyChanged events drive
        // start, stop and restart.
        settings = store.Current;
        settings.PropertyChanged += OnSettingChanged;
        if (settings.WebAccessEnabled)
        {
            Start();
        }
    }

    public bool Running => listener != null;

    public IReadOnlyList<string> Urls => urls;

    public string? LastError { get; private set; }

    public event EventHandler? StateChanged;

    public void Map(string path, Action<HttpConnection> handler)
    {
        lock (routes)
        {
            routes[path] = handler;
        }
    }

    public void Start()
    {
        lock (gate)
        {
            if (listener != null)
            {
                return;
            }
            try
            {
                // A bad address throws FormatException, and a port out of range throws
                // ArgumentOutOfRangeException; both end up in LastError.
                var address = IPAddress.Parse(settings.WebAccessAddress);
                var started = new TcpListener(address, settings.WebAccessPort);
                started.Start();
                // The field is set only after Start succeeded, so Running never reports a listener
                // that failed to bind.
                listener = started;
                // The port is read back from the bound socket, so a configured port of 0 shows the
                // port the system chose.
                urls = UrlsFor(address, ((IPEndPoint)started.LocalEndpoint).Port);
                LastError = null;
                // The loop gets this listener, not the field, so a Stop followed by a Start ends
                // the old loop and never feeds it the new listener.
                new Thread(() => AcceptLoop(started)) { IsBackground = true, Name = "WebAccess" }.Start();
                log.Information("Web access listening on {Urls}", string.Join(", ", urls));
            }
            catch (Exception e) when (e is SocketException or FormatException or ArgumentException)
            {
                LastError = e.Message;
                log.Warning(e, "Web access could not start on {Address}:{Port}", settings.WebAccessAddress, settings.WebAccessPort);
            }
        }
        // Raised outside the lock, and also on failure, so watchers see LastError.
        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    public void Stop()
    {
        lock (gate)
        {
            if (listener == null)
            {
                return;
            }
            // Stopping makes the blocked AcceptTcpClient throw, which ends AcceptLoop.
            listener.Stop();
            listener = null;
            urls = [];
        }
        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnSettingChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(UserSettings.WebAccessEnabled):
                if (settings.WebAccessEnabled) Start(); else Stop();
                break;
            // While stopped, the new address or port is simply used by the next Start.
            case nameof(UserSettings.WebAccessPort) or nameof(UserSettings.WebAccessAddress) when Running:
                Stop();
                Start();
                break;
        }
    }

    /// <summary>Loopback or one address gives one URL; "any" gives one per address of this machine's network interfaces.</summary>
    private static IReadOnlyList<string> UrlsFor(IPAddress address, int port)
    {
        IEnumerable<IPAddress> hosts = [address];
        // For "any", the list holds the IPv4 addresses of interfaces that are up and not loopback;
        // it may be empty.
        if (address.Equals(IPAddress.Any))
        {
            hosts = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(u => u.Address))
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork);
        }
        return hosts.Select(a => $"http://{a}:{port}/").ToList();
    }

    private void AcceptLoop(TcpListener from)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = from.AcceptTcpClient();
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException or InvalidOperationException)
            {
                return; // stopped
            }
            new Thread(() => Serve(client)) { IsBackground = true, Name = "WebAccess client" }.Start();
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                var stream = client.GetStream();
                var head = ReadHead(stream);
                var request = head == null ? null : HttpRequest.Parse(head);
                // An unreadable head still gets a connection, with an empty request, so that
                // Respond can answer 400.
                var connection = new HttpConnection(stream, request ?? new HttpRequest(), client.Client.RemoteEndPoint?.ToString() ?? "");
                if (request == null)
                {
                    connection.Respond(HttpResponse.Text("bad request", "text/plain; charset=utf-8", 400));
                    return;
                }
                var handler = Route(request.Path);
                if (handler == null)
                {
                    connection.Respond(HttpResponse.NotFound());
                    return;
                }
                handler(connection);
                // A handler that neither responds nor upgrades gets a 404. The client is disposed
                // once the handler returns, so a WebSocket must be served to its end inside the
                // handler.
                if (!connection.Answered)
                {
                    connection.Respond(HttpResponse.NotFound());
                }
            }
            catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException)
            {
                log.Debug(e, "Web access connection ended");
            }
            catch (Exception e)
            {
                log.Error(e, "Web access handler failed");
            }
        }
    }

    /// <summary>An exact match, else the longest mapped path ending in '/' that starts the request path.</summary>
    private Action<HttpConnection>? Route(string path)
    {
        lock (routes)
        {
            if (routes.TryGetValue(path, out var exact))
            {
                return exact;
            }
            // With "/api/" and "/api/ws/" mapped, "/api/ws/x" goes to "/api/ws/".
            return routes
                .Where(r => r.Key.EndsWith("/", StringComparison.Ordinal) && path.StartsWith(r.Key, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(r => r.Key.Length)
                .Select(r => r.Value)
                .FirstOrDefault();
        }
    }

    /// <summary>The request line and headers up to the blank line; null when the client sent none.</summary>
    private static string? ReadHead(Stream stream)
    {
        var bytes = new List<byte>(1024);
        // Read byte by byte, so nothing after the blank line is taken from the stream.
        while (bytes.Count < MaxHeadBytes)
        {
            var b = stream.ReadByte();
            if (b < 0)
            {
                return null;
            }
            bytes.Add((byte)b);
            var n = bytes.Count;
            if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
            {
                // The closing CRLF CRLF is left out of the text. Returns null when the stream ends
                // or 16 KiB pass without a blank line.
                return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
            }
        }
        return null;
    }
}
