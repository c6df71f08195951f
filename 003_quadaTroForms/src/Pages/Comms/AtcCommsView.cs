/*
 * Builds the ATC console as two layout elements: the transcript with its status notices in Main,
 * and a side panel in Side whose tabs hold the request menu, the airport frequencies and the CPDLC
 * controls. Every redraw reads AtcComms.Current and passes that one snapshot through each Render
 * step. String signatures let the costly lists (transcript, menu keys, frequency groups) rebuild
 * only when their inputs change. Button handlers send work to AtcFunctions and report outcomes
 * other than success in a warning dialog. The view waits for the next Changed event to show any
 * result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Atc;
using quadaTro.Core.I18n;
using quadaTro.Core.Threading;
using quadaTro.Functions.Atc;

namespace quadaTro.Forms.Pages.Comms;

/// <summary>
/// The ATC console of the cockpit shell: the transcript with its filters on the left, and on the right
/// the request menu, the airport frequencies and the CPDLC panel.
///
/// The menu keys are <see cref="AtcCommsSnapshot.Actions"/>: each button is just that action. The view
/// redraws whenever <see cref="AtcComms.Changed"/> fires.
/// </summary>
public sealed partial class AtcCommsView
{
    /// <summary>
    /// Most transcript lines shown at once; RenderTranscript keeps only the newest 300 of the lines
    /// that pass the filters.
    /// </summary>
    private const int MaxLines = 300;

    private readonly AtcFunctions functions;
    private readonly Func<Form> owner;
    private readonly SkAlert status;
    private readonly SkLabel radio;
    private readonly SkLabel com2;
    private readonly SkLabel rulesNotice;
    private readonly SkBadge rules;
    private readonly Flex radioRow;
    private readonly SkChatView chat;
    private readonly SkChip filterPilot;
    private readonly SkChip filterTraffic;
    private readonly SkChip filterCpdlc;
    private readonly Flex filterRow;
    private readonly SkBadge transmitting;
    private readonly SkLabel trafficCount;

    private readonly SkTabStrip tabs;
    private readonly ScrollStack menuPage;
    private readonly ScrollStack frequencyPage;
    private readonly ScrollStack cpdlcPage;

    private readonly Flex menuKeys;
    private readonly SkInfoCards chips;
    private readonly SkLabel menuState;

    private readonly SkTabStrip radioAirport;
    private readonly SkLabel radioHeader;
    private readonly Flex radioBody;
    private readonly SkLabel frequencyState;
    private readonly SkTextBox manualFrequency;
    private readonly SkKey manualTune;
    /// <summary>
    /// Which of the first two radio airports is on screen; RenderFrequencies resets it to 0 when
    /// fewer than two airports are listed or when it goes past 1.
    /// </summary>
    private int radioAirportIndex;

    private readonly SkLabel cpdlcState;
    private readonly SkLabel pendingText;
    private readonly SkKey logon;
    private readonly SkKey logoff;
    private readonly SkKey pdc;
    private readonly SkKey direct;
    private readonly SkKey climb;
    private readonly SkKey descend;
    private readonly SkKey pushback;
    private readonly SkKey taxi;
    private readonly SkTextBox fix;
    private readonly SkTextBox level;
    /// <summary>
    /// Response keys by command, so RenderCpdlc can show only the replies the pending message
    /// allows.
    /// </summary>
    private readonly Dictionary<AtcCpdlcCommand, SkKey> responses = new();
    private readonly Flex requestRows;
    private readonly Flex responseRow;
    private readonly SkDivider pendingDivider;
    private readonly SkTable cpdlcLog;

    // Where the transcript was last cleared; lines up to this point stay hidden.
    private int clearedEpoch = -1;
    /// <summary>
    /// Seq of the newest line at the time of the clear; it only hides lines while the snapshot
    /// epoch still equals clearedEpoch.
    /// </summary>
    private int clearedSeq;

    /// <summary>
    /// The actions from the latest rendered snapshot; Submit indexes into this list, so a key's
    /// index refers to whatever list the last Render stored.
    /// </summary>
    private IReadOnlyList<AtcAction> actions = Array.Empty<AtcAction>();
    /// <summary>
    /// Set for the length of one Submit, so a second menu key clicked while a submission is awaited
    /// is ignored.
    /// </summary>
    private bool submitting;
    /// <summary>
    /// Each of these signatures is the text of the inputs a section was last built from; an empty
    /// string forces the next render to rebuild that section.
    /// </summary>
    private string transcriptSignature = "";
    private string menuSignature = "";
    private string radioSignature = "";
    private string radioAirportLabels = "";
    /// <summary>
    /// sideBusy is the busy note the menu wants shown; shownBusy is what the title strip actually
    /// shows, which is empty on the other tabs.
    /// </summary>
    private string sideBusy = "";
    private string shownBusy = "";

    public AtcCommsView(AtcFunctions functions, Func<Form> owner)
    {
        this.functions = functions;
        this.owner = owner;

        // The status alert starts hidden; RenderStatus shows it only when one of its full-state
        // conditions holds.
        status = new SkAlert { Kind = Kind.Busy, Visible = false };

        radio = new SkLabel { FontPx = 10F, Wrap = true, Dim = false };
        com2 = new SkLabel { FontPx = 9F, Wrap = true };
        rules = new SkBadge();
        radioRow = new Flex { Horizontal = true, Gap = 6F };
        // The -1 passed with each child here and in the filter row differs from the 0 used in the
        // main column; the Flex API defines its meaning.
        radioRow.Add(radio, FlexSize.Fill(), -1).Add(rules, FlexSize.Content, -1);
        rulesNotice = new SkLabel { FontPx = 9F, Wrap = true };

        chat = new SkChatView();

        // The three filter chips start active, so every line kind shows until the user turns a
        // chip off.
        filterPilot = FilterChip("comms.atc.filter.pilot");
        filterTraffic = FilterChip("comms.atc.filter.traffic");
        filterCpdlc = FilterChip("comms.atc.filter.cpdlc");
        filterRow = new Flex { Horizontal = true, Gap = 6F };
        transmitting = new SkBadge { Text = (UiText)"comms.atc.transmitting", Tone = Tone.Tx, Visible = false };
        trafficCount = new SkLabel { FontPx = 9F };
        filterRow.Add(filterPilot, FlexSize.Content, -1).Add(filterTraffic, FlexSize.Content, -1).Add(filterCpdlc, FlexSize.Content, -1)
                 .Add(new Flex(), FlexSize.Fill(), 0).Add(transmitting, FlexSize.Content, -1).Add(trafficCount, FlexSize.Content, -1);

        var main = new Flex { Gap = 4F };
        main.Add(status, FlexSize.Content, 0).Add(radioRow, FlexSize.Content, 0).Add(com2, FlexSize.Content, 0).Add(rulesNotice, FlexSize.Content, 0)
            .Add(chat, FlexSize.Fill(), 0);
        Main = main;

        menuKeys = new Flex { Gap = 6F };
        menuState = new SkLabel { FontPx = 9F, Wrap = true };
        chips = new SkInfoCards();

        menuPage = new ScrollStack { Gap = 4F };
        menuPage.Add(menuKeys, FlexSize.Content).Add(menuState, FlexSize.Content)
                .Add(Ui.Divider((UiText)"comms.atc.clearance"), FlexSize.Content).Add(chips, FlexSize.Content);

        radioAirport = new SkTabStrip { Style = SkStripStyle.Buttons, FontPx = 9F, Pad = 2F, Gap = 2F, Visible = false };
        // A click on the tab already selected does nothing. Any other selection clears
        // radioSignature so the group list is rebuilt for the new airport.
        radioAirport.SelectedChanged += (_, i) =>
        {
            if (i < 0 || i == radioAirportIndex)
                return;
            radioAirportIndex = i;
            radioSignature = "";
            RenderFrequencies(AtcComms.Current);
        };
        radioHeader = new SkLabel { FontPx = 10F, Bold = true, Wrap = true };
        radioBody = new Flex { Gap = 4F };
        frequencyState = new SkLabel { FontPx = 9F, Wrap = true };
        // Seven characters is enough for a frequency such as 121.500.
        manualFrequency = new SkTextBox { Placeholder = (UiText)"comms.atc.freq.placeholder", MaxLength = 7 };
        manualTune = Ui.Button((UiText)"comms.atc.freq.tune", null);
        // The button and Enter in the box both go through Tune, which checks the text and shows
        // the same warnings for either.
        manualTune.Click += async (_, _) => await Tune(manualFrequency.Text);
        manualFrequency.Submitted += async (_, _) => await Tune(manualFrequency.Text);
        var manual = new Flex { Horizontal = true, Gap = 6F };
        manual.Add(manualFrequency, FlexSize.Fill()).Add(manualTune, FlexSize.Content);

        frequencyPage = new ScrollStack { Gap = 4F };
        frequencyPage.Add(radioAirport, FlexSize.Px(22)).Add(radioHeader, FlexSize.Content).Add(radioBody, FlexSize.Content)
                     .Add(frequencyState, FlexSize.Content)
                     .Add(Ui.Divider((UiText)"comms.atc.freq.manual"), FlexSize.Content).Add(manual, FlexSize.Px(27));

        cpdlcState = new SkLabel { FontPx = 9F, Wrap = true };
        pendingText = new SkLabel { FontPx = 10F, Wrap = true, Dim = false };

        // The last argument of each CpdlcButton is called at click time. Direct reads the fix box
        // and climb/descend read the level box, so they send what is typed at the moment of the
        // click.
        logon = CpdlcButton((UiText)"comms.atc.cpdlc.logon", AtcCpdlcCommand.LogonRequest, () => "");
        logoff = CpdlcButton((UiText)"comms.atc.cpdlc.logoff", AtcCpdlcCommand.Logoff, () => "");
        pdc = CpdlcButton((UiText)"comms.atc.cpdlc.pdc", AtcCpdlcCommand.PdcRequest, () => "");
        fix = new SkTextBox { Placeholder = (UiText)"comms.atc.cpdlc.fix", UpperCase = true, MaxLength = 7 };
        direct = CpdlcButton((UiText)"comms.atc.cpdlc.direct", AtcCpdlcCommand.RequestDirect, () => fix.Text);
        level = new SkTextBox { Placeholder = (UiText)"comms.atc.cpdlc.level", UpperCase = true, MaxLength = 5 };
        climb = CpdlcButton((UiText)"comms.atc.cpdlc.climb", AtcCpdlcCommand.ClimbTo, () => level.Text);
        descend = CpdlcButton((UiText)"comms.atc.cpdlc.descend", AtcCpdlcCommand.DescentTo, () => level.Text);
        pushback = CpdlcButton((UiText)"comms.atc.cpdlc.pushback", AtcCpdlcCommand.RequestPushback, () => "");
        taxi = CpdlcButton((UiText)"comms.atc.cpdlc.taxi", AtcCpdlcCommand.RequestTaxi, () => "");

        var logonRow = Row(logon, logoff);
        var directRow = new Flex { Horizontal = true, Gap = 6F };
        directRow.Add(fix, FlexSize.Fill()).Add(direct, FlexSize.Content);
        var levelRow = new Flex { Horizontal = true, Gap = 6F };
        levelRow.Add(level, FlexSize.Fill()).Add(climb, FlexSize.Content).Add(descend, FlexSize.Content);
        var airportRow = Row(pushback, taxi);
        requestRows = new Flex { Gap = 4F };
        var singleRow = FlexSize.Px(27);
        requestRows.Add(directRow, singleRow).Add(levelRow, singleRow).Add(airportRow, singleRow);
        pendingDivider = Ui.Divider((UiText)"comms.atc.cpdlc.pending");
        responseRow = new Flex { Horizontal = true, Gap = 6F };
        // One reply key per CPDLC response. All six are always built; RenderCpdlc hides the ones
        // the pending message does not allow.
        foreach (var (command, text) in new[]
                 {
                     (AtcCpdlcCommand.Wilco, "WILCO"),
                     (AtcCpdlcCommand.Roger, "ROGER"),
                     (AtcCpdlcCommand.Affirm, "AFFIRM"),
                     (AtcCpdlcCommand.Negative, "NEGATIVE"),
                     (AtcCpdlcCommand.Unable, "UNABLE"),
                     (AtcCpdlcCommand.Standby, "STBY")
                 })
        {
            var key = CpdlcButton(UiText.Raw(text), command, () => "");
            responses[command] = key;
            responseRow.Add(key, FlexSize.Fill());
        }

        cpdlcLog = new SkTable { ShowHeader = false };
        // Two unlabelled columns in the log: the first takes -1 and the second 0, the reverse of
        // the frequency tables in RadioGroup.
        cpdlcLog.SetColumns(new SkColumn(UiText.Raw(""), -1F), new SkColumn(UiText.Raw(""), 0F));

        cpdlcPage = new ScrollStack { Gap = 4F };
        cpdlcPage.Add(cpdlcState, FlexSize.Content).Add(logonRow, singleRow).Add(pdc, singleRow)
                 .Add(Ui.Divider((UiText)"comms.atc.cpdlc.requests"), FlexSize.Content).Add(requestRows, FlexSize.Content)
                 .Add(pendingDivider, FlexSize.Content).Add(pendingText, FlexSize.Content)
                 .Add(responseRow, singleRow).Add(Ui.Divider((UiText)"comms.atc.cpdlc.log"), FlexSize.Content).Add(cpdlcLog, FlexSize.Content);

        tabs = new SkTabStrip { Style = SkStripStyle.Buttons, FontPx = 9F, Pad = 1F, Gap = 1F };
        // The tab order fixes the indexes that ShowTab, ShowSideBusy and RenderTitle test: 0 menu,
        // 1 frequencies, 2 CPDLC.
        tabs.SetItems(new[] { (UiText)"comms.atc.tab.menu", (UiText)"comms.atc.tab.freq", (UiText)"comms.atc.tab.cpdlc" });
        tabs.SelectedIndex = 0;
        tabs.SelectedChanged += (_, i) => ShowTab(i);

        var side = new Flex { Gap = 4F };
        side.Add(tabs, FlexSize.Px(24), 0).Add(menuPage, FlexSize.Fill(), 0).Add(frequencyPage, FlexSize.Fill(), 0).Add(cpdlcPage, FlexSize.Fill(), 0);
        Side = new SkPanel { Title = (UiText)"comms.atc.requests", Content = side };

        // ShowTab(0) must run after Side is assigned, because it sets Side's title through
        // RenderTitle.
        ShowTab(0);
        // Render is passed to UiThread.Post instead of being called inside the Changed handler.
        // Each change therefore redraws the whole view from whatever snapshot is current when the
        // posted call runs.
        AtcComms.Changed += (_, _) => UiThread.Post(Render);
    }

    /// <summary>The transcript — the center column.</summary>
    public SkElement Main { get; }

    /// <summary>The transcript filters and the speech indicator — their own toolbar row, not the action keys (R3375# 374).</summary>
    public SkElement Toolbar => filterRow;

    /// <summary>
    /// One of the actions on offer, straight through <see cref="AtcFunctions.SubmitAsync"/>. Nothing the
    /// user can reach is described here: the button is an index into the snapshot.
    /// </summary>
    private async Task Submit(int row)
    {
        // Ignores clicks while another submission is awaited, and indexes outside the stored
        // actions list.
        if (submitting || row < 0 || row >= actions.Count)
            return;

        submitting = true;
        try
        {
            // Outcomes that need no note (Accepted, Stale) show nothing; the rest map through
            // Feedback to a warning dialog.
            var outcome = await functions.SubmitAsync(actions[row]);
            var note = Feedback(outcome);
            if (note != null)
                Dialogs.Warn(Tr.T("comms.atc.menu"), Tr.T(note), owner());
        }
        finally
        {
            // Cleared in finally, so a submission that throws does not leave the menu refusing
            // every later click.
            submitting = false;
        }
    }

    /// <summary>
    /// The right-hand panel: the menu, the frequencies and the CPDLC side panel.
    /// </summary>
    public SkPanel Side { get; }

    /// <summary>Hides the lines received so far from the transcript.</summary>
    public void ClearTranscript()
    {
        var snapshot = AtcComms.Current;
        clearedEpoch = snapshot.Epoch;
        // With no lines the marker is 0; otherwise it is the Seq of the last line. For example,
        // lines ending at Seq 42 in epoch 3 hide every epoch-3 line up to 42, and a later epoch
        // shows all of its lines.
        clearedSeq = snapshot.Lines.Count is 0 ? 0 : snapshot.Lines[snapshot.Lines.Count - 1].Seq;
        Render();
    }

    /// <summary>
    /// Redraws every section from one snapshot. RenderRules must follow RenderRadio because both
    /// set radioRow's visibility and the later call has the final say. RenderTitle runs last, after
    /// RenderMenu has set the busy note it shows.
    /// </summary>
    public void Render()
    {
        var snapshot = AtcComms.Current;

        RenderStatus(snapshot);
        RenderRadio(snapshot);
        RenderRules(snapshot);
        ShowActivity(snapshot);
        RenderTranscript(snapshot);
        RenderMenu(snapshot);
        RenderFrequencies(snapshot);
        RenderCpdlc(snapshot);
        RenderTitle(snapshot);
    }

    private void ShowTab(int index)
    {
        // Exactly one page is visible for index 0, 1 or 2; any other index hides all three.
        menuPage.Visible = index == 0;
        frequencyPage.Visible = index == 1;
        cpdlcPage.Visible = index == 2;
        RenderTitle(AtcComms.Current);
    }

    /// <summary>
    /// The busy notice rides the panel's title strip rather than being a paragraph above the keys
    /// (R3375# 351): it is what the side being looked at is doing, so the strip is where it belongs.
    /// Only the menu can be waiting — CPDLC never queues.
    /// </summary>
    private void ShowSideBusy()
    {
        // The busy note appears only while the menu tab is selected; the other tabs clear it.
        var notice = tabs.SelectedIndex is 0 ? sideBusy : "";
        // Skips the title update when the text shown would not change.
        if (notice == shownBusy)
            return;
        shownBusy = notice;
        Side.TitleRight = notice.Length == 0 ? new UiText() : UiText.Raw(notice);
    }

    private void RenderTitle(AtcCommsSnapshot s)
    {
        ShowSideBusy();
        switch (tabs.SelectedIndex)
        {
            case 1:
                Side.Title = (UiText)"comms.atc.freq.title";
                break;
            case 2:
                Side.Title = (UiText)"comms.atc.cpdlc.title";
                break;
            default:
                // The menu title depends on the snapshot's menu kind: responses while a response
                // menu is open, requests otherwise.
                Side.Title = s.MenuKind is AtcMenuKind.Response ? (UiText)"comms.atc.responses" : (UiText)"comms.atc.requests";
                break;
        }
    }

    /// <summary>
    /// A full-state notice — data missing, engine stopped, loading, an engine error, a plan being imported
    /// or no flight plan — shown above the transcript.
    /// </summary>
    private void RenderStatus(AtcCommsSnapshot s)
    {
        // The newest message that is not a warning counts as the engine failure. It is looked up
        // before the checks, though only the fourth one uses it.
        var failure = s.Messages.LastOrDefault(m => !m.Warning);
        // The checks run in priority order and the first match wins: data missing, loading before
        // a session, no session, a failure from the last five minutes, plan importing, then no
        // plan. With none of these the alert is hidden.
        if (s.DataMissing)
        {
            Show(Kind.Warn, "comms.atc.dataMissing", Tr.T("comms.atc.dataMissingHint"));
            return;
        }

        if (s.Loading && !s.SessionOpen)
        {
            Show(Kind.Busy, "comms.atc.loading", "");
            return;
        }

        if (!s.SessionOpen)
        {
            Show(Kind.Busy, "comms.atc.notRunning", "");
            return;
        }

        // A failure stamped 4 minutes ago still shows; at 5 minutes or more the check falls
        // through to the remaining states.
        if (failure != null && (DateTime.UtcNow - failure.Time).TotalMinutes < 5)
        {
            // Fatal failures show as errors, others as warnings. The text is the translated key
            // when one is given, else the raw message text.
            Show(failure.Fatal ? Kind.Error : Kind.Warn, "comms.atc.engineError", failure.Key.Length > 0 ? Tr.T(failure.Key) : failure.Text);
            return;
        }

        if (s.PlanImporting)
        {
            Show(Kind.Busy, "comms.atc.importing", "");
            return;
        }

        if (!s.PlanLoaded)
        {
            Show(Kind.Info, "comms.atc.noPlan", Tr.T("comms.atc.noPlanHint"));
            return;
        }

        status.Visible = false;
    }

    private void Show(Kind kind, string title, string text)
    {
        status.Kind = kind;
        status.Title = (UiText)title;
        // A null text becomes an empty string before it is wrapped.
        status.Text = UiText.Raw(text ?? "");
        status.Visible = true;
    }

    private void RenderRadio(AtcCommsSnapshot s)
    {
        var value = s.Radio;
        var line = "";
        if (s.SessionOpen)
        {
            // A tuned radio shows its station title, or the station id when the title is empty,
            // then the frequency. An untuned radio shows the raw COM1 value, and with neither the
            // COM1 line stays hidden.
            if (value.Tuned)
                line = (value.StationTitle.Length > 0 ? value.StationTitle : value.Station) + " · " + value.Frequency;
            else if (value.Com1.Length > 0)
                line = value.Com1;
        }

        radio.Text = UiText.Raw(line.Length == 0 ? "" : "COM1   " + line);
        radio.Visible = line.Length > 0;
        // The strip holds no traffic line any more (R3375# 396), so either of these can own the row.
        radioRow.Visible = radio.Visible || rules.Visible;

        // Squawk, ATIS and the monitored COM2 station share one line, each part added only when it
        // has text, joined by a spaced dot.
        var rows = new List<string>();
        if (s.SessionOpen)
        {
            if (value.Squawk.Length > 0)
                rows.Add(Tr.T("comms.atc.squawk") + " " + value.Squawk);
            if (value.AtisLetter.Length > 0)
                rows.Add(Tr.T("comms.atc.atis") + " " + value.AtisIcao + " " + value.AtisLetter);
            if (value.Com2Station.Length > 0)
                rows.Add("COM2 " + value.Com2Station + " · " + value.Com2Frequency + " " + Tr.T("comms.atc.com2Monitor"));
        }

        com2.Text = UiText.Raw(string.Join("   ·   ", rows));
        com2.Visible = rows.Count > 0;
    }

    /// <summary>RULES badge and the clashing-plan notice, shown once a session is open (#124).</summary>
    private void RenderRules(AtcCommsSnapshot s)
    {
        // The badge shows only with an open session and a loaded plan, reading VFR or IFR from the
        // snapshot. It turns to the warning tone when the flight rules are forced.
        rules.Visible = s.SessionOpen && s.PlanLoaded;
        radioRow.Visible = radio.Visible || rules.Visible;
        rules.Text = UiText.Raw(s.IsVfr ? "VFR" : "IFR");
        rules.Tone = (s.FlightRulesForced ? Kind.Warn : Kind.Neutral).ToTone();

        string? notice = null;
        // A pending rules change takes precedence. Otherwise the notice appears only when forced
        // rules differ from those filed in the plan, e.g. VFR flown against an IFR plan.
        if (s.SessionOpen && s.FlightRulesPending)
            notice = Tr.T("comms.atc.rules.pending");
        else if (s.SessionOpen && s.PlanLoaded && s.FlightRulesForced && s.IsVfr != s.PlanFiledVfr)
            notice = Tr.F("comms.atc.rules.forced", ("rules", s.IsVfr ? "VFR" : "IFR"), ("plan", s.PlanFiledVfr ? "VFR" : "IFR"));

        rulesNotice.Text = UiText.Raw(notice ?? "");
        rulesNotice.Visible = notice != null;
    }

    /// <summary>
    /// The outgoing-speech indicator and the traffic strip (#191). The listener decides what is heard, so
    /// the indicator is only as precise as the events it has — a new message is not automatically one
    /// that will be spoken, and the engine does not say.
    /// </summary>
    private void ShowActivity(AtcCommsSnapshot s)
    {
        // The old visibility is kept so the toolbar is measured again only when the badge appears
        // or disappears.
        var wasVisible = transmitting.Visible;
        transmitting.Visible = s.SessionOpen && s.Transmitting;
        // No session gives an empty count. With traffic disabled it shows the traffic-off text,
        // otherwise the active and parked counts.
        var text = !s.SessionOpen
            ? ""
            : !s.TrafficEnabled
                ? Tr.T("comms.atc.traffic") + " " + Tr.T("comms.atc.trafficOff")
                : Tr.F("comms.atc.trafficCount", ("active", s.TrafficActive), ("parked", s.TrafficParked));
        // The count label is re-measured only when its text actually changes.
        if (trafficCount.Text.ToString() != text)
        {
            trafficCount.Text = UiText.Raw(text);
            trafficCount.InvalidateMeasure();
        }

        if (wasVisible != transmitting.Visible)
            filterRow.InvalidateMeasure();
    }

    private SkChip FilterChip(string key)
    {
        var chip = new SkChip { Text = (UiText)key, Active = true };
        // Toggling a chip redraws only the transcript, from the current snapshot. Its Active state
        // is part of the transcript signature, so the list is rebuilt.
        chip.Click += (_, _) =>
        {
            chip.Active = !chip.Active;
            chip.InvalidateVisual();
            RenderTranscript(AtcComms.Current);
        };
        return chip;
    }

    private void RenderTranscript(AtcCommsSnapshot s)
    {
        var newest = s.Lines.Count is 0 ? 0 : s.Lines[s.Lines.Count - 1].Seq;
        // The signature joins the epoch, line count, newest Seq, the clear marker, all three
        // filters and the language. A change in any of them rebuilds the list; otherwise the
        // method returns after updating the placeholder.
        var signature = string.Join("|", s.Epoch, s.Lines.Count, newest, clearedEpoch, clearedSeq,
            filterPilot.Active, filterTraffic.Active, filterCpdlc.Active, Tr.Language);
        // The placeholder is set before the signature check, so it follows the session state even
        // when the lines are unchanged.
        chat.Placeholder = UiText.Raw(Tr.T(s.SessionOpen ? "comms.atc.transcriptEmpty" : "comms.atc.notRunning"));
        if (signature == transcriptSignature)
            return;
        transcriptSignature = signature;

        // A line is hidden when it falls in the cleared epoch at or below the cleared Seq, or when
        // its kind's filter chip is off.
        var shown = s.Lines.Where(l => (s.Epoch != clearedEpoch || l.Seq > clearedSeq) && Shown(l)).ToList();
        // Filtering comes first and trimming second, so the 300 kept are the newest visible lines.
        // For example, 350 visible lines skip the first 50.
        if (shown.Count > MaxLines)
            shown = shown.Skip(shown.Count - MaxLines).ToList();
        chat.SetMessages(shown.Select(l => ToMessage(l, s.Epoch)).ToList());
    }

    private bool Shown(AtcLine line)
    {
        // Pilot and controller lines follow the pilot chip, aircraft and traffic-pilot lines the
        // traffic chip, and every other kind the CPDLC chip.
        return line.Kind switch
        {
            AtcLineKind.Pilot or AtcLineKind.Controller => filterPilot.Active,
            AtcLineKind.Aircraft or AtcLineKind.TrafficPilot => filterTraffic.Active,
            _ => filterCpdlc.Active
        };
    }

    private static SkChatMessage ToMessage(AtcLine line, int epoch)
    {
        // The key mixes epoch and Seq. For example, epoch 2 and Seq 37 give 200037, so keys stay
        // distinct across epochs while Seq is below 100000.
        var message = new SkChatMessage { Key = epoch * 100000 + line.Seq, Text = line.Text };
        string speaker;
        switch (line.Kind)
        {
            case AtcLineKind.Pilot:
                message.Kind = SkChatKind.Pilot;
                // Own transmissions use the byline when one is set, else the translated "you"
                // label.
                speaker = !string.IsNullOrEmpty(line.Byline) ? line.Byline : Tr.T("comms.atc.you");
                break;
            case AtcLineKind.Controller:
                message.Kind = SkChatKind.Controller;
                // Controller and traffic-pilot lines sit on the right and are attributed to their
                // station.
                message.Right = true;
                speaker = line.Station;
                break;
            case AtcLineKind.TrafficPilot:
                message.Kind = SkChatKind.TrafficPilot;
                message.Right = true;
                speaker = line.Station;
                break;
            case AtcLineKind.Aircraft:
                message.Kind = SkChatKind.Aircraft;
                speaker = !string.IsNullOrEmpty(line.Byline) ? line.Byline : Tr.T("comms.atc.aircraft");
                break;
            default:
                message.Kind = SkChatKind.Cpdlc;
                // CPDLC lines sit on the right unless they are the pilot's own. The speaker is the
                // byline for own lines that have one, else the station, else the literal CPDLC.
                message.Right = !line.Own;
                speaker = line.Own && !string.IsNullOrEmpty(line.Byline) ? line.Byline
                       : !string.IsNullOrEmpty(line.Station) ? line.Station : "CPDLC";
                break;
        }

        message.Speaker = speaker ?? "";
        // The meta line is the local time, then the station frequency when known, then a COM2 tag
        // for lines heard on the second radio.
        var time = line.Time.ToLocalTime().ToString("HH:mm:ss");
        if (!string.IsNullOrEmpty(line.StationFrequency))
            time += " · " + line.StationFrequency;
        if (line.Com2)
            time += " · COM2";
        message.Meta = time;
        return message;
    }

    private void RenderMenu(AtcCommsSnapshot s)
    {
        actions = s.Actions;
        // Only a request menu counts as busy, when the engine is busy or a plan is importing; a
        // response menu stays usable.
        var busy = s.MenuKind is AtcMenuKind.Request && (s.Busy || s.PlanImporting);
        // The signature holds each label and a sub-menu marker, so keys are rebuilt only when the
        // labels, their kind or the language change. A snapshot with the same labels reuses the
        // existing keys.
        var signature = Tr.Language + "|" + string.Join("\u0001", actions.Select(a => (a.IsSubMenu ? ">" : "") + a.Label));
        if (signature != menuSignature)
        {
            menuSignature = signature;
            menuKeys.Clear();
            for (var i = 0; i < actions.Count; i++)
            {
                // The loop variable is copied so each key's handler keeps its own index instead of
                // the final value of i.
                var index = i;
                var key = new SkMenuKey { Text = UiText.Raw(actions[i].Label), SubMenu = actions[i].IsSubMenu };
                key.Click += async (_, _) => await Submit(index);
                menuKeys.Add(key, FlexSize.Content);
            }

            menuKeys.InvalidateMeasure();
        }

        // While a request is outstanding the request keys are disabled, with the reason in the title
        // strip. A sub-menu stays usable: it asks for nothing, so opening one cannot hold up the exchange.
        for (var i = 0; i < actions.Count && i < menuKeys.Children.Count; i++)
            menuKeys.Children[i].Enabled = !busy || actions[i].IsSubMenu;
        menuKeys.Visible = actions.Count > 0;

        string? state = null;
        string? busyNote = null;
        // A queued action takes precedence over everything else and only fills the busy note. An
        // empty menu in an open session explains itself in the menu state label. A busy menu names
        // importing or plain busy.
        if (s.Queued)
            busyNote = Tr.F("comms.atc.queued", ("action", s.QueuedAction));
        else if (actions.Count is 0 && s.SessionOpen)
            state = Tr.T(EmptyKey(s.EmptyReason));
        else if (busy)
            busyNote = Tr.T(s.PlanImporting ? "comms.atc.submit.importing" : "comms.atc.busy");

        menuState.Text = UiText.Raw(state ?? "");
        menuState.Visible = state != null;
        // Not spoken and not a route's ORIGIN/DEPART note — a state of the browser itself.
        sideBusy = busyNote ?? "";
        ShowSideBusy();
        // Chip titles and values are translated where a resource key matches, else shown as
        // received.
        chips.SetItems(s.Chips.Select(c => (Title: ChipTitle(c.Title), Value: ChipValue(c.Info))));
        chips.Visible = s.Chips.Count > 0;
    }

    /// <summary>
    /// A chip value, translated only where the sim sent text with a known resource key; anything else is
    /// shown as the sim sent it.
    /// </summary>
    private static string ChipValue(string info)
    {
        var key = new StringBuilder();
        // The key keeps only ASCII letters and digits after removing line-break tags and
        // lower-casing. For example, "Runway<br>in use" becomes "runwayinuse".
        foreach (var ch in (info ?? "").Replace("<br>", "").ToLowerInvariant())
            if (ch is >= 'a' and <= 'z' or >= '0' and <= '9')
                key.Append(ch);
        // A value with no letters or digits, such as "--", is shown unchanged.
        if (key.Length is 0)
            return info ?? "";

        var id = "comms.atc.chipv." + key;
        var value = Tr.T(id);
        // The code treats a lookup that returns its own key as not found. The original value is
        // then shown with its break tags turned into spaces.
        return value == id ? (info ?? "").Replace("<br>", " ") : value;
    }

    /// <summary>
    /// A chip title, translated whole or by its longest known leading words; anything unrecognised keeps
    /// its text.
    /// </summary>
    private static string ChipTitle(string title)
    {
        var key = new StringBuilder();
        foreach (var ch in (title ?? "").ToLowerInvariant())
            if (ch is >= 'a' and <= 'z' or >= '0' and <= '9')
                key.Append(ch);
        var id = "comms.atc.chip." + key;
        var text = Tr.T(id);
        if (text != id)
            return text;

        // With no whole-title match, ever shorter leading word runs are tried, keeping at least
        // one word. For "Expected Runway 27" this tries "expectedrunway", then "expected", and the
        // untranslated words follow the first match.
        var words = (title ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        for (var i = words.Length - 1; i >= 1; i--)
        {
            key.Clear();
            foreach (var ch in string.Concat(words.Take(i)).ToLowerInvariant())
                if (ch is >= 'a' and <= 'z' or >= '0' and <= '9')
                    key.Append(ch);
            var label = "comms.atc.chip." + key;
            var translated = Tr.T(label);
            if (translated != label)
                return translated + " " + string.Join(" ", words.Skip(i));
        }

        // A one-word title only gets the whole-title lookup, since the loop needs at least two
        // words.
        return title;
    }

    private void RenderFrequencies(AtcCommsSnapshot s)
    {
        // Without a session the airport list is treated as empty, which hides the header and the
        // tabs and shows the not-running state.
        var list = s.SessionOpen ? s.RadioAirports : Array.Empty<AtcRadioAirport>();
        var multiple = list.Count > 1;
        if (multiple)
        {
            // At most two airports get a tab.
            var labels = list.Take(2).Select(a => a.Icao).ToList();
            var labelSignature = string.Join("|", labels);
            if (labelSignature != radioAirportLabels)
            {
                radioAirportLabels = labelSignature;
                radioAirport.SetItems(labels.Select(UiText.Raw));
            }

            // Only tabs 0 and 1 exist, so a stored index above 1 falls back to the first airport.
            if (radioAirportIndex > 1)
                radioAirportIndex = 0;
            radioAirport.SelectedIndex = radioAirportIndex;
        }
        else
        {
            radioAirportIndex = 0;
        }

        radioAirport.Visible = multiple;
        var airport = radioAirportIndex < list.Count ? list[radioAirportIndex] : null;
        var tuned = s.Radio.Com1;
        // The signature covers the airport, the tuned COM1 value, the language and every group's
        // title, text, frequencies, runways and logon codes. A change in the tuned frequency
        // therefore rebuilds the tables to move the highlight.
        var signature = airport == null ? ""
            : airport.Icao + "|" + tuned + "|" + Tr.Language + "|"
              + string.Join(";", airport.Groups.Select(g => g.Title + ":" + g.Text + ":"
                                                         + string.Join(",", g.Entries.Select(e => e.Frequency + "/"
                                                                                             + string.Join(" ", e.Runways) + "/"
                                                                                             + e.CpdlcLogonCode))));

        if (signature != radioSignature)
        {
            radioSignature = signature;
            radioBody.Clear();
            if (airport != null)
                foreach (var group in airport.Groups)
                    radioBody.Add(RadioGroup(group, tuned), FlexSize.Content);
            radioBody.InvalidateMeasure();
        }

        radioHeader.Text = UiText.Raw(airport == null ? "" : airport.Name.Length > 0 ? airport.Icao + " - " + airport.Name : airport.Icao);
        radioHeader.Visible = airport != null;
        string? state = null;
        // No session comes first, then no airport or groups, then auto-tune; the state label is
        // hidden when none applies.
        if (!s.SessionOpen)
            state = Tr.T("comms.atc.notRunning");
        else if (airport == null || airport.Groups.Count == 0)
            state = Tr.T("comms.atc.freq.none");
        else if (s.Radio.AutoTune)
            state = Tr.T("comms.atc.freq.autoTune");

        frequencyState.Text = UiText.Raw(state ?? "");
        frequencyState.Visible = state != null;
        // The manual box and its button are usable only while a session is open.
        manualTune.Enabled = manualFrequency.Enabled = s.SessionOpen;
    }

    /// <summary>One service group as a table — the service in the key column, the contacts beside it.</summary>
    private SkElement RadioGroup(AtcRadioGroup group, string tuned)
    {
        var body = new Flex { Gap = 2F };
        body.Add(new SkLabel { Text = UiText.Raw(KindText(group.Title)), FontPx = 9F, Engraved = true }, FlexSize.Content);

        var table = new SkTable { ShowHeader = false, SelectableRows = true };
        // The reverse of the CPDLC log's column settings: the frequency column takes 0 and the
        // COM2 button column -1.
        table.SetColumns(new SkColumn(UiText.Raw(""), 0F), new SkColumn(UiText.Raw(""), -1F));
        var entries = group.Entries.ToList();
        // The entries are copied to a list so the row handlers below can look a row up by index.
        table.SetRows(entries.Select(e =>
        {
            var details = new List<string>();
            if (e.Runways.Count > 0)
                details.Add("RWY " + string.Join(" ", e.Runways));
            if (e.CpdlcLogonCode.Length > 0)
                details.Add("CPDLC " + e.CpdlcLogonCode);
            return new[]
            {
                e.Frequency == tuned ? SkCell.TagOf(e.Frequency, Kind.Ok) : SkCell.Of(e.Frequency, string.Join("  ·  ", details)),
                SkCell.ButtonOf("COM2", Kind.Neutral, e.Frequency)
            };
        }));
        // Clicking a row tunes COM1 to that frequency. The selection is cleared first, so the same
        // row can be clicked again.
        table.RowSelected += async row =>
        {
            table.SelectedRow = -1;
            if (row >= 0 && row < entries.Count)
                await Tune(entries[row].Frequency);
        };
        // The cell button tunes COM2 instead; the handler ignores the column argument.
        table.CellButtonClick += async (row, _) =>
        {
            if (row >= 0 && row < entries.Count)
                await Tune(entries[row].Frequency, com2: true);
        };
        body.Add(table, FlexSize.Content);

        if (group.Text.Length > 0)
            body.Add(new SkLabel { Text = UiText.Raw(group.Text), FontPx = 9F, Wrap = true }, FlexSize.Content);

        return body;
    }

    /// <summary>An engine service name shown in the sim's own language.</summary>
    private static string KindText(string kind)
    {
        var id = "comms.atc.freq.kind." + kind;
        var text = Tr.T(id);
        // Unknown service names fall back to the text sent.
        return text == id ? kind : text;
    }

    private async Task Tune(string frequency, bool com2 = false)
    {
        frequency = (frequency ?? "").Trim();
        // Accepts invariant-culture decimals from 118 to 136.99 inclusive. NumberStyles.Float
        // allows no thousands separator, so "121,5" fails, and "137" is out of range; both get the
        // invalid warning.
        if (!decimal.TryParse(frequency, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
            || value is < 118m or > 136.99m)
        {
            Dialogs.Warn(Tr.T("comms.atc.freq.tune"), Tr.T("comms.atc.freq.invalid"), owner());
            return;
        }

        // The value goes out with three decimals, e.g. "121.5" becomes "121.500". A false result
        // from the call shows the failed warning.
        var ok = await functions.TuneAsync(value.ToString("0.000", CultureInfo.InvariantCulture), com2);
        if (!ok)
            Dialogs.Warn(Tr.T("comms.atc.freq.tune"), Tr.T("comms.atc.freq.failed"), owner());
    }

    private void RenderCpdlc(AtcCommsSnapshot s)
    {
        var state = s.Cpdlc;
        // Ready needs an open session and a non-null CPDLC state marked ready. The null-forgiving
        // uses below are each guarded by ready.
        var ready = s.SessionOpen && state is { Ready: true };

        // The state line prefers, in order: not running, not ready, logged on (the station, or a
        // dash when it is unknown), a station available for logon, a center code to tune, and no
        // station.
        cpdlcState.Text = UiText.Raw(!s.SessionOpen
            ? Tr.T("comms.atc.notRunning")
            : state is null || !state.Ready
                ? Tr.T("comms.atc.cpdlc.notReady")
                : state.LoggedOn
                    ? Tr.F("comms.atc.cpdlc.loggedOn", ("station", state.LogonStation.Length > 0 ? state.LogonStation : "—"))
                    : state.LogonStation.Length > 0
                        ? Tr.F("comms.atc.cpdlc.canLogon", ("station", state.LogonStation))
                        : state.CenterLogonCode.Length > 0
                            ? Tr.F("comms.atc.cpdlc.tuneCenter", ("station", state.CenterLogonCode))
                            : Tr.T("comms.atc.cpdlc.noStation"));

        var loggedOn = ready && state!.LoggedOn;
        // Logon needs a known station and no current logon. PDC needs the aircraft on the ground
        // without an IFR clearance, and only under IFR.
        logon.Enabled = ready && !state!.LoggedOn && state.LogonStation.Length > 0;
        logoff.Enabled = loggedOn;
        pdc.Enabled = ready && state!.OnGround && !state.HasIfrClearance && !s.IsVfr;
        // Direct, climb and descend need a logon and an airborne aircraft. Pushback and taxi need
        // only readiness on the ground, with no logon.
        var airborne = loggedOn && !state!.OnGround;
        fix.Enabled = level.Enabled = airborne;
        direct.Enabled = climb.Enabled = descend.Enabled = airborne;
        var onGround = ready && state!.OnGround;
        pushback.Enabled = taxi.Enabled = onGround;

        // Not ready counts as nothing pending, which hides the pending block and its reply keys.
        var pending = ready ? state!.Pending : null;
        // A divider followed by an empty label drew its line through the label, so both stay out while
        // there is nothing pending (R3375# 346).
        pendingDivider.Visible = responseRow.Visible = pendingText.Visible = pending != null;
        if (pending != null)
        {
            pendingText.Text = UiText.Raw(pending.Text);
            // Each reply key is shown only if Allowed lists its command for this message. Keys
            // keep their last visibility while nothing is pending, since the whole row is hidden
            // then.
            var available = Allowed(pending);
            foreach (var pair in responses)
                pair.Value.Visible = available.Contains(pair.Key);
        }

        // The log reads the state's messages even when CPDLC is not ready, and an empty list hides
        // it.
        var messages = state?.Messages ?? Array.Empty<AtcCpdlcMessage>();
        // Rows appear in the reverse of the snapshot's order. Each row has a time, then an up
        // arrow with the receiver for uplinks and a down arrow with the sender otherwise.
        cpdlcLog.SetRows(messages.Reverse().Select(m => new[]
        {
            SkCell.Of(m.Time.ToLocalTime().ToString("HH:mm"), m.Direction == AtcCpdlcDirection.Uplink ? "↑ " + m.To : "↓ " + m.From),
            SkCell.Of(m.Text)
        }));
        cpdlcLog.Visible = messages.Count > 0;
    }

    private SkKey CpdlcButton(UiText text, AtcCpdlcCommand command, Func<string> argument)
    {
        var key = Ui.Button(text, null);
        key.Click += async (_, _) =>
        {
            // The argument function runs here, at click time. Any outcome other than Accepted
            // shows a warning whose resource key ends with the outcome's name.
            var outcome = await functions.CpdlcAsync(command, argument());
            if (outcome != AtcCpdlcOutcome.Accepted)
                Dialogs.Warn(Tr.T("comms.atc.cpdlc.title"), Tr.T("comms.atc.cpdlc.outcome." + outcome), owner());
        };
        return key;
    }

    private static Flex Row(params SkElement[] keys)
    {
        var row = new Flex { Horizontal = true, Gap = 6F };
        foreach (var key in keys)
            row.Add(key, FlexSize.Fill());
        return row;
    }

    /// <summary>Why the menu is empty, as a resource key — each reads as specific and actionable (#195).</summary>
    private static string EmptyKey(AtcMenuEmptyReason reason)
    {
        // Reasons not listed fall back to the generic no-actions text.
        return reason switch
        {
            AtcMenuEmptyReason.RadioOff => "comms.atc.empty.radioOff",
            AtcMenuEmptyReason.MonitorOnly => "comms.atc.empty.monitorOnly",
            AtcMenuEmptyReason.OutOfRange => "comms.atc.empty.outOfRange",
            AtcMenuEmptyReason.NoStation => "comms.atc.empty.noStation",
            _ => "comms.atc.empty.noActions"
        };
    }

    private static string? Feedback(AtcSubmitOutcome outcome)
    {
        // Accepted and Stale return null, so Submit shows no dialog for them. Any outcome not
        // listed maps to the generic failure text.
        return outcome switch
        {
            AtcSubmitOutcome.Accepted or AtcSubmitOutcome.Stale => null,
            AtcSubmitOutcome.Busy => "comms.atc.submit.busy",
            AtcSubmitOutcome.PlanImporting => "comms.atc.submit.importing",
            AtcSubmitOutcome.MenuChanged => "comms.atc.submit.gone",
            AtcSubmitOutcome.NoStation => "comms.atc.submit.noStation",
            AtcSubmitOutcome.NotRunning => "comms.atc.notRunning",
            _ => "comms.atc.submit.failed"
        };
    }
}
