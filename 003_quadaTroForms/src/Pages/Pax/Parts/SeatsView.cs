// Pax 座位 — 客舱模拟图 + 旅客卡。
using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Flight;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Pages.Pax.Parts;

/// <summary>乘客页的座位图：客舱模拟图 + 选中旅客的资料卡。</summary>
internal sealed class SeatsView : Flex, ILiveView, IPaxHeader
{
    /// <summary>
    /// Seat map control that FillMap rebuilds on every redraw; after a redraw, each seat cell's Tag
    /// holds its CabinPassenger (or null), so clicks and selection can map back to a passenger.
    /// </summary>
    readonly SkSeatMap map = new SkSeatMap { PixelArt = true, FillHeight = true };
    readonly SkTabStrip metric, deck;
    readonly SkPanel cardPanel;
    readonly SkLabel layoutName;
    readonly SkTitleBlock name;
    readonly KeyValueGrid facts;
    readonly SkScreen notesBox;
    readonly SkMeter mood;
    readonly SkAlert thought;
    readonly SkKey ife;
    /// <summary>
    /// Passenger shown on the card. It is kept across redraws so FillMap can reselect that
    /// passenger's cell, and it is cleared when the manifest changes.
    /// </summary>
    CabinPassenger? current;
    /// <summary>
    /// Jump seat chosen by MoveIntercoms during each FillMap. PlaceCrew reads it to seat or anchor
    /// intercom crew when the layout no longer has an intercom cell.
    /// </summary>
    SeatMapCell? phoneSeat;

    public SkElement Header { get; }
    /// <summary>
    /// Parsed layout, reassigned at the start of every FillMap. DeckAt, MainDeck and CrewOnDeck
    /// read it, so they are only valid after FillMap has run.
    /// </summary>
    CabinLayoutText.Parsed parsed;
    /// <summary>
    /// Rebuilds the map first, then redraws the card from the same passenger object, so the card
    /// shows that passenger's latest values.
    /// </summary>
    public void Refresh() { FillMap(); ShowPassenger(current); }
    /// <summary>
    /// Order matches the metric tab items, so SelectedIndex indexes this array directly. Index 0
    /// (satisfaction) is the default tab, and Value falls back to satisfaction for any unmatched
    /// key.
    /// </summary>
    static readonly string[] Metrics = { "satisfaction", "thirst", "hunger", "toilet", "anxiety" };

    /// <summary>头部：度量/舱位切换；主体：客舱图 + 旅客卡。</summary>
    public SeatsView()
    {
        Gap = 4;
        // 客舱图：度量切换
        metric = new SkTabStrip { Style = SkStripStyle.Subtle, FontPx = 10, Pad = 2, Gap = 2 };
        metric.SetItems(Metrics.Select(m => (UiText)("pax.metric." + m)));
        metric.SelectedIndex = 0;
        // Changing the metric only changes seat tones, so only the map is rebuilt.
        metric.SelectedChanged += (_, _) => FillMap();
        // 飞机有两层客舱（747 / A380）时才显示层切换
        deck = new SkTabStrip { Style = SkStripStyle.Subtle, FontPx = 10, Pad = 2, Gap = 2, Visible = false };
        deck.SetItems(new[] { (UiText)"pax.deck.main", (UiText)"pax.deck.upper" });
        deck.SelectedIndex = 0;
        // Tab 1 asks DeckAt for the upper deck; any other index gives the main deck.
        deck.SelectedChanged += (_, _) => FillMap();
        var left = new Flex { Horizontal = true, Gap = 6 };
        layoutName = new SkLabel { FontPx = 10, Bold = false };
        left.Add(metric, FlexSize.Content).Add(deck, FlexSize.Content).Add(layoutName, FlexSize.Content);
        Header = left;
        // A cell whose Tag is not a CabinPassenger, such as an empty seat, yields null, which
        // hides the card and clears the selection.
        map.CellClicked += c => ShowPassenger(c?.Tag as CabinPassenger);

        // 旅客卡
        name = new SkTitleBlock();
        facts = new KeyValueGrid { Columns = 2, CellHeight = 34, ValuePx = 11 };
        facts.Add("type", (UiText)"pax.card.type", "--");
        facts.Add("status", (UiText)"pax.card.status", "--");
        facts.Add("bags", (UiText)"pax.card.bags", "--");
        facts.Add("belt", (UiText)"pax.card.belt", "--");
        notesBox = new SkScreen { Caption = (UiText)"pax.card.note", Text = UiText.Raw("--"), FontPx = 11, CaptionPx = 9, GrowToWrap = true };
        mood = new SkMeter { Caption = (UiText)"pax.satisfaction" };
        thought = new SkAlert { Kind = Kind.Info, Icon = "ChatbubbleEllipsesOutline", Title = (UiText)"pax.card.thought" };
        ife = Ui.Button((UiText)"pax.card.ife", "TvOutline", Kind.Neutral, 0);
        // Passes the shown passenger's seat to the IFE window, or null when no passenger is
        // selected.
        ife.Click += (_, _) => WindowManager.Show("pax-ife", current?.Seat);
        var card = new Flex { Gap = 4 };
        // The empty filler Flex takes the leftover height, which keeps the IFE button pinned to
        // the bottom of the card.
        card.Add(name, FlexSize.Px(34)).Add(facts, FlexSize.Px(72)).Add(notesBox, FlexSize.Content).Add(mood, FlexSize.Px(38))
            .Add(thought, FlexSize.Content).Add(new Flex(), FlexSize.Fill()).Add(ife, FlexSize.Px(27));
        cardPanel = new SkPanel { Title = (UiText)"pax.card.title", Content = card };

        var right = new Flex { Horizontal = true, Gap = 4 };
        right.Add(map, FlexSize.Fill()).Add(cardPanel, FlexSize.Px(196));
        Add(right, FlexSize.Fill());
        // The map is built before ShowPassenger(null) so that the layout name label is already
        // filled when it becomes the visible header text.
        FillMap();
        ShowPassenger(null);
        // Tooltips and card texts are resolved through Tr at build time, so a language change must
        // rebuild both the map and the card.
        Tr.LanguageChanged += (_, _) =>
        {
            FillMap(); ShowPassenger(current);
        };
        CabinSim.UiChanged += () =>
        {
            // Simulation ticks only redraw while this view is shown.
            if (IsShown) Refresh();
        };
        CabinManifest.Changed += () =>
        {
            // A new manifest can replace the passenger objects, so the old selection is dropped
            // and the view returns to the main deck.
            current = null;
            deck.SelectedIndex = 0;
            FillMap(); ShowPassenger(null);
        };
    }

