namespace quadaTro.Core.Cabin.Passengers;

/// <summary>What a passenger said: the time, the seat, a thought key, its category and whether it was praise (+) or complaint (−).</summary>
public sealed class CabinOpinion
{
    public string Time { get; set; } = "";
    public string Seat { get; set; } = "";
    public string Text { get; set; } = "";
    public string Category { get; set; } = "";
    /// <summary>1 praise, −1 complaint, −2 strong complaint.</summary>
    public int Sign { get; set; }
}
