namespace quadaTro.Core.Replay;

/// <summary>
/// Recordings made beside the user's own (the landing recorder's): the replay service attaches
/// its background engine here, and the recorder starts and stops through it.
/// </summary>
public sealed class ReplayBackgroundRecording
{
    private Func<string, int, Task<bool>>? start;
    private Func<bool, Task<bool>>? stop;

    public void Attach(Func<string, int, Task<bool>> start, Func<bool, Task<bool>> stop)
    {
        this.start = start;
        this.stop = stop;
    }

    /// <summary>Records to <paramref name="pathWithoutExtension"/>.iarp at <paramref name="fps"/>; false when no replay engine is connected or one runs already.</summary>
    public Task<bool> Start(string pathWithoutExtension, int fps) => start?.Invoke(pathWithoutExtension, fps) ?? Task.FromResult(false);

    /// <summary>Ends the background recording, keeping or deleting its files; true when kept (or deleted) as asked.</summary>
    public Task<bool> Stop(bool discard) => stop?.Invoke(discard) ?? Task.FromResult(false);
}