    // —— 客舱地图 ——

    void FillMap()
    {
        // Math.Max guards against a SelectedIndex of -1 (no tab selected) by falling back to the
        // first metric.
        string metricKey = Metrics[Math.Max(0, metric.SelectedIndex)];
        var entry = LayoutLibrary.Resolve(CabinSetup.Current);
        // Long display names (over 24 characters) are replaced by the layout code. The same text
        // goes to the card title and to the header label, and only one of the two is visible at a
        // time.
        cardPanel.TitleRight = UiText.Raw(entry.Display.Length <= 24 ? entry.Display : entry.Code);
        layoutName.Text = cardPanel.TitleRight;
        parsed = LayoutLibrary.Parse(CabinSetup.Current);
        // The deck tab can keep index 1 while hidden; DeckAt ignores the tab when there is only
        // one deck.
        deck.Visible = parsed.Decks.Count > 1;
        var shown = DeckAt(deck.SelectedIndex);
        // Unnamed manifest entries are skipped. Each named passenger must have a distinct Seat,
        // because ToDictionary throws on duplicate keys.
        var bySeat = CabinManifest.Passengers.Where(p => p.Name != null).ToDictionary(p => p.Seat);
        var cells = PaxView.ToMapCells(shown);
        // Hazards only count while the simulation is running; otherwise every hazard check below
        // is false.
        IReadOnlyList<CabinMarker> hazards = CabinSim.Current.Running ? CabinSim.Current.Hazards : new CabinMarker[0];
        bool Hazard(string kind, Func<CabinMarker, bool> match) => hazards.Any(h => h.Kind == kind && match(h));
        // 正在走动的旅客不画在座位上
        var walking = new HashSet<string>(CabinSim.Current.Markers.Where(m => m.Kind == "pax" && m.Seat != null).Select(m => m.Seat));
        var phase = (FlightPhase)CabinSim.Current.Phase;
        // && binds tighter than ||, so curtains close in cruise, or in descent only until the
        // cabin is secured for landing.
        map.CurtainsClosed = CabinSim.Current.Running
            && (phase == FlightPhase.Cruise || phase == FlightPhase.Descent && !CabinSim.Current.SecuredForLanding);

        foreach (var cell in cells)
        {
            switch (cell.Kind)
            {
                case SeatMapCellKind.Seat:
                {
                    // The seat cell's Tag carries its cabin class as a string on input. It must be
                    // read here, before the Tag is overwritten with the passenger below.
                    string cabin = cell.Tag as string ?? "economy";
                    cell.Cabin = cabin;
                    bySeat.TryGetValue(cell.Label, out var p);
                    // A passenger counts as seated only when present, not in one of these
                    // away-from-seat statuses, and not currently drawn as a walking marker.
                    bool seated = p != null && p.Status != "Waiting" && p.Status != "Boarding" && p.Status != "Deplaning"
                        && p.Status != "Deplaned" && p.Status != "Using_Toilet" && p.Status != "Changing_Seat"
                        && p.Status != "Helping_Medical" && !walking.Contains(p.Seat);
                    string label = cell.Label;
                    cell.Smoke = Hazard("fire", h => h.Seat == label);
                    // Holds the Tool of the first "broken" hazard at this seat, or null when the
                    // seat has none.
                    cell.Broken = hazards.FirstOrDefault(h => h.Kind == "broken" && h.Seat == label)?.Tool;
                    cell.Calling = p != null && p.Calling;
                    cell.Occupied = seated;
                    cell.Tag = p;
                    cell.Premium = cabin != "economy";
                    cell.Look = seated ? PaxLooks.For(p!) : null;
                    // Tone comes from the selected metric's value. The second argument tells
                    // ToneFor whether the metric is satisfaction. Empty or vacated seats get no
                    // look and no tone.
                    cell.Tone = seated ? PaxView.ToneFor(Value(p!, metricKey), metricKey == "satisfaction") : null;
                    // Example tooltip: seat label, cabin name, then either the passenger's name
                    // and status or the empty-seat text, followed by fire and broken-seat notes
                    // when they apply.
                    cell.Tip = cell.Label + "  ·  " + Tr.T("pax.cabin." + cabin)
                        + (p != null ? "  ·  " + p.Name + "  ·  " + Tr.T("pax.status." + p.Status) : "  ·  " + Tr.T("pax.map.empty"))
                        + (cell.Smoke ? "  ·  " + Tr.T("pax.map.batteryFire") : "")
                        + (cell.Broken != null ? "  ·  " + Tr.T("pax.ev.broken_" + cell.Broken) : "");
                    break;
                }
                case SeatMapCellKind.Jump:
                    cell.Occupied = true;
                    cell.Tip = Tr.T("pax.map.crewSeat");
                    break;
                case SeatMapCellKind.Door:
                {
                    // The side is the label's last character, uppercased; "2R" gives R. An empty
                    // label, or any last character other than R, counts as the left side.
                    string side = cell.Label.Length > 0 ? cell.Label.Substring(cell.Label.Length - 1).ToUpperInvariant() : "L";
                    cell.Armed = CabinSim.IsArmed(side == "R" ? "R" : "L");
                    cell.Tip = Tr.T("pax.map.door") + " " + cell.Label + "  ·  " + Tr.T(cell.Armed ? "pax.sys.door.armed" : "pax.sys.door.disarmed");
                    int col = cell.Column;
                    var doorLanes = cells.Where(x => x.Kind == SeatMapCellKind.Door && x.Column == col).Select(x => x.Lane).ToList();
                    // Within a door column, the door with the lowest lane is side 0 and any other
                    // door is side 1. When the column has a single door, a doorSeal hazard at any
                    // lane in that column matches it.
                    int sideIndex = cell.Lane == doorLanes.Min() ? 0 : 1;
                    cell.Alarm = Hazard("doorSeal", h => h.Deck == shown.Id && h.Column == col && (h.Lane == sideIndex || doorLanes.Count == 1));
                    if (cell.Alarm) cell.Tip += "  ·  " + Tr.T("pax.map.doorSeal");
                    break;
                }
                case SeatMapCellKind.Exit:
                    cell.Armed = true;
                    cell.Tip = Tr.T("pax.map.exit") + " " + cell.Label;
                    break;
                case SeatMapCellKind.Galley:
                {
                    int col = cell.Column;
                    // An oven fault matches any lane in the galley's column on the shown deck.
                    cell.Alarm = Hazard("oven", h => h.Deck == shown.Id && h.Column == col);
                    cell.Tip = Tr.T("pax.map.galley") + (cell.Alarm ? "  ·  " + Tr.T("pax.map.ovenFault") : "");
                    break;
                }
                case SeatMapCellKind.Toilet:
                {
                    // A lavatory marker or hazard matches only when its deck, lane and column are
                    // all exactly this cell's.
                    bool AtCell(CabinMarker h) => h.Deck == shown.Id && h.Lane == cell.Lane && h.Column == cell.Column;
                    bool Busy(string kind) => CabinSim.Current.BusyLavatories.Any(l => l.Kind == kind && AtCell(l));
                    cell.Busy = Busy("lav");
                    cell.LavDoor = Busy("lavDoor");
                    cell.LavFlush = Busy("lavFlush");
                    // Inoperative (2) takes precedence over locked (1); 0 means usable.
                    cell.LavState = Hazard("lavInop", AtCell) ? 2 : Hazard("lavLocked", AtCell) ? 1 : 0;
                    // Smoke sets both the smoke and alarm flags. The tooltip then reports smoke in
                    // preference to the inoperative or locked state.
                    cell.Smoke = cell.Alarm = Hazard("lavSmoke", AtCell);
                    cell.Tip = Tr.T("pax.map.toilet") + (cell.Smoke ? "  ·  " + Tr.T("pax.map.lavSmoke")
                        : cell.LavState == 2 ? "  ·  " + Tr.T("pax.map.lavInop")
                        : cell.LavState == 1 ? "  ·  " + Tr.T("pax.map.lavLocked") : "");
                    break;
                }
                case SeatMapCellKind.Stairs:
                    cell.Tip = Tr.T("pax.map.stairs");
                    break;
                case SeatMapCellKind.Cockpit:
                    cell.Tip = Tr.T("pax.map.cockpit");
                    break;
                case SeatMapCellKind.Intercom:
                    cell.Tip = Tr.T("pax.map.intercom");
                    break;
                case SeatMapCellKind.Bar:
                    cell.Tip = Tr.T("pax.map.bar");
                    break;
            }
        }

        // Jump seats are rebalanced first so that the seats moved here take part in the crew
        // numbering below.
        BalanceJumpSeats(cells);
        IReadOnlyList<CabinCrewMember> crew = CabinSim.Current.Running ? CabinSim.Current.Crew : new CabinCrewMember[0];
        // Uses the simulation crew count while running, otherwise the manifest crew count, to work
        // out which slice of crew indices belongs to the shown deck.
        var (first, count) = CrewOnDeck(shown, crew.Count > 0 ? crew.Count : CabinManifest.CurrentCrew("").Count);
        int next = first;
        // Jump seats are numbered front to back, then by lane, and crew indices are handed out in
        // that order starting at this deck's first index.
        foreach (var seat in cells.Where(c => c.Kind == SeatMapCellKind.Jump).OrderBy(c => c.Column).ThenBy(c => c.Lane))
        {
            int idx = next++;
            // A seat is occupied only when its index is inside this deck's slice, exists in the
            // running crew list and that member's position is "seated". When the simulation is not
            // running, the crew list is empty, so no seat is occupied, although every seat still
            // gets a crew look.
            seat.Occupied = idx < first + count && idx < crew.Count && crew[idx].Position == "seated";
            seat.Look = PaxLook.CrewOf(idx, CabinManifest.CrewMale(idx));
            if (seat.Occupied && OnPhone(crew[idx])) seat.Look.Activity = "phone";
        }
        // Runs after jump seats are numbered and before PlaceCrew, because PlaceCrew reads the
        // phoneSeat that this call sets.
        MoveIntercoms(cells);

        // 走动中的人：同格已有人时叠成第二人形，否则就近找空走道
        foreach (var m in CabinSim.Current.Markers.Where(x => x.Deck == shown.Id))
        {
            // A marker only lands on an aisle or empty cell at its exact lane and column.
            var cell = cells.FirstOrDefault(c => c.Lane == m.Lane && c.Column == m.Column
                && (c.Kind == SeatMapCellKind.Aisle || c.Kind == SeatMapCellKind.Empty));
            // A walking pax or crew member without a tool can join a tool-less pax or crew figure
            // already on that aisle cell as the second figure, but only once per cell.
            if (cell != null && cell.Kind == SeatMapCellKind.Aisle && (cell.Marker == "pax" || cell.Marker == "crew")
                && cell.Look2 == null && (cell.Tool == null || cell.Tool == "none") && m.Tool == null
                && (m.Kind == "pax" || m.Kind == "crew"))
            {
                PaxLook? look = null;
                if (m.Kind == "pax" && bySeat.TryGetValue(m.Seat ?? "", out var walker))
                {
                    look = PaxLooks.For(walker);
                    look.Activity = null;
                }
                else if (m.Kind == "crew" && m.Crew >= 0)
                    look = PaxLook.CrewOf(m.Crew, CabinManifest.CrewMale(m.Crew));
                // A walking passenger not found in the manifest is not drawn at all.
                if (m.Kind == "pax" && look == null) continue;
                cell.Look2 = look;
                cell.Passing = true;
                continue;
            }
            // When the marker's own cell is missing or taken, and the marker carries a tool or the
            // cell holds a passing pair, it moves to the nearest free cell within 2 columns and 1
            // lane. Lane distance counts double: from column 10, lane 3, a cell at column 11, lane
            // 3 scores 1, while column 10, lane 4 scores 2.
            if ((cell == null || cell.Marker != null) && (m.Tool != null || cell != null && cell.Passing))
                cell = cells.Where(c => (c.Kind == SeatMapCellKind.Aisle || c.Kind == SeatMapCellKind.Empty) && c.Marker == null
                        && Math.Abs(c.Column - m.Column) <= 2 && Math.Abs(c.Lane - m.Lane) <= 1)
                    .OrderBy(c => Math.Abs(c.Column - m.Column) + Math.Abs(c.Lane - m.Lane) * 2).FirstOrDefault();
            // Cart cells are never overwritten. Any other occupied cell kept from the step above
            // is drawn over by this marker.
            if (cell == null || cell.Marker == "cart") continue;
            if (m.Kind == "pax")
            {
                if (bySeat.TryGetValue(m.Seat ?? "", out var pax))
                {
                    cell.Marker = "pax";
                    cell.FacingAft = m.Aft;
                    cell.Look = PaxLooks.For(pax);
                    // Activity is cleared so that a walking passenger is not shown doing a seat
                    // activity.
                    cell.Look.Activity = null;
                    // A marker carrying a tool is drawn standing.
                    cell.Standing = m.Tool != null;
                    cell.Tool = m.Tool;
                    cell.Tip = pax.Name + "  ·  " + Tr.T("pax.status." + pax.Status);
                }
            }
            else if (m.Kind == "captain")
            {
                cell.Marker = "crew";
                cell.FacingAft = m.Aft;
                // The captain reuses crew look 0 (male) and adds a hat.
                cell.Look = PaxLook.CrewOf(0, true);
                cell.Look.Hat = true;
                cell.Tip = Tr.T("pax.map.captain");
            }
            else if (m.Kind == "cleaner")
            {
                cell.Marker = "crew";
                cell.FacingAft = m.Aft;
                // The cleaner number is carried in the marker's Seat field; a failed parse leaves
                // it 0.
                int.TryParse(m.Seat, out int cleanerNo);
                cell.Look = PaxLook.CleanerOf(cleanerNo);
                cell.Tip = Tr.T("pax.map.cleaner");
            }
            else
            {
                // Every other kind, such as crew walking, cart or waterCart, uses its kind string
                // as the cell marker.
                cell.Marker = m.Kind;
                cell.Tip = Tr.T(m.Kind == "cart" || m.Kind == "waterCart" ? "pax.map.cart" : "pax.map.crewWalking");
                if (m.Crew >= 0) cell.Look = PaxLook.CrewOf(m.Crew, CabinManifest.CrewMale(m.Crew));
                // A cart shows its optional second crew member as Look2 and takes no facing or
                // tool.
                if (m.Kind == "cart")
                    cell.Look2 = m.Crew2 >= 0 ? PaxLook.CrewOf(m.Crew2, CabinManifest.CrewMale(m.Crew2)) : null;
                else
                {
                    cell.FacingAft = m.Aft;
                    cell.Standing = m.Tool != null;
                    cell.Tool = m.Tool;
                    // A crew member carrying a tool gets a tooltip with their name and task when
                    // the index is valid for the current crew list.
                    if (m.Tool != null && m.Crew >= 0 && m.Crew < crew.Count)
                        cell.Tip = crew[m.Crew].Name + "  ·  " + Tr.T("pax.crewTask." + crew[m.Crew].Task);
                }
            }
        }

        // Runs last, so stationary crew only take cells that are still free after all walking
        // markers are placed.
        PlaceCrew(cells, crew, first, count);
        map.ColumnLabels = shown.RowLabels;
        map.SetCells(cells);
        // SetCells installs new cell objects, so the selection is found again by comparing each
        // cell's Tag with the current passenger by reference.
        if (current != null)
            map.Selected = map.Cells.FirstOrDefault(c => ReferenceEquals(c.Tag, current));
    }

