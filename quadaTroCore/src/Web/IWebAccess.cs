namespace quadaTro.Core.Web;

/// <summary>
/// The built-in web server (remote mirror, flight info bar, panels): runs while
/// <c>WebAccessEnabled</c> is set, on <c>WebAccessAddress</c>:<c>WebAccessPort</c>.
/// </summary>
public interface IWebAccess
{
    bool Running { get; }

    /// <summary>The addresses browsers reach the server at, e.g. <c>http://127.0.0.1:5173/</c>; empty while stopped.</summary>
    IReadOnlyList<string> Urls { get; }

    /// <summary>Why the last start failed; null after a good start.</summary>
    string? LastError { get; }

    /// <summary>Raised on the server's threads when it starts or stops.</summary>
    event EventHandler? StateChanged;

    /// <summary>
    /// Serves <paramref name="path"/> with <paramref name="handler"/>, called on the connection's
    /// thread. A path ending in '/' also serves everything below it; the longest match wins.
    /// </summary>
    void Map(string path, Action<HttpConnection> handler);

    void Start();

    void Stop();
}
