namespace quadaTro.Core.Pa;

/// <summary>Where an official pack stands for this licence and this machine.</summary>
public enum OfficialPaState
{
    /// <summary>Not bought: a voucher redeems it.</summary>
    Locked,
    /// <summary>Bought, but official packs need a running subscription.</summary>
    NotSubscribed,
    /// <summary>Bought and not installed here.</summary>
    NotOwned,
    Ready,
    Update,
    Downloading,
    /// <summary>Downloaded and waiting to be put in place.</summary>
    Pending,
    Failed,
}
