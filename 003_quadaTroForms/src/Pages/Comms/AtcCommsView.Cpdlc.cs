using quadaTro.Core.Atc;

namespace quadaTro.Forms.Pages.Comms;

public sealed partial class AtcCommsView
{
    /// <summary>The answers a pending uplink takes: the reply keys shown for it.</summary>
    private static IReadOnlyCollection<AtcCpdlcCommand> Allowed(AtcCpdlcPending pending) => [.. pending.Responses];
}
