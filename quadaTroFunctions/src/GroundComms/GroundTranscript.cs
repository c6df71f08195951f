using System.Collections;

namespace quadaTro.Functions.GroundComms;

/// <summary>The ground crew conversation so far; <see cref="LineSpoken"/> comes on the thread that spoke.</summary>
public sealed class GroundTranscript : IEnumerable<TranscriptEntry>
{
    /// <summary>
    /// Never more than 500 lines; the oldest goes first.
    /// </summary>
    private const int MaxEntries = 500;
    private readonly List<TranscriptEntry> entries = [];

    public event Action<TranscriptEntry>? LineSpoken;

    public void Add(TranscriptEntry entry)
    {
        lock (entries)
        {
            entries.Add(entry);
            if (entries.Count > MaxEntries) entries.RemoveAt(0);
        }
        // Raised outside the lock, so a handler may read the transcript or add to it without
        // deadlock.
        LineSpoken?.Invoke(entry);
    }

    public void Clear()
    {
        lock (entries) entries.Clear();
    }

    public IEnumerator<TranscriptEntry> GetEnumerator()
    {
        // Hands out a copy, so iterating while lines are added never throws.
        lock (entries) return entries.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