    /// <summary>
    /// A crew member counts as on the phone while doing the interphone or PA task.
    /// </summary>
    static bool OnPhone(CabinCrewMember c) => c.Task == "interphone" || c.Task == "pa";

    CabinLayoutText.Deck DeckAt(int tab)
    {
        var p = parsed;
        // With a single deck the tab is ignored. Tab 1 picks the upper deck, or the first deck if
        // none is flagged upper.
        if (p.Decks.Count < 2) return p.Decks[0];
        return tab == 1 ? p.Decks.FirstOrDefault(x => x.Upper) ?? p.Decks[0] : MainDeck;
    }

    /// <summary>下舱当主舱。</summary>
    CabinLayoutText.Deck MainDeck => parsed.Decks.FirstOrDefault(x => !x.Upper) ?? parsed.Decks[parsed.Decks.Count - 1];

    /// <summary>机组按两层座位数分到上下舱；单层或不足 2 人时全在主舱。</summary>
    (int start, int count) CrewOnDeck(CabinLayoutText.Deck deck, int total)
    {
        static int Seats(CabinLayoutText.Deck x) => x.Cells.Count(a => a.Kind == LayoutCellKind.Seat);
        var main = MainDeck;
        // With one deck or fewer than two crew, the main deck gets indices 0..total-1 and any
        // other deck gets an empty slice starting at total.
        if (parsed.Decks.Count < 2 || total < 2) return deck.Id == main.Id ? (0, total) : (total, 0);
        int mainSeats = Seats(main);
        int upperSeats = parsed.Decks.Where(d => d.Id != main.Id).Sum(Seats);
        // Upper-deck crew are proportional to seats, but always at least 1 and at most total-1.
        // Example: total 10, 300 main seats and 100 upper seats give 10*100/400 = 2.5. Math.Round
        // rounds half to even, giving 2, so the main deck gets (0, 8) and the upper deck gets (8,
        // 2).
        int upper = upperSeats == 0 ? 0 : Math.Min(total - 1, Math.Max(1, (int)Math.Round(total * (double)upperSeats / Math.Max(1, mainSeats + upperSeats))));
        return deck.Id == main.Id ? (0, total - upper) : (total - upper, upper);
    }

