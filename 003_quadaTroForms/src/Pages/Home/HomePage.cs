/*
 * Builds the home page as four stacked panels and keeps its widgets in step with the plan,
 * runtime, score and host stores by subscribing to their change events in the constructor. User
 * edits flow back through lambdas. The airline and cruise boxes write to the plan store, the
 * airport boxes commit through PlanFunctions.SetAirport, the phase bar calls the phase functions,
 * and the boarding key steps through a three-part PA cycle. Local functions inside the constructor
 * capture the chips and boxes they refresh, so each runs once at construction and again on every
 * matching event. Plan-source and host events are posted to the UI thread before refreshing.
 */
using System;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.Aircraft;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Phase;
using quadaTro.Functions.Pa;
using quadaTro.Functions.Plan;

namespace quadaTro.Forms.Pages.Home;

/// <summary>
/// 首页，自上而下四块：
///   · 「航班计划信息」— 航司横幅 · 当前 PA · 航司 · 巡航高度 · 手动登机控制
///   · 「飞行阶段」— 10 个阶段的阶段条
///   · 航班进度 — 本地 / UTC / 飞行时间 / 剩余时间 + DEP→ARR 进度条
///   · 客舱灯光
/// </summary>
[Page("home", "home", 0, Icon = nameof(SvgIcons.HomeOutline), Free = true)]
public sealed class HomePage : PageBase
{
    /// <summary>
    /// Array position is the phase index used by the phase bar and SetPhase, so 0 is "ready" and 9
    /// is "parked". SetPhase's range check of 10 depends on this array holding ten keys.
    /// </summary>
    private static readonly string[] PhaseKeys =
    {
        "ready", "taxiOut", "takeoff", "climb", "cruise", "descent", "approach", "landing", "taxiIn", "parked",
    };

    /// <summary>虚拟客舱门按钮一次点击的计划序列（开门 → 欢迎 → 关门，循环）。</summary>
    private static readonly string[] BoardingSteps = { "boardingStart", "boardingWelcome", "boardingEnd" };

    /// <summary>未知量（离地前的 UTC / ETE）统一显示破折号，不落成 00:00。</summary>
    private const string Blank = "--:--";

    private readonly SkPanel phasePanel;
    private readonly SkPanel info;
    private readonly SkKey boarding;
    private readonly Flex manual;
    private readonly SkLabel manualLabel;
    private readonly SkPhaseBar phases;
    private readonly SkScreen current;
    private readonly FlightRuntimeStore runtime;
    private readonly AirportFunctions airports;
    private readonly PlanFunctions planFunctions;
    /// <summary>
    /// Index into BoardingSteps, kept within 0–2. It picks both the key's label and the step passed
    /// to ManualBoarding, and advances only after a successful call.
    /// </summary>
    private int boardingStep;

