using Serilog.Core;
using Serilog.Events;

namespace quadaTro.Core.Diagnostics;

/// <summary>
/// Serilog sink keeping this session's log lines in memory (the newest <see cref="MaxLines"/>), for
/// the bug report: <c>.WriteTo.Sink(new SessionLog())</c>.
/// </summary>
public sealed class SessionLog : ILogEventSink
{
    public const int MaxLines = 20000;
    private static readonly Queue<string> lines = new();

    /// <summary>How many lines are kept.</summary>
    public static int Count { get { lock (lines) return lines.Count; } }

    /// <summary>The kept lines, oldest first.</summary>
    public static string[] Lines() { lock (lines) return lines.ToArray(); }

    public void Emit(LogEvent e)
    {
        var line = $"{e.Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{e.Level}] {e.RenderMessage()}";
        if (e.Exception != null) line += Environment.NewLine + e.Exception;
        lock (lines)
        {
            lines.Enqueue(line);
            if (lines.Count > MaxLines) lines.Dequeue();
        }
    }
}
