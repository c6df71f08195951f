namespace quadaTro.Core.Panels;

/// <summary>How many GPU textures could be a panel, and which one is used (0 is the newest).</summary>
public sealed class PanelCandidateRow
{
    public string PanelId { get; set; } = "";
    public int CandidateCount { get; set; }
    public int Pick { get; set; }
}