    /// <summary>门两侧都有门格、机组座椅却全在一侧（≥2 把）时，挪一把到另一侧门边的空格。</summary>
    static void BalanceJumpSeats(List<SeatMapCell> cells)
    {
        if (cells.Count == 0) return;
        // Lanes below mid are one side and lanes above are the other; a lane exactly at mid
        // belongs to neither.
        double mid = cells.Max(c => c.Lane) / 2.0;
        foreach (int col in cells.Where(c => c.Kind == SeatMapCellKind.Door).Select(c => c.Column).Distinct().ToList())
        {
            var doors = cells.Where(c => c.Kind == SeatMapCellKind.Door && c.Column == col).ToList();
            // Only door columns that have doors on both sides are considered.
            if (!doors.Any(x => x.Lane < mid) || !doors.Any(x => x.Lane > mid)) continue;
            var seats = cells.Where(c => c.Kind == SeatMapCellKind.Jump && Math.Abs(c.Column - col) <= 2).ToList();
            var low = seats.Where(s => s.Lane < mid).ToList();
            var high = seats.Where(s => s.Lane > mid).ToList();
            bool fromLow;
            // Acts only when two or more jump seats within 2 columns sit on one side and none sit
            // on the other.
            if (low.Count >= 2 && high.Count == 0) fromLow = true;
            else if (high.Count >= 2 && low.Count == 0) fromLow = false;
            else continue;
            // The target is searched one or two lanes inward from the outermost door on the empty
            // side. Example: lanes 0..6 with doors at lanes 0 and 6 and jump seats at lanes 1 and
            // 2 gives fromLow, door 6, step -1, so lane 5 is preferred, then lane 4.
            int door = fromLow ? doors.Max(x => x.Lane) : doors.Min(x => x.Lane), step = fromLow ? -1 : 1;
            var target = cells.Where(c => c.Kind == SeatMapCellKind.Empty && Math.Abs(c.Column - col) <= 2
                && (c.Lane == door + step || c.Lane == door + 2 * step)).OrderBy(c => Math.Abs(c.Lane - door)).ThenBy(c => Math.Abs(c.Column - col))
                .FirstOrDefault();
            if (target == null) continue;
            // The moved seat is the one on the crowded side closest to the middle, and it keeps
            // its label at the new cell. Later door columns recount seats, so they see this move.
            var src = (fromLow ? low.OrderByDescending(s => s.Lane) : high.OrderBy(s => s.Lane)).First();
            src.Kind = SeatMapCellKind.Empty;
            target.Kind = SeatMapCellKind.Jump;
            target.Label = src.Label;
        }
    }

