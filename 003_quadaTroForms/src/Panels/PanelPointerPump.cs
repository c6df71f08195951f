using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using quadaTro.Controls;
using quadaTro.Core.Panels;

namespace quadaTro.Forms.Panels;

// Sends page pointer input and scrolls to the helper off the calling thread, so a
// desktop message loop never blocks while the helper works through a click.
//
// Consecutive wheel events for the same panel merge into one scroll with the deltas
// summed (clamped to +/-1000).
//
// Moves are paced: within a run of moves for the same panel only the latest is kept,
// and it is held back to at least the move interval since the last one delivered.
// Anything else (a down, up or cancel) ends the run and resets the pacing.
internal sealed class PanelPointerPump
{
    /// <summary>
    /// Shared by all pumps; only differences are used, for move pacing.
    /// </summary>
    private static readonly Stopwatch moveClock = Stopwatch.StartNew();
    // Minimum spacing between moves delivered for the same panel.
    private const int MoveIntervalMs = 16;
    // Each pump sends under its own pointer id.
    private static int nextPointerId;
    /// <summary>
    /// Interlocked so pumps created on different threads never share an id.
    /// </summary>
    private readonly int pointerId = Interlocked.Increment(ref nextPointerId);
    private readonly IPanelStream stream;
    private readonly object gate = new();
    private readonly LinkedList<Item> queue = new();
    /// <summary>
    /// True while a drain worker owns the queue; at most one runs per pump, which keeps delivery in
    /// order.
    /// </summary>
    private bool draining;
    private long lastMoveAt;
    private string lastMovePanel;
    private int lastMoveX;
    private int lastMoveY;

    public PanelPointerPump(IPanelStream stream) => this.stream = stream;

    public void Post(string panelId, SkFramePointerEventArgs e, int clickDelayMs)
    {
        if (string.IsNullOrEmpty(panelId))
        {
            return;
        }
        var kind = e.Kind switch
        {
            SkFramePointerKind.Down => PanelPointerKind.Down,
            SkFramePointerKind.Move => PanelPointerKind.Move,
            SkFramePointerKind.Up => PanelPointerKind.Up,
            _ => PanelPointerKind.Cancel
        };
        Post(new Item
        {
            PanelId = panelId,
            Kind = kind,
            X = e.X,
            Y = e.Y,
            DelayMs = kind == PanelPointerKind.Down ? clickDelayMs : 0
        });
    }

    // Pointer input given by kind and position; a down may carry a focus token.
    public void Post(string panelId, PanelPointerKind kind, int x, int y, int delayMs, string focusToken = null)
    {
        if (string.IsNullOrEmpty(panelId))
        {
            return;
        }
        Post(new Item
        {
            PanelId = panelId,
            Kind = kind,
            X = x,
            Y = y,
            DelayMs = kind == PanelPointerKind.Down ? delayMs : 0,
            FocusToken = kind == PanelPointerKind.Down ? focusToken : null
        });
    }

    public void PostWheel(string panelId, int x, int y, double deltaY)
    {
        // A zero delta would send an empty scroll.
        if (string.IsNullOrEmpty(panelId) || deltaY == 0)
        {
            return;
        }
        Post(new Item { PanelId = panelId, Wheel = true, X = x, Y = y, DeltaY = deltaY });
    }

    // Sends a cancel for the panel.
    public void CancelAll(string panelId)
    {
        if (string.IsNullOrEmpty(panelId))
        {
            return;
        }
        Post(new Item { PanelId = panelId, Kind = PanelPointerKind.Cancel });
    }

    private void Post(Item item)
    {
        lock (gate)
        {
            var lastNode = queue.Last;
            // A burst of moves keeps only its latest position.
            if (lastNode != null &&
                lastNode.Value.PanelId == item.PanelId && !item.Wheel && !lastNode.Value.Wheel &&
                item.Kind == PanelPointerKind.Move && lastNode.Value.Kind == PanelPointerKind.Move)
            {
                // Only the tail is replaced, so a move never jumps past a down, up or wheel queued
                // before it.
                lastNode.Value = item;
            }
            else if (lastNode != null &&
                     lastNode.Value.PanelId == item.PanelId && item.Wheel && lastNode.Value.Wheel)
            {
                // One scroll per burst, deltas summed.
                var merged = item;
                // Example: a queued -900 plus a new -300 sends one scroll of -1000.
                merged.DeltaY = Math.Max(-1000, Math.Min(1000, merged.DeltaY + lastNode.Value.DeltaY));
                lastNode.Value = merged;
            }
            else
            {
                queue.AddLast(item);
            }
            // The running drain will pick the item up; starting another would deliver out of
            // order.
            if (draining)
            {
                return;
            }
            draining = true;
        }
        // Off the caller's thread: a move posted from a desktop message loop must not sleep
        // that loop into a hang.
        ThreadPool.QueueUserWorkItem(_ => Drain());
    }

    private void Drain()
    {
        while (true)
        {
            Item item;
            lock (gate)
            {
                if (queue.Count == 0)
                {
                    // Cleared under the lock together with the empty check, so a Post racing this
                    // sees either a live drain or starts a new one.
                    draining = false;
                    return;
                }
                item = queue.First.Value;
                queue.RemoveFirst();
            }
            if (item.Wheel)
            {
                stream.SendWheel(item.PanelId, item.X, item.Y, item.DeltaY);
                continue;
            }
            if (item.Kind == PanelPointerKind.Move)
            {
                // Pacing fields are touched only by the single drain worker, so they need no lock.
                var wait = moveClock.ElapsedMilliseconds - lastMoveAt;
                if (lastMovePanel == item.PanelId && wait < MoveIntervalMs)
                {
                    // Example: a move 6 ms after the last one sleeps 10 ms; the wait is never
                    // longer than 16 ms.
                    Thread.Sleep((int)(MoveIntervalMs - wait));
                }
                // Keep only the latest of the moves for this panel that queued up meanwhile,
                // up to the first item that isn't one.
                lock (gate)
                {
                    while (queue.Count > 0 &&
                           !queue.First.Value.Wheel &&
                           queue.First.Value.Kind == PanelPointerKind.Move &&
                           queue.First.Value.PanelId == item.PanelId)
                    {
                        item = queue.First.Value;
                        queue.RemoveFirst();
                    }
                }
                // A repeat of the last delivered position is dropped, but its pacing time isn't
                // renewed.
                if (lastMovePanel == item.PanelId && lastMoveX == item.X && lastMoveY == item.Y)
                {
                    continue; // nothing new to send
                }
                lastMovePanel = item.PanelId;
                lastMoveX = item.X;
                lastMoveY = item.Y;
                lastMoveAt = moveClock.ElapsedMilliseconds;
            }
            else
            {
                // A down/up (or cancel) resets move pacing.
                lastMovePanel = null;
            }
            stream.SendPointer(item.PanelId, item.Kind, item.X, item.Y, pointerId, item.DelayMs, item.FocusToken);
        }
    }

    private struct Item
    {
        public string PanelId;
        public PanelPointerKind Kind;
        public int X, Y;
        public int DelayMs;
        public bool Wheel;
        public double DeltaY;
        public string FocusToken;
    }
}
