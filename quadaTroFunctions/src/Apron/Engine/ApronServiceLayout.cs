using quadaTro.Core.Apron;

namespace quadaTro.Functions.Apron.Engine;

/// <summary>
/// Where the apron puts each service around an aircraft it knows only by its wingspan: a body
/// frame in metres (F forward of the reference point, R to the right; the doors are on the left).
/// </summary>
public static class ApronServiceLayout
{
    /// <summary>Service point → the vehicle service that stands there (jetway: none).</summary>
    public static readonly IReadOnlyDictionary<string, string?> VehicleOf = new Dictionary<string, string?>(StringComparer.Ordinal)
    {
        ["stairs"] = "stairs", ["stairsRear"] = "stairs", ["jetway"] = null, ["catering"] = "catering",
        ["cateringFront"] = "cateringFront", ["beltRear"] = "beltRear", ["beltFront"] = "beltFront",
        ["fuel"] = "fuel", ["gpu"] = "gpu", ["water"] = "water", ["lavatory"] = "lavatory",
    };

    /// <summary>Service point → the service group that switches it.</summary>
    public static readonly IReadOnlyDictionary<string, string> GroupOf = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["stairs"] = "stairs", ["stairsRear"] = "stairs", ["catering"] = "catering", ["cateringFront"] = "catering",
        ["beltRear"] = "baggage", ["beltFront"] = "baggage", ["fuel"] = "fuel", ["gpu"] = "gpu", ["water"] = "water", ["lavatory"] = "lavatory",
    };

    private static bool Wide(double span) => span > 45;

    public static ApronAircraftFrame Frame(double span)
    {
        double half = Wide(span) ? 2.85 : 1.98, length = 1.05 * span;
        return new ApronAircraftFrame { Half = half, Nose = length / 2, Tail = -length / 2 };
    }

    /// <summary>The points the profile leaves on: its switched-off groups and parts dropped, its adjustments added.</summary>
    public static List<ApronServicePointInfo> Points(double span, ApronAircraftProfile? profile)
    {
        var f = Frame(span);
        double hw = f.Half, l = f.Nose - f.Tail, off = Wide(span) ? 8.5 : 5.8;
        var basePoints = new Dictionary<string, (double F, double R)>(StringComparer.Ordinal)
        {
            ["stairs"] = (0.5 * l - off, -(hw + 1.6)),
            ["jetway"] = (0.5 * l - off, -hw),
            ["stairsRear"] = (-0.5 * l + (Wide(span) ? 9.0 : 5.5), -(hw + 1.6)),
            ["catering"] = (-0.40 * l, hw + 4.2),
            ["beltRear"] = (-0.22 * l, hw + 3.5),
            ["beltFront"] = (0.20 * l, hw + 3.5),
            ["fuel"] = (0.14 * l + 1.5, 0.25 * span + 6.5),
            ["gpu"] = (0.40 * l, 4.0),
            ["water"] = (-0.19 * l, -(hw + 2.5)),
            ["lavatory"] = (-0.36 * l, -(hw + 2.5)),
        };
        if (Wide(span)) basePoints["cateringFront"] = (0.30 * l, hw + 4.2);
        var points = new List<ApronServicePointInfo>();
        foreach (var pair in basePoints)
        {
            var (id, b) = (pair.Key, pair.Value);
            if (!IsOn(profile, id, span)) continue;
            var r = id == "fuel" && profile?.FuelSide == "left" ? -b.R : b.R;
            ApronOffset? a = null;
            profile?.Adjust.TryGetValue(id, out a);
            points.Add(new ApronServicePointInfo
            {
                ServiceId = id,
                F = b.F + (a?.F ?? 0),
                R = r + (r < 0 ? -(a?.R ?? 0) : a?.R ?? 0),
                Heading = a?.G ?? (id == "jetway" ? null : 0),
            });
        }
        return points;
    }

    private static bool IsOn(ApronAircraftProfile? p, string id, double span)
    {
        if (GroupOf.TryGetValue(id, out var group) && p != null && p.Services.TryGetValue(group, out var on) && !on) return false;
        // Parts: catering and belt loaders front and rear.
        var part = id switch { "catering" => "cateringRear", "beltRear" => "baggageRear", "beltFront" => "baggageFront", _ => id };
        if (p != null && p.Services.TryGetValue(part, out var partOn) && !partOn) return false;
        // Belt loaders on auto serve the rear hold only, unless the aircraft is wide.
        var belts = p?.BeltLoaders ?? "auto";
        if (id == "beltFront" && (belts == "rear" || belts == "auto" && !Wide(span))) return false;
        if (id is not ("stairs" or "stairsRear")) return true;
        var mode = p?.Stairs is { } s && s != "auto" ? s : span >= 30 ? "both" : "front";
        return mode == "both" || (mode == "rear") == (id == "stairsRear");
    }
}
