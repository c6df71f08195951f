using System;
using System.Diagnostics;
using System.Threading;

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
