namespace quadaTro.Core.Pa;

/// <summary>The account's referral code, or why there is none ("unavailable", "error" …).</summary>
public sealed class InviteCodeInfo
{
    public bool Ok { get; set; }
    public string Code { get; set; } = "";
    public string Reason { get; set; } = "";
}
