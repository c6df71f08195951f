namespace quadaTro.Functions.Raas.Messages;

/// <summary>What a message says: its wording, severity and the number appended (a runway, a distance).</summary>
public sealed class MessageConstructor
{
    public MessageEnum MessageEnum { get; set; }
    public MessageType Type { get; set; }
    /// <summary>0 appends nothing; runway numbers below 10 are spoken and shown with two digits.</summary>
    public int AppendNumber { get; set; }
    /// <summary>Said after the number: the unit of a distance, or nothing.</summary>
    public string Unit { get; set; } = "";

    public string Text => MessageTexts.Of(MessageEnum) + (AppendNumber > 0 ? " " + AppendNumber.ToString("00", System.Globalization.CultureInfo.InvariantCulture) : "")
        + (Unit.Length > 0 ? " " + Unit : "");
}
