namespace quadaTro.Core.Data;

/// <summary>Airline logo images, one PNG per ICAO code in the data folder's logos directory.</summary>
public static class AirlineLogos
{
    public static string Folder => Path.Combine(AppData.Directory, "logos");

    /// <summary>The neutral banner shown when no airline logo is there.</summary>
    public static string Default => Path.Combine(Folder, "default.png");

    /// <summary>The logo of an airline, or <see cref="Default"/> when its code is not a logo on disk.</summary>
    public static string Find(string? code)
    {
        var icao = (code ?? "").Trim().ToUpperInvariant();
        if (icao.Length == 0 || icao.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return Default;
        var path = Path.Combine(Folder, icao + ".png");
        return File.Exists(path) ? path : Default;
    }
}
