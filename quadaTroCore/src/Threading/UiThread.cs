namespace quadaTro.Core.Threading;

/// <summary>Marshals work onto the WinForms UI thread; <see cref="Initialize"/> is called once from Main on that thread.</summary>
public static class UiThread
{
    private static SynchronizationContext? context;

    /// <summary>Captures the calling (UI) thread's context, creating the WinForms one if none is installed yet.</summary>
    public static void Initialize() => context = SynchronizationContext.Current as WindowsFormsSynchronizationContext
        ?? new WindowsFormsSynchronizationContext();

    /// <summary>Queues <paramref name="action"/> on the UI thread (runs it inline before <see cref="Initialize"/>).</summary>
    public static void Post(Action action)
    {
        if (context == null) action();
        else context.Post(_ => action(), null);
    }

    /// <summary>Runs <paramref name="action"/> on the UI thread; the task ends when it has run.</summary>
    public static Task InvokeAsync(Action action)
    {
        var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(() =>
        {
            try { action(); done.SetResult(true); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task;
    }
}
