using System.Text;

namespace quadaTro.Core.Web;

/// <summary>
/// The server side of a WebSocket (RFC 6455). <see cref="Receive"/> blocks on the connection's
/// thread; the Send methods may be called from any thread.
/// </summary>
public sealed class WebSocketConnection
{
    /// <summary>
    /// Caps both a single frame and a message assembled from fragments.
    /// </summary>
    private const int MaxMessageBytes = 16 * 1024 * 1024;
    private readonly Stream stream;
    private readonly object sendGate = new();
    /// <summary>
    /// Changed only through Interlocked and read through Volatile, because Receive and PongCount
    /// run on different threads.
    /// </summary>
    private int pongCount;
    private bool closed;

    internal WebSocketConnection(Stream stream, string remote)
    {
        this.stream = stream;
        Remote = remote;
    }

    /// <summary>The client's address and port.</summary>
    public string Remote { get; }

    /// <summary>How many pongs the client sent back so far.</summary>
    public int PongCount => Volatile.Read(ref pongCount);

    /// <summary>The next whole message; null once the socket closed or failed. Pings are answered on the way.</summary>
    public WebSocketMessage? Receive()
    {
        var message = new MemoryStream();
        var binary = false;
        try
        {
            while (true)
            {
                var head = ReadExactly(2);
                var fin = (head[0] & 0x80) != 0;
                var opcode = head[0] & 0x0F;
                var masked = (head[1] & 0x80) != 0;
                // The 7-bit length: 126 means a 16-bit length follows and 127 a 64-bit one, both
                // big-endian.
                long length = head[1] & 0x7F;
                if (length == 126)
                {
                    var b = ReadExactly(2);
                    length = (b[0] << 8) | b[1];
                }
                else if (length == 127)
                {
                    var b = ReadExactly(8);
                    length = 0;
                    foreach (var x in b)
                    {
                        length = (length << 8) | x;
                    }
                }
                // Checked before the payload is read, so an oversized frame closes the socket
                // without being buffered.
                if (length > MaxMessageBytes || message.Length + length > MaxMessageBytes)
                {
                    Close();
                    return null;
                }
                var mask = masked ? ReadExactly(4) : null;
                var payload = ReadExactly((int)length);
                if (mask != null)
                {
                    for (var i = 0; i < payload.Length; i++)
                    {
                        // The 4 key bytes repeat over the payload; i & 3 picks index 0..3.
                        payload[i] ^= mask[i & 3];
                    }
                }
                switch (opcode)
                {
                    case 0x8: // close
                        Close();
                        return null;
                    case 0x9: // ping
                        // A pong echoes the ping's payload. Control frames may arrive between
                        // fragments and leave the gathered message as it is.
                        Send(0xA, payload);
                        continue;
                    case 0xA: // pong
                        Interlocked.Increment(ref pongCount);
                        continue;
                    // A text or binary frame starts a new message and clears what was gathered;
                    // continuation frames (opcode 0) only append.
                    case 0x1:
                    case 0x2:
                        binary = opcode == 0x2;
                        message.SetLength(0);
                        break;
                }
                message.Write(payload, 0, payload.Length);
                if (fin)
                {
                    // The text or binary choice comes from the first frame of the message.
                    return new WebSocketMessage(binary, message.ToArray());
                }
            }
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException or EndOfStreamException)
        {
            closed = true;
            return null;
        }
    }

    public bool SendText(string text) => Send(0x1, Encoding.UTF8.GetBytes(text));

    public bool SendBinary(byte[] data) => Send(0x2, data);

    public void SendPing() => Send(0x9, []);

    /// <summary>Sends a close frame (once) and ends the connection; a blocked <see cref="Receive"/> then returns null.</summary>
    public void Close()
    {
        lock (sendGate)
        {
            if (closed)
            {
                return;
            }
            try
            {
                // A close frame with no payload, so no status code is sent.
                WriteFrame(0x8, []);
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException)
            {
            }
            closed = true;
        }
        // Disposed outside the lock; this makes a Read blocked in Receive throw, so Receive
        // returns null.
        stream.Dispose();
    }

    private bool Send(int opcode, byte[] payload)
    {
        lock (sendGate)
        {
            if (closed)
            {
                return false;
            }
            try
            {
                WriteFrame(opcode, payload);
                return true;
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException)
            {
                closed = true;
                return false;
            }
        }
    }

    /// <summary>Server frames are sent whole and unmasked.</summary>
    private void WriteFrame(int opcode, byte[] payload)
    {
        // The FIN bit is always set: every frame is a whole message.
        var head = new List<byte>(10) { (byte)(0x80 | opcode) };
        // Below 126 the length fits in the first byte, up to 65535 it follows 126 as 2 bytes, else
        // it follows 127 as 8 bytes. Example: 300 gives 126, 0x01, 0x2C.
        if (payload.Length < 126)
        {
            head.Add((byte)payload.Length);
        }
        else if (payload.Length <= ushort.MaxValue)
        {
            head.Add(126);
            head.Add((byte)(payload.Length >> 8));
            head.Add((byte)payload.Length);
        }
        else
        {
            head.Add(127);
            for (var shift = 56; shift >= 0; shift -= 8)
            {
                head.Add((byte)((long)payload.Length >> shift));
            }
        }
        stream.Write(head.ToArray(), 0, head.Count);
        stream.Write(payload, 0, payload.Length);
        stream.Flush();
    }

    private byte[] ReadExactly(int count)
    {
        var buffer = new byte[count];
        for (var read = 0; read < count;)
        {
            // Read may return fewer bytes than asked, so the loop continues until count is
            // reached; 0 means the peer closed.
            var n = stream.Read(buffer, read, count - read);
            if (n <= 0)
            {
                throw new EndOfStreamException();
            }
            read += n;
        }
        return buffer;
    }
}
