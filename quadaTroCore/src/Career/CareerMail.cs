namespace quadaTro.Core.Career;

/// <summary>
/// One mail. The text is not stored: <see cref="Key"/> names the catalogue entry
/// (career.mail.{Key}.subject/body) and <see cref="Args"/> fill it.
/// </summary>
public sealed class CareerMail
{
    public string Id { get; set; } = "";
    public string Key { get; set; } = "";
    public Dictionary<string, string> Args { get; set; } = [];
    /// <summary>career.mail.from.{Sender}; empty is the system.</summary>
    public string Sender { get; set; } = "";
    public string Airline { get; set; } = "";
    /// <summary>"sign", "claimAchievement", "claimChallenge", "mission" or empty.</summary>
    public string? Command { get; set; }
    public string CommandArg { get; set; } = "";
    /// <summary>The career module the mail points at, or empty.</summary>
    public string Action { get; set; } = "";
    public bool Read { get; set; }
    public long AtUnixMs { get; set; }
}
