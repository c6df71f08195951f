namespace quadaTro.Functions.Raas.Messages;

/// <summary>
/// The messages on the RAAS displays. A message stays <see cref="ShowFor"/>; while several are up
/// the most severe shows, the newest among equals.
/// </summary>
public sealed class RaasMessages
{
    public static readonly TimeSpan ShowFor = TimeSpan.FromSeconds(4);
    private readonly List<RaasMessage> live = new();
    private readonly Func<DateTime> clock;

    public RaasMessages(Func<DateTime>? clock = null) => this.clock = clock ?? (() => DateTime.UtcNow);

    /// <summary>Raised when a message is posted or cleared.</summary>
    public event Action? Changed;

    public void DisplayMessage(RaasMessage message)
    {
        message.PostedUtc = clock();
        lock (live) live.Add(message);
        Changed?.Invoke();
    }

    public void Clear()
    {
        lock (live) live.Clear();
        Changed?.Invoke();
    }

    /// <summary>The message to show now, given what the hide conditions test (null: none).</summary>
    public RaasMessage? Current(Func<MessageHideConditions, bool>? hidden = null)
    {
        var now = clock();
        lock (live)
        {
            live.RemoveAll(m => now - m.PostedUtc >= ShowFor || hidden?.Invoke(m.Hide) == true);
            return live.OrderByDescending(m => m.Type).ThenByDescending(m => m.PostedUtc).FirstOrDefault();
        }
    }
}