    /// <summary>挨着座位的对讲机挪到 3 格内最近的机组座椅上，第一把记作电话座；
    /// 没有对讲机时取最前的机组座椅当电话座。</summary>
    void MoveIntercoms(List<SeatMapCell> cells)
    {
        // Reset on every call so a stale cell from a previous build is never used.
        phoneSeat = null;
        foreach (var ic in cells.Where(c => c.Kind == SeatMapCellKind.Intercom).ToList())
        {
            // Only intercoms within one cell of a passenger seat, diagonals included, are moved.
            if (!cells.Any(c => c.Kind == SeatMapCellKind.Seat
                && Math.Abs(c.Column - ic.Column) <= 1 && Math.Abs(c.Lane - ic.Lane) <= 1)) continue;
            // Nearest jump seat by the larger of the column and lane distances, within 3 cells.
            // Without one, the intercom stays where it is.
            var target = cells.Where(c => c.Kind == SeatMapCellKind.Jump)
                .Select(c => (c, d: Math.Max(Math.Abs(c.Column - ic.Column), Math.Abs(c.Lane - ic.Lane)))).Where(x => x.d <= 3)
                .OrderBy(x => x.d).Select(x => x.c).FirstOrDefault();
            if (target == null) continue;
            // The intercom cell turns into plain aisle, and the first jump seat that receives an
            // intercom becomes the phone seat.
            ic.Kind = SeatMapCellKind.Aisle;
            ic.Tip = "";
            phoneSeat ??= target;
            target.Tip = Tr.T("pax.map.crewSeat") + "  ·  " + Tr.T("pax.map.intercom");
        }
        // A fallback phone seat is chosen only when the layout has no intercom cells left. If
        // intercoms remain that were not moved, phoneSeat stays null and PlaceCrew anchors to the
        // intercom cell instead.
        if (phoneSeat == null && !cells.Any(c => c.Kind == SeatMapCellKind.Intercom))
            phoneSeat = cells.Where(c => c.Kind == SeatMapCellKind.Jump).OrderBy(c => c.Column).ThenBy(c => c.Lane).FirstOrDefault();
    }

