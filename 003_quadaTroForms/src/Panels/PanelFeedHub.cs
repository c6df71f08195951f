using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Panels;

namespace quadaTro.Forms.Panels;

// One shared live preview feed per panel; a feed is only subscribed to the stream while the hub is live.
internal sealed class PanelFeedHub(IPanelStream stream) : IDisposable
{
    private const int Fps = 10;
    private const int Quality = 60;
    private readonly Dictionary<string, (SkFrameSource Source, IPanelSubscription? Feed)> feeds = new();
    private bool live;

    // a panel keeps handing out the same source for as long as it is kept
    public SkFrameSource Get(string? panelId)
    {
        // A null or empty id yields no source and creates no feed entry.
        if (string.IsNullOrEmpty(panelId)) return null!;
        if (feeds.TryGetValue(panelId, out var held)) return held.Source;
        var source = new SkFrameSource();
        // A new feed subscribes at once only while live; otherwise SetLive subscribes it later.
        feeds[panelId] = (source, live ? stream.Subscribe(panelId, Fps, Quality, frame => source.Push(frame.Jpeg)) : null);
        return source;
    }

    public void Keep(IEnumerable<string> panelIds)
    {
        // Every held feed not listed is unsubscribed and forgotten, so a later Get for it hands
        // out a new source.
        var keep = new HashSet<string>(panelIds.Where(id => !string.IsNullOrEmpty(id)));
        foreach (var id in feeds.Keys.Where(k => !keep.Contains(k)).ToList())
        {
            feeds[id].Feed?.Dispose();
            feeds.Remove(id);
        }
    }

    // going live subscribes every held feed; going offline drops the subscriptions and clears the frames.
    public void SetLive(bool on)
    {
        // Repeated calls with the same state do nothing, so existing subscriptions are not
        // duplicated.
        if (live == on) return;
        live = on;
        // Keys are copied because entries are reassigned inside the loop.
        foreach (var id in feeds.Keys.ToList())
        {
            var (source, feed) = feeds[id];
            if (on && feed is null) feeds[id] = (source, stream.Subscribe(id, Fps, Quality, frame => source.Push(frame.Jpeg)));
            else if (!on && feed is not null) { feed.Dispose(); feeds[id] = (source, null); source.Clear(); }
        }
    }

    public void Dispose()
    {
        foreach (var (_, feed) in feeds.Values) feed?.Dispose();
        feeds.Clear();
    }
}
