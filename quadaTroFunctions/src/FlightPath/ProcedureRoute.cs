using quadaTro.Core.Plan;

namespace quadaTro.Functions.FlightPath;

/// <summary>A departure or arrival drawn on the map: the line flown and the named fixes on it.</summary>
public sealed class ProcedureRoute
{
    public static readonly ProcedureRoute Empty = new([], []);

    public ProcedureRoute(IReadOnlyList<RoutePoint> line, IReadOnlyList<RoutePoint> fixes)
    {
        Line = line;
        Fixes = fixes;
    }

    public IReadOnlyList<RoutePoint> Line { get; }
    public IReadOnlyList<RoutePoint> Fixes { get; }
}

/// <summary>A SID, STAR or approach on offer, with the names of its transitions.</summary>
public sealed record ProcedureChoice(string Ident, string Label, IReadOnlyList<string> Transitions);

public static class ProcedureLegs
{
    /// <summary>The runway of a plan's runway text: "RW27L" or "RWY 27L" give "27L"; empty gives null.</summary>
    public static string? RunwayId(string? runway)
    {
        var text = (runway ?? "").Trim().ToUpperInvariant();
        if (text.StartsWith("RWY", StringComparison.Ordinal)) text = text.Substring(3);
        else if (text.StartsWith("RW", StringComparison.Ordinal)) text = text.Substring(2);
        text = text.Trim();
        return text.Length == 0 ? null : text;
    }
}
