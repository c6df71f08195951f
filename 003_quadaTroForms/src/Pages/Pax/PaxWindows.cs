/*
 * Builds the passenger screens for the cabin mode: a detached manifest window, a tabbed page with
 * four read-only views, a per-passenger look picker, and the switch that turns cabin mode on for a
 * session. PaxLooks hashes each passenger's name and seat, so the figure's features stay the same
 * across repaints. It then layers status flags from the passenger and the live CabinSim on top.
 * PaxPage builds its views once and shows one at a time with its header, and it follows
 * CabinManifest.Changed to swap the views for an empty-state alert. PaxSession.Begin sets
 * CabinSim.SessionActive on every call but raises Changed only when Active flips.
 */
using quadaTro.Core.Auth;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.State;
using quadaTro.Functions.Cabin.Sim;
using quadaTro.Controls;
using quadaTro.Forms.Pages.Pax.Parts;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace quadaTro.Forms.Pages.Pax;

/// <summary>The detached manifest window: a bare ToolWindow hosting the ManifestView part.</summary>
[Window("pax-manifest")]
public sealed class ManifestWindow : ToolWindow
{
    public ManifestWindow()
    {
        LockedTitle = "quadaTro Manifest";
        TitleKey = "pax.title.manifest";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(640, 460, false);
        // The window creates its own ManifestView instance, separate from the one on PaxPage's
        // manifest tab, and lets it fill the body.
        Body.Add(new SkPanel { Content = new ManifestView() }, FlexSize.Fill(1));
    }
}

/// <summary>Deterministic look picks: same passenger, same figure, every repaint.</summary>
internal static class PaxLooks
{
    /// <summary>
    /// Random cloth picks fall in 0 to 17; the class and military branches below assign cloth
    /// directly, and the military uniform uses 18, just past this range.
    /// </summary>
    private const int PixelClothCount = 18;

    /// <summary>
    /// A 32-bit FNV-1a hash: for each UTF-16 char, XOR it into the running value, then multiply by
    /// the FNV prime. A null text is hashed as empty.
    /// </summary>
    private static uint Hash(string text)
    {
        uint h = 2166136261;
        string s = text ?? "";
        foreach (char c in s)
        {
            h ^= c;
            h *= 16777619;
        }
        return h;
    }

    /// <summary>
    /// Reads a slice of the hash by shifting right and reducing modulo n, so each feature draws
    /// from different bits. For example, Pick(h, 13, 10) uses bits 13 and up and yields 0 to 9.
    /// </summary>
    private static int Pick(uint h, int shift, int n) => (int)((h >> shift) % (uint)n);

