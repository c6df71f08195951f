using System.Text;

namespace quadaTro.Core.Web;

/// <summary>A complete HTTP response: status, content type and body.</summary>
public sealed class HttpResponse
{
    public HttpResponse(int status, string contentType, byte[] body)
    {
        Status = status;
        ContentType = contentType;
        Body = body;
    }

    public int Status { get; }
    public string ContentType { get; }
    public byte[] Body { get; }

    /// <summary>How long browsers may keep the response; 0 asks them not to.</summary>
    public int CacheSeconds { get; set; }

    public static HttpResponse Text(string text, string contentType, int status) => new(status, contentType, Encoding.UTF8.GetBytes(text));

    public static HttpResponse NotFound() => Text("not found", "text/plain; charset=utf-8", 404);
}
