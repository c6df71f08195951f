// What the working server stand-ins share: their JSON answers and the check that a name sent to them
// names a file in their folder.
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;

namespace quadaTro.Backend;

internal static class ServerFiles
{
    /// <summary>A name that is a plain file name (not empty, no path, not "." or "..").</summary>
    public static bool Plain(string name) => name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.Trim('.').Length > 0;

    public static HttpResponseMessage Answer(HttpRequestMessage request, HttpStatusCode status, JsonObject answer) => new(status)
    {
        RequestMessage = request,
        Content = new StringContent(answer.ToJsonString(), Encoding.UTF8, "application/json"),
    };
}
