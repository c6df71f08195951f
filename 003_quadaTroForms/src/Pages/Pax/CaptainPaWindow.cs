/*
 * Defines a catalog of captain PA announcements, each a key plus an ordered list of segments with
 * their allowed option keys, and a tool window that builds one form page per announcement from it.
 * A pill tab strip lists the announcements, and selecting one calls Show, which records the
 * current index, hides every other page and refreshes that page's preview. Each page keeps the
 * chosen option for each segment in a choices list, which starts at the first option of every
 * segment. Dropdown changes write into that list and recompose the preview through the cabin sim,
 * and the Play button sends the selected key and choices to the sim only when a sim session
 * exists.
 */
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Functions.Cabin.Sim;

namespace quadaTro.Forms.Pages.Pax;

/// <summary>Crew PA macros. Segments are language-free keys.</summary>
internal static class CaptainPaCatalog
{
    /// <summary>
    /// One announcement: Key builds the localization key for its tab, and the order of Segments is
    /// the order of its dropdowns and of its entries in the window's choices list.
    /// </summary>
    internal sealed class Item
    {
        public string Key;
        public bool Auto;
        /// <summary>
        /// Each option becomes a localization key under pax.cpa.opt., and the first option of each
        /// segment is the initial selection.
        /// </summary>
        public (string Segment, string[] Options)[] Segments;
    }

    /// <summary>
    /// List order sets the tab order and the index shared by pages, previews and choices, so a
    /// position here is also a page number.
    /// </summary>
    public static readonly List<Item> All = new List<Item>
    {
        new Item { Key = "welcome", Auto = false,
            Segments = new[] { ("delay", new[] { "none", "short", "long" }), ("delayReason", new[] { "behind", "atc", "baggage", "technical" }),
                ("taxi", new[] { "short", "medium", "extended" }), ("weather", new[] { "good", "warning", "bad" }),
                ("arrival", new[] { "early", "onTime", "delayed", "late" }), ("ground", new[] { "awaiting", "refuelling", "refuellingRequested", "finished" }) } },
        new Item { Key = "taxiHold", Segments = new[] { ("reason", new[] { "departing", "onTaxiway", "onApproach" }), ("duration", new[] { "short", "medium", "extended" }) } },
        new Item { Key = "taxiToGateHold", Segments = new[] { ("reason", new[] { "departing", "onTaxiway", "onApproach", "atGate" }), ("duration", new[] { "short", "medium", "extended" }) } },
        new Item { Key = "rto", Segments = new[] { ("rtoReason", new[] { "birdStrike", "oilPressure", "surge", "flaps", "sensor", "door", "pressure", "display", "traffic" }) } },
        new Item { Key = "rtoResolve", Segments = new[] { ("next", new[] { "retryTakeoff", "taxiAgain", "returnToGate" }) } },
        new Item { Key = "seatbeltExtended", Segments = new[] { ("turbulence", new[] { "light", "moderate", "severe" }), ("ending", new[] { "endingSoon", "unknown" }) } },
        new Item { Key = "earlyCruise", Segments = new[] { ("punctuality", new[] { "early", "onTime", "delayed", "late" }), ("cruise", new[] { "normal", "short" }) } },
        new Item { Key = "cruise", Auto = true, Segments = new[] { ("punctuality", new[] { "early", "onTime", "delayed", "late" }), ("weather", new[] { "good", "warning", "bad" }) } },
        new Item { Key = "enroute", Segments = new[] { ("punctuality", new[] { "onTime", "delayed", "late" }), ("delayReason", new[] { "atc", "headwinds" }) } },
        new Item { Key = "tod", Segments = new[] { ("when", new[] { "now", "5", "10", "15", "20", "30" }), ("weather", new[] { "good", "warning", "bad" }), ("destWx", new[] { "live", "none" }) } },
        new Item { Key = "descent", Auto = true, Segments = new[] { ("eta", new[] { "10", "20", "30", "40" }), ("destWx", new[] { "live", "none" }) } },
        new Item { Key = "goAround", Segments = new[] { ("reason", new[] { "atc", "unstable" }) } },
        new Item { Key = "engineFailure", Segments = new[] { ("decision", new[] { "continue", "moreInfo", "returnImmediate", "returnFuelBurn" }) } },
        new Item { Key = "engineFailureUpdate", Segments = new[] { ("update", new[] { "continuing", "aircraftFine", "returning", "noDanger" }) } },
    };
}

