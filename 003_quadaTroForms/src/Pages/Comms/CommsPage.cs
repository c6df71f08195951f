/*
 * Builds a communications page that switches one conversation area and one side column between
 * four tabs: ATC, ground comms, cabin comms and an airport board. The constructor assembles the
 * layout, wires buttons to the ground and cabin modules, and subscribes to state-change events,
 * queueing each reaction through UiThread.Post. A one-second timer and those events both drive
 * UpdateStatus, which refreshes the ground controls, the pending cabin-call alert and the cabin
 * unread badge. Show and UpdateView are the single path for changing tabs: they toggle visibility
 * and start or stop the board. A subscription check swaps the whole content between the working
 * layout and a locked placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Atc;
using quadaTro.Core.Auth;
using quadaTro.Core.Cabin;
using quadaTro.Core.Gsx;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.Atc;
using quadaTro.Functions.Cabin;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.GroundComms.Scenarios;

namespace quadaTro.Forms.Pages.Comms;

[Page("comms", "comms", 3, Icon = "RadioOutline")]
public sealed class CommsPage : PageBase
{
    /// <summary>
    /// Cap on the ground transcript kept in memory; AddLine drops the oldest lines beyond it.
    /// </summary>
    private const int MaxTranscriptLines = 300;

    /// <summary>
    /// These indices must match the order of the items passed to tabs.SetItems, since the strip
    /// reports and selects tabs by position.
    /// </summary>
    private const int TabAtc = 0;
    private const int TabGround = 1;
    private const int TabCabin = 2;
    private const int TabBoard = 3;

    /// <summary>
    /// Service names looked up in the GSX state, in the order their rows appear in the table.
    /// </summary>
    private static readonly string[] GsxServices =
        { "OperateJetways", "OperateStairs", "Catering", "Refueling", "GPU", "DeIce", "Departure" };

    private readonly GroundCommsModule ground;
    private readonly CabinCommsModule cabinModule;
    private readonly IGsxState gsx;
    private readonly UserSettings settings;
    private readonly SkTabStrip tabs;
    private readonly SkAlert alert;
    private readonly SkKey alertPickup;
    private readonly SkKey alertAgree;
    private readonly SkKey alertLater;
    private readonly SkKey alertView;
    private readonly SkLabel title;
    private readonly SkKey clear;
    private readonly Flex titleSpacer;

    private readonly Flex groundSide;
    private readonly Flex side;
    private readonly AtcCommsView atc;
    private readonly CabinCommsView cabin;
    private readonly AirportBoardView board;
    private readonly SkTextView transcript;
    private readonly SkToggle singleEngine;
    private readonly SkKey radioCheck;
    private readonly SkKey replayLast;
    private readonly SkTable gsxTable;
    private readonly SkLabel gsxOffline;
    private readonly System.Windows.Forms.Timer refresh;
    private readonly Flex unlockedPage;
    private readonly Flex lockedPage;

    /// <summary>
    /// Formatted ground transcript lines, oldest first, as built by AddLine.
    /// </summary>
    private readonly List<string> lines = new();

    /// <summary>
    /// Index of the tab currently shown, one of the Tab constants.
    /// </summary>
    private int view;
    /// <summary>
    /// Id of the pending cabin call the alert buttons act on, or 0 when none is pending.
    /// </summary>
    private int alertCall;

    /// <summary>
    /// Null until the first UpdateStatus, so that first call always renders the transcript
    /// placeholder.
    /// </summary>
    private bool? lastRunning;

    private bool boardActive;
    /// <summary>
    /// Tab the alert's View button jumps to; -1 means no alert is showing.
    /// </summary>
    private int alertTarget = -1;
    /// <summary>
    /// Sequence number of the last cabin line counted as seen, valid only while cabinEpoch matches
    /// the snapshot's epoch.
    /// </summary>
    private int cabinSeen;
    private int cabinEpoch = -1;

    public CommsPage(
        GroundCommsModule ground,
        CabinCommsModule cabinModule,
        IGsxState gsx,
        AtcFunctions atcFunctions,
        AirportBoardFunctions boardFunctions,
        SettingsStore store)
    {
        this.ground = ground;
        this.cabinModule = cabinModule;
        this.gsx = gsx;
        settings = store.Current;
        // FindForm is passed as a method group so the view can look up the owning form when it
        // needs one, not at construction time.
        atc = new AtcCommsView(atcFunctions, FindForm);
        cabin = new CabinCommsView(cabinModule);
        board = new AirportBoardView(boardFunctions);

        tabs = new SkTabStrip
        {
            Style = SkStripStyle.StaggeredIcons,
            FontPx = 10f,
            Pad = 2f,
            Gap = 2f,
        };
        tabs.SetItems(new UiText[] { "comms.tab.atc", "comms.tab.ground", "comms.tab.cabin", "comms.tab.board" });
        // Every tab change goes through Show, so visibility, board activity and rendering stay in
        // step.
        tabs.SelectedChanged += (_, i) => Show(i);

        // Nothing the cabin module asks to surface is shown by itself; the operator
        // answers the pending call here.
        alertPickup = Ui.Primary("comms.cabin.pickup", "CallOutline");
        // The three answer buttons reuse alertCall, which UpdateAlert refreshes before the alert
        // becomes visible.
        alertPickup.Click += (_, _) => cabinModule.PickUp(alertCall);
        alertAgree = Ui.Primary("comms.cabin.agree", "CheckmarkOutline");
        alertAgree.Click += (_, _) => cabinModule.Answer(true, alertCall);
        alertLater = Ui.Button("comms.cabin.later", "TimeOutline");
        alertLater.Click += (_, _) => cabinModule.Answer(false, alertCall);
        alertView = Ui.Button("comms.alert.view", "EyeOutline");
        alertView.Click += (_, _) =>
        {
            // Does nothing when no alert is pending.
            if (alertTarget >= 0)
                Show(alertTarget);
        };

        var alertActions = new Flex { Horizontal = true, Gap = 6f };
        alertActions.Add(alertPickup, FlexSize.Content);
        alertActions.Add(alertAgree, FlexSize.Content);
        alertActions.Add(alertLater, FlexSize.Content);
        alertActions.Add(alertView, FlexSize.Content);
        alert = new SkAlert { Kind = Kind.Info, Trailing = alertActions, Visible = false };

        title = new SkLabel { FontPx = 9f, Bold = true };
        clear = Ui.IconButton("TrashOutline", "c2g.page.clear", 18f);
        clear.Click += (_, _) =>
        {
            // The button is hidden on the board tab, so the last branch is reached from the ground
            // tab; it clears both the local lines and the module's transcript.
            if (view == TabAtc)
                atc.ClearTranscript();
            else if (view == TabCabin)
            {
                cabin.ClearTranscript();
                cabin.Render();
            }
            else
            {
                lines.Clear();
                ground.Transcript.Clear();
                RenderTranscript();
            }
        };
        var toolbar = new Flex { Horizontal = true, Gap = 8f };
        titleSpacer = new Flex();
        // The ATC strip sits inside the toolbar, right after the title; on the other views
        // the spacer takes its place.
        toolbar.Add(title, FlexSize.Content);
        toolbar.Add(atc.Toolbar, FlexSize.Fill(1f), 22f);
        toolbar.Add(titleSpacer, FlexSize.Fill(1f));
        toolbar.Add(clear, FlexSize.Px(18f), 21f);
        toolbar.Add(tabs, FlexSize.Content, 24f);

        transcript = new SkTextView { WordWrap = true, Mono = false, FontPx = 11f, LineGap = 3f };

        // The conversation area shows whichever view the tab strip selects; the others are
        // hidden. The sides are paired the same way so each view keeps its own.
        var conversation = new Flex { Gap = 4f };
        conversation.Add(atc.Main, FlexSize.Fill(1f));
        conversation.Add(transcript, FlexSize.Fill(1f));
        conversation.Add(cabin.Main, FlexSize.Fill(1f));
        conversation.Add(board.Content, FlexSize.Fill(1f));

        singleEngine = new SkToggle();
        // The toggle writes straight to the module; UpdateStatus writes the module's value back
        // each time it runs.
        singleEngine.CheckedChanged += (_, on) => ground.SingleEngineTaxi = on;

        radioCheck = Ui.Button("c2g.page.radioCheck", "RadioOutline");
        radioCheck.Click += (_, _) =>
        {
            // RadioCheck's result picks the dialog: true shows the calling notice, false the busy
            // warning.
            if (ground.RadioCheck())
                Dialogs.Info(global::quadaTro.Core.I18n.Tr.T("c2g.page.radioCheck"), global::quadaTro.Core.I18n.Tr.T("c2g.page.radioCalling"), FindForm());
            else
                Dialogs.Warn(global::quadaTro.Core.I18n.Tr.T("c2g.page.radioCheck"), global::quadaTro.Core.I18n.Tr.T("c2g.page.radioBusy"), FindForm());
        };
        replayLast = Ui.Button("c2g.page.replayLast", "RepeatOutline");
        replayLast.Click += (_, _) =>
        {
            // A false result means no scenario was available to replay.
            if (!ground.ReplayLastScenario())
                Dialogs.Warn(global::quadaTro.Core.I18n.Tr.T("c2g.page.replayLast"), global::quadaTro.Core.I18n.Tr.T("c2g.page.replayNothing"), FindForm());
        };

        var controls = new Flex { Horizontal = true, Gap = 6f };
        controls.Add(new SkLabel { Text = "c2g.settings.singleEngineTaxi", FontPx = 10f }, FlexSize.Fill(1f));
        controls.Add(singleEngine, FlexSize.Px(50f), 26f);
        var buttons = new Flex { Gap = 4f };
        buttons.Add(controls, FlexSize.Px(26f));
        buttons.Add(radioCheck, FlexSize.Px(27f));
        buttons.Add(replayLast, FlexSize.Px(27f));

        var session = new SkPanel { Title = "c2g.page.session", Content = buttons };

        gsxTable = Ui.Table(
            Ui.Column("comms.gsx.service"),
            Ui.Column("comms.gsx.state", 92f));
        gsxOffline = Ui.Empty("comms.gsx.offline");
        var gsxStack = new Flex { Gap = 4f };
        var gsxList = Layouts.VStack();
        gsxList.RightPad = 0f;
        gsxList.BottomPad = 0f;
        gsxList.Add(gsxTable);
        // The offline notice and the table share this stack; RenderGsx shows exactly one of them.
        gsxStack.Add(gsxOffline, FlexSize.Px(24f));
        gsxStack.Add(gsxList, FlexSize.Fill(1f));
        var gsxPanel = new SkPanel { Title = "comms.gsx.title", Content = gsxStack };

        groundSide = new Flex { Gap = 4f };
        groundSide.Add(session, FlexSize.Px(110f));
        groundSide.Add(gsxPanel, FlexSize.Fill(1f));

        // Ground, tower and cabin each have their own side column, following the view shown.
        side = new Flex { Gap = 4f };
        side.Add(groundSide, FlexSize.Fill(1f));
        side.Add(atc.Side, FlexSize.Fill(1f));
        side.Add(cabin.Side, FlexSize.Fill(1f));

        var body = new Flex { Horizontal = true, Gap = 4f };
        body.Add(conversation, FlexSize.Fill(1f));
        body.Add(side, FlexSize.Px(240f));

        var column = new Flex { Gap = 4f };
        column.Add(toolbar, FlexSize.Px(24f));
        column.Add(body, FlexSize.Fill(1f));

        var content = new Flex { Gap = 4f };
        content.Add(alert, FlexSize.Content);
        content.Add(new SkPanel { Content = column }, FlexSize.Fill(1f));
        // Kept in a field so ApplyLock can swap between this layout and the locked one without
        // rebuilding either.
        unlockedPage = content;

        lockedPage = new Flex { Gap = 4f };
        lockedPage.Add(Layouts.Locked("comms.subscribeTitle", "comms.subscribeDesc"), FlexSize.Content);
        lockedPage.Add(new Flex(), FlexSize.Fill(1f));

        ApplyLock();
        // License changes re-check the subscription, queued through UiThread.Post.
        License.Changed += _ => UiThread.Post(ApplyLock);

        // The ground tab opens first when C2gEnabled is set, otherwise ATC.
        view = settings.C2gEnabled ? TabGround : TabAtc;
        settings.PropertyChanged += (_, e) =>
        {
            // The transcript is re-rendered too, since its placeholder text depends on C2gEnabled.
            if (e.PropertyName == nameof(UserSettings.C2gEnabled)
                || e.PropertyName == nameof(UserSettings.EnableNatc)
                || e.PropertyName == nameof(UserSettings.EnableCabinComms))
            {
                UiThread.Post(() =>
                {
                    UpdateView();
                    RenderTranscript();
                });
            }
        };

        ground.StatusChanged += () => UiThread.Post(UpdateStatus);
        // Each spoken line is appended through AddLine, queued through UiThread.Post.
        ground.Transcript.LineSpoken += entry => UiThread.Post(() => AddLine(entry));
        CabinComms.Changed += (_, _) => UiThread.Post(UpdateStatus);
        // The other change handlers redraw only when their tab is visible; UpdateView redraws on
        // entry, so nothing is lost while hidden.
        BoardingStatus.Changed += (_, _) => UiThread.Post(() =>
        {
            if (view == TabCabin)
                cabin.Render();
        });
        gsx.Changed += (_, _) => UiThread.Post(() =>
        {
            if (view == TabGround)
                RenderGsx();
        });
        AtcComms.Changed += (_, _) => UiThread.Post(() =>
        {
            // Lamps are refreshed on any tab, because the cabin badge shows while other tabs are
            // active.
            UpdateLamps();
            if (view == TabBoard)
                board.SetAirport(BoardAirport());
        });
        SimBrief.Changed += (_, _) => UiThread.Post(() =>
        {
            if (view == TabBoard)
                board.SetAirport(BoardAirport());
        });

        // The controls poll once a second while the page is alive.
        refresh = new System.Windows.Forms.Timer { Interval = 1000 };
        refresh.Tick += (_, _) => UpdateStatus();
        refresh.Start();

        UpdateView();
    }

    public override void OnActivated()
    {
        base.OnActivated();
        ApplyLock();
        UpdateView();
    }

    private void ApplyLock()
    {
        // Content is reassigned only when the target differs, so repeated checks on activation
        // leave the current layout in place.
        var target = SubscriptionStatus.IsActive() ? unlockedPage : lockedPage;
        if (!ReferenceEquals(Content, target))
            Content = target;
    }

    public override void OnDeactivated()
    {
        base.OnDeactivated();
        // Leaving the page stops the board even if its tab stays selected; OnActivated's
        // UpdateView starts it again.
        SetBoardActive(false);
    }

    private void Show(int tab)
    {
        view = tab;
        UpdateView();
    }

    private void UpdateView()
    {
        // Keeps the strip in sync when the view changes from code, such as the alert's View
        // button.
        tabs.SelectedIndex = view;
        title.Text = view == TabAtc
            ? (UiText)"comms.tab.atc"
            : view == TabGround
                ? "comms.title.ground"
                : view == TabCabin
                    ? "comms.cabin.title"
                    : "comms.board.open";
        clear.Visible = view != TabBoard;
        // Each view owns its main area and side column, so exactly one set is visible; the board
        // has no side column and hides the whole side.
        atc.Main.Visible = atc.Side.Visible = atc.Toolbar.Visible = view == TabAtc;
        titleSpacer.Visible = view != TabAtc;
        transcript.Visible = groundSide.Visible = view == TabGround;
        cabin.Main.Visible = cabin.Side.Visible = view == TabCabin;
        board.Content.Visible = view == TabBoard;
        side.Visible = view != TabBoard;
        if (view == TabBoard)
        {
            // Re-entering the board refreshes the airport.
            board.SetAirport(BoardAirport());
        }
        // The airport is set before the board is switched on, so activation starts with the
        // current airport.
        SetBoardActive(view == TabBoard);
        if (view == TabAtc)
            atc.Render();
        if (view == TabGround)
            RenderGsx();
        UpdateStatus();
    }

    // The board runs only while its tab is shown.
    private void SetBoardActive(bool on)
    {
        if (on == boardActive)
            return;
        boardActive = on;
        board.SetActive(on);
    }

    /// <summary>The airport the board defaults to: the ATIS one, else the loaded plan's origin.</summary>
    private static string BoardAirport()
    {
        var snapshot = AtcComms.Current;
        // Example: with a session open and ATIS airport EGLL, the board gets EGLL; with no session
        // or an empty ICAO it falls back to the plan's origin, and SimBrief.Current may be null.
        if (snapshot.SessionOpen && snapshot.Radio.AirportIcao.Length > 0)
            return snapshot.Radio.AirportIcao;
        return FlightPlan.IcaoOf(SimBrief.Current?.Origin);
    }

    /// <summary>The controls and the transcript placeholder follow <see cref="GroundCommsModule.Status"/>; the cabin alert and badge are refreshed too.</summary>
    private void UpdateStatus()
    {
        var status = ground.Status;
        // True for Active or Paused; only a change in this flag re-renders the transcript
        // placeholder.
        var climbing = status == GroundCommsStatus.Active || status == GroundCommsStatus.Paused;
        // The session buttons and toggle are usable only while the status is Active, not while
        // Paused.
        singleEngine.Enabled =
            radioCheck.Enabled =
            replayLast.Enabled = status == GroundCommsStatus.Active;
        singleEngine.Checked = ground.SingleEngineTaxi;

        if (lastRunning != climbing)
        {
            lastRunning = climbing;
            RenderTranscript();
        }

        if (view == TabCabin)
        {
            cabin.Render();
            // Viewing the cabin marks everything so far as seen.
            var fresh = CabinComms.Current;
            // Recording the epoch here keeps UpdateLamps from treating the snapshot as freshly
            // cleared and resetting the count.
            cabinEpoch = fresh.Epoch;
            // An empty transcript leaves the seen mark at 0.
            cabinSeen = fresh.Lines.LastOrDefault()?.Seq ?? 0;
        }
        UpdateAlert();
        UpdateLamps();
    }

    /// <summary>
    /// Offers the pending cabin call for an answer, wherever the operator is.
    /// </summary>
    private void UpdateAlert()
    {
        var current = CabinComms.Current;
        var call = current.Pending;
        // Cleared to 0 when nothing is pending, so stale ids are not answered.
        alertCall = call?.Id ?? 0;
        if (call != null)
        {
            alert.Icon = "CallOutline";
            alert.Title = "comms.alert.cabinCall";
            alert.Text = UiText.Raw(CabinCommsView.CallText(call)
                + (current.Waiting > 0
                    ? Environment.NewLine + Tr.F("comms.cabin.moreCalls", ("count", current.Waiting))
                    : ""));

            // Before pickup only the pickup button shows, labelled pickup while ringing and call
            // back otherwise; after pickup, agree and later replace it.
            alertPickup.Visible = !call.PickedUp;
            alertPickup.Text = call.Ringing ? (UiText)"comms.cabin.pickup" : "comms.cabin.callBack";
            alertAgree.Visible = alertLater.Visible = call.PickedUp;
            alertTarget = TabCabin;
        }
        else
        {
            alertTarget = -1;
        }

        alert.Visible = alertTarget >= 0;
        // View is hidden when the operator is already on the target tab, for example on the cabin
        // tab itself.
        alertView.Visible = alertTarget >= 0 && alertTarget != view;
    }

    /// <summary>
    /// The cabin badge counts lines the operator has not seen yet, board lines excluded.
    /// </summary>
    private void UpdateLamps()
    {
        var snapshot = CabinComms.Current;
        if (snapshot.Epoch != cabinEpoch)
        {
            // The transcript was cleared; count what comes from zero.
            cabinEpoch = snapshot.Epoch;
            cabinSeen = 0;
        }
        var unread = view == TabCabin
            ? 0
            : snapshot.Lines.Count(l => l.Seq > cabinSeen && l.Speaker != CabinSpeaker.Board);
        // Counts above 99 are shown as 99+; zero passes null.
        tabs.SetBadge(TabCabin, unread > 0 ? (unread > 99 ? "99+" : unread.ToString()) : null);
    }

    private void RenderGsx()
    {
        var services = gsx.Current;
        gsxOffline.Visible = !services.Connected;
        gsxTable.Visible = services.Connected;
        if (!services.Connected)
            return;
        // Services missing from the state or with no raw state are skipped; the translation keys
        // are built from the service id and the raw state number.
        gsxTable.SetRows(GsxServices.Select(services.Service).Where(s => s != null && s!.StateRaw != null).Select(s => new[]
        {
            SkCell.Of(Tr.T($"comms.gsx.svc.{s!.Id}")),
            SkCell.StatusOf(Tr.T($"comms.gsx.state.{s.StateRaw}"), StateKind(s.StateRaw!.Value)),
        }));
    }

    private static Kind StateKind(int raw) =>
        raw == (int)GsxCore.ServiceState.Completed ? Kind.Positive
            : raw == (int)GsxCore.ServiceState.Requested
              || raw == (int)GsxCore.ServiceState.Performing
              || raw == (int)GsxCore.ServiceState.PendingFinal ? Kind.Info
                  : Kind.Neutral;

    private void AddLine(TranscriptEntry e)
    {
        // Header entries are never added to the list.
        if (e.IsHeader)
            return;

        var t = e.Timestamp.ToLocalTime().ToString("HH:mm:ss");
        var who = Tr.T(e.Speaker == SpeakerRole.Ground ? "c2g.subtitle.ground" : "c2g.subtitle.cockpit");
        // Produces lines like "12:04:31  Ground:" followed by the spoken text, with two spaces
        // after the time and no space after the colon.
        lines.Add($"{t}  {who}:{e.Text}");
        if (lines.Count > MaxTranscriptLines)
            lines.RemoveRange(0, lines.Count - MaxTranscriptLines);
        RenderTranscript();
    }

    private void RenderTranscript()
    {
        // With no lines, the placeholder depends on state: an empty-transcript note while running
        // or paused, otherwise a press-start prompt if ground comms are enabled, else a
        // not-running note.
        if (lines.Count == 0)
            transcript.Text = Tr.T(lastRunning == true
                ? "c2g.page.transcriptEmpty"
                : settings.C2gEnabled ? "c2g.page.pressStart" : "c2g.page.notRunning");
        else
            transcript.Text = string.Join(Environment.NewLine, lines);
        // Scrolls to the newest line after every render, placeholder included.
        transcript.ScrollToEnd();
    }

    protected override void ApplyTexts()
    {
        // Redraws whatever holds translated text after a language change, limited to the visible
        // ATC or ground views.
        UpdateStatus();
        RenderTranscript();
        if (view == TabAtc)
            atc.Render();
        if (view == TabGround)
            RenderGsx();
    }
}
