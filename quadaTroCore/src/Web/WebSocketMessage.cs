namespace quadaTro.Core.Web;

/// <summary>One whole message received on a <see cref="WebSocketConnection"/>.</summary>
public readonly struct WebSocketMessage
{
    public WebSocketMessage(bool binary, byte[] data)
    {
        Binary = binary;
        Data = data;
    }

    public bool Binary { get; }
    public byte[] Data { get; }

    /// <summary>The payload read as UTF-8 (text messages).</summary>
    public string Text => System.Text.Encoding.UTF8.GetString(Data);
}