    /// <summary>
    /// Seed is the hash mod 97, from 0 to 96. Size is Infant for an INS code or age under 2, Tot
    /// for ages 2 to 5, Child for 6 to 11, and Adult otherwise, so age 5 gives Tot and age 11 gives
    /// Child.
    /// </summary>
    public static PaxLook For(CabinPassenger p)
    {
        // The "|" separator stops pairs such as name "AB" with seat "1" and name "A" with seat
        // "B1" from hashing the same text.
        uint h = Hash(p.Name + "|" + p.Seat);
        int age = p.Age;
        var look = new PaxLook
        {
            Seed = (int)(h % 97),
            Size = p.Ptc == "INS" || age < 2 ? PaxSize.Infant
                : age <= 5 ? PaxSize.Tot
                : age <= 11 ? PaxSize.Child
                : PaxSize.Adult,
            Cloth = Pick(h, 3, PixelClothCount),
            Ribbon = Pick(h, 9, 4)
        };
        int skin = Pick(h, 13, 10);
        // A roll of 0 to 9 weights skin tones 0, 1 and 2 as 6, 3 and 1 in ten; a roll of 7 gives
        // 1.
        look.Skin = skin < 6 ? 0 : (skin < 9 ? 1 : 2);
        int hair = Pick(h, 17, 100);
        // Rolls 0–44 give hair 0, 45–74 give 1, 75–86 give 2, 87–94 give 3 and 95–99 give 5;
        // anyone 65 or older gets 4 whatever the roll.
        look.Hair = age >= 65 ? 4 : hair < 45 ? 0 : hair < 75 ? 1 : hair < 87 ? 2 : hair < 95 ? 3 : 5;
        int pat = Pick(h, 21, 20);
        // From a roll of 0 to 19: 0–10 give pattern 0 and 11–13 give 1. Rolls 14–15 give 2 for
        // non-males or under-12s and 0 for males aged 12 and up. Rolls 16–19 give 3.
        look.Pattern = pat < 11 ? 0 : pat < 14 ? 1 : pat < 16 && (!p.Male || age < 12) ? 2 : pat < 16 ? 0 : 3;
        look.Skirt = !p.Male && age >= 2 && Pick(h, 25, 2) == 0;
        look.Baby = p.LapInfant;
        int style = Pick(h, 5, 6);
        // Males get "bald" only at 65 and over on rolls 0–2, otherwise "short". Non-males aged 65
        // and over get "bun", and tots and children split evenly between "twin" and "bob".
        // Everyone else indexes a six-entry list with the 0–5 roll; slot 4 is "twin" up to age 29
        // and "long" after, so a 35-year-old gets "long" on rolls 0, 1 and 4.
        if (p.Male)
            look.Style = age >= 65 && style < 3 ? "bald" : "short";
        else if (age >= 65)
            look.Style = "bun";
        else if (look.Size == PaxSize.Tot || look.Size == PaxSize.Child)
            look.Style = style < 3 ? "twin" : "bob";
        else
            look.Style = new[] { "long", "long", "bob", "pony", age <= 29 ? "twin" : "long", "bun" }[style];
        // Glasses go to half the hashes at 50 and over, to one roll in seven from 12 to 49, and
        // never below 12.
        look.Glasses = age >= 50 ? Pick(h, 27, 2) == 0 : age >= 12 && Pick(h, 27, 7) == 0;
        if (age >= 65) look.NoAhoge = true;
        // Adults under 65 in business and first: a suit and tie, or a scarf.
        if ((p.Cabin == "first" || p.Cabin == "business") && look.Size == PaxSize.Adult && age < 65)
        {
            if (p.Male)
            {
                look.Tie = true;
                // The men's outfit replaces the random cloth with 11 or 8 on a one-bit pick and
                // clears the pattern; the women's outfit always uses 8.
                look.Cloth = Pick(h, 3, 2) == 0 ? 11 : 8;
                look.Pattern = 0;
            }
            else
            {
                look.Scarf = true;
                look.Cloth = 8;
                look.Pattern = 0;
            }
        }
        // Teens aged 12 to 17 get phones on 3 of 5 rolls.
        if (age >= 12 && age <= 17)
            look.Phones = Pick(h, 29, 5) < 3;
        // Children coded UNMIN never get the cat hood; they get the lanyard on the next line
        // instead.
        if (look.Size == PaxSize.Child && p.Ptc != "UNMIN")
            look.CatHood = Pick(h, 30, 5) < 2;
        look.Lanyard = p.Ptc == "UNMIN";
        look.Cane = p.Ptc == "WCHR";
        look.FrequentFlyer = p.FrequentFlyer > 0 && look.Size == PaxSize.Adult;
        // Nervous flyers and first-timers grip the armrest unless their anxiety is low.
        look.Grip = (p.Ptc == "NERV" || p.FirstFlight) && !(p.Anxiety < 40);
        // Military adults wear the uniform over any class outfit.
        if (p.Military && look.Size == PaxSize.Adult)
        {
            // This runs after the class outfit, so the uniform wins: it overwrites cloth and
            // pattern and clears any tie or scarf set by the first or business branch.
            look.Cloth = 18;
            look.Pattern = 0;
            look.Tie = look.Scarf = false;
        }
        look.Shades = p.Celebrity && look.Size == PaxSize.Adult;
        look.Flush = p.Intoxication >= 60;
        // Pale and Rash never show together: an ill passenger with a rash shows only Rash. Flush
        // starts at intoxication 60.
        look.Pale = p.Ill && !p.Rash;
        look.Rash = p.Rash;
        look.Airsick = p.Airsick;
        look.Angry = p.Angry;
        look.Wet = p.Wet;
        look.Crying = p.Crying;
        look.Earplugs = p.Earplugs;
        look.Sparkle = p.Celebrate;
        look.Heart = p.Love;
        look.Bandage = p.Injured;
        // Needs both a non-null Profession and a "medical.doctor" event at this passenger's seat;
        // it scans all current sim events once per passenger.
        look.RedCross = p.Profession != null
            && CabinSim.Current.Events.Any(ev => ev.Key == "medical.doctor" && ev.Seat == p.Seat);
        look.Calling = p.Calling;
        look.Activity = ActivityOf(p, h);
        return look;
    }

