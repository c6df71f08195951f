using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Settings;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Core.Ads;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Functions.Settings;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Forms.Pages.Plan;
using quadaTro.Core.Plan;
using quadaTro.Functions.Plan;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Career;
using quadaTro.Functions.GroundComms.Gsx;
using quadaTro.Core.Data;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Functions.Pa;
using quadaTro.Core.Auth;
using quadaTro.Core.Backend;
using quadaTro.Core.Sim;
using quadaTro.Core.Threading;
using Microsoft.Extensions.DependencyInjection;

namespace quadaTro.App.Shell;

public sealed partial class MainWindow : SkWindow
{
    private const int DesignWidth = 640;
    private const int DesignHeight = 480;
    private const string SettingsPage = "settings";
    public Navigator Navigator => navigator;
    public HeaderBar Header { get; }
    public FooterBar Footer { get; }
    public string AircraftCode
    {
        set => Header.AircraftCode = value;
    }

    private readonly SkTabStrip tabs;
    private readonly PageHost pageHost;
    private readonly Navigator navigator;
    private readonly Flex root;
    private readonly LightsPanel compactLights;
    private bool compact;
    /// <summary>
    /// Set while the tab strip is moved to match the navigator, so the strip's SelectedChanged does
    /// not navigate again.
    /// </summary>
    private bool syncingTabs;
    private readonly ISimHost simHost;
    private readonly IAdService ads;
    private readonly CornerAdScheduler cornerAds;
    private readonly ILicenseService licenses;
    private readonly UserSettings activationSettings;
    /// <summary>
    /// Guards the activation prompt so it is offered at most once per window.
    /// </summary>
    private bool activationOffered;
    private PlanFunctions? startPlan;
    /// <summary>
    /// Cabin flag of the last start, reused when the "create a plan" path restarts from a failed
    /// start.
    /// </summary>
    private bool lastCabin;
    /// <summary>
    /// Thirty seconds for the simulator to reach Connected after a start; the tick stops the host
    /// and warns if it did not.
    /// </summary>
    private readonly System.Windows.Forms.Timer connectTimeout = new() { Interval = 30_000 };
    private readonly System.Windows.Forms.Timer compactHover = new() { Interval = 100 };
    private bool preparing;
    private bool stopping;
    private readonly GsxActionPromptWatcher gsxPrompt;
    private List<PageDescriptor> tabPages = [];
    private FlightInfoBar? flightInfoBar;
    private bool pointerInside;

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // A second launch arrives as a plain window message (SingleInstance).
        SingleInstance.AllowActivateMessage(Handle);
        FitToDpi();
    }

#if !MONO // Mono has no per-monitor DPI
    protected override void OnDpiChanged(DpiChangedEventArgs e)
    {
        base.OnDpiChanged(e);
        FitToDpi();
    }