    /// <summary>空走道或空地、且没人占的格子。</summary>
    static bool IsFree(SeatMapCell? c) =>
        c != null && (c.Kind == SeatMapCellKind.Aisle || c.Kind == SeatMapCellKind.Empty) && c.Marker == null;

    /// <summary>没在走动的机组按岗位（对讲机/门/厨房/走道）站到对应位置旁边。</summary>
    void PlaceCrew(List<SeatMapCell> cells, IReadOnlyList<CabinCrewMember> crew, int first, int count)
    {
        // Nothing is placed when the deck's crew slice is empty or the simulation is not running
        // (empty crew list).
        if (count <= 0 || crew.Count == 0) return;
        // This deck's crew indices, clipped to the actual crew list.
        var members = Enumerable.Range(first, count).Where(i => i < crew.Count).ToList();
        var drawn = new HashSet<int>();
        // Crew already drawn as walking markers on any deck, including cart partners, are skipped
        // below.
        foreach (var m in CabinSim.Current.Markers)
        {
            if (m.Crew >= 0) drawn.Add(m.Crew);
            if (m.Crew2 >= 0) drawn.Add(m.Crew2);
        }
        var seatCols = cells.Where(c => c.Kind == SeatMapCellKind.Seat).Select(c => c.Column).ToList();
        // Aisle cells limited to the column span of passenger seats; empty when the deck has no
        // seats.
        var aisle = cells.Where(c => c.Kind == SeatMapCellKind.Aisle && seatCols.Count > 0
            && c.Column >= seatCols.Min() && c.Column <= seatCols.Max()).ToList();
        var galleys = cells.Where(c => c.Kind == SeatMapCellKind.Galley).OrderBy(c => c.Column).ToList();
        // Galleys at or before the middle column form the forward group and later ones the aft
        // group; an empty group is dropped.
        int mid = cells.Count == 0 ? 0 : (cells.Min(c => c.Column) + cells.Max(c => c.Column)) / 2;
        // 前后两个厨房各一组
        var galleySpots = new[]
        {
            galleys.Where(g => g.Column <= mid).ToList(), galleys.Where(g => g.Column > mid).ToList()
        }.Where(g => g.Count > 0).ToList();
        // The order of aisle crew sets each one's slot when spreading them along the aisle.
        var aisleCrew = members.Where(i => !drawn.Contains(i) && crew[i].Position == "aisle").ToList();

        // 目标旁 1–3 格内的空位，走道优先，再按远近
        SeatMapCell? Free(SeatMapCell? target) => target == null ? null : cells.Where(IsFree)
            .Select(x => (cell: x, ring: Math.Max(Math.Abs(x.Lane - target.Lane), Math.Abs(x.Column - target.Column)),
                dist: Math.Abs(x.Lane - target.Lane) + Math.Abs(x.Column - target.Column)))
            .Where(x => x.ring >= 1 && x.ring <= 3)
            .OrderBy(x => x.cell.Kind == SeatMapCellKind.Aisle ? 0 : 1).ThenBy(x => x.ring).ThenBy(x => x.dist)
            .Select(x => x.cell).FirstOrDefault();

        foreach (int i in members)
        {
            if (drawn.Contains(i)) continue;
            SeatMapCell? spot = null, anchor = null;
            switch (crew[i].Position)
            {
                case "intercom":
                    // The frontmost intercom cell is the anchor; when none exists, the phone seat
                    // takes its role.
                    anchor = cells.Where(c => c.Kind == SeatMapCellKind.Intercom).OrderBy(c => c.Column).FirstOrDefault();
                    if (anchor == null && phoneSeat != null)
                    {
                        if (OnPhone(crew[i]))
                        {
                            // A crew member on the phone with only a phone seat available sits in
                            // it with the phone activity instead of standing.
                            phoneSeat.Occupied = true;
                            phoneSeat.Look = PaxLook.CrewOf(i, CabinManifest.CrewMale(i));
                            phoneSeat.Look.Activity = "phone";
                            phoneSeat.Tip = crew[i].Name + "  ·  " + Tr.T("pax.crewTask." + crew[i].Task);
                            continue;
                        }
                        anchor = phoneSeat;
                    }
                    // With a real intercom cell, a crew member on the phone is drawn on the
                    // intercom cell itself.
                    if (anchor != null && OnPhone(crew[i]))
                    {
                        anchor.Look = PaxLook.CrewOf(i, CabinManifest.CrewMale(i));
                        anchor.Tip = crew[i].Name + "  ·  " + Tr.T("pax.crewTask." + crew[i].Task);
                        continue;
                    }
                    spot = Free(anchor);
                    break;
                case "door":
                    // Frontmost door, left before right; all door crew share it, and each one
                    // takes the next free neighbour because placed cells are no longer free.
                    anchor = cells.Where(c => c.Kind == SeatMapCellKind.Door).OrderBy(c => c.Column)
                        .ThenBy(c => (c.Label ?? "").EndsWith("R") ? 1 : 0).FirstOrDefault();
                    spot = Free(anchor);
                    break;
                case "galley":
                    if (galleySpots.Count > 0)
                    {
                        // Crew alternate between the forward and aft galley groups by crew index,
                        // using the first galley in the group that still has a free neighbour.
                        anchor = galleySpots[i % galleySpots.Count].FirstOrDefault(g => Free(g) != null);
                        spot = Free(anchor);
                    }
                    break;
                case "aisle":
                    if (aisle.Count > 0)
                    {
                        int slot = aisleCrew.IndexOf(i);
                        int lo = aisle.Min(c => c.Column);
                        // Aisle crew are spread evenly with integer division. Example: aisle
                        // columns 2..20 with two aisle crew give targets 2+18*1/3 = 8 and 2+18*2/3
                        // = 14. Ties go to the lower lane.
                        int want = lo + (aisle.Max(c => c.Column) - lo) * (slot + 1) / (aisleCrew.Count + 1);
                        spot = aisle.Where(IsFree).OrderBy(c => Math.Abs(c.Column - want)).ThenBy(c => c.Lane).FirstOrDefault();
                    }
                    break;
            }
            // Crew whose position matches no case, or who find no free cell, are not drawn.
            if (spot == null) continue;
            var look = PaxLook.CrewOf(i, CabinManifest.CrewMale(i));
            if (OnPhone(crew[i])) look.Activity = "phone";
            spot.Marker = "crew";
            spot.Standing = true;
            // FacingAft is set when the anchor lies at a higher column than the spot.
            spot.FacingAft = anchor != null && anchor.Column > spot.Column;
            spot.Look = look;
            spot.Tip = crew[i].Name + "  ·  " + Tr.T("pax.crewTask." + crew[i].Task);
        }
    }

