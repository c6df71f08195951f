using quadaTro.Core.Auth;

namespace quadaTro.Core.Pa;

/// <summary>The answer to redeeming a voucher: the store's reason code ("" when granted), a licence problem and the server's words.</summary>
public sealed record OfficialPaRedeemResult(string PaReason, LicenseProblem Problem, string Message);