    /// <summary>Maps the passenger's status to the activity the figure draws.</summary>
    private static string ActivityOf(CabinPassenger p, uint h)
    {
        // With the IFE down, some relaxing or seated passengers look at a dark screen.
        var sim = CabinSim.Current;
        // This check runs before the status switch, for ages 4 and up while the sim's IFE is down
        // and setup Ife is 2. A Relaxing or Seated passenger whose (h >> 11) % 5 is 0 or 1, which
        // is 2 of the 5 values, gets "ifeOff" instead of the belt fallback.
        if (sim.IfeDown && CabinSetup.Current.Ife == 2 && p.Age >= 4 && (p.Status == "Relaxing" || p.Status == "Seated")
            && (h >> 11) % 5 < 2)
            return "ifeOff";
        switch (p.Status)
        {
            case "Sleeping": return "sleep";
            case "Drinking":
            case "Eating_Food": return "eat";
            case "Reading_A_Book":
            case "Reading_Magazine":
            case "Reading_Safety_Card": return "read";
            case "Listening_To_Music":
            case "Using_Wifi": return "phone";
            // Movie watchers show "phone" when setup Ife is 3 and "ife" for any other value.
            case "Watching_Movie": return CabinSetup.Current.Ife == 3 ? "phone" : "ife";
            case "Worried": return "worry";
        }
        // Unlisted statuses, including Relaxing and Seated, fall back to "belt" when belted and to
        // null otherwise.
        return p.Belted ? "belt" : null;
    }
}

/// <summary>Shared bits of the two read-only tabs.</summary>
internal static class PaxView
{
    /// <summary>
    /// Lower-is-better values are flipped onto one scale. ToneFor(30, false) gives 70, which is
    /// Good; ToneFor(50, true) gives Warn; anything under 45 is Bad.
    /// </summary>
    public static Tone ToneFor(int value, bool higherIsBetter)
    {
        int good = higherIsBetter ? value : 100 - value;
        return good < 45 ? Tone.Bad : good < 70 ? Tone.Warn : Tone.Good;
    }

    /// <summary>
    /// Kind is cast by its numeric value, so SeatMapCellKind must keep the same values as the
    /// layout's cell kinds. Null labels become empty, and the cabin name goes into Tag for later
    /// tinting.
    /// </summary>
    public static List<SeatMapCell> ToMapCells(CabinLayoutText.Deck deck) => deck.Cells
        .Select(c => new SeatMapCell { Column = c.Column, Lane = c.Lane, Kind = (SeatMapCellKind)c.Kind, Label = c.Label ?? "", Tag = c.Cabin })
        .ToList();

    /// <summary>The map cells of one deck of a layout grid, seats tinted by cabin class, with the deck's row labels.</summary>
    public static List<SeatMapCell> GridCells(quadaTro.Core.Cabin.Passengers.LayoutGrid grid, int deck, out System.Collections.Generic.IDictionary<int, string> rowLabels)
    {
        // The grid is written to text and parsed back to reach CabinLayoutText's deck model. A
        // deck index past the last is clamped: asking for deck 3 of a two-deck grid gives index 1.
        var parsed = CabinLayoutText.Parse(grid.ToText(false));
        var d = parsed.Decks[Math.Min(deck, parsed.Decks.Count - 1)];
        var cells = ToMapCells(d);
        // Every seat is marked occupied and tinted by cabin: first, business and premium get Bad,
        // Warn and Good, and other cabins get no tone. Disaster cells are filled, and both aisle
        // kinds are armed.
        foreach (var c in cells)
            if (c.Kind == SeatMapCellKind.Seat)
            {
                c.Occupied = true;
                c.Tone = (c.Tag as string) switch
                {
                    "first" => Tone.Bad,
                    "business" => Tone.Warn,
                    "premium" => Tone.Good,
                    _ => null
                };
            }
            else if (c.Kind == SeatMapCellKind.Disaster)
                c.Occupied = true;
            else if (c.Kind == SeatMapCellKind.DisasterAisle || c.Kind == SeatMapCellKind.WindowAisle)
                c.Armed = true;
        rowLabels = d.RowLabels;
        return cells;
    }
}

/// <summary>The Pax page: the manifest tabs, Overview first. The tabs read the live sim and edit nothing.</summary>
[Page("pax", "pax", 3, SubOrder = 1, Icon = "PeopleOutline",
    HiddenByDefault = true)]
public sealed class PaxPage : PageBase
{
    /// <summary>
    /// The order must match the tab items and the views array, because Show uses one index for all
    /// three.
    /// </summary>
    private static readonly string[] Titles = { "pax.title.overview", "pax.title.seats", "pax.title.manifest", "pax.title.service" };
    private readonly SkTabStrip tabs;
    private readonly SkLabel title;
    private readonly SkElement[] views;
    private readonly SkAlert empty;
    private readonly Flex host, headers;

