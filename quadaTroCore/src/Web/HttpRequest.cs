namespace quadaTro.Core.Web;

/// <summary>The request line and headers of one HTTP request.</summary>
public sealed class HttpRequest
{
    public string Method { get; init; } = "GET";

    /// <summary>The path as sent, still escaped, without the query.</summary>
    public string Path { get; init; } = "/";

    /// <summary>Query parameters, unescaped; a repeated name keeps its last value.</summary>
    public Dictionary<string, string> Query { get; } = new(StringComparer.Ordinal);

    /// <summary>Header names compare case-insensitively.</summary>
    public Dictionary<string, string> Headers { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Parses the head of a request ("GET /a?b=c HTTP/1.1" and header lines); null when malformed.</summary>
    public static HttpRequest? Parse(string head)
    {
        var lines = head.Split(["\r\n"], StringSplitOptions.None);
        var parts = lines[0].Split(' ');
        if (parts.Length != 3 || !parts[2].StartsWith("HTTP/", StringComparison.Ordinal) || !parts[1].StartsWith("/", StringComparison.Ordinal))
        {
            return null;
        }
        var target = parts[1];
        var mark = target.IndexOf('?');
        var request = new HttpRequest { Method = parts[0], Path = mark < 0 ? target : target.Substring(0, mark) };
        if (mark >= 0)
        {
            foreach (var pair in target.Substring(mark + 1).Split(['&'], StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var name = Unescape(eq < 0 ? pair : pair.Substring(0, eq));
                request.Query[name] = eq < 0 ? "" : Unescape(pair.Substring(eq + 1));
            }
        }
        foreach (var line in lines.Skip(1))
        {
            var colon = line.IndexOf(':');
            if (colon > 0)
            {
                request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
        }
        return request;
    }

    private static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
}
