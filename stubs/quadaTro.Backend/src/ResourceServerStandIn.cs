// Stand-in for the resource-pack server, which cannot be had. The resource client
// (Core.Data.ResourceDownloads) asks https://{BackendHost}/resources through an HttpClient over this
// handler, then each item's url. Each file placed in its folder is an item: its id and name are the
// file's path in the folder (navdata/airports.json), which is where the client installs it in its
// data folder; its size is the file's length and its version the file's last write time, so a file
// replaced offers an update. Its url, /resources/ID, is answered with the file; nothing placed → an
// empty list.
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace quadaTro.Backend;

public sealed class ResourceServerStandIn(string folder) : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var uri = request.RequestUri!;
        var files = Directory.Exists(folder)
            ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).ToDictionary(f => f.Substring(folder.Length + 1).Replace('\\', '/'))
            : new Dictionary<string, string>();
        if (uri.AbsolutePath == "/resources")
        {
            var items = files.Select(f => new
            {
                id = f.Key,
                titleKey = f.Key,
                size = new FileInfo(f.Value).Length,
                version = File.GetLastWriteTimeUtc(f.Value).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                url = $"https://{uri.Authority}/resources/" + string.Join("/", f.Key.Split('/').Select(Uri.EscapeDataString)),
            });
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                RequestMessage = request,
                Content = new StringContent(JsonSerializer.Serialize(new { items }), Encoding.UTF8, "application/json"),
            });
        }
        return Task.FromResult(uri.AbsolutePath.StartsWith("/resources/", StringComparison.Ordinal)
                               && files.TryGetValue(Uri.UnescapeDataString(uri.AbsolutePath.Substring(11)), out var file)
            ? new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request, Content = new StreamContent(File.OpenRead(file)) }
            : new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request });
    }
}