    public HomePage(
        FlightRuntimeStore runtime,
        FlightPlanStore plan,
        FlightPhaseFunctions phaseFunctions,
        PaFunctions pa,
        AircraftStore aircraft,
        LightFunctions lightFunctions,
        AirportFunctions airports,
        PlanFunctions planFunctions,
        ISimHost host,
        FlightScoreStore score)
    {
        this.runtime = runtime;
        this.airports = airports;
        this.planFunctions = planFunctions;

        // ── 航班计划信息（横幅 · 当前 PA · 航司码 · 巡航高度 · 手动控制）
        var banner = new SkImage { Placeholder = "home.bannerPlaceholder" };
        banner.Load(AirlineLogos.Default);
        current = new SkScreen { Lamp = SkTheme.LampGreen };
        var airline = new SkTextBox { Text = plan.AirlineCode, Mono = true, FontPx = 14f, MaxLength = 3, UpperCase = true };
        airline.TextChanged += (_, _) =>
        {
            banner.Load(AirlineLogos.Find(airline.Text));
            // The code is stored trimmed and upper-cased. The plan handler below writes it back
            // into the box only when the two differ, so a round trip stops once they match.
            plan.AirlineCode = (airline.Text ?? "").Trim().ToUpperInvariant();
        };
        banner.Load(AirlineLogos.Find(plan.AirlineCode));

        var cruise = new SkNumberBox { Minimum = 1000m, Maximum = 60000m, Increment = 1000m, Unit = UiText.Raw("FT"), FontPx = 14f };
        // A stored altitude of zero or less falls back to 35000 ft, and the check below writes
        // that default into the plan so the box and the store agree.
        cruise.Value = plan.CruiseAltitude > 0 ? plan.CruiseAltitude : 35000;
        cruise.ValueChanged += (_, v) => plan.CruiseAltitude = (int)v;
        if (plan.CruiseAltitude <= 0)
        {
            plan.CruiseAltitude = (int)cruise.Value;
        }

        // 虚拟舱门：开门 → 欢迎 → 关门，循环；播报内容随当前步骤切换。
        boarding = new SkKey { Tone = Tone.Success, Icon = nameof(SvgIcons.TicketOutline), Radius = 7f, FontPx = 12f };
        // UiText.From takes a lambda, so the label re-reads boardingStep and the current
        // translation each time it is evaluated. InvalidateMeasure after a step change lets the
        // new text be re-laid out.
        boarding.Text = UiText.From(() => Tr.T(BoardingSteps[boardingStep]));
        boarding.Click += (_, _) =>
        {
            // On failure a warning is shown and the step is left unchanged, so the next click
            // retries the same announcement.
            if (!pa.ManualBoarding(boardingStep).Success)
            {
                Dialogs.Warn(Tr.T("manualControl"), Tr.T("home.boardingNotReady"), FindForm());
                return;
            }

            // Wraps around 0 → 1 → 2 → 0.
            boardingStep = (boardingStep + 1) % BoardingSteps.Length;
            boarding.InvalidateMeasure();
        };

        manual = new Flex { Horizontal = true };
        manual.Add(boarding, FlexSize.Fill(), 0f);
        manualLabel = FormLabel("manualControl");

        // 飞行计划载入时航司/高度自动回填。
        plan.PropertyChanged += (_, e) =>
        {
            // Each assignment happens only on a real difference, so a value that already matches
            // is not pushed back into the editor.
            if (e.PropertyName == nameof(FlightPlanStore.AirlineCode) && airline.Text != plan.AirlineCode)
            {
                airline.Text = plan.AirlineCode;
            }

            // A plan altitude of zero or less is ignored here, and the box keeps its current
            // value.
            if (e.PropertyName == nameof(FlightPlanStore.CruiseAltitude) && plan.CruiseAltitude > 0
                && cruise.Value != plan.CruiseAltitude)
            {
                cruise.Value = plan.CruiseAltitude;
            }
        };

        var identityForm = new FormGrid { EditorHeight = 24f, MinRowHeight = 26f };
        identityForm.AddRow(FormLabel("currentPA"), current)
            .AddRow(FormLabel("airline"), airline)
            .AddRow(FormLabel("cruiseAlt"), cruise)
            .AddRow(manualLabel, manual);
        var b = new Flex { Horizontal = true, Gap = 6f };
        b.Add(banner, FlexSize.Fill(1.618f), 0f).Add(identityForm, FlexSize.Fill(), 0f);
        info = new SkPanel { Title = "flightPlanInfo", Content = b };

        // ── 飞行阶段：点选即切换阶段
        phases = new SkPhaseBar();
        phases.SetItems(PhaseKeys.Select(k => (UiText)k));
        // The bar's index goes straight to the phase functions. This page's SetPhase runs when the
        // runtime store reports a CurrentPhase change.
        phases.PhaseSelected += (_, i) => phaseFunctions.SetPhase(i);
        phasePanel = new SkPanel { Title = "flightPhase", Content = phases };
        // Initial sync before subscribing, so the page reflects the store state at construction.
        SetPhase(runtime.CurrentPhase);
        ShowCurrentPa();
        runtime.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(FlightRuntimeStore.CurrentPhase))
            {
                SetPhase(runtime.CurrentPhase);
            }
            else if (e.PropertyName == nameof(FlightRuntimeStore.CurrentPaName))
            {
                ShowCurrentPa();
            }
        };

        // ── 航班进度
        // 顶行：计划来源 + 本地时间 / UTC / 飞行时间 / 剩余时间。
        var timeLabel = new SkLabel { Text = "flightProgress", FontPx = 9f, Engraved = true };
        var modeChip = TimeChip("home.mode", "—");
        var localChip = TimeChip("local", Blank);
        var utcChip = TimeChip("utc", Blank);
        // Flight time starts at 00:00 rather than Blank, unlike the other time chips.
        var flightTimeChip = TimeChip("flightTime", "00:00");
        var remainingChip = TimeChip("remaining", Blank);
        var clocks = new Flex { Horizontal = true, Gap = 4f };
        clocks.Add(timeLabel, FlexSize.Content, 0f).Add(modeChip, FlexSize.Content, 0f).Add(new Flex(), FlexSize.Fill(), 0f)
            .Add(localChip, FlexSize.Content, 0f).Add(utcChip, FlexSize.Content, 0f).Add(flightTimeChip, FlexSize.Content, 0f).Add(remainingChip, FlexSize.Content, 0f);

        // 中段：DEP —[靠中的进度指示]— ARR
        var depBox = AirportInput("DEP", () => airports.Departure, v => planFunctions.SetAirport(true, v));
        var arrBox = AirportInput("ARR", () => airports.Arrival, v => planFunctions.SetAirport(false, v));
        // Both handlers marshal their refresh onto the UI thread with UiThread.Post instead of
        // touching controls directly.
        SimBrief.Changed += (_, _) => UiThread.Post(RefreshPlanSummary);
        host.StateChanged += (_, _) => UiThread.Post(RefreshAirportBoxes);
        // These local functions are declared further down, which C# allows. By this point they can
        // already use depBox, arrBox, modeChip and info.
        RefreshPlanSummary();
        RefreshAirportBoxes();

        // 进度轨：随飞行读数更新。
        var track = new SkTrack();
        // A second runtime subscription that listens only for Readouts. It is added after track
        // exists because Chronometers writes to it.
        runtime.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(FlightRuntimeStore.Readouts))
            {
                Chronometers();
            }
        };

        // 飞行时间：评分报告的空中时间；尚无报告时取飞行剖面的最后一分钟。
        score.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(FlightScoreStore.Score) || e.PropertyName == nameof(FlightScoreStore.Profile))
            {
                FlightTime();
            }
        };

        Chronometers();
        FlightTime();

        var routeRow = new Flex { Horizontal = true, Gap = 6f };
        routeRow.Add(RouteLabel("DEP"), FlexSize.Content, 0f)
            .Add(depBox, FlexSize.Px(80f), 0f)
            .Add(track, FlexSize.Fill(), 24f)
            .Add(arrBox, FlexSize.Px(80f), 0f)
            .Add(RouteLabel("ARR"), FlexSize.Content, 0f);

        var progress = new Flex { Gap = 4f };
        progress.Add(clocks, FlexSize.Px(18f), 0f)
            .Add(routeRow, FlexSize.Px(26f), 0f);
        var progressPanel = new SkPanel { Content = progress };

        // ── 客舱灯光
        var lightsPanel = new LightsPanel(aircraft, lightFunctions);

        var grid = new Flex { Gap = 4f };
        grid.Add(info, FlexSize.Fill(), 0f)
            .Add(phasePanel, FlexSize.Content, 0f)
            .Add(progressPanel, FlexSize.Content, 0f)
            .Add(lightsPanel, FlexSize.Content, 0f);
        Content = grid;

        /// DEP/ARR 输入框同步机场码；计划来源与 TA / TL 显示在模式框和面板标题右侧。
        void RefreshPlanSummary()
        {
            // Each box's text is compared before assigning, so a box already showing the stored
            // code is left untouched.
            if (depBox.Text != airports.Departure)
            {
                depBox.Text = airports.Departure;
            }

            if (arrBox.Text != airports.Arrival)
            {
                arrBox.Text = airports.Arrival;
            }

            var flightPlan = SimBrief.Current;
            // Manual is checked before Source, so a manual plan shows home.mode.simple whatever
            // its source; a null plan shows a dash.
            modeChip.Text = flightPlan == null ? UiText.Raw("—")
                : flightPlan.Manual ? "home.mode.simple"
                : flightPlan.Source == PlanSource.MyBrief ? UiText.Raw("MyBrief")
                : "home.mode.simbrief";

            // TA and TL are each included only when positive. For example, Ta 9850.4 and Tl 11800
            // give "TA 9850 ft / TL 11800 ft", TL alone gives "TL 11800 ft", and neither leaves
            // the title empty.
            var ta = flightPlan is { Ta: > 0 } ? "TA " + Math.Round(flightPlan.Ta).ToString("0") + " ft" : "";
            var tl = flightPlan is { Tl: > 0 } ? "TL " + Math.Round(flightPlan.Tl).ToString("0") + " ft" : "";
            var altitudes = ta.Length > 0 && tl.Length > 0 ? ta + " / " + tl : ta + tl;
            info.TitleRight = UiText.Raw(altitudes);
        }

        void RefreshAirportBoxes()
        {
            // While the host is running, both airport boxes are read-only and show a lock tooltip;
            // otherwise the tooltip is cleared to null.
            var locked = host.Running;
            depBox.ReadOnly = arrBox.ReadOnly = locked;
            depBox.ToolTip = arrBox.ToolTip = locked ? "home.airportLocked" : null;
        }

        void Chronometers()
        {
            var readouts = runtime.Readouts;
            SetChip(localChip, Clock(readouts.LocalTimeSeconds));
            SetChip(utcChip, Clock(readouts.UtcTimeSeconds));
            // 无 ETE 时保持空白，不显示 00:00。
            SetChip(remainingChip, readouts.EteSeconds is null ? Blank : Clock(readouts.EteSeconds, false));
            var p = (float)(readouts.Progress ?? 0.0);
            // Null progress counts as 0. The track is reassigned only when it moves by more than
            // 0.0005, that is 0.05 % of the route.
            if (Math.Abs(track.Value - p) > 0.0005f)
            {
                track.Value = p;
            }
        }

        void FlightTime()
        {
            var report = score.Score;
            // The report's air time is used when present. Otherwise the largest profile Minute
            // times 60 is used, so a last minute of 92 gives 5520 s, shown as "01:32"; an empty
            // profile gives 00:00.
            double air = report?.AirTimeSeconds
                         ?? (score.Profile.Count > 0 ? score.Profile.Max(x => x.Minute) * 60.0 : 0.0);
            SetChip(flightTimeChip, Clock(air, timeOfDay: false));
        }
    }

    #region Display refresh

    private void ShowCurrentPa()
    {
        var name = runtime.CurrentPaName;
        current.Text = UiText.Raw(string.IsNullOrEmpty(name) ? "---" : name);
    }

    private void SetPhase(int phase)
    {
        // Out-of-range values such as -1 or 10 display as "ready". That also makes the manual
        // boarding row visible.
        if (phase is < 0 or >= 10)
        {
            phase = 0;
        }

        phases.Current = phase;
        if (manual != null)
        {
            // The manual boarding row and its label are shown only in phase 0.
            manual.Visible = manualLabel.Visible = phase == 0;
        }

        var key = PhaseKeys[phase];
        // “当前 · <阶段>” 是单一 UI 文本。
        phasePanel.TitleRight = UiText.From(() => Tr.T("current") + " · " + Tr.T(key));
    }

    /// <summary>秒数格式化为 HH:mm；未知量显示为破折号。按一日取模，否则封顶 99:59。</summary>
    private static string Clock(double? seconds, bool timeOfDay = true)
    {
        if (seconds is null || double.IsNaN(seconds.Value))
        {
            return Blank;
        }

        // Negative input is clamped to 0 before flooring to whole minutes. For example, 3725 s
        // becomes 62 min, shown as "01:02". For a time of day, 90000 s becomes 1500 % 1440 = 60,
        // shown as "01:00". For a duration, 400000 s becomes 6666 min, capped at 5999, shown as
        // "99:59".
        long total = (long)Math.Floor(Math.Max(0, seconds.Value) / 60.0);
        if (timeOfDay)
        {
            total %= 1440; // 一日 00:00–24:00
        }
        else
        {
            total = Math.Min(total, 99 * 60 + 59);
        }

        return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
    }

    /// <summary>数字框读数；只在内容变化时赋值。</summary>
    private static void SetChip(SkScreen chip, string value)
    {
        // The current text is compared as a string, so an unchanged value does not trigger a
        // reassignment.
        if (chip.Text.ToString() != value)
        {
            chip.Text = UiText.Raw(value);
        }
    }

    private static SkLabel RouteLabel(string tag) =>
        new() { Text = UiText.Raw(tag), FontPx = 9f, Engraved = true };

    private static SkLabel FormLabel(UiText text) =>
        new() { Text = text, FontPx = 10f };

    private static SkScreen TimeChip(UiText label, string value) => new()
    {
        Prefix = label,
        Text = UiText.Raw(value),
        Mono = true,
        FontPx = 11f,
        Radius = 4f,
    };

    private SkTextBox AirportInput(string tag, Func<string> get, Action<string> set)
    {
        var box = new SkTextBox
        {
            Text = get(),
            Mono = true,
            FontPx = 14f,
            MaxLength = 4,
            UpperCase = true,
            AlphaNumeric = true,
            Placeholder = UiText.Raw(tag),   // 选项名（DEP / ARR）；实值已显示在框内
            TextAlign = System.Windows.Forms.HorizontalAlignment.Center,
        };

        // At most 50 hits are listed. Names longer than 32 characters are cut to 31 plus an
        // ellipsis, so each label's name part stays at 32 characters.
        box.Suggestions = input => airports.Suggest(input, 50, false)
            .Select(h => new SkSuggestion(h.Icao, h.Icao + "  " + (h.Name.Length > 32 ? h.Name.Substring(0, 31) + "…" : h.Name)))
            .ToList();

        void Commit()
        {
            var value = (box.Text ?? "").Trim().ToUpperInvariant();
            // Only an empty value (clearing the airport) or exactly four characters is accepted.
            // For example, "rjt" reverts to the stored code, while " rjtt " commits as "RJTT".
            if (value.Length is not 0 and not 4)
            {
                box.Text = get(); // 非 4 位且非空舍弃，恢复已保存值
                return;
            }

            // A pick is often followed by a blur, so Commit can run several times for one edit.
            // This guard keeps set from firing again for an unchanged code.
            if (value != get())
            {
                set(value);
            }
        }

        box.SuggestionPicked += (_, v) => Commit();
        box.Submitted += (_, _) => Commit();
        box.Blurred += (_, _) => Commit();
        return box;
    }
    #endregion
}
