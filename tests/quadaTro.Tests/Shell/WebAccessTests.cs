using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using quadaTro.Core.State;
using quadaTro.Core.Web;
using Xunit;

namespace quadaTro.Tests.Shell;

public class WebAccessTests : IDisposable
{
    /// <summary>
    /// A fresh folder per test instance, so settings files are never shared between tests; Dispose
    /// deletes it.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-web-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsStore store;
    private readonly WebAccess web;

    public WebAccessTests()
    {
        store = new SettingsStore(Path.Combine(dir, "settings.json"));
        store.Current.WebAccessPort = 0; // any free port on the loopback default
        web = new WebAccess(store);
    }

    public void Dispose()
    {
        // Stop runs before the folder is deleted, so the listener is shut down even when a test
        // fails before it turns the setting off.
        web.Stop();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Fact]
    public async System.Threading.Tasks.Task The_setting_starts_the_server_which_routes_by_longest_path_and_stops_again()
    {
        web.Map("/", c => c.Respond(HttpResponse.Text("root " + c.Request.Path, "text/plain", 200)));
        web.Map("/panel/", c => c.Respond(HttpResponse.Text("panel " + c.Request.Query["id"], "text/plain", 200)));
        // This is mapped without a trailing slash, and the data/more request below is expected to
        // reach "/" instead.
        web.Map("/data", c => c.Respond(HttpResponse.Text("data", "text/plain", 200)));
        Assert.False(web.Running);

        // Turning the setting on is what starts the server; Start is never called in this test.
        store.Current.WebAccessEnabled = true;
        Assert.True(web.Running);
        var url = Assert.Single(web.Urls);
        using var http = new HttpClient();
        // The handler sees the query value decoded: "a%20b" arrives as "a b".
        Assert.Equal("panel a b", await http.GetStringAsync(url + "panel/x?id=a%20b"));
        Assert.Equal("root /index.html", await http.GetStringAsync(url + "index.html"));
        Assert.Equal("data", await http.GetStringAsync(url + "data"));
        Assert.Equal(HttpStatusCode.OK, (await http.GetAsync(url + "data/more")).StatusCode); // falls to "/"

        store.Current.WebAccessEnabled = false;
        Assert.False(web.Running);
        Assert.Empty(web.Urls);
    }

    [Fact]
    public async System.Threading.Tasks.Task A_websocket_echoes_text_and_ends_when_the_client_closes()
    {
        var ended = new ManualResetEventSlim();
        web.Map("/ws", c =>
        {
            var socket = c.AcceptWebSocket();
            // Receive returns null once the client closes, which ends the loop and signals the
            // test.
            for (var m = socket.Receive(); m != null; m = socket.Receive())
            {
                socket.SendText("echo " + m.Value.Text);
            }
            ended.Set();
        });
        web.Start();

        using var client = new ClientWebSocket();
        // Urls are given in http form, so the scheme is swapped to ws.
        await client.ConnectAsync(new Uri(web.Urls[0].Replace("http:", "ws:") + "ws"), CancellationToken.None);
        await client.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("hello")), WebSocketMessageType.Text, true, CancellationToken.None);
        var buffer = new byte[64];
        var got = await client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
        Assert.Equal("echo hello", Encoding.UTF8.GetString(buffer, 0, got.Count));

        await client.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
        // The two-second timeout turns a handler that never sees the close into a failure instead
        // of a hang.
        Assert.True(ended.Wait(2000));
    }
}
