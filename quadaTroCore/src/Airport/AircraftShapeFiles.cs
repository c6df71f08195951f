using quadaTro.Core.Data;

namespace quadaTro.Core.Airport;

/// <summary>The shape library as the resource downloads leave it: <c>data/acdb/index.json</c> and <c>data/acdb/{TYPE}.webp</c>.</summary>
public sealed class AircraftShapeFiles : IAircraftShapes
{
    private readonly string folder;

    public AircraftShapeFiles(string? folder = null) => this.folder = folder ?? Path.Combine(AppData.Directory, "acdb");

    public string? IndexJson => Read(() => File.ReadAllText(Path.Combine(folder, "index.json")));

    public byte[]? Image(string type) =>
        type.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || type.Contains("..") ? null
            : Read(() => File.ReadAllBytes(Path.Combine(folder, type.ToUpperInvariant() + ".webp")));

    private static T? Read<T>(Func<T> read) where T : class
    {
        try { return read(); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return null; }
    }
}