#endif

    /// <summary>
    /// In compact mode the height follows the visible stack (header plus lights), so it is measured
    /// again after each DPI change.
    /// </summary>
    private void FitToDpi()
        => SetDesignSize(DesignWidth, compact ? CompactHeight() : DesignHeight);

    public MainWindow(IServiceProvider services)
    {
        Text = "quadaTro";
        Icon = LoadAppIcon();
        StartPosition = FormStartPosition.CenterScreen;
        MaximizeBox = false;

        Header = new HeaderBar();
        tabs = new SkTabStrip { Style = SkStripStyle.Tab };
        pageHost = new PageHost();
        Footer = new FooterBar();
        compactLights = new LightsPanel(services.GetRequiredService<quadaTro.Core.State.AircraftStore>(),
            services.GetRequiredService<quadaTro.Functions.Aircraft.LightFunctions>()) { Visible = false };
        root = new Flex { Gap = 4, Padding = new SkThickness(4) };
        _ = root.Add(Header, FlexSize.Px(38))
                .Add(tabs, FlexSize.Px(26))
                .Add(pageHost, FlexSize.Fill())
                .Add(compactLights, FlexSize.Content)
                .Add(Footer, FlexSize.Px(36));
        Content = root;

        navigator = new Navigator(pageHost, services);
        navigator.Navigated += (_, key) =>
        {
            SyncTabSelection(key);
            // Settings opens from the header gear, not the nav list.
            Header.SettingsButton.Selected = string.Equals(key, SettingsPage, StringComparison.OrdinalIgnoreCase);
        };
        navigator.MenuVisibilityChanged += (_, _) => BuildTabs();
        // Indices outside tabPages (e.g. -1 when the current page has no tab) are ignored.
        tabs.SelectedChanged += (_, i) =>
        {
            if (!syncingTabs && i >= 0 && i < tabPages.Count)
            {
                navigator.Navigate(tabPages[i].Key);
            }
        };
        var groundComms = services.GetRequiredService<quadaTro.Functions.GroundComms.GroundCommsModule>();
        gsxPrompt = groundComms.ActionPrompt;
        gsxPrompt.Changed += _ => UiThread.Post(UpdateGsxDot);
        BuildTabs();
        PageTriggers.Attach(navigator, services);
        navigator.SetMenuVisible("pax", PaxSession.ShowEntries);
        PaxSession.UseEncryptedFiles(services.GetRequiredService<quadaTro.Core.Security.IEncryptedFiles>());
        PaxSession.Sim = services.GetRequiredService<quadaTro.Functions.Cabin.Sim.CabinSimModule>();
        // PaxSession may raise Changed off the UI thread, so the menu update is posted.
        PaxSession.Changed += () => UiThread.Post(() => navigator.SetMenuVisible("pax", PaxSession.ShowEntries));

        var runtime = services.GetRequiredService<FlightRuntimeStore>();
        runtime.PropertyChanged += (_, e) => ShowReadout(runtime, e.PropertyName);
        flightInfoBar = new FlightInfoBar(services);

        // A borderless window: dragged by the header.
        SetTitleBar(Header,
            Header.SettingsButton, Header.CompactButton, Header.MinimizeButton, Header.CloseButton);
        Header.SettingsButton.Click += (_, _) =>
        {
            SetCompact(false);
            navigator.Navigate(SettingsPage);
        };

        var videos = services.GetRequiredService<VideoStore>();
        compactHover.Tick += (_, _) => UpdateCompactHover();
        Header.CompactButton.Click += (_, _) =>
        {
            // While a non-inline video is open the window is not shrunk.
            if (compact || videos.Current is not { Inline: false })
            {
                SetCompact(!compact);
            }
        };
        videos.PropertyChanged += (_, e) =>
        {
            // A newly opened out-of-process player must not stay shrunk.
            if (e.PropertyName == nameof(VideoStore.Current) && videos.Current is { Inline: false })
            {
                SetCompact(false);
            }
        };
        Header.MinimizeButton.Click += (_, _) => WindowState = FormWindowState.Minimized;
        Header.CloseButton.Click += (_, _) => Close();

        // The switch keeps the window above others; compact mode always stays on top.
        Footer.TopMostSwitch.CheckedChanged += (_, on) => TopMost = on || compact;
        var settingsFunctions = services.GetRequiredService<SettingsFunctions>();
        Footer.ApplyButton.Click += async (_, _) =>
        {
            Footer.ApplyButton.Enabled = false;
            try
            {
                var result = await settingsFunctions.ApplyAsync();
                // A "busy" result means an apply is already running and is not reported as a
                // failure.
                if (!result.Success && result.Reason != "busy")
                {
                    Dialogs.Error(Tr.T("apply"), Tr.T(result.Reason switch
                    {
                        "pa" => "applyPaFailed",
                        "autostart" => "applyAutoStartFailed",
                        _ => "applySettingsFailed",
                    }), this);
                }
            }
            finally
            {
                Footer.ApplyButton.Enabled = true;
            }
        };

        // Submit the flight log or the career result.
        var flightLog = services.GetRequiredService<quadaTro.Functions.History.FlightLogFunctions>();
        var career = services.GetRequiredService<quadaTro.Functions.Career.CareerFunctions>();
        UiText SubmitLabel() => career.SubmitKind switch
        {
            CareerSubmitKind.CareerFlight => (UiText)"career.footer.completeFlight",
            CareerSubmitKind.Exam => (UiText)"career.footer.submitExam",
            _ => (UiText)"shell.submitFlight",
        };
        _ = career.LoadAsync();
        // Submit visibility is polled every second rather than driven by events; the footer is
        // re-measured only when visibility actually changes.
        var careerWatch = new System.Windows.Forms.Timer { Interval = 1000 };
        careerWatch.Tick += (_, _) =>
        {
            var show = flightLog.CanSubmit;
            if (show)
            {
                // The label follows the current submit kind.
                Footer.SubmitButton.Text = SubmitLabel();
            }
            if (Footer.SubmitButton.Visible != show)
            {
                Footer.SubmitButton.Visible = show;
                Footer.InvalidateMeasure();
            }
        };
        careerWatch.Start();
        Footer.SubmitButton.Click += async (_, _) =>
        {
            Footer.SubmitButton.Enabled = false;
            try
            {
                // Each result kind picks its own dialog; a successful career flight shows none.
                var (kind, result, unreported) = await career.SubmitAsync();
                switch (kind)
                {
                    case BackendResultKind.DispatchMissing:
                        Dialogs.Error(SubmitLabel().Resolve(), Tr.T("history.submit.failed") +
                            Environment.NewLine + unreported, this);
                        break;
                    case BackendResultKind.Submitted:
                        Dialogs.Success(Tr.T("shell.submitFlight"),
                            Tr.T("history.submit.done"), this);
                        break;
                    case BackendResultKind.ExamSubmitted:
                        if (result.Success)
                        {
                            Dialogs.Success(Tr.T("career.footer.submitExam"),
                                Tr.T("career.msg." + result.Code), this);
                        }
                        else
                        {
                            Dialogs.Error(Tr.T("career.footer.submitExam"), Tr.T("career.err." + result.Code), this);
                        }
                        break;
                    case BackendResultKind.CareerFlightSubmitted:
                        if (!result.Success)
                        {
                            Dialogs.Error(Tr.T("career.footer.completeFlight"),
                                Tr.T("career.err." + result.Code)
                                    + (result.Detail.Length > 0 ? Environment.NewLine + result.Detail : ""), this);
                        }
                        break;
                }
                // Visibility is refreshed at once after submitting instead of waiting for the next
                // poll tick.
                Footer.SubmitButton.Visible = flightLog.CanSubmit;
                Footer.InvalidateMeasure();
            }
            finally
            {
                Footer.SubmitButton.Enabled = true;
            }
        };
        simHost = services.GetRequiredService<ISimHost>();
        ads = services.GetRequiredService<IAdService>();
        cornerAds = new CornerAdScheduler(this, simHost, ads);
        licenses = services.GetRequiredService<ILicenseService>();
        activationSettings = services.GetRequiredService<SettingsStore>().Current;
        // Subscribing only after Shown ensures the prompt has a visible owner window.
        Shown += (_, _) =>
        {
            // Verification may still be in flight when the window opens —
            // ask once the license state is final.
            License.Changed += OnLicenseDecided;
            OnLicenseDecided(License.Current);
        };
        var planFunctions = services.GetRequiredService<PlanFunctions>();
        startPlan = planFunctions;
        var myBriefLink = services.GetRequiredService<MyBriefLink>();
        var planStore = services.GetRequiredService<FlightPlanStore>();
        var airportFunctions = services.GetRequiredService<AirportFunctions>();
        var airlineDirectory = services.GetRequiredService<IAirlineDirectory>();
        // Maps an airline ICAO code to the language part before "_" of its country's PA language;
        // an unknown airline or country yields null.
        ManifestBuilder.AirlineLanguage = icao =>
            PaLanguages.ForCountry(airlineDirectory.Find(icao)?.Country)?.Split('_')[0];
        Footer.ConnectButton.Click += async (_, _) =>
        {
            if (simHost.Running)
            {
                if (!Dialogs.Confirm(Tr.T("disconnectConfirmTitle"), Tr.T("disconnectConfirmMessage"),
                    Tr.T("disconnectConfirmAction"), Tr.T("disconnectConfirmCancel"), danger: true, owner: this))
                {
                    return;
                }
                await StopSimAsync();
                return;
            }
            // The button stays clickable while busy, so repeated clicks during a start or stop are
            // dropped here.
            if (preparing || stopping)
            {
                return; // a start or stop is already under way
            }
            // The user's cabin choice comes back in cabin.
            var mybrief = await myBriefLink.ProbeAsync();
            var choice = StartFlightDialogs.ChooseMode(
                this, out var cabin, mybrief, myBriefLink.PlanSummary,
                activationSettings.NavSource == NavSource.MyBrief);
            if (choice == StartChoice.Cancel)
            {
                return;
            }
            if (choice is StartChoice.CreateSimBrief or StartChoice.CreateMyBrief)
            {
                // The plan is created in its own window and the start
                // resumes from there.
                var createCabin = cabin;
                WindowManager.Show("simbrief-create",
                    new SimBriefCreateWindow.StartRequest(
                        () => BeginStart(StartChoice.FromSimBrief, createCabin),
                        () => BeginStart(StartChoice.FromMyBrief, createCabin),
                        choice == StartChoice.CreateMyBrief));
                return;
            }
            if (choice == StartChoice.Simple)
            {
                var ok = StartFlightDialogs.EditSimple(
                    this, planFunctions, planStore, airportFunctions, airlineDirectory);
                if (!ok) return;
            }
            BeginStart(choice, cabin);
        };
        connectTimeout.Tick += async (_, _) =>
        {
            connectTimeout.Stop();
            // The timer may fire after a stop or right after connecting; only a host still running
            // and not connected is stopped.
            if (!simHost.Running || simHost.State == SimConnectionState.Connected)
            {
                return; // already closed, or connected in time
            }
            await StopSimAsync();
            Dialogs.Warn(Tr.T("MSFSconnectTimeout"), "", this);
        };
        simHost.StateChanged += (_, _) => UiThread.Post(UpdateSimStatus);
        UpdateSimStatus();

        // Flight resume — restores the last flight through the same start path.
        RegisterResumeParts(planStore);
        FlightResume.IsFlightRunning = () => simHost.Running;
        Shown += (_, _) =>
        {
            if (FlightResume.Pending != null)
            {
                ResumeStart();
            }
        };

        var menu = navigator.MenuPages.FirstOrDefault();
        if (menu != null)
        {
            navigator.Navigate(menu.Key);
        }
    }

    /// <summary>Without a purchase, the sign-in / buy prompt pops up once.</summary>
    private void OnLicenseDecided(LicenseInfo? info)
    {
        // A Checking or BackendUnreachable state is not final, so the handler stays subscribed and
        // waits for a later Changed.
        if (activationOffered || info == null || info.Problem is LicenseProblem.BackendUnreachable or LicenseProblem.Checking)
        {
            return;
        }
        activationOffered = true;
        // Unsubscribed after the first final state so later license changes never reopen the
        // prompt.
        License.Changed -= OnLicenseDecided;
        if (!info.IsPurchased)
        {
            UiThread.Post(() =>
                ActivationWindow.ShowFor(this, licenses, activationSettings));
        }
    }

    /// <summary>
    /// async void: started from button handlers and deferred callbacks, so it must catch its own
    /// state; the guards stop a second concurrent start.
    /// </summary>
    private async void BeginStart(StartChoice choice, bool cabin)
    {
        if (preparing || stopping || simHost.Running)
        {
            return;
        }
        // Remembered for the flight resume that may follow a started flight.
        lastCabin = cabin;
        FlightResume.StartMode = choice == StartChoice.Simple ? "simple" : "simbrief";
        FlightResume.StartCabin = cabin;
        // preparing is set before UpdateSimStatus so the footer shows Connecting while the ad and
        // plan steps run.
        preparing = true;
        UpdateSimStatus();
        bool started;
        try
        {
            // Short-circuit: the plan is prepared only after the start ad reports true.
            if (await ShowStartAdAsync() && await PrepareStartAsync(startPlan!, choice))
            {
                started = true;
            }
            else
            {
                started = false;
            }
        }
        finally
        {
            // preparing is cleared before the cabin confirmation dialog, so that dialog runs with
            // no start in progress.
            preparing = false;
        }
        // Declining the cabin confirmation cancels the whole start before PaxSession or the host
        // begins.
        if (started && cabin)
        {
            // Passenger counts are confirmed before the cabin session begins.
            CabinSetupConfirm.FromPlan(SimBrief.Current);
            started = CabinSetupConfirm.Confirm(this);
        }
        if (started)
        {
            PaxSession.Begin(cabin);
            navigator.SetMenuVisible("pax", PaxSession.ShowEntries);
        }
        if (started)
        {
            // The host starts last, after the pax session is set up; the following UpdateSimStatus
            // then arms the connect timeout.
            simHost.Start();
        }
        UpdateSimStatus();
    }

    /// <summary>What each snapshot part serializes, wired once the services exist.</summary>
    private static void RegisterResumeParts(FlightPlanStore planStore)
    {
        // Each part is registered with a capture function and a restore function keyed by name;
        // restore ignores a node that does not deserialize to a FlightPlan.
        FlightResume.RegisterStatic("plan",
            g => g.CaptureValue(SimBrief.Current, typeof(FlightPlan))!,
            (node, g) =>
            {
                if (g.RestoreValue(node, typeof(FlightPlan), null) is FlightPlan plan)
                {
                    SimBrief.Set(plan);
                }
            });
        FlightResume.RegisterStatic("home",
            _ => new System.Text.Json.Nodes.JsonObject
            {
                ["airline"] = planStore.AirlineCode,
                ["cruise"] = planStore.CruiseAltitude,
                ["ta"] = planStore.TransitionAltitude,
                ["tl"] = planStore.TransitionLevel,
            },
            (node, _) =>
            {
                // Missing fields restore as empty string or zero instead of keeping the current
                // values.
                planStore.AirlineCode = (string?)node["airline"] ?? "";
                planStore.CruiseAltitude = (int?)node["cruise"] ?? 0;
                planStore.TransitionAltitude = (int?)node["ta"] ?? 0;
                planStore.TransitionLevel = (int?)node["tl"] ?? 0;
            });
        FlightResume.RegisterWellKnown("cabinSetup", CabinSetup.Current);
        FlightResume.RegisterWellKnown("cabinSimSettings", CabinSimSettings.Current);
        FlightResume.RegisterStatic("cabinSetup",
            g => g.Capture(CabinSetup.Current),
            (node, g) => g.Restore(CabinSetup.Current, node as System.Text.Json.Nodes.JsonObject));
        FlightResume.RegisterStatic("manifest",
            g => new System.Text.Json.Nodes.JsonObject
            {
                ["loaded"] = CabinManifest.Loaded,
                ["passengers"] = g.CaptureValue(CabinManifest.Passengers,
                    typeof(List<CabinPassenger>))!,
            },
            (node, g) =>
            {
                // The roster is restored only when the snapshot recorded a loaded manifest.
                if ((bool?)node["loaded"] == true
                    && g.RestoreValue(node["passengers"],
                        typeof(List<CabinPassenger>), null) is List<CabinPassenger> roster)
                {
                    CabinManifest.Set(roster);
                }
            });
    }

    /// <summary>The resume prompt accepted: replay the snapshot's exact start path.</summary>
    private async void ResumeStart()
    {
        var resume = FlightResume.Pending;
        if (resume is null || preparing || stopping || simHost.Running)
        {
            return;
        }
        preparing = true;
        UpdateSimStatus();
        try
        {
            // Verification may still be in flight when the window opens —
            // the snapshot gates go by the license that was verified.
            for (var i = 0; i < 100 && License.Current.Problem is LicenseProblem.BackendUnreachable or LicenseProblem.Checking; i++)
            {
                await Task.Delay(100);
            }
        }
        finally
        {
            preparing = false;
        }
        // Re-checked after the wait because the snapshot may have been discarded or a manual start
        // may have run meanwhile.
        if (FlightResume.Pending is null || simHost.Running)
        {
            return; // a manual start won the race
        }
        FlightResume.RestoreStatics();
        // Without a restored plan the snapshot is dropped.
        if (!SimBrief.HasPlan)
        {
            FlightResume.Discard("snapshot has no flight plan");
            UpdateSimStatus();
            return;
        }
        lastCabin = resume.Cabin;
        FlightResume.StartMode = resume.Mode;
        FlightResume.StartCabin = resume.Cabin;
        // Unlike BeginStart, the resume path shows no ad and no cabin confirmation; the restored
        // plan and cabin state are used as is.
        PaxSession.Begin(resume.Cabin);
        navigator.SetMenuVisible("pax", PaxSession.ShowEntries);
        simHost.Start();
        UpdateSimStatus();
    }

    private async Task<bool> PrepareStartAsync(PlanFunctions plan, StartChoice choice)
    {
        var result = choice == StartChoice.Simple
            ? plan.PrepareSimpleStart()
            : await plan.PrepareSimBriefStartAsync(choice == StartChoice.FromMyBrief ? PlanSource.MyBrief : PlanSource.SimBrief);
        if (result.Success)
        {
            return true;
        }
        var reason = result.Reason;
        switch (reason)
        {
            case "mybrief_offline":
                Dialogs.Error(Tr.T("start.mode.mybrief"), Tr.T("plan.source.offline"), this);
                return false;
            case "mybrief_no_plan":
                Dialogs.Warn(Tr.T("start.mode.mybrief"), Tr.T("plan.source.noPlan"), this);
                return false;
            case "simple_incomplete":
                Dialogs.Warn(Tr.T("start.mode.simple"), Tr.T("start.simple.incomplete"), this);
                return false;
            case "airline_missing":
                Dialogs.Warn(Tr.T("importSimbrief"), Tr.T("simBriefAirlineMissing"), this);
                return false;
            case "incomplete":
                Dialogs.Warn(Tr.T("importSimbrief"), Tr.T("simBriefDataIncomplete"), this);
                return false;
            case "user_not_found":
                // When the plan source never produced a plan, offer to
                // create one.
                if (Dialogs.Confirm(Tr.T("importSimbrief"), Tr.T("start.simbrief.noPlan"),
                        Tr.T("start.mode.create"), Tr.T("Cancel"), owner: this))
                {
                    // The cabin flag from the attempt that failed is carried into the create
                    // window.
                    var createCabin = lastCabin;
                    // Deferred until this start attempt has returned.
                    BeginInvoke(() => WindowManager.Show("simbrief-create",
                        new SimBriefCreateWindow.StartRequest(
                            () => BeginStart(StartChoice.FromSimBrief, createCabin),
                            () => BeginStart(StartChoice.FromMyBrief, createCabin),
                            false)));
                }
                return false;
            case "no_username":
            case "network":
                {
                    // Only the two listed reasons reach here; the default arm is never taken.
                    var message = reason switch
                    {
                        "no_username" => Tr.T("simbriefUsernameMissing"),
                        "network" => Tr.T("importSimBriefNetwork"),
                        _ => Tr.T("importSimBriefFailed"),
                    };
                    Dialogs.Error(Tr.T("importSimbrief"),
                        Tr.T("shell.startNeedsSimbrief") + Environment.NewLine + message, this);
                    return false;
                }
            default:
                Dialogs.Error(Tr.T("importSimbrief"),
                    Tr.T("shell.startNeedsSimbrief") + Environment.NewLine + Tr.T("importSimBriefFailed"), this);
                return false;
        }
    }

    private async Task StopSimAsync()
    {
        // Stopped first so the timeout cannot fire during the stop and run a second stop.
        connectTimeout.Stop();
        stopping = true;
        UpdateSimStatus();
        try
        {
            // Stopping can block, so it runs off the UI thread.
            await Task.Run(() => simHost.Stop());
        }
        finally
        {
            stopping = false;
        }
        UpdateSimStatus();
    }

    private void UpdateSimStatus()
    {
        // While stopping, the footer keeps the connected state with a busy button instead of
        // reading the host state.
        if (stopping)
        {
            Footer.State = ConnectState.Connected;
            Footer.ConnectButton.Busy = true;
            return;
        }
        var connected = simHost.Running && simHost.State == SimConnectionState.Connected;
        // Disconnected only when the host is not running and no start is being prepared; otherwise
        // Connecting until connected.
        Footer.State = !simHost.Running && !preparing ? ConnectState.Disconnected
            : connected ? ConnectState.Connected : ConnectState.Connecting;
        // The timer runs only while the host runs without a connection, and is not restarted while
        // already running so the 30 s count is kept.
        if (!simHost.Running || connected)
        {
            connectTimeout.Stop();
        }
        else if (!connectTimeout.Enabled)
        {
            connectTimeout.Start();
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Closing during a running flight asks first.
        if (e.CloseReason == CloseReason.UserClosing
            && simHost != null && simHost.Running
            && !Dialogs.Confirm(
                Tr.T("closeConfirmTitle"),
                Tr.T("closeConfirmMessage"),
                Tr.T("closeConfirmAction"),
                Tr.T("closeConfirmCancel"),
                danger: true,
                owner: this))
        {
            e.Cancel = true;
        }
        base.OnFormClosing(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Return the concurrent-device seat so other PCs need no wait.
        licenses?.ReleaseOnExit(2500);
        connectTimeout.Dispose();
        compactHover.Dispose();
        cornerAds?.Dispose();
        WindowManager.CloseAll();
        base.OnFormClosed(e);
    }

    private void ShowReadout(FlightRuntimeStore r, string? property)
    {
        // Empty values and "---" both show as "--".
        static string Dash(string v) => string.IsNullOrEmpty(v) || v == "---" ? "--" : v;
        switch (property)
        {
            case nameof(r.HeaderGs): Header.GroundSpeed.Text = UiText.Raw(Dash(r.HeaderGs)); break;
            case nameof(r.HeaderIas): Header.IndicatedAirspeed.Text = UiText.Raw(Dash(r.HeaderIas)); break;
            case nameof(r.HeaderTas): Header.TrueAirspeed.Text = UiText.Raw(Dash(r.HeaderTas)); break;
            case nameof(r.HeaderAltitude): Header.Altitude.Text = UiText.Raw(Dash(r.HeaderAltitude)); break;
            case nameof(r.HeaderAgl): Header.RadioAltitude.Text = UiText.Raw(Dash(r.HeaderAgl)); break;
            case nameof(r.HeaderHeading): Header.Heading.Text = UiText.Raw(Dash(r.HeaderHeading)); break;
            case nameof(r.HeaderVerticalSpeed): Header.VerticalSpeed.Text = UiText.Raw(Dash(r.HeaderVerticalSpeed)); break;
            case nameof(r.AircraftCode): AircraftCode = r.AircraftCode; break;
            case nameof(r.Readouts): Header.FlightNumber = r.Readouts?.FlightNumber; break;
        }
    }

    private void BuildTabs()
    {
        tabPages = navigator.MenuPages.ToList();
        tabs.SetItems(tabPages.Select(p =>
        {
            var titleKey = p.Info.TitleKey;
            return UiText.From(() => Tr.T(titleKey));
        }));
        if (navigator.CurrentKey != null)
        {
            SyncTabSelection(navigator.CurrentKey);
        }
        UpdateGsxDot();
    }

    /// <summary>Mark the GSX tab while an action prompt is open awaiting operator input.</summary>
    private void UpdateGsxDot()
    {
        var active = gsxPrompt.Status.IsActive;
        for (var i = 0; i < tabPages.Count; i++)
        {
            tabs.SetDot(i, active && string.Equals(tabPages[i].Key, "comms", StringComparison.OrdinalIgnoreCase));
        }
    }

    private void SyncTabSelection(string key)
    {
        // The flag is reset in finally so a throwing setter cannot leave tab clicks ignored.
        syncingTabs = true;
        try
        {
            // A key with no tab gives index -1, which clears the selection.
            tabs.SelectedIndex = tabPages.FindIndex(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
        }
        finally
        {
            syncingTabs = false;
        }
    }

    private void SetCompact(bool on)
    {
        if (compact == on)
        {
            return;
        }
        compact = on;
        // Taken before the resize so the top-left corner stays in place.
        var anchor = Location;
        // Hidden parts drop out of the layout, so CompactHeight measures only the header and
        // lights.
        pageHost.Visible = Footer.Visible = tabs.Visible = !on;
        compactLights.Visible = on;
        Header.CompactButton.Icon = on ? "ExpandOutline" : "ContractOutline";
        Header.CompactButton.ToolTip = on ? "shell.fullMode" : "shell.compactMode";
        TopMost = on || Footer.TopMostSwitch.Checked;
        FitToDpi();
        // Hover wake runs only while the mini window is shown.
        compactHover.Enabled = on;
        UpdateCompactHover();
        // The collapsed window keeps the top-left corner in place.
        var area = Screen.FromControl(this).WorkingArea;
        // Clamped so the resized window stays inside the working area of its screen.
        Location = new Point(
            Math.Max(area.Left, Math.Min(anchor.X, area.Right - Width)),
            Math.Max(area.Top, Math.Min(anchor.Y, area.Bottom - Height)));
    }

    private void UpdateCompactHover()
    {
        // Polled every 100 ms because the pointer may move over child controls that do not raise
        // the window's own mouse events.
        pointerInside = compact && Bounds.Contains(Cursor.Position);
        RefreshOpacity();
    }

    protected override double TargetOpacity
        => compact && !pointerInside ? SkWindow.CompactOpacity : SkWindow.WindowOpacity;

    /// <summary>Measured height of the visible stack at the design width, or the design height.</summary>
    private float CompactHeight()
    {
        var measured = root.Measure(new SizeF(DesignWidth, float.PositiveInfinity)).Height;
        // The measure at an infinite height is thrown away so the next layout pass measures again
        // at the real size.
        root.InvalidateMeasure();
        // A result of 38 or less (header height only) or a non-finite one falls back to the full
        // design height; e.g. 151.2 rounds up to 152.
        return float.IsNaN(measured) || float.IsInfinity(measured) || measured <= 38
            ? DesignHeight : (float)Math.Ceiling(measured);
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == SingleInstance.ActivateMessage)
        {
            // A second launch asks this window to come forward.
            BringToFrontFromSecondLaunch();
            return;
        }
        base.WndProc(ref m);
    }

    /// <summary>Make this window visible, restored and in front.</summary>
    private void BringToFrontFromSecondLaunch()
    {
        if (!Visible)
        {
            Show();
        }
        if (WindowState == FormWindowState.Minimized)
        {
            WindowState = FormWindowState.Normal;
        }
        Activate();
    }

    private static Icon? LoadAppIcon()
    {
        // Returns null when the resource is missing; the stream is disposed after the Icon is
        // built from it.
        using var stream = typeof(MainWindow).Assembly.GetManifestResourceStream("quadaTro.App.quadatro.ico");
        return stream is null ? null : new Icon(stream);
    }
}
