using System.Text.Json;
using quadaTro.Core.Data;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>What the cabin keeps from flight to flight: achievements earned and damage per layout.</summary>
public sealed class CabinHistory
{
    /// <summary>
    /// Not readonly, so it can point elsewhere, but only before Current is first read; Current
    /// caches what it reads.
    /// </summary>
    internal static string FilePath = Path.Combine(AppData.Root, "cabin", "history.json");

    private static CabinHistory? current;

    /// <summary>
    /// A missing or unreadable file gives an empty history, and the next Record writes that over
    /// the file.
    /// </summary>
    public static CabinHistory Current => current ??= Read();

    public HashSet<string> Achievements { get; set; } = [];
    /// <summary>Layout key → the damage left in it.</summary>
    public Dictionary<string, List<CabinDamage>> Damage { get; set; } = [];

    public List<CabinDamage> DamageOf(string? layoutKey)
        => layoutKey != null && Damage.TryGetValue(layoutKey, out var list) ? list : [];

    /// <summary>Keeps a finished flight: its achievements, and damage left in its layout.</summary>
    public void Record(CabinFlightReport report, string? layoutKey, IEnumerable<CabinDamage> damage)
    {
        Achievements.UnionWith(report.Achievements);
        if (!string.IsNullOrEmpty(layoutKey))
        {
            var list = DamageOf(layoutKey);
            // A seat and item pair already kept for this layout is not added again.
            list.AddRange(damage.Where(d => !list.Any(x => x.Seat == d.Seat && x.Item == d.Item)));
            // A layout not yet in Damage is stored only if it ends up with some damage, so no
            // empty lists are kept.
            if (list.Count > 0) Damage[layoutKey!] = list;
        }
        Save();
    }

    private static CabinHistory Read()
    {
        try
        {
            if (File.Exists(FilePath))
                return JsonSerializer.Deserialize<CabinHistory>(File.ReadAllText(FilePath), SettingsJson.Options) ?? new();
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException) { }
        return new();
    }

    private void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(this, SettingsJson.Indented));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }
}