[Window("pax-captain-pa")]
public sealed class CaptainPaWindow : ToolWindow
{
    private readonly SkTabStrip nav;
    private readonly ScrollStack[] pages;
    private readonly SkLabel[] previews;
    /// <summary>
    /// One list per catalog item, parallel to its Segments, holding the current option for each
    /// segment; the dropdown callbacks replace entries in place.
    /// </summary>
    private readonly List<(string Segment, string Option)>[] choices;
    /// <summary>
    /// Index of the shown item, read by the Play button and the language-change handler.
    /// </summary>
    private int index;

    public CaptainPaWindow()
    {
        LockedTitle = "quadaTro Captain PA";
        TitleKey = "pax.cpa.title";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(600, 460);
        var items = CaptainPaCatalog.All;
        nav = new SkTabStrip { Style = SkStripStyle.Pills, FontPx = 10 };
        nav.SetItems(items.Select(a => (UiText)("pax.cpa." + a.Key)));
        nav.SelectedChanged += (_, i) => Show(i);
        previews = new SkLabel[items.Count];
        // For welcome this starts as delay=none, delayReason=behind, taxi=short, weather=good,
        // arrival=early, ground=awaiting, matching each dropdown's initial index 0.
        choices = items.Select(a => a.Segments.Select(s => (s.Segment, s.Options[0])).ToList()).ToArray();
        pages = items.Select((a, n) =>
        {
            var form = new FormPanel(180);
            for (var s = 0; s < a.Segments.Length; s++)
            {
                var (segment, options) = a.Segments[s];
                // Copy of the loop counter so each callback writes its own slot; capturing s
                // directly would give every callback the value s has after the loop.
                var slot = s;
                // Picking option i replaces the pair at this slot, e.g. choosing long for delay on
                // welcome sets choices[0][0] to (delay, long), then recomposes only this page's
                // preview.
                form.AddSelect((UiText)("pax.cpa.seg." + segment),
                    options.Select(o => (UiText)("pax.cpa.opt." + o)).ToList(), 0,
                    i => { choices[n][slot] = (segment, options[i]); Preview(n); });
            }
            form.AddSection("pax.cpa.preview");
            previews[n] = new SkLabel { FontPx = 11, Bold = false, Wrap = true };
            form.AddFull(previews[n]);
            var stack = Layouts.VStack(4);
            stack.Add(form);
            return stack;
        }).ToArray();
        var pageHost = new Flex();
        // All pages fill the same host; Show leaves only one visible.
        foreach (var p in pages) pageHost.Add(p, FlexSize.Fill(1));
        var play = Ui.Primary("pax.cpa.play", "PlayOutline");
        play.Click += (_, _) =>
        {
            if (PaxSession.Sim is { } sim) sim.PlayCaptainPa(CaptainPaCatalog.All[index].Key, choices[index]);
        };
        var actions = new Flex { Horizontal = true, Gap = 6 };
        actions.Add(new Flex(), FlexSize.Fill(1)).Add(play, FlexSize.Content);
        var right = new Flex { Gap = 4 };
        right.Add(pageHost, FlexSize.Fill(1)).Add(actions, FlexSize.Px(27));
        var stackOuter = new Flex { Horizontal = true, Gap = 4 };
        stackOuter.Add(nav, FlexSize.Content).Add(right, FlexSize.Fill(1));
        Body.Add(new SkPanel { Content = stackOuter }, FlexSize.Fill(1));
        // Runs after pages and previews exist, so the first page is visible and previewed on open.
        Show(0);
        // Only the current page is recomposed here; another page gets a fresh preview when Show
        // switches to it.
        Tr.LanguageChanged += (_, _) => Preview(index);
    }

    /// <summary>
    /// Composes the preview with the voice for the current UI language; with no sim session the
    /// preview is blank.
    /// </summary>
    private void Preview(int n) =>
        previews[n].Text = UiText.Raw(PaxSession.Sim is { } sim
            ? sim.ComposeCaptainPa(CaptainPaCatalog.All[n].Key, choices[n], AppLanguages.VoiceOf(Tr.Language))
            : "");

    private void Show(int i)
    {
        index = i;
        nav.SelectedIndex = i;
        for (var n = 0; n < pages.Length; n++) pages[n].Visible = n == i;
        Preview(i);
    }
}