    /// <summary>
    /// The four views are built once and only have their visibility toggled afterwards. The
    /// overview receives the settings current at construction.
    /// </summary>
    public PaxPage(SettingsStore store)
    {
        var overview = new OverviewView(store.Current);
        var seats = new SeatsView();
        var manifest = new ManifestView();
        var service = new ServiceView();
        views = new SkElement[] { overview, seats, manifest, service };
        title = new SkLabel { FontPx = 9, Bold = true };
        tabs = new SkTabStrip { Style = SkStripStyle.Folder, FontPx = 10, Pad = 2, Gap = 2 };
        tabs.SetItems(new UiText[] { "pax.tab.overview", "pax.tab.seats", "pax.tab.manifest", "pax.tab.service" });
        tabs.SelectedChanged += (s, i) => Show(i);
        headers = new Flex { Horizontal = true };
        // Each view's own summary rides the header strip, one visible at a time.
        foreach (var v in views)
            if (v is IPaxHeader h)
                headers.Add(h.Header, FlexSize.Content);
        var header = new Flex { Horizontal = true, Gap = 8 };
        // The tabs sit at the right edge, clear of the summary.
        header.Add(title, FlexSize.Content)
            .Add(headers, FlexSize.Content, 24)
            .Add(new Flex(), FlexSize.Fill(1))
            .Add(tabs, FlexSize.Content, 24);
        host = new Flex();
        foreach (var v in views) host.Add(v, FlexSize.Fill(1));
        empty = new SkAlert
        {
            Kind = Kind.Info,
            Icon = "InformationCircleOutline",
            Title = "pax.empty.title",
            Text = "pax.empty.text"
        };
        var body = new Flex { Gap = 4 };
        // The header row is fixed at 24 px. The empty alert and the view host sit in the same
        // column, and ShowLoaded keeps exactly one of them visible.
        body.Add(header, FlexSize.Px(24))
            .Add(empty, FlexSize.Content)
            .Add(host, FlexSize.Fill(1));
        Content = new SkPanel { Content = body };
        // Overview is selected first. ShowLoaded then applies the loaded state, and the Changed
        // subscription repeats that check on every manifest change.
        Show(0);
        ShowLoaded();
        CabinManifest.Changed += ShowLoaded;
    }

    private void ShowLoaded()
    {
        // With no manifest loaded, the alert shows, the views are hidden and the tabs are
        // disabled.
        empty.Visible = !CabinManifest.Loaded;
        host.Visible = CabinManifest.Loaded;
        tabs.Enabled = CabinManifest.Loaded;
    }

    /// <summary>
    /// The index must be 0 to 3. Show hides every other view and its header, then calls Refresh on
    /// the chosen view if it is an ILiveView, so a live view updates each time it is shown.
    /// </summary>
    private void Show(int index)
    {
        tabs.SelectedIndex = index;
        title.Text = Titles[index];
        for (int i = 0; i < views.Length; i++)
        {
            views[i].Visible = i == index;
            if (views[i] is IPaxHeader h) h.Header.Visible = i == index;
        }
        (views[index] as ILiveView)?.Refresh();
    }
}

/// <summary>
/// The Pax session switch: Active tells whether cabin mode runs for the current session.
/// </summary>
public static class PaxSession
{
    /// <summary>
    /// Only Begin sets this; ShowEntries simply mirrors it.
    /// </summary>
    public static bool Active { get; private set; }
    public static event Action Changed;

    public static CabinSimModule Sim { get; set; }

    /// <summary>Hands the encrypted files to the layout library.</summary>
    public static void UseEncryptedFiles(Core.Security.IEncryptedFiles files)
    {
        LayoutLibrary.Use(files);
    }

    /// <summary>Whether passenger entries are shown; true while the session is active.</summary>
    public static bool ShowEntries => Active;

    /// <summary>Call once while starting a session. Changed fires only on an edge, so repeated sends
    /// into the same state stay quiet.</summary>
    public static void Begin(bool cabinMode)
    {
        // Cabin mode needs the "pax" DLC: Begin(true) without it acts like Begin(false).
        cabinMode = cabinMode && Dlc.Owns("pax");
        // SessionActive is written on every call, before the edge check, so the sim follows the
        // requested state even when Changed stays quiet.
        CabinSim.SessionActive = cabinMode;
        if (Active == cabinMode) return;
        Active = cabinMode;
        Changed?.Invoke();
    }
}
