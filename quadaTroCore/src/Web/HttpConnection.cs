using System.Security.Cryptography;
using System.Text;

namespace quadaTro.Core.Web;

/// <summary>One HTTP request on its own connection: answered once with <see cref="Respond"/>, or upgraded with <see cref="AcceptWebSocket"/>.</summary>
public sealed class HttpConnection
{
    /// <summary>
    /// The fixed GUID of RFC 6455, appended to the client's key before hashing.
    /// </summary>
    private const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
    private readonly Stream stream;

    internal HttpConnection(Stream stream, HttpRequest request, string remote)
    {
        this.stream = stream;
        Request = request;
        Remote = remote;
    }

    public HttpRequest Request { get; }

    /// <summary>The client's address and port.</summary>
    public string Remote { get; }

    /// <summary>True once a response went out or the connection became a WebSocket.</summary>
    public bool Answered { get; private set; }

    public void Respond(HttpResponse response)
    {
        // Only the first answer goes out; later calls do nothing.
        if (Answered)
        {
            return;
        }
        Answered = true;
        // A CacheSeconds of 0 or less sends no-cache. The connection is always closed after one
        // answer.
        var head = new StringBuilder()
            .Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(Reason(response.Status)).Append("\r\n")
            .Append("Content-Type: ").Append(response.ContentType).Append("\r\n")
            .Append("Content-Length: ").Append(response.Body.Length).Append("\r\n")
            .Append("Cache-Control: ").Append(response.CacheSeconds > 0 ? "max-age=" + response.CacheSeconds : "no-cache").Append("\r\n")
            .Append("Connection: close\r\n\r\n");
        try
        {
            var bytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            // A HEAD answer carries the body's Content-Length but not the body.
            if (Request.Method != "HEAD")
            {
                stream.Write(response.Body, 0, response.Body.Length);
            }
            stream.Flush();
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException)
        {
            // The client left before the answer; nothing to tell it.
        }
    }

    /// <summary>Completes the WebSocket handshake; null (after a 400) when the request is no WebSocket upgrade.</summary>
    public WebSocketConnection? AcceptWebSocket()
    {
        if (Answered)
        {
            return null;
        }
        // Both a Sec-WebSocket-Key and an Upgrade header naming websocket (any case) are required.
        if (!Request.Headers.TryGetValue("Sec-WebSocket-Key", out var key)
            || !Request.Headers.TryGetValue("Upgrade", out var upgrade)
            || !upgrade.Equals("websocket", StringComparison.OrdinalIgnoreCase))
        {
            Respond(HttpResponse.Text("WebSocket upgrade expected", "text/plain; charset=utf-8", 400));
            return null;
        }
        // Set before the handshake is written, so a later Respond cannot write HTTP into the
        // WebSocket stream.
        Answered = true;
        string accept;
        using (var sha1 = SHA1.Create())
        {
            // The accept value is base64(SHA-1(key + GUID)), which the client checks against its
            // own key.
            accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + WebSocketGuid)));
        }
        var head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n"
            + "Sec-WebSocket-Accept: " + accept + "\r\n\r\n");
        try
        {
            stream.Write(head, 0, head.Length);
            stream.Flush();
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException)
        {
            // The handshake did not reach the client, so there is no socket to hand out.
            return null;
        }
        return new WebSocketConnection(stream, Remote);
    }

    /// <summary>
    /// Codes not listed get the reason "Status"; clients read the number, not the phrase.
    /// </summary>
    private static string Reason(int status) => status switch
    {
        200 => "OK",
        204 => "No Content",
        301 => "Moved Permanently",
        302 => "Found",
        304 => "Not Modified",
        400 => "Bad Request",
        403 => "Forbidden",
        404 => "Not Found",
        500 => "Internal Server Error",
        _ => "Status",
    };
}
