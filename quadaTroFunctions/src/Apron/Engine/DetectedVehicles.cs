using System.Text.Json;
using quadaTro.Core.Data;

namespace quadaTro.Functions.Apron.Engine;

/// <summary>
/// The vehicle, people and object models the apron found among the simulator's objects, saved as
/// <c>apron/detected-vehicles.json</c>. A model's services (or kinds) come from the words in its title.
/// </summary>
public sealed class DetectedVehicles
{
    /// <summary>Service → words of a model title that mark a vehicle for it.</summary>
    private static readonly (string Service, string[] Words)[] Kinds =
    [
        ("gpu", ["gpu", "ground_power", "groundpower"]),
        ("busDeboard", ["bus"]), ("busBoard", ["bus"]),
        ("beltRear", ["belt", "conveyor", "baggage_loader"]), ("beltFront", ["belt", "conveyor", "baggage_loader"]),
        ("tugUnload", ["tug", "baggage_cart", "baggage_tractor"]), ("tugLoad", ["tug", "baggage_cart", "baggage_tractor"]),
        ("fuel", ["fuel"]), ("catering", ["catering"]), ("cateringFront", ["catering"]),
        ("lavatory", ["lavatory", "toilet", "waste"]), ("water", ["water"]),
        ("stairs", ["stairs", "stair"]),
        ("pushback", ["pushback"]), ("opsCar", ["follow_me", "followme", "ops_car", "operations_car"]),
        ("cone", ["cone"]), ("barrier", ["barrier"]), ("passenger", ["passenger"]),
        ("crew", ["cabin_crew", "flight_crew", "pilot", "attendant"]), ("groundStaff", ["ground_staff", "ground_crew", "ramp_agent"]),
        ("marshaller", ["marshal"]),
    ];

    internal static string FilePath => Path.Combine(Profiles.ApronProfiles.DefaultFolder, "detected-vehicles.json");

    /// <summary>When the models were detected (round-trip date text).</summary>
    public string GeneratedAt { get; set; } = "";
    public List<DetectedVehicle> Ok { get; set; } = [];

    /// <summary>The saved detection; null when there is none or it cannot be read.</summary>
    public static DetectedVehicles? Load() => JsonFiles.Read<DetectedVehicles>(FilePath);

    /// <summary>The vehicles among <paramref name="titles"/>: each title with at least one service.</summary>
    public static DetectedVehicles From(IEnumerable<string> titles, DateTime now) => new()
    {
        GeneratedAt = now.ToUniversalTime().ToString("o"),
        Ok = titles.Distinct(StringComparer.Ordinal)
            .Select(t => new DetectedVehicle { Title = t, Services = ServicesOf(t) })
            .Where(v => v.Services.Count > 0).OrderBy(v => v.Title, StringComparer.Ordinal).ToList(),
    };

    public static List<string> ServicesOf(string title)
    {
        var t = title.ToLowerInvariant().Replace(' ', '_').Replace('-', '_');
        return Kinds.Where(k => k.Words.Any(t.Contains)).Select(k => k.Service).ToList();
    }

    internal void Save() => JsonFiles.Write(FilePath, this, new JsonSerializerOptions { WriteIndented = true });

    internal static void Forget()
    {
        try { File.Delete(FilePath); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }

    /// <summary>The models that can do the service.</summary>
    public IReadOnlyList<string> For(string service) => Ok.Where(v => v.Services.Contains(service)).Select(v => v.Title).ToList();
}
