namespace quadaTro.Functions.Raas.Messages;

/// <summary>One message posted to the RAAS displays.</summary>
public sealed class RaasMessage
{
    public RaasMessage(MessageConstructor constructor, MessageHideConditions hide)
    {
        Constructor = constructor;
        Hide = hide;
    }

    public MessageConstructor Constructor { get; }
    public MessageHideConditions Hide { get; }
    /// <summary>
    /// Stays default(DateTime) until code in this assembly sets it when the message is posted.
    /// </summary>
    public DateTime PostedUtc { get; internal set; }
    public string Text => Constructor.Text;
    public MessageType Type => Constructor.Type;
}
