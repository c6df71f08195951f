namespace quadaTro.Core.Career;

/// <summary>What a generated schedule may contain; 0 and an empty list mean no limit.</summary>
public sealed class ScheduleFilter
{
    public int MinDistanceNm { get; set; }
    public int MaxDistanceNm { get; set; }
    public List<string> Aircraft { get; set; } = [];
}
