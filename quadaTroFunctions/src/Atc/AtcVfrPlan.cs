using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using quadaTro.Core.Plan;

namespace quadaTro.Functions.Atc;

/// <summary>
/// The waypoints of a flight plan file: the simulator's own (.pln, ATCWaypoint with a
/// WorldPosition) or Little Navmap's (.lnmpln, Waypoint with Ident and Pos).
/// </summary>
internal static class AtcVfrPlan
{
    /// <summary>
    /// Groups: hemisphere letter, degrees, minutes, decimal seconds. The first match is latitude
    /// and the second longitude.
    /// </summary>
    private static readonly Regex Angle = new(@"([NSEW])\s*(\d+)°\s*(\d+)'\s*([\d.]+)""", RegexOptions.Compiled);

    /// <summary>The file's waypoints in order; empty when it cannot be read.</summary>
    public static List<RoutePoint> Read(string path)
    {
        try
        {
            var doc = XDocument.Load(path);
            // Elements are matched by local name, so XML namespaces do not matter. Any root other
            // than LittleNavmap is read as a simulator plan.
            if (doc.Root?.Name.LocalName == "LittleNavmap")
                return [.. doc.Descendants().Where(e => e.Name.LocalName == "Waypoint").Select(w => new RoutePoint
                {
                    Ident = Child(w, "Ident"),
                    Lat = Number(w.Elements().FirstOrDefault(e => e.Name.LocalName == "Pos")?.Attribute("Lat")?.Value),
                    Lon = Number(w.Elements().FirstOrDefault(e => e.Name.LocalName == "Pos")?.Attribute("Lon")?.Value),
                })];
            return [.. doc.Descendants().Where(e => e.Name.LocalName == "ATCWaypoint").Select(w =>
            {
                // A missing or unmatched WorldPosition gives 0 for that coordinate.
                var position = Angle.Matches(Child(w, "WorldPosition")).Cast<Match>().ToList();
                return new RoutePoint
                {
                    Ident = w.Attribute("id")?.Value ?? Child(w, "ICAO"),
                    Lat = position.Count > 0 ? Degrees(position[0]) : 0,
                    Lon = position.Count > 1 ? Degrees(position[1]) : 0,
                };
            })];
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or XmlException or ArgumentException or NotSupportedException)
        {
            // A file that cannot be read gives an empty route, not an exception.
            return [];
        }
    }

    private static string Child(XElement e, string name) => e.Elements().FirstOrDefault(c => c.Name.LocalName == name)?.Value.Trim() ?? "";

    /// <summary>
    /// The invariant culture makes "52.58" parse the same in every locale. Empty or unparseable
    /// text gives 0.
    /// </summary>
    private static double Number(string? text) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

    /// <summary>"N47° 26' 52.58"" as signed degrees.</summary>
    private static double Degrees(Match m)
    {
        // N47° 26' 52.58" gives 47 + 26/60 + 52.58/3600 ≈ 47.4479. S and W make it negative.
        var value = Number(m.Groups[2].Value) + Number(m.Groups[3].Value) / 60 + Number(m.Groups[4].Value) / 3600;
        return m.Groups[1].Value is "S" or "W" ? -value : value;
    }
}
