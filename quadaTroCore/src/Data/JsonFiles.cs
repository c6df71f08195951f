using System.Text.Json;
using Serilog;

namespace quadaTro.Core.Data;

/// <summary>The program's JSON files: read as a type, and written beside the file first so a failed write leaves the old file whole.</summary>
public static class JsonFiles
{
    private static readonly ILogger log = Log.ForContext(typeof(JsonFiles));

    /// <summary>The file read as <typeparamref name="T"/>; null when it is missing or cannot be read (which is logged).</summary>
    public static T? Read<T>(string path, JsonSerializerOptions? options = null) where T : class
    {
        try
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), options) : null;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            log.Warning(e, "Reading {Path} failed", path);
            return null;
        }
    }

    /// <summary>Writes the value as JSON into a file beside the path, then puts it in the path's place; the folder is made when missing.</summary>
    public static void Write<T>(string path, T value, JsonSerializerOptions? options = null)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        var tmp = path + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(value, options));
        if (File.Exists(path)) File.Delete(path);
        File.Move(tmp, path);
    }
}
