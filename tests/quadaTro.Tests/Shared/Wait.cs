using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using quadaTro.Core.Threading;

namespace quadaTro.Tests;

internal static class Wait
{
    /// <summary>
    /// Runs the step (a simulator frame, the window messages) and pauses until the condition holds;
    /// false when the seconds pass first.
    /// </summary>
    public static bool Until(Func<bool> done, Action step = null, double seconds = 5, int pauseMs = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed > TimeSpan.FromSeconds(seconds)) return false;
            step?.Invoke();
            Thread.Sleep(pauseMs);
        }
        return true;
    }
}

/// <summary>
/// The program's UI thread in a test: what the program posts to it (<see cref="UiThread.Post"/>) waits
/// here until the test runs it on its own thread, as the program's message loop runs it on the
/// window's thread, and not on the simulator's thread that posted it.
/// </summary>
internal sealed class UiQueue : SynchronizationContext, IDisposable
{
    private static readonly FieldInfo context = typeof(UiThread).GetField("context", BindingFlags.Static | BindingFlags.NonPublic);
    private readonly ConcurrentQueue<Action> posted = new();

    public UiQueue() => context.SetValue(null, this);

    public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));

    /// <summary>Runs what was posted so far, then the window messages.</summary>
    public void Run()
    {
        while (posted.TryDequeue(out var action)) action();
        Application.DoEvents();
    }

    public void Dispose() => context.SetValue(null, null);
}