    /// <summary>
    /// Any key other than the four listed reads Satisfaction.
    /// </summary>
    static int Value(CabinPassenger p, string key) => key switch
    {
        "thirst" => p.Thirst,
        "hunger" => p.Hunger,
        "toilet" => p.Toilet,
        "anxiety" => p.Anxiety,
        _ => p.Satisfaction,
    };

    // —— 旅客卡 ——

    void ShowPassenger(CabinPassenger? p)
    {
        // An unnamed manifest entry is treated as no passenger.
        if (p != null && p.Name == null) p = null;
        current = p;
        cardPanel.Visible = p != null;
        // The card and the header's layout label are shown alternately, so the layout name stays
        // visible when no passenger is selected.
        layoutName.Visible = p == null;
        if (p == null)
        {
            map.Selected = null;
            return;
        }
        name.Title = UiText.Raw(p.Name);
        // Passengers without a party kind are shown as "solo".
        name.Subtitle = UiText.Raw(p.Seat + "  ·  " + Tr.T("pax.cabin." + p.Cabin) + "  ·  " + Tr.T("pax.party." + (p.PartyKind ?? "solo")));
        facts.SetCaption("type", UiText.Raw(Tr.T("pax.card.type") + " · " + Tr.T("pax.card.age")));
        facts.Set("type", Tr.T("pax.ptc." + p.Ptc) + " · " + p.Age.ToString());
        facts.Set("status", Tr.T("pax.status." + p.Status));
        // Example: 1 carry-on and 2 checked bags weighing 23 kg show as "1" and "2 · 23 kg"; the
        // weight is omitted when it is 0.
        facts.SetRuns("bags", new[]
        {
            ("👜", p.CarryOn.ToString()),
            ("🧳", p.Checked.ToString() + (p.CheckedKg > 0 ? " · " + p.CheckedKg.ToString() + " kg" : "")),
        });
        facts.Set("belt", Tr.T(p.Belted ? "pax.card.belted" : "pax.card.unbelted"));
        var notes = new List<string>();
        if (p.Calling) notes.Add(Tr.T("pax.card.calling"));
        if (p.Ill) notes.Add(Tr.T("pax.card.ill"));
        if (p.Injured) notes.Add(Tr.T("pax.card.injured"));
        if (p.Connecting) notes.Add(Tr.T("pax.card.connecting"));
        if (p.FrequentFlyer > 0) notes.Add(Tr.F("pax.card.frequent", ("n", p.FrequentFlyer)));
        if (p.FirstFlight) notes.Add(Tr.T("pax.card.firstFlight"));
        // The tipsy note appears from an intoxication value of 40 upward.
        if (p.Intoxication >= 40) notes.Add(Tr.T("pax.card.tipsy"));
        if (p.Airsick) notes.Add(Tr.T("pax.card.airsick"));
        if (p.NutAllergy) notes.Add(Tr.T("pax.card.allergy"));
        if (p.Pregnant) notes.Add(Tr.T("pax.card.pregnant"));
        if (p.Celebrity) notes.Add(Tr.T("pax.card.celebrity"));
        if (p.Military) notes.Add(Tr.T("pax.card.military"));
        if (p.Smoking) notes.Add(Tr.T("pax.card.smoking"));
        // 每条备注内部不断行，只在条目之间换行
        notesBox.Text = UiText.Raw(notes.Count == 0 ? "--"
            : string.Join(" · ", notes.Select(n => string.Join<char>("\u2060", n.Replace(' ', '\u00A0').ToCharArray()))));
        mood.Text = UiText.Raw(p.Satisfaction.ToString() + " / 100");
        mood.Value = p.Satisfaction / 100f;
        // Satisfaction 70 and above is Success, 45–69 is Warning and below 45 is Danger; for
        // example, 52 shows as Warning.
        mood.Kind = p.Satisfaction >= 70 ? Kind.Success : p.Satisfaction >= 45 ? Kind.Warning : Kind.Danger;
        thought.Visible = true;
        thought.Text = UiText.Raw(Tr.T("pax.thought." + p.Thought));
        ife.Enabled = true;
    }
}
