namespace quadaTro.Core.Gsx;

/// <summary>The numbers GSX publishes in its simulator variables.</summary>
public static class GsxCore
{
    /// <summary>The state of one GSX service, as its *_STATE variable gives it.</summary>
    public enum ServiceState
    {
        Available = 1,
        NotAvailable = 2,
        Bypassed = 3,
        Requested = 4,
        Performing = 5,
        Completed = 6,
        /// <summary>Waiting for the final step (e.g. the final load sheet).</summary>
        PendingFinal = 7,
    }
}
