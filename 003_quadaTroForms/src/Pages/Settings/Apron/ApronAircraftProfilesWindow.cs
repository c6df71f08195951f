/*
 * Edits the ground-service profile of one aircraft type at a time. A filtered type list feeds
 * Open, which replaces type, profile, defaults, geo and frame together; the fuselage view and the
 * right column are then rebuilt from that state. Every control in the right column mutates the
 * in-memory profile and calls Changed, which redraws the view and restarts a debounce timer whose
 * Tick calls Flush to save. Open, Export, Import, ToggleLive and closing the window all call Flush
 * first, so edits still waiting for the timer are written before anything else happens. A
 * one-second poll and the LiveChanged event keep the live-preview button and status line in step
 * with the sim.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Airport;
using quadaTro.Core.Apron;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.Threading;

namespace quadaTro.Forms.Pages.Settings.Apron;

/// <summary>
/// 机型配置窗口：
/// <para>
/// 左边是机型列表，中间是机身视图用来取点，右边是选中点的微调、连续服务与部件开关、
/// 选项、车辆和货仓占用。
/// </para>
/// 改动防抖后自动保存；可导入、导出，也可在模拟器里实时预览。
/// </summary>
[Window(Key)]
public sealed class ApronAircraftProfilesWindow : ToolWindow
{
    public const string Key = "apron-aircraft-profiles";

    private static readonly Serilog.ILogger log = Serilog.Log.ForContext("SourceContext", "quadaTro.机坪.AircraftProfilesWindow");

    /// <summary>连续服务，按这个顺序摆开关。</summary>
    private static readonly string[] Groups = { "gpu", "stairs", "bus", "baggage", "fuel", "catering", "lavatory", "water", "deice" };

    /// <summary>
    /// BuildRight indexes this map with every entry of Groups, so a group added there without a
    /// label here would throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, string> GroupLabels = new(StringComparer.Ordinal)
    {
        ["gpu"] = "apron.settings.svGpu",
        ["stairs"] = "apron.settings.svStairs",
        ["bus"] = "apron.settings.svBus",
        ["baggage"] = "apron.settings.svBaggage",
        ["fuel"] = "apron.settings.svFuel",
        ["catering"] = "apron.settings.svCatering",
        ["lavatory"] = "apron.settings.svLavatory",
        ["water"] = "apron.settings.svWater",
        ["deice"] = "apron.settings.deice"
    };

    /// <summary>可单独挑选车辆的服务。</summary>
    private static readonly string[] VehicleServices =
    {
        "gpu", "busDeboard", "busBoard", "beltRear", "beltFront",
        "tugUnload", "tugLoad", "fuel", "catering", "cateringFront", "lavatory", "water"
    };

    /// <summary>
    /// Source of all profile data and live-preview control; assigned once in the constructor.
    /// </summary>
    private readonly IApronProfiles profiles;
    private readonly SkTextBox search;
    private readonly SkSelect filter;
    private readonly ApronTypeList list;
    private readonly ScrollStack listScroll;
    private readonly SkLabel helper;

    private readonly SkLabel current;
    private readonly SkLabel currentSub;
    private readonly SkLabel status;
    private readonly SkKey live;
    private readonly ApronAircraftView view;
    private readonly ScrollStack right;

    /// <summary>
    /// The current type code; it is null before the first Open and, briefly, inside Reset.
    /// </summary>
    private string? type;
    private ApronAircraftProfile? profile;
    private ApronAircraftDefaults? defaults;
    /// <summary>
    /// Assigned in Open, which the constructor calls before returning, so every reader that runs
    /// afterwards sees real geometry.
    /// </summary>
    private ApronAircraftGeometry geo = null!;
    private ApronAircraftFrame frame;
    /// <summary>
    /// dirty marks edits that Flush has not yet written. liveOn means this window started a
    /// preview; UpdateLive clears it when the live stage reports Stopped.
    /// </summary>
    private bool dirty, liveOn;

    /// <param name="sim">用来取机型配置的访问。</param>
    /// <param name="shapes">机身轮廓。</param>
    public ApronAircraftProfilesWindow(ISimHost? sim, IAircraftShapes? shapes)
        : this(ApronProfilesAccess.Get(sim), shapes)
    {
    }

    /// <summary>
    /// Debounce timer for saves. Changed sets Interval before every Start, so the initializer's
    /// defaults are never relied on.
    /// </summary>
    private readonly System.Windows.Forms.Timer saveTimer = new() { };
    /// <summary>
    /// Ticks even while no preview runs; in that case UpdateLive only refreshes the button.
    /// </summary>
    private readonly System.Windows.Forms.Timer poll = new() { Interval = 1000 };

    private ApronAircraftProfilesWindow(IApronProfiles profiles, IAircraftShapes? shapes)
    {
        this.profiles = profiles;
        // Registers the outline source before RebuildList and Open read ApronShapes.Types and
        // ApronShapes.For.
        ApronShapes.Use(shapes);

        LockedTitle = "quadaTro Aircraft Profiles";
        TitleKey = "apron.profile.aircraftTitle";
        ResizableBorder = true;
        SetDesignSize(1240, 780);
        MinimumSize = new Size(SkDpi.Px(this, 760), SkDpi.Px(this, 520));

        // Upper-casing and the six-character cap match the 2–6 character pattern that OpenTyped
        // checks.
        search = new SkTextBox { Placeholder = "apron.profile.searchType", UpperCase = true, MaxLength = 6, FontPx = 12 };
        // Resets the helper, which OpenTyped may have switched to the invalid-type message, and
        // refilters. helper is assigned below, but the handler only runs after construction.
        search.TextChanged += (_, _) => { helper.Text = "apron.profile.searchHint"; RebuildList(); };
        search.Submitted += (_, _) => OpenTyped();
        helper = new SkLabel { Text = "apron.profile.searchHint", FontPx = 9, Bold = false, Wrap = true };

        filter = new SkSelect();
        // RebuildList relies on this order: index 0 shows all, 1 only types with a user profile, 2
        // only types seen in the sim.
        filter.SetOptions(new UiText[] { "apron.profile.filterAll", "apron.profile.filterProfile", "apron.profile.filterSeen" }, 0);
        filter.SelectedChanged += (_, _) => RebuildList();

        list = new ApronTypeList();
        list.Picked += t => Open(t);
        listScroll = Layouts.VStack();
        listScroll.Add(list);

        var left = new Card { Title = "apron.profile.typesTitle" };
        left.Body
            .Add(search, FlexSize.Px(26))
            .Add(helper, FlexSize.Px(26))
            .Add(filter, FlexSize.Px(26))
            .Add(listScroll, FlexSize.Fill());

        current = new SkLabel { FontPx = 14, Bold = true, Dim = false };
        currentSub = new SkLabel { FontPx = 10, Bold = false };

        live = Ui.Button("apron.profile.liveStart", "PlayOutline");
        live.Click += (_, _) => ToggleLive();
        var export = Ui.Button("apron.profile.export", "ShareOutline");
        export.Click += (_, _) => Export();
        var import = Ui.Button("apron.profile.import", "DownloadOutline");
        import.Click += (_, _) => Import();
        var reset = Ui.Button("apron.profile.reset", "RefreshOutline");
        reset.Click += (_, _) => Reset();

        var tools = new WrapPanel { Uniform = true, Stretch = false, Gap = 6, LineGap = 6, AlignRight = true };
        tools.Add(live, export, import, reset);

        var title = new Flex { Gap = 0 };
        title.Add(current, FlexSize.Px(22)).Add(currentSub, FlexSize.Px(15));
        var head = new Flex { Horizontal = true, Gap = 10 };
        head.Add(title, FlexSize.Fill()).Add(tools, FlexSize.Content);

        status = new SkLabel { FontPx = 10, Bold = false };
        var headPanel = new Flex { Gap = 4 };
        headPanel.Add(head, FlexSize.Content).Add(status, FlexSize.Px(16));
        var headPad = new SkPanel { Padding = new SkThickness(10, 6, 10, 6), Content = headPanel };

        view = new ApronAircraftView();
        // Forwards the picked point to the live preview and rebuilds the right column so it shows
        // that point's sliders.
        view.Picked += id => { profiles.LiveSelect(id); BuildRight(); };

        var pane = new Flex { Gap = 8 };
        pane.Add(headPad, FlexSize.Content).Add(view, FlexSize.Fill());

        right = Layouts.VStack(6);
        var rightPad = new SkPanel { Padding = new SkThickness(8, 6, 4, 6), Content = right };
        var split = new ApronSplit(pane, rightPad) { RightWidth = 440, StackBelow = 820, StackedLeftHeight = 420 };

        var content = new Flex { Horizontal = true, Gap = 8 };
        content.Add(left, FlexSize.Px(214)).Add(split, FlexSize.Fill());

        Body.Add(content, FlexSize.Fill());

        saveTimer.Tick += (_, _) => Flush();
        poll.Tick += (_, _) => UpdateLive();
        poll.Start();

        // Unsubscribed in OnFormClosed.
        profiles.AircraftChanged += OnAircraftChanged;
        profiles.LiveChanged += OnLiveChanged;

        // The sorted list puts user profiles first, so the window opens on the best-ranked type.
        // It falls back to A320 when the list is empty.
        var first = RebuildList().FirstOrDefault();
        Open(first?.Type ?? "A320");
    }

    private void OnAircraftChanged(string? _)
    {
        // Posted through UiThread and skipped if the window was disposed before the work runs.
        UiThread.Post(() => { if (!IsDisposed) RebuildList(); });
    }

    private void OnLiveChanged()
    {
        UiThread.Post(() => { if (!IsDisposed) UpdateLive(); });
    }

    private List<ApronTypeList.Item> RebuildList()
    {
        // Normalised the same way as OpenTyped, so the filter compares against upper-case type
        // codes.
        var text = (search.Text ?? "").Trim().ToUpperInvariant();

        var map = new Dictionary<string, ApronTypeList.Item>(StringComparer.Ordinal);
        // Starts with every type that has an outline. Rows from profiles then overwrite the
        // Profile and Seen flags, or add types without an outline; the ordinal key keeps one item
        // per type.
        foreach (var t in ApronShapes.Types) map[t] = new ApronTypeList.Item { Type = t };
        foreach (var row in profiles.AircraftTypes())
        {
            if (!map.TryGetValue(row.Type, out var item)) map[row.Type] = item = new ApronTypeList.Item { Type = row.Type };
            item.Profile = row.UserProfile;
            item.Seen = row.Seen;
        }

        // Example: types A320 (with profile), B738 (seen 5) and A321 (seen 0) sort as A320, B738,
        // A321. Typing "32" keeps A320 and A321, and filter index 2 then drops A321.
        var rows = map.Values
            .Where(i => text.Length == 0 || i.Type.Contains(text))
            .Where(i => filter.SelectedIndex <= 0
                        || (filter.SelectedIndex == 1 ? i.Profile : i.Seen > 0))
            .OrderByDescending(i => i.Profile)
            .ThenByDescending(i => i.Seen)
            .ThenBy(i => i.Type, StringComparer.Ordinal)
            .ToList();

        list.SetItems(rows);
        // Restores the highlight after the items are replaced; the open type may be filtered out
        // of the list.
        list.Selected = type;
        return rows;
    }

    private void OpenTyped()
    {
        var t = (search.Text ?? "").Trim().ToUpperInvariant();
        // "B38M" and "B7" open. "A" or "B-738" only switch the helper to the invalid message.
        if (!Regex.IsMatch(t, "^[A-Z0-9]{2,6}$"))
        {
            helper.Text = "apron.profile.typeInvalid";
            return;
        }
        Open(t);
    }

    /// <summary>切机型。实时预览开着且换了机型时先停掉预览。</summary>
    private void Open(string t)
    {
        // 没等防抖就切了：先把上一架存下来。
        Flush();

        if (liveOn && t != type) StopLive();

        type = t;
        // Types without a saved profile get a blank one. It is saved only once an edit marks it
        // dirty.
        profile = profiles.GetAircraft(t) ?? new ApronAircraftProfile { Type = t };
        defaults = profiles.AircraftDefaults(t);
        // The span seen in the sim, when defaults has one, is passed along with the outline to
        // size the geometry.
        geo = ApronAircraftGeometry.For(t, defaults?.SeenSpan, ApronShapes.For(t));
        // Every open selects stairs; BuildRight shows its sliders only if the view reports having
        // that point.
        view.Selected = "stairs";
        view.SetData(geo, profile, defaults);
        frame = profiles.Frame(t);
        RefreshPoints();

        current.Text = UiText.Raw(t);
        // The lambda reads geo and translations whenever it is evaluated; values use invariant
        // culture with one decimal, e.g. "35.8".
        currentSub.Text = UiText.From(() => Tr.F("apron.profile.sizeLine",
            ("span", geo.Span.ToString("0.0", CultureInfo.InvariantCulture)),
            ("length", geo.Length.ToString("0.0", CultureInfo.InvariantCulture))));
        status.Text = profiles.HasUserAircraft(t) ? "apron.profile.loaded" : "apron.profile.new";
        list.Selected = t;

        BuildRight();
        UpdateLive();
    }

    private void BuildRight()
    {
        // Saved and restored at the end so that rebuilding after each click does not scroll the
        // column back to the top.
        var offset = right.ScrollOffset;
        right.Clear();
        if (profile == null) return;

        var form = new FormPanel(230);
        if (!profiles.AircraftReady)
        {
            form.AddAlert(Kind.Info, "apron.profile.notReady", default);
        }

        var sel = view.Selected;
        // A selection the current type does not have, such as one left over from another type,
        // falls back to the pick-a-point hint.
        if (sel != null && view.Has(sel)) Selection(form, sel);
        else
        {
            ApronUiKit.Section(form, "apron.profile.positionTitle", "apron.profile.positionHelp");
            form.AddFull(Ui.Muted("apron.profile.pickPoint", 10, true));
        }

        // ---- 连续服务 ----
        ApronUiKit.Section(form, "apron.profile.servicesTitle", "apron.profile.servicesHelp");
        var services = form.AddSwitchGrid();
        services.MaxColumns = 3;
        foreach (var key in Groups)
        {
            var k = key;
            // A missing key means on. Turning a switch on removes the key and turning it off
            // stores false, so a saved profile only lists disabled entries; e.g. disabling fuel
            // stores Services["fuel"] = false.
            services.Add(GroupLabels[k],
                !profile!.Services.TryGetValue(k, out var on) || on,
                v => { if (v) profile.Services.Remove(k); else profile.Services[k] = false; Changed(); });
        }

        // ---- 部件 ----
        ApronUiKit.Section(form, "apron.profile.partsTitle", "apron.profile.partsHelp");
        var parts = form.AddSwitchGrid();
        parts.MaxColumns = 2;
        // The part switches share the Services dictionary with the groups, each under its own key.
        foreach (var key in new[] { "cateringRear", "cateringFront", "baggageRear", "baggageFront" })
        {
            // Front catering is offered only on wide-body geometry; the same rule hides its
            // vehicle select below.
            if (key == "cateringFront" && !geo.Wide) continue;
            var k = key;
            parts.Add("apron.profile.p." + k,
                !profile.Services.TryGetValue(k, out var on) || on,
                v => { if (v) profile.Services.Remove(k); else profile.Services[k] = false; Changed(); });
        }

        ApronUiKit.Section(form, "apron.profile.optionsTitle");
        // auto 时把这次自动的结果标出来，免得拿不准配了等于没配。
        var beltAuto = geo.Wide ? "apron.profile.both" : "apron.profile.rearOnly";
        Option(form, "apron.profile.belts",
            UiText.From(() => Tr.T("apron.profile.beltsHelp") + " " + Tr.F("apron.profile.autoHere", ("x", Tr.T(beltAuto)))),
            new UiText[] { "apron.settings.auto", "apron.profile.rearOnly", "apron.profile.frontRear" },
            new[] { "auto", "rear", "both" }, profile.BeltLoaders, v => profile.BeltLoaders = v);
        // The auto hint reads "both" only when the geometry's own stairs choice is both; otherwise
        // it reads front.
        var stairsAuto = geo.StairsAuto == "both" ? "apron.profile.both" : "apron.profile.front";
        Option(form, "apron.profile.stairs",
            UiText.From(() => Tr.T("apron.profile.stairsHelp") + " " + Tr.F("apron.profile.autoHere", ("x", Tr.T(stairsAuto)))),
            new UiText[] { "apron.settings.auto", "apron.profile.front", "apron.profile.rear", "apron.profile.both" },
            new[] { "auto", "front", "rear", "both" }, profile.Stairs, v => profile.Stairs = v);
        Option(form, "apron.profile.fuelSide", "apron.profile.fuelSideHelp",
            new UiText[] { "apron.settings.auto", "apron.profile.right", "apron.profile.left" },
            new[] { "auto", "right", "left" }, profile.FuelSide, v => profile.FuelSide = v);
        Option(form, "apron.profile.fuelType", "apron.profile.fuelTypeHelp",
            new UiText[] { "apron.settings.auto", "apron.profile.truck", "apron.profile.hydrant" },
            new[] { "auto", "truck", "hydrant" }, profile.FuelType, v => profile.FuelType = v);

        // ---- 车辆 ----
        ApronUiKit.Section(form, "apron.profile.vehiclesTitle", "apron.profile.vehiclesHelp");
        Option(form, "apron.profile.baggageCart", "apron.profile.baggageCartHelp",
            new UiText[] { "apron.settings.auto", "apron.profile.cartOpen", "apron.profile.cartClosed" },
            new[] { "auto", "open", "closed" }, profile.BaggageCart, v => profile.BaggageCart = v);
        // Stays false if no service has any vehicle choices, which triggers the warning below.
        var anyVehicle = false;
        foreach (var service in VehicleServices)
        {
            if (service == "cateringFront" && !geo.Wide) continue;
            var choices = profiles.VehicleChoices(service);
            if (choices.Count == 0) continue;
            anyVehicle = true;
            var key = service;
            var items = new List<UiText> { "apron.settings.auto" };
            items.AddRange(choices.Select(UiText.Raw));
            profile.Vehicles.TryGetValue(key, out var chosen);
            // Index 0 is auto, and a vehicle at position p maps to p + 1. Example: with choices
            // [X, Y] and Y saved, the index is 2; a saved name no longer offered gives IndexOf −1,
            // which maps to 0.
            var index = chosen == null ? 0 : Math.Max(0, choices.ToList().IndexOf(chosen) + 1);
            form.AddSelect("apron.profile.v." + key, items, index, i =>
            {
                if (i <= 0) profile.Vehicles.Remove(key);
                else profile.Vehicles[key] = choices[i - 1];
                // Vehicles do not change the fuselage drawing, so the view is not redrawn.
                Changed(false);
            });
        }
        if (!anyVehicle)
        {
            form.AddAlert(Kind.Warning, "apron.profile.noVehiclesTitle", "apron.profile.noVehicles");
        }

        // ---- 货仓占用 ----
        ApronUiKit.Section(form, "apron.profile.holdsTitle", "apron.profile.holdsHelp");
        foreach (var key in new[] { "rear", "front" })
        {
            var k = key;
            // A saved 3 shows as "3.0" and 12.5 as "12.5". The placeholder shows the model's
            // value, or the fromModel hint when the model has none.
            var box = new SkTextBox
            {
                Text = profile.Holds.TryGetValue(k, out var value) ? value.ToString("0.0#", CultureInfo.InvariantCulture) : "",
                Placeholder = defaults!.Holds.TryGetValue(k, out var model)
                    ? UiText.Raw(model.ToString("0.0#", CultureInfo.InvariantCulture))
                    : (UiText)"apron.profile.fromModel",
                FontPx = 12,
                MaxLength = 7
            };
            box.TextChanged += (_, _) =>
            {
                // A comma becomes a dot, so "12,5" parses as 12.5. Empty text clears the override;
                // unparsable text or values beyond ±60 return early and leave the profile and
                // dirty flag untouched. 12.3456 is stored as 12.35.
                var t = (box.Text ?? "").Trim().Replace(',', '.');
                if (t.Length == 0) profile.Holds.Remove(k);
                else if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) && Math.Abs(n) <= 60)
                    profile.Holds[k] = Math.Round(n, 2);
                else return;
                Changed();
            };
            form.AddRow("apron.profile.hold." + key, box, 230);
        }

        right.Add(form);
        right.ScrollOffset = offset;
    }

    private void Option(FormPanel form, UiText title, UiText help, IList<UiText> options, string[] values,
        string value, Action<string> set)
    {
        // Null counts as auto, and an unknown value also lands on index 0 because IndexOf returns
        // −1; e.g. "both" in {auto, rear, both} selects 2.
        var index = Math.Max(0, Array.IndexOf(values, value ?? "auto"));
        ApronUiKit.SegmentedBlock(form, title, help, options, index, i =>
        {
            set(values[i]);
            Changed();
        });
    }

    /// <summary>选中某点后右栏的微调。</summary>
    private void Selection(FormPanel form, string id)
    {
        var jetway = id == "jetway";
        ApronUiKit.Section(form,
            jetway ? (UiText)"apron.profile.l1Title" : (UiText)"apron.profile.positionTitle",
            jetway ? (UiText)"apron.profile.l1Help" : (UiText)"apron.profile.positionHelp");

        // The label shows adjusted when the profile overrides the point, factory when defaults
        // carry a factory entry, and otherwise calculated.
        var adjusted = profile!.Adjust.ContainsKey(id);
        var state = new SkLabel
        {
            Text = adjusted ? "apron.profile.adjusted"
                 : defaults!.Factory.ContainsKey(id) ? "apron.profile.factory" : "apron.profile.calculated",
            FontPx = 10,
            Bold = false
        };
        var restore = Ui.Button("apron.profile.restore", "RefreshOutline");
        restore.Enabled = adjusted;
        // Removing the override lets the point fall back to its default. Changed saves and
        // redraws, and BuildRight recreates the sliders at the default values.
        restore.Click += (_, _) => { profile.Adjust.Remove(id); Changed(); BuildRight(); };

        // 色标 + 名称排成一行。
        var dot = new ApronDot { Color = ApronAircraftView.ColorOf(id) };
        var headRow = new Flex { Horizontal = true, Gap = 8 };
        headRow.Add(dot, FlexSize.Px(12), 12);
        headRow.Add(new SkLabel { Text = "apron.profile.s." + id, FontPx = 12, Dim = false }, FlexSize.Content);
        headRow.Add(state, FlexSize.Fill());
        headRow.Add(restore, FlexSize.Content, 27);
        form.AddFull(headRow, 27);

        // 这一件此刻没开时给个提示。
        if (!IsOnNow(id))
        {
            form.AddFull(Ui.Muted("apron.profile.serviceOffNote", 10, true));
        }

        // 有条件才出现的点：说明原因。
        var reason = view.ConditionalReasonOf(id);
        if (reason != null)
        {
            form.AddAlert(Kind.Warning,
                ApronAircraftView.SuffixKey(reason),
                ApronAircraftView.ExplainKey(reason));
        }

        // The effective offset. Forward and out range over ±40 m and ±20 m in 0.1 steps, height
        // over ±6 m in 0.05 steps, and rotation over ±90° in whole degrees.
        var value = ApronAircraftView.ValueOf(profile, defaults!, id);
        Slider(form, id, "apron.profile.forwardM", -40, 40, 0.1, 2, value.F, (o, v) => o.F = v, state, restore);
        Slider(form, id, "apron.profile.outM", -20, 20, 0.1, 2, value.R, (o, v) => o.R = v, state, restore);
        Slider(form, id, "apron.profile.heightM", -6, 6, 0.05, 2, value.H, (o, v) => o.H = v, state, restore);
        // A rotation of 0 is stored as null. The jetway gets no rotation slider.
        if (!jetway) Slider(form, id, "apron.profile.rotation", -90, 90, 1, 0, value.G ?? 0, (o, v) => o.G = v == 0 ? null : v, state, restore, "°");

        if (jetway)
        {
            form.AddFull(Ui.Muted("apron.profile.l1Below", 10, true));
        }
    }

    private bool IsOnNow(string id)
    {
        return ApronAircraftView.IsOn(geo, profile, id);
    }

    private void Slider(FormPanel form, string id, UiText title, double min, double max, double step, int decimals,
        double value, Action<ApronOffset, double> set, SkLabel state, SkKey restore, string? unit = null)
    {
        var slider = new ApronStepSlider(min, max, step, decimals, unit) { Value = value };
        slider.ValueChanged += (_, v) =>
        {
            // The first move on a point stores a Clone of its effective offset as the override, or
            // replaces a null entry; only the dragged axis is then set.
            if (!profile!.Adjust.TryGetValue(id, out var o) || o == null)
                profile.Adjust[id] = o = ApronAircraftView.ValueOf(profile, defaults!, id).Clone();
            set(o, v);
            // The label and restore button are updated in place rather than through BuildRight,
            // which would recreate the slider being dragged.
            state.Text = "apron.profile.adjusted";
            restore.Enabled = true;
            Changed();
        };
        form.AddRow(title, slider, 290);
    }

    private void RefreshPoints()
    {
        // Points come from the type and the current profile and are drawn in the frame that Open
        // fetched.
        view.SetPoints(profiles.ServicePoints(type!, profile), frame);
    }

    /// <summary>记下改动并防抖保存。redraw=false 时不重画机身视图（车辆选择用）。</summary>
    private void Changed(bool redraw = true)
    {
        if (redraw)
        {
            view.SetData(geo, profile!, defaults!);
            RefreshPoints();
        }
        dirty = true;
        status.Text = "apron.profile.saving";
        // Stopping before Start restarts the countdown. Edits 200 ms apart with a 450 ms interval
        // therefore save once, 450 ms after the last edit.
        saveTimer.Stop();
        // 实时预览时防抖短一些，好尽快看到效果。
        saveTimer.Interval = liveOn ? 110 : 450;
        saveTimer.Start();
    }

    private void Flush()
    {
        saveTimer.Stop();
        // dirty is cleared before the save, so a failed save is not attempted again until the next
        // edit sets it.
        if (!dirty || profile == null) return;
        dirty = false;
        try
        {
            profiles.SaveAircraft(profile);
            status.Text = "apron.profile.saved";
        }
        catch (Exception exc)
        {
            log.Warning(exc, "[机坪] 机型配置 {Type} 保存失败。", profile.Type);
            // The exception message is appended to the localized failure text.
            status.Text = UiText.Raw(Tr.T("apron.profile.saveFailed") + " " + exc.Message);
        }
    }

    /// <summary>导出当前机型的配置到 JSON 文件。</summary>
    private void Export()
    {
        if (type == null) return;
        // Flushing first makes the exported JSON include edits still waiting for the timer.
        Flush();
        // The suggested name is, e.g., "A320-aircraft-profile.json".
        using var dialog = new SaveFileDialog { Filter = "JSON|*.json", FileName = type + "-aircraft-profile.json", OverwritePrompt = true };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            File.WriteAllText(dialog.FileName, profiles.ExportAircraft(type));
            status.Text = UiText.Raw(Tr.F("apron.profile.exported", ("file", Path.GetFileName(dialog.FileName))));
        }
        catch (Exception exc)
        {
            status.Text = UiText.Raw(Tr.T("apron.profile.exportFailed") + " " + exc.Message);
        }
    }

    private void Import()
    {
        Flush();
        // Pending edits are written before the import can replace stored profiles.
        using var dialog = new OpenFileDialog { Filter = "JSON|*.json|*.*|*.*", CheckFileExists = true };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;

        string json;
        try { json = File.ReadAllText(dialog.FileName); }
        catch (Exception exc)
        {
            status.Text = UiText.Raw(Tr.T("apron.profile.importFailed") + " " + exc.Message);
            return;
        }

        // An Error result shows its message; an aircraft result also opens the imported type. Any
        // other kind only reports its id.
        var result = profiles.Import(json);
        if (result.Kind == ApronImportKind.Error)
        {
            status.Text = UiText.Raw(Tr.T("apron.profile.importFailed") + (string.IsNullOrEmpty(result.Error) ? "" : " (" + result.Error + ")"));
            return;
        }
        // Open's Flush has nothing to write here, because Import flushed already.
        if (result.Kind == ApronImportKind.Aircraft) Open(result.Id);
        status.Text = UiText.Raw(Tr.F("apron.profile.imported", ("id", result.Id)));
    }

    private void Reset()
    {
        if (type == null) return;
        if (!Dialogs.Confirm(Tr.T("apron.profile.reset"), Tr.F("apron.profile.resetConfirm", ("id", type)),
            Tr.T("apron.profile.yes"), Tr.T("apron.profile.no"), owner: this)) return;
        // Dropping pending edits keeps Open's Flush from saving the old profile over the one just
        // reset.
        saveTimer.Stop();
        dirty = false;
        profiles.ResetAircraft(type);
        var t = type;
        // Clearing type makes Open see a different type, so a running preview is stopped before
        // the reset profile loads.
        type = null;
        Open(t);
        status.Text = "apron.profile.resetDone";
    }

    private void ToggleLive()
    {
        if (type == null) return;
        if (liveOn) { StopLive(); return; }
        Flush();
        // liveOn takes LiveStart's result, and the selected point is forwarded once preview
        // starts.
        liveOn = profiles.LiveStart(type);
        if (liveOn && view.Selected != null) profiles.LiveSelect(view.Selected);
        UpdateLive();
        // Set after UpdateLive because UpdateLive returns early without touching status when
        // preview is off.
        if (!liveOn) status.Text = "apron.profile.liveUnavailable";
    }

    private void StopLive()
    {
        if (!liveOn) return;
        liveOn = false;
        profiles.LiveStop();
        UpdateLive();
    }

    private void UpdateLive()
    {
        var state = profiles.Live ?? ApronLiveState.Off;
        // A preview can stop on its own. Dropping the flag here resets the button, and UpdateLive
        // then returns early.
        if (liveOn && state.Stage == ApronLiveStage.Stopped) liveOn = false;

        live.Text = liveOn ? "apron.profile.liveStop" : "apron.profile.liveStart";
        live.Icon = liveOn ? "StopOutline" : "PlayOutline";
        live.Selected = liveOn;
        if (!liveOn) return;

        switch (state.Stage)
        {
            case ApronLiveStage.WaitingSim:
                status.Text = "apron.profile.liveWaiting";
                break;
            case ApronLiveStage.CreatingVehicles:
                status.Text = "apron.profile.liveCreating";
                break;
            case ApronLiveStage.NoModel:
                status.Text = UiText.Raw(Tr.F("apron.profile.liveNoModel", ("type", type!)) + " " + state.Message);
                break;
            case ApronLiveStage.Error:
                status.Text = UiText.Raw(Tr.T("apron.profile.liveError") + " " + state.Message);
                break;
            case ApronLiveStage.Ready:
                // Ready reports the placed count and the service count.
                status.Text = UiText.Raw(Tr.F("apron.profile.liveReady", ("n", state.Placed), ("m", state.Services)));
                break;
            default:
                status.Text = "apron.profile.liveStarting";
                break;
        }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Pending edits are saved and the preview stopped before unsubscribing, so no posted event
        // reaches a disposed window.
        Flush();
        StopLive();
        poll.Stop();
        saveTimer.Stop();
        profiles.AircraftChanged -= OnAircraftChanged;
        profiles.LiveChanged -= OnLiveChanged;
        base.OnFormClosed(e);
    }
}
