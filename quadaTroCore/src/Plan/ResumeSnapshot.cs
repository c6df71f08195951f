using System.Text.Json.Nodes;

namespace quadaTro.Core.Plan;

/// <summary>A running flight saved for the next start: how it was started and each registered part's state.</summary>
public sealed class ResumeSnapshot
{
    /// <summary>"simbrief" or "simple", as <see cref="FlightResume.StartMode"/> was.</summary>
    public string Mode { get; set; } = "";
    public bool Cabin { get; set; }
    public Dictionary<string, JsonNode?> Parts { get; set; } = new(StringComparer.Ordinal);
}
