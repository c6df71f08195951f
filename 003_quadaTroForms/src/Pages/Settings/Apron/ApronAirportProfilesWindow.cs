/*
 * Edits per-airport apron profiles in a tool window: the header picks an airport from filtered
 * chips or a typed code, the left map selects stands, and the right inspector edits either the
 * profile's default stand settings (when nothing is selected) or the selected stands. Inspector
 * edits go through Apply or straight into profile.Overrides, and then Changed marks the profile
 * dirty and restarts a 450 ms timer whose Flush writes it through IApronProfiles.SaveAirport.
 * BuildRight discards and rebuilds the whole inspector after selection changes and most edits, and
 * keeps the scroll position. Rotunda slider edits use their own 250 ms timer and a pending save
 * delegate. Flush runs before switching airport, exporting, importing and closing, so pending
 * edits are saved to the profile they were made on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Apron;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Airport;
using quadaTro.Core.Atc;
using quadaTro.Core.Threading;
using Serilog;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>
    /// 机坪 · 机场配置独立窗口。上 = 机场（搜索/国家/筛选芯片带）+ 工具按钮；
    /// 左 = 机位地图；右 = 检查器。
    /// </summary>
    [Window("apron-airport-profiles")]
    public sealed class ApronAirportProfilesWindow : ToolWindow {
        /// <summary>
        /// Same string as the Window attribute argument above.
        /// </summary>
        public const string Key = "apron-airport-profiles";

        /// <summary>
        /// Every log line from this window carries this SourceContext value, so it can be filtered
        /// separately from other apron logging.
        /// </summary>
        private static readonly ILogger log = Serilog.Log.ForContext("SourceContext", "quadaTro.机坪.AirportProfilesWindow");

        /// <summary>
        /// Service group keys shown in the Services section, in display order. Each one must also
        /// be a key in GroupLabels, because BuildRight indexes GroupLabels[key] directly and would
        /// throw on a missing entry.
        /// </summary>
        private static readonly string[] Groups = { "gpu", "stairs", "bus", "baggage", "fuel", "catering", "lavatory", "water", "deice" };
        private static readonly Dictionary<string, string> GroupLabels = new Dictionary<string, string> {
            ["gpu"] = "apron.settings.svGpu",
            ["stairs"] = "apron.settings.svStairs",
            ["bus"] = "apron.settings.svBus",
            ["baggage"] = "apron.settings.svBaggage",
            ["fuel"] = "apron.settings.svFuel",
            ["catering"] = "apron.settings.svCatering",
            ["lavatory"] = "apron.settings.svLavatory",
            ["water"] = "apron.settings.svWater",
            ["deice"] = "apron.settings.deice",
        };
        /// <summary>
        /// Each key is passed to profiles.VehicleChoices and also builds the label key
        /// "apron.profile.v." + key. A service with no choices gets no row at all.
        /// </summary>
        private static readonly string[] VehicleServices = { "gpu", "busDeboard", "busBoard", "beltRear", "beltFront", "tugUnload", "tugLoad", "fuel", "catering", "cateringFront", "lavatory", "water" };
        /// <summary>
        /// Parallel to StyleLabels: the stored BridgeStyle is Styles[i] for select index i. Entry
        /// 0, "auto", is the value used when a profile leaves BridgeStyle null.
        /// </summary>
        private static readonly string[] Styles = { "auto", "skf", "skfesc", "skfreal", "cgt", "cgtesc" };
        /// <summary>
        /// When stands are selected, label 0 is replaced by the "same as default" text while still
        /// mapping to "auto".
        /// </summary>
        private static readonly string[] StyleLabels = { "apron.settings.auto", "apron.settings.bridgeLight", "apron.settings.bridgeDark", "apron.settings.bridgeWeathered", "apron.settings.bridgeModernLight", "apron.settings.bridgeModernDark" };

        /// <summary>
        /// Source and sink for airport lists, profiles, stand maps, vehicle choices, rotunda data
        /// and import/export. All persistence in this window goes through it.
        /// </summary>
        private readonly IApronProfiles profiles;
        /// <summary>
        /// The live global settings object. Overrides read their baseline values from it by
        /// reflection, and the overrides switch writes ApronAirportProfileSettings straight back
        /// into it.
        /// </summary>
        private readonly UserSettings settings;

        private readonly SkTextBox search;
        private readonly SkSelect country;
        private readonly SkSelect filter;
        /// <summary>
        /// Airport chip row. RebuildChips refills it, and a picked chip's Id (the airport code)
        /// goes to Open.
        /// </summary>
        private readonly ApronChipStrip chips;
        private readonly SkLabel helper;
        /// <summary>
        /// Shows the open airport code, or nothing when no airport is open.
        /// </summary>
        private readonly SkLabel current;
        /// <summary>
        /// Save, load, import and export feedback. Changed sets it to "saving" and Flush replaces
        /// it with "saved" or the error.
        /// </summary>
        private readonly SkLabel status;

        private readonly ApronStandMapView map;

        /// <summary>
        /// Inspector container. BuildRight clears and refills it on each rebuild.
        /// </summary>
        private readonly ScrollStack right;
        /// <summary>
        /// workArea and guidance fill the same body slot. Open and ShowEmpty toggle their Visible
        /// flags so that exactly one of them is shown.
        /// </summary>
        private readonly Flex workArea;
        private readonly Flex guidance;

        /// <summary>
        /// export, reset and fit stay disabled while no airport is open. fit also stays disabled
        /// when the open airport has no stand map.
        /// </summary>
        private readonly SkKey export;
        private readonly SkKey reset;
        private readonly SkKey fit;

        /// <summary>
        /// Code of the open airport, or null in the empty view. Export and Reset return early on
        /// null.
        /// </summary>
        private string icao;
        /// <summary>
        /// Profile being edited. When none is stored it is a new unsaved instance from Open, and it
        /// only reaches storage after the first Changed/Flush cycle.
        /// </summary>
        private ApronAirportProfile profile;
        /// <summary>
        /// May be null or have no stands. BuildRight then shows a warning, and the traffic timer
        /// skips its refresh while it is null.
        /// </summary>
        private ApronStandMap standMap;

        /// <summary>
        /// Set by Changed and cleared by Flush and Reset. Flush writes nothing while it is false.
        /// </summary>
        private bool dirty;

        // 机场级覆盖的元数据：标签 / 类型 / 范围（运行时同设置项 UI 一致）
        private sealed class Meta {
            /// <summary>
            /// Localisation key for the row title.
            /// </summary>
            public string Label;
            /// <summary>
            /// Slider range for numeric overrides. Values stored outside the range are clamped for
            /// display only.
            /// </summary>
            public int Min, Max;
            /// <summary>
            /// Parallel arrays: the stored value is EnumNames[i] and the shown text comes from
            /// EnumLabels[i]. A null EnumNames means the setting is not an enum.
            /// </summary>
            public string[] EnumNames, EnumLabels;
        }
        /// <summary>
        /// Meta with only a label, used for on/off settings. Its Min and Max stay 0 and are never
        /// read, because BuildOverrides picks a toggle for "true"/"false" values.
        /// </summary>
        private static Meta B(string label) { return new Meta { Label = label }; }
        /// <summary>
        /// Meta for an integer setting whose override slider runs from min to max inclusive.
        /// </summary>
        private static Meta N(string label, int min, int max) { return new Meta { Label = label, Min = min, Max = max }; }
        // 键 = UserSettings 的属性名
        private static readonly Dictionary<string, Meta> Metas = new Dictionary<string, Meta> {
            { "ApronBubbleMode", B("apron.settings.bubble") },
            { "ApronMaxAircraft", N("apron.settings.maxAircraft", 0, 200) },
            { "ApronMaxVehicles", N("apron.settings.maxVehicles", 0, 400) },
            { "ApronVehiclesPerAircraft", N("apron.settings.vehiclesPerAircraft", 1, 30) },
            { "ApronPatrolAuto", B("apron.settings.patrolAuto") },
            { "ApronPatrolCount", N("apron.settings.patrolCount", 0, 60) },
            { "ApronServiceRadius", N("apron.settings.serviceRadius", 500, 15000) },
            { "ApronCarsRadius", N("apron.settings.carsRadius", 100, 10000) },
            { "ApronSpawnDistance", N("apron.settings.spawnDistance", 50, 2000) },
            { "ApronPreload", B("apron.settings.preload") },
            { "ApronHideSimVehicles", B("apron.settings.hideSimVehicles") },
            { "ApronVehiclesAvoidAll", B("apron.settings.avoidAll") },
            { "ApronTimeOfDay", B("apron.settings.timeOfDay") },
            { "ApronSimpleServiceBeyond", N("apron.settings.simpleBeyond", 0, 5000) },
            { "ApronMaxGroundCrew", N("apron.settings.maxGroundCrew", 0, 300) },
            { "ApronMaxPassengersWalking", N("apron.settings.maxPassengersWalking", 0, 500) },
            { "ApronPassengersPerFlight", N("apron.settings.passengersPerFlight", 0, 500) },
            { "ApronDefaultJetwayPath", B("apron.settings.defaultJetwayPath") },
            { "ApronUseGsxModels", B("apron.settings.useGsxModels") },
            { "ApronGsxVehiclesOnly", B("apron.settings.gsxVehiclesOnly") },
            { "ApronJetwayMaxDistance", N("apron.settings.jetwayDistance", 0, 1000) },
            { "ApronFreeStandDuringSearch", B("apron.settings.freeStand") },
            { "ApronNeighbourJetways", B("apron.settings.neighbourJetways") },
            { "ApronRemoteStands", new Meta { Label = "apron.settings.remoteStands", EnumNames = new[] { "Auto", "All", "None" }, EnumLabels = new[] { "apron.settings.auto", "apron.settings.remoteAll", "apron.settings.remoteNone" } } },
            { "ApronJetwayFailStairs", new Meta { Label = "apron.settings.jetwayFail", EnumNames = new[] { "Rear", "Front", "None" }, EnumLabels = new[] { "apron.settings.failRear", "apron.settings.failFront", "apron.settings.failNone" } } },
            { "ApronTurnaroundPercent", N("apron.settings.turnaroundTime", 30, 300) },
            { "ApronHelicopter", B("apron.settings.helicopter") },
            { "ApronHelicopterMaxAltFt", N("apron.settings.helicopterAlt", 0, 3000) },
            { "ApronJetways", B("apron.settings.jetways") },
            { "ApronPassengersInJetway", B("apron.settings.passengersInJetway") },
            { "ApronPassengersAtStairs", B("apron.settings.passengersAtStairs") },
            { "ApronBarriers", B("apron.settings.barriers") },
            { "ApronCones", B("apron.settings.cones") },
            { "ApronCrew", B("apron.settings.crew") },
            { "ApronGroundStaff", B("apron.settings.groundStaff") },
            { "ApronMarshallers", B("apron.settings.marshallers") },
            { "ApronPushbackTug", B("apron.settings.pushbackTug") },
            { "ApronOpsCars", B("apron.settings.opsCars") },
            { "ApronSvGpu", B("apron.settings.svGpu") },
            { "ApronSvFuel", B("apron.settings.svFuel") },
            { "ApronSvCatering", B("apron.settings.svCatering") },
            { "ApronSvLavatory", B("apron.settings.svLavatory") },
            { "ApronSvWater", B("apron.settings.svWater") },
            { "ApronSvBaggage", B("apron.settings.svBaggage") },
            { "ApronContainers", B("apron.settings.containers") },
            { "ApronSvStairs", B("apron.settings.svStairs") },
            { "ApronSvBus", B("apron.settings.svBus") },
            { "ApronDeice", B("apron.settings.deice") },
        };

        /// <summary>
        /// Looks up the public instance property of UserSettings whose name equals the override
        /// key. It returns null when no such property exists, and GlobalText then renders that as
        /// "".
        /// </summary>
        private static PropertyInfo Prop(string key) {
            return typeof(UserSettings).GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
        }

        // 当前全局设置值的文本表示
        private string GlobalText(string key) {
            // Converts the global value to the same text form that overrides are stored in. Bools
            // become lowercase "true"/"false" so they match the toggle branch in BuildOverrides,
            // enums become their member name, and numbers use invariant culture, so 1500 stays
            // "1500" with no group separator.
            object value = Prop(key)?.GetValue(settings);
            if (value is bool b) {
                return b ? "true" : "false";
            }
            if (value is Enum en) {
                return en.ToString();
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        private static string Display(Meta m, string value) {
            // For enum metas the stored name is mapped to its label by position. A name missing
            // from EnumNames is shown as the raw text.
            if (m.EnumNames != null) {
                int i = Array.IndexOf(m.EnumNames, value);
                return i < 0 ? value : Tr.T(m.EnumLabels[i]);
            }
            if (value == "true") {
                return Tr.T("apron.profile.on");
            }
            if (value == "false") {
                return Tr.T("apron.profile.off");
            }
            return value;
        }

        // 覆盖行（检查器「自定义」段）：按设置项类型用同一套控件 + 移除按钮复位
        private void BuildOverrides(FormPanel form) {
            // The overrides switch edits the global ApronAirportProfileSettings immediately rather
            // than the profile, so it does not call Changed.
            ApronUiKit.Section(form, UiText.Key("apron.profile.overridesTitle"), UiText.Key("apron.profile.overridesHelp"));
            form.AddSwitch(UiText.Key("apron.profile.overridesEnable"), settings.ApronAirportProfileSettings, v => {
                settings.ApronAirportProfileSettings = v;
            });
            // Only setting keys the profiles service offers and that have a Meta entry can be
            // shown or added. Their order follows profiles.AirportSettingKeys.
            List<string> keys = profiles.AirportSettingKeys.Where(Metas.ContainsKey).ToList();
            // Stored overrides are listed in the same order as keys. An override whose key has a
            // Meta entry but is missing from keys gets IndexOf -1 and sorts to the top.
            List<string> shown = profile.Overrides.Keys.Where(Metas.ContainsKey).OrderBy(k => keys.IndexOf(k)).ToList();
            if (shown.Count == 0) {
                form.AddFull(Ui.Muted(UiText.Key("apron.profile.overridesNone"), 10f, true), 0f);
            }
            foreach (string key in shown) {
                Meta m = Metas[key];
                SkElement control;
                string value = profile.Overrides[key];
                // The control type is chosen in this order: enum metas get a segmented bar, the
                // stored texts "true"/"false" get a toggle, and anything else gets a slider.
                if (m.EnumNames != null) {
                    // A stored name not found in EnumNames selects segment 0. Nothing is written
                    // back until the user picks a segment.
                    control = FormPanel.Segmented(m.EnumLabels.Select(x => (UiText)x).ToList(), Math.Max(0, Array.IndexOf(m.EnumNames, value)), i => {
                        profile.Overrides[key] = m.EnumNames[i];
                        Changed();
                    });
                } else if (value == "true" || value == "false") {
                    control = new SkToggle { Checked = value == "true" };
                    ((SkToggle)control).CheckedChanged += (s, v) => { profile.Overrides[key] = v ? "true" : "false"; Changed(); };
                } else {
                    // A value that fails to parse leaves current at 0. It is then clamped into
                    // range for display, so "abc" with range 100..10000 shows 100, and 9999 with
                    // range 0..200 shows 200. The stored text changes only when the slider moves.
                    int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int current);
                    SkSlider slider = new SkSlider { Minimum = m.Min, Maximum = m.Max, Value = Math.Max(m.Min, Math.Min(m.Max, current)) };
                    SkLabel read = new SkLabel { Text = UiText.Raw(slider.Value.ToString(CultureInfo.InvariantCulture)), FontPx = 11f, Dim = false, Align = ContentAlignment.MiddleRight };
                    // Each slider move updates the readout, stores the invariant-culture integer
                    // text and restarts the save debounce.
                    slider.ValueChanged += (s, v) => {
                        read.Text = UiText.Raw(v.ToString(CultureInfo.InvariantCulture));
                        profile.Overrides[key] = v.ToString(CultureInfo.InvariantCulture);
                        Changed();
                    };
                    Flex row = new Flex { Horizontal = true, Gap = 4f };
                    row.Add(slider, FlexSize.Fill(1f), 0f).Add(read, FlexSize.Px(42f), 0f);
                    control = row;
                }
                // The baseline text is recomputed from the live global setting each time the label
                // renders, so it follows later changes to the global value.
                SkLabel baseline = new SkLabel { Text = UiText.From(() => "(" + Tr.F("apron.profile.globalValue", ("v", Display(m, GlobalText(key)))) + ")"), FontPx = 10f, Bold = false };
                SkKey unlock = Ui.IconButton("CloseOutline", UiText.Key("apron.profile.removeOverride"), 20f);
                // Removing an override brings the key back into the add list, so the whole
                // inspector is rebuilt.
                unlock.Click += (s, e) => { profile.Overrides.Remove(key); Changed(); BuildRight(); };
                Flex head = new Flex { Horizontal = true, Gap = 8f };
                head.Add(new SkLabel { Text = UiText.Key(m.Label), FontPx = 11f, Dim = false }, FlexSize.Content, 0f)
                    .Add(baseline, FlexSize.Content, 0f)
                    .Add(new Flex(), FlexSize.Fill(1f), 0f)
                    .Add(unlock, FlexSize.Px(20f), 20f);
                Flex card = new Flex { Horizontal = true };
                // Toggles and segmented bars keep their natural width and are padded with a
                // filler, while sliders stretch across the card.
                if (control is SkToggle) {
                    card.Add(control, FlexSize.Px(42f), 22f).Add(new Flex(), FlexSize.Fill(1f), 0f);
                } else if (m.EnumNames != null) {
                    card.Add(control, FlexSize.Content, 24f).Add(new Flex(), FlexSize.Fill(1f), 0f);
                } else {
                    card.Add(control, FlexSize.Fill(1f), 26f);
                }
                Flex full = new Flex { Gap = 4f };
                full.Add(head, FlexSize.Px(20f), 0f).Add(card, FlexSize.Px(26f), 0f);
                form.AddFull(full, 50f);
            }
            // Keys available to add are those that do not have an override yet.
            List<string> free = keys.Where(k => !profile.Overrides.ContainsKey(k)).ToList();
            if (free.Count > 0) {
                // Entry 0 is a placeholder prompt, so select index i maps to free[i - 1].
                List<UiText> labels = new List<UiText> { UiText.Key("apron.profile.addOverridePick") };
                labels.AddRange(free.Select(k => (UiText)Metas[k].Label));
                form.AddSelect(UiText.Key("apron.profile.addOverride"), labels, 0, i => {
                    if (i <= 0) {
                        return;
                    }
                    string k = free[i - 1];
                    // A new override starts from the current global value as text, so adding one
                    // changes nothing until it is edited.
                    profile.Overrides[k] = GlobalText(k);
                    Changed();
                    BuildRight();
                }, out _, 300f);
            }
        }
        /// <summary>
        /// Debounce: every edit restarts the 450 ms timer, so a burst of slider moves produces a
        /// single save once the burst has been quiet for 450 ms.
        /// </summary>
        private void Changed() {
            dirty = true;
            status.Text = UiText.Key("apron.profile.saving");
            saveTimer.Stop();
            saveTimer.Start();
        }
        /// <summary>
        /// Stopping the timer first keeps a pending tick from running a second save right after a
        /// direct call.
        /// </summary>
        private void Flush() {
            saveTimer.Stop();
            if (!dirty || profile == null) {
                return;
            }
            // dirty is cleared before the save call, so a new edit made during the save sets it
            // again and is not lost.
            dirty = false;
            try {
                profiles.SaveAirport(profile);
                status.Text = UiText.Key("apron.profile.saved");
            } catch (Exception ex) {
                // A failed save is logged with the airport code and shown in the status line with
                // the exception message.
                log.Warning(ex, "[机坪] 机场配置 {Icao} 保存失败。", profile.Icao);
                status.Text = UiText.Raw(Tr.T("apron.profile.saveFailed") + " " + ex.Message);
            }
        }

        // 转台微调保存：滑杆改动先暂存于此，计时器到点或关闭窗口时落盘。
        private static bool rotundaModel;
        /// <summary>
        /// Pending rotunda write. Each slider move replaces it, so only the latest values are saved
        /// when the timer fires.
        /// </summary>
        private Action rotundaSave;
        /// <summary>
        /// 250 ms debounce for rotunda edits, separate from the profile save timer because rotunda
        /// data is written through SetRotunda, not SaveAirport.
        /// </summary>
        private readonly System.Windows.Forms.Timer rotundaTimer = new System.Windows.Forms.Timer { Interval = 250 };

        /// <summary>
        /// Takes and clears the pending delegate before invoking it, so one edit is saved at most
        /// once even if this runs from the timer and then again on close.
        /// </summary>
        private void FlushRotunda() {
            rotundaTimer.Stop();
            Action save = rotundaSave;
            rotundaSave = null;
            try {
                save?.Invoke();
            } catch (Exception ex) {
                log.Warning(ex, "[机坪] 转台微调保存失败。");
            }
        }

        /// <summary>
        /// Profile save debounce interval used by Changed.
        /// </summary>
        private readonly System.Windows.Forms.Timer saveTimer = new System.Windows.Forms.Timer { Interval = 450 };
        /// <summary>
        /// Occupant refresh period. The timer runs for the whole life of the window and is stopped
        /// in OnFormClosed.
        /// </summary>
        private readonly System.Windows.Forms.Timer trafficTimer = new System.Windows.Forms.Timer { Interval = 5000 };
        /// <summary>
        /// Country codes in the same order as country's options after the leading "all countries"
        /// entry, so option i maps to countryCodes[i - 1].
        /// </summary>
        private List<string> countryCodes = new List<string>();

        /// <summary>
        /// Public entry point: resolves the profiles service from the sim host and uses the store's
        /// current settings object.
        /// </summary>
        public ApronAirportProfilesWindow(ISimHost sim, SettingsStore store, IAircraftShapes shapes) : this(ApronProfilesAccess.Get(sim), store.Current, shapes) { }

        /// <summary>
        /// Builds the header, map/inspector split and guidance card, wires all timers and events,
        /// and then opens a starting airport.
        /// </summary>
        private ApronAirportProfilesWindow(IApronProfiles profiles, UserSettings settings, IAircraftShapes shapes) {
            this.profiles = profiles;
            this.settings = settings;
            // Registers the aircraft shape source with ApronShapes before the map view is created.
            ApronShapes.Use(shapes);
            LockedTitle = "quadaTro Airport Profiles";
            TitleKey = "apron.profile.airportTitle";
            ResizableBorder = true;
            SetDesignSize(1240, 800);
            MinimumSize = new Size(SkDpi.Px(this, 760), SkDpi.Px(this, 520));

            // Input is upper-cased and limited to 8 characters, which matches the 3 to 8 character
            // check in OpenTyped.
            search = new SkTextBox { UpperCase = true, MaxLength = 8 };
            search.Placeholder = UiText.Key("apron.profile.searchAirport");
            search.FontPx = 12f;
            // Typing resets the helper hint (clearing an earlier invalid-code message) and
            // re-filters the chips by the new text.
            search.TextChanged += (s, e) => { helper.Text = UiText.Key("apron.profile.searchAirportHint"); RebuildChips(); };
            search.Submitted += (s, e) => OpenTyped();
            country = new SkSelect();
            country.SelectedChanged += (s, i) => RebuildChips();
            filter = new SkSelect();
            // Filter index 0 = all, 1 = with profile, 2 = without profile. RebuildChips depends on
            // this order.
            filter.SetOptions(new[] { UiText.Key("apron.profile.filterAll"), UiText.Key("apron.profile.filterProfile"), UiText.Key("apron.profile.filterNoProfile") });
            filter.SelectedChanged += (s, i) => RebuildChips();
            chips = new ApronChipStrip { EmptyText = UiText.Key("apron.profile.noAirportsShort") };
            chips.Picked += i => Open(i);

            export = Ui.Button("apron.profile.export", "ShareOutline");
            export.Click += (s, e) => Export();
            SkKey import = Ui.Button("apron.profile.import", "DownloadOutline");
            import.Click += (s, e) => Import();
            reset = Ui.Button("apron.profile.reset", "RefreshOutline");
            reset.Click += (s, e) => Reset();
            fit = Ui.Button("apron.profile.fitMap", "ExpandOutline");
            // The lambda reads the map field when the button is clicked, so it works even though
            // map is assigned further down.
            fit.Click += (s, e) => map.Fit();
            WrapPanel spread = new WrapPanel { Uniform = true, Stretch = false, Gap = 6f, LineGap = 6f, AlignRight = true };
            spread.Add(fit, export, import, reset);
            current = new SkLabel { FontPx = 14f, Bold = true, Dim = false };
            Flex titleRow = new Flex { Horizontal = true, Gap = 8f };
            titleRow.Add(current, FlexSize.Px(64f), 24f).Add(search, FlexSize.Px(112f), 26f).Add(country, FlexSize.Px(176f), 26f).Add(filter, FlexSize.Px(130f), 26f)
                .Add(new Flex(), FlexSize.Fill(1f), 0f).Add(spread, FlexSize.Content, 0f);
            helper = new SkLabel { Text = UiText.Key("apron.profile.searchAirportHint"), FontPx = 9f, Bold = false };
            status = new SkLabel { FontPx = 9f, Bold = false, Align = ContentAlignment.MiddleRight };
            Flex statusRow = new Flex { Horizontal = true, Gap = 8f };
            statusRow.Add(helper, FlexSize.Fill(1f), 0f).Add(status, FlexSize.Fill(1f), 0f);
            Flex header = new Flex { Gap = 3f };
            header.Add(titleRow, FlexSize.Content, 0f).Add(statusRow, FlexSize.Px(14f), 0f).Add(chips, FlexSize.Px(28f), 0f);
            SkPanel headerPanel = new SkPanel { Padding = new SkThickness(10f, 6f, 10f, 5f), Content = header };

            // 工作区：左地图 + 右检查器。
            map = new ApronStandMapView();
            // Every selection change rebuilds the inspector, because the target (default or
            // stands) and every common value depend on the selection.
            map.SelectionChanged += () => BuildRight();
            right = Layouts.VStack(6f);
            SkPanel rightFrame = new SkPanel { Padding = new SkThickness(8f, 6f, 4f, 6f), Content = right };
            workArea = new Flex();
            // The split switches to a stacked layout below a width of 900 (presumably in the same
            // units as RightWidth 460).
            workArea.Add(new ApronSplit(map, rightFrame) { RightWidth = 460f, StackBelow = 900f, StackedLeftHeight = 380f }, FlexSize.Fill(1f), 0f);

            // 引导卡片（未打开任何机场时的主区域）
            SkLabel prompt = new SkLabel { Text = UiText.Key("apron.profile.guideTitle"), FontPx = 14f, Bold = true, Dim = false, Align = ContentAlignment.MiddleCenter };
            SkLabel body = new SkLabel { Text = UiText.Key("apron.profile.guideText"), FontPx = 11f, Bold = false, Wrap = true, Align = ContentAlignment.TopCenter };
            ApronIcon icon = new ApronIcon { Icon = "MapOutline" };
            Flex card = new Flex { Gap = 8f, Padding = new SkThickness(24f, 18f, 24f, 20f) };
            card.Add(icon, FlexSize.Px(40f), 0f).Add(prompt, FlexSize.Px(24f), 0f).Add(body, FlexSize.Content, 0f);
            SkPanel guidanceCard = new SkPanel { Content = card };
            Flex center = new Flex { Horizontal = true };
            center.Add(new Flex(), FlexSize.Fill(1f), 0f).Add(guidanceCard, FlexSize.Px(520f), 0f).Add(new Flex(), FlexSize.Fill(1f), 0f);
            guidance = new Flex();
            guidance.Add(new Flex(), FlexSize.Fill(1f), 0f).Add(center, FlexSize.Content, 0f).Add(new Flex(), FlexSize.Fill(2f), 0f);

            Body.Gap = 8f;
            Body.Add(headerPanel, FlexSize.Content, 0f).Add(workArea, FlexSize.Fill(1f), 0f).Add(guidance, FlexSize.Fill(1f), 0f);
            // Both debounce timers are WinForms timers, so their ticks run on the UI thread
            // together with the edits they flush.
            saveTimer.Tick += (s, e) => Flush();
            rotundaTimer.Tick += (s, e) => FlushRotunda();
            // 定时在地图上刷新机位占用（停靠的机型）：5 秒一次
            trafficTimer.Tick += (s, e) => {
                if (standMap == null) {
                    return;
                }
                // Occupants are recomputed from the current AtcMap traffic on every tick.
                map.SetOccupants(Parked(standMap));
            };
            trafficTimer.Start();
            // Unsubscribed in OnFormClosed.
            profiles.AirportChanged += OnAirportChanged;
            RebuildCountries();
            // 当前机坪所在机场优先，否则有 ATC 数据的机场，再否则最近访问过且有地图的，最后任一个
            IReadOnlyList<ApronAirportEntry> all = profiles.Airports();
            // The current apron airport code is upper-cased before comparison, while entry codes
            // are compared as they are.
            string atc = ApronStatus.Current?.AirportIcao;
            ApronAirportEntry pick = !string.IsNullOrEmpty(atc) ? all.FirstOrDefault(a => a.Icao == atc.ToUpperInvariant()) : null;
            if (pick == null) {
                // Fallbacks in order: the first airport that has ATC data, then the most recently
                // visited airport with a map (never-visited counts as oldest), then the first
                // entry.
                pick = all.FirstOrDefault(a => AtcAirports.Get(a.Icao) != null)
                    ?? all.Where(a => a.HasMap).OrderByDescending(a => a.LastVisit ?? DateTime.MinValue).FirstOrDefault()
                    ?? all.FirstOrDefault();
            }
            if (pick != null) {
                Open(pick.Icao);
            } else {
                ShowEmpty();
            }
        }
        // 无机场时的空白视图
        private void ShowEmpty() {
            // Clearing profile makes BuildRight show the pick-an-airport prompt and makes Flush a
            // no-op.
            icao = null;
            profile = null;
            current.Text = UiText.Raw("");
            workArea.Visible = false;
            guidance.Visible = true;
            export.Enabled = reset.Enabled = fit.Enabled = false;
            RebuildChips();
        }

        // 地面上占有停机位的交通机型：以 standMap.Latitude/Longitude 为参考点换算本地米（dx 东 = 经度差，dz 北 = 纬度差）；
        // 只传 6 km 半径内的（远处的不画）
        private static IEnumerable<ApronStandMapView.Occupant> Parked(ApronStandMap m) {
            // A map whose reference point is exactly 0,0 is treated as having no position, so no
            // occupants are produced.
            if (m == null || m.Latitude == 0 && m.Longitude == 0) {
                yield break;
            }
            // Equirectangular approximation: degrees of longitude shrink by cos(latitude). At 60°
            // latitude cos is 0.5, so 0.01° of longitude is about 0.01 × 111320 × 0.5 ≈ 557 m
            // east.
            double cos = Math.Cos(m.Latitude * Math.PI / 180.0);
            // A null traffic list is treated as empty.
            foreach (AtcTrafficAircraft a in AtcMap.Current.Traffic ?? new AtcTrafficAircraft[0]) {
                // Only aircraft on the ground with a parking index and a type code are drawn.
                if (a != null && a.OnGround && a.ParkingIndex >= 0 && !string.IsNullOrEmpty(a.TypeCode)) {
                    double dx = (a.Longitude - m.Longitude) * 111320.0 * cos;
                    double dz = (a.Latitude - m.Latitude) * 110540.0;
                    // 3.6e7 is 6000², so this keeps aircraft within 6 km. Comparing squared
                    // distances avoids a square root.
                    if (dx * dx + dz * dz <= 3.6e7) {
                        yield return new ApronStandMapView.Occupant { Stand = a.ParkingIndex, Type = a.TypeCode, X = (float)dx, Z = (float)dz, Heading = a.Heading };
                    }
                }
            }
        }

        /// <summary>
        /// Posts the chip rebuild through UiThread.Post and skips it if the window was disposed
        /// before the post ran. The changed airport code is not used.
        /// </summary>
        private void OnAirportChanged(string i) => UiThread.Post(() => { if (!IsDisposed) RebuildChips(); });

        /// <summary>
        /// Countries with an empty code are dropped, duplicates are removed, and the list is sorted
        /// by display name in the current culture.
        /// </summary>
        private void RebuildCountries() {
            countryCodes = profiles.Airports().Select(a => ApronCountries.Of(a.Icao)).Where(c => c.Length > 0).Distinct()
                .OrderBy(ApronCountries.Name, StringComparer.CurrentCulture).ToList();
            List<UiText> labels = new List<UiText> { UiText.Key("apron.profile.allCountries") };
            labels.AddRange(countryCodes.Select(c => UiText.Raw(ApronCountries.Name(c))));
            country.SetOptions(labels);
        }
        // 国家 + 关键词 + 筛选：ATC 机场、有配置的优先，再按代码排序
        private void RebuildChips() {
            // The query matches anywhere in the code: "LL" matches "EGLL".
            string query = (search.Text ?? "").Trim().ToUpperInvariant();
            // Index 0 (all countries) or an index past the code list leaves cc null, which
            // disables the country filter.
            string cc = country.SelectedIndex > 0 && country.SelectedIndex <= countryCodes.Count ? countryCodes[country.SelectedIndex - 1] : null;
            // Filter 1 keeps airports with a profile and filter 2 keeps those without. The
            // comparison (index == 1) == HasProfile covers both cases.
            List<ApronAirportEntry> match = profiles.Airports()
                .Where(a => query.Length == 0 || a.Icao.Contains(query))
                .Where(a => cc == null || ApronCountries.Of(a.Icao) == cc)
                .Where(a => filter.SelectedIndex <= 0 || (filter.SelectedIndex == 1) == a.HasProfile)
                .OrderByDescending(a => AtcAirports.Get(a.Icao) != null).ThenByDescending(a => a.HasProfile).ThenBy(a => a.Icao, StringComparer.Ordinal).ToList();
            // The current code is passed along with the chips, presumably so the strip can
            // highlight the open airport.
            chips.SetChips(match.Select(a => new ApronChipStrip.Chip {
                Id = a.Icao,
                Text = a.Icao,
                Mark = a.HasProfile,
                Tip = UiText.From(() => string.Join(" · ", new[] { ApronCountries.Name(ApronCountries.Of(a.Icao)), Tr.T(a.HasMap ? "apron.profile.hasMap" : "apron.profile.noMapShort"), a.HasProfile ? Tr.T("apron.profile.hasProfile") : "" }.Where(x => x.Length > 0)))
            }), icao);
        }
        // 打开用户在搜索框手输的机场（含不在列表里的：这就是「新建一个机场配置」入口——存盘后进入列表）
        private void OpenTyped() {
            // Accepts any 3 to 8 uppercase letters or digits. "EG" is rejected with a hint, while
            // "EGLL" opens even when it is not in the list.
            string typed = (search.Text ?? "").Trim().ToUpperInvariant();
            if (!Regex.IsMatch(typed, "^[A-Z0-9]{3,8}$")) {
                helper.Text = UiText.Key("apron.profile.icaoInvalid");
                return;
            }
            Open(typed);
        }

        /// <summary>
        /// Flushes first so pending edits are saved to the previous airport's profile before
        /// profile is replaced.
        /// </summary>
        private void Open(string i) {
            Flush();
            icao = i;
            // When no stored profile exists, a fresh one for the code is edited. It only reaches
            // storage after the first edit and save.
            profile = profiles.GetAirport(i) ?? new ApronAirportProfile { Icao = i };
            standMap = profiles.StandMap(i);
            ApronStandMap map2 = standMap;
            // The highlight predicate reads profile at call time, so stands that gain or lose
            // entries later show correctly after map.Refresh. The occupants enumeration is
            // deferred.
            map.SetMap(standMap, k => profile?.Stands != null && profile.Stands.ContainsKey(k), Parked(map2));
            current.Text = UiText.Raw(i);
            status.Text = UiText.Key(profiles.HasAirportProfile(i) ? "apron.profile.loaded" : "apron.profile.new");
            workArea.Visible = true;
            guidance.Visible = false;
            export.Enabled = reset.Enabled = true;
            // Must come after SetMap, because HasMap reflects the map that was just set.
            fit.Enabled = map.HasMap;
            RebuildChips();
            BuildRight();
        }

        // ——— 右侧检查器 ———
        // 右侧检查器：值只能显示公共值；不同情况用混合字样提示。
        /// <summary>在图中选中的机位键。</summary>
        private List< string > Selected { get { return map.Selection.ToList(); } }

        // 选中机位的配置里某字段的公共值（不一致返回 null → 界面显示「混合」）
        private string Common(Func<ApronStandProfile,string> get) {
            // Stands without an entry are read through a fresh ApronStandProfile, so with 3
            // selected stands where one has Bus "on" and two have none, the values are
            // {"on","auto"} and the result is null (mixed).
            var vals = Selected.Select(k => { ApronStandProfile s; return get(profile.Stands.TryGetValue(k, out s) ? s : new ApronStandProfile()); }).Distinct().ToList();
            return vals.Count == 1 ? vals[0] : null;
        }
        // 改当前选择的每个机位（无选择即整体默认）；空则删。
        private void Apply(Action<ApronStandProfile, bool> change) {
            // With no selection the change goes to profile.Default and the second argument is
            // true.
            if (Selected.Count == 0) {
                change(profile.Default, true);
            } else {
                foreach (string k in Selected) {
                    ApronStandProfile s;
                    // A stand gets an entry only while it has something set: the entry is created
                    // on demand, and removed again when the change leaves it IsEmpty.
                    if (!profile.Stands.TryGetValue(k, out s)) {
                        profile.Stands[k] = s = new ApronStandProfile();
                    }
                    change(s, false);
                    if (s.IsEmpty) {
                        profile.Stands.Remove(k);
                    }
                }
            }
            Changed();
            // Refresh updates the map's profiled-stand highlight after entries are added or
            // removed.
            map.Refresh();
        }

        private void BuildRight() {
            // The scroll offset is saved before Clear and restored at the end, so edits deep in
            // the form do not jump back to the top.
            float scroll = right.ScrollOffset;
            right.Clear();
            FormPanel form = new FormPanel(230);

            if (profile == null) {
                form.AddFull(Ui.Muted(UiText.Key("apron.profile.pickAirport"), 10f, true), 0f);
                right.Add(form);
                return;
            }
            List<string> sel = Selected;
            bool isDefault = sel.Count == 0;   // 无选择 = 编辑整体默认，而非清空
            // Stand details keyed by stand key. It is empty when there is no map, so lookups just
            // fail quietly.
            Dictionary<string, ApronMapStand> standInfo = standMap?.Stands.ToDictionary(s => s.Key, s => s) ?? new Dictionary<string, ApronMapStand>();
            if (standMap == null || standMap.Stands.Count == 0) {
                form.AddAlert(Kind.Warning, UiText.Key("apron.profile.noMapTitle"), UiText.Key("apron.profile.noMap"));
            }

            // 目标头：「默认的停靠位配置」或「已选 N 个（或机型名/机位代码）」（固定格式）
            string title = isDefault ? Tr.T("apron.profile.defaultTitle") : (sel.Count == 1 ? sel[0] : Tr.F("apron.profile.nStands", ("n", sel.Count)));
            string sub = isDefault
                ? Tr.T("apron.profile.defaultHint")
                : (sel.Count == 1 ? (standInfo.TryGetValue(sel[0], out ApronMapStand one) ? one.TypeName + " · " : "") + Tr.T("apron.profile.standHint") : string.Join(", ", sel.Take(6)) + (sel.Count > 6 ? " +" + (sel.Count - 6) : "") + " · " + Tr.T("apron.profile.standHint"));
            form.AddFull(new SkLabel { Text = UiText.Raw(title), FontPx = 14f, Bold = true, Dim = false }, 22f);
            form.AddFull(new SkLabel { Text = UiText.Raw(sub), FontPx = 10f, Bold = false, Wrap = true }, 0f);
            if (!isDefault) {
                SkKey clearOne = Ui.Button("apron.profile.clearStands", "TrashOutline");
                // Removes every selected stand's entry, so those stands fall back to the default.
                clearOne.Click += (s, e) => { foreach (string k in Selected) { profile.Stands.Remove(k); } Changed(); map.Refresh(); BuildRight(); };
                SkKey clearAll = Ui.Button("apron.profile.deselect", "CloseOutline");
                clearAll.Click += (s, e) => map.ClearSelection();
                form.AddButtons(clearOne, clearAll);
            }
            UiText same = UiText.Key("apron.profile.sameAsDefault");

            // ——— 地勤处理 ———
            ApronUiKit.Section(form, UiText.Key("apron.profile.handlingTitle"));
            if (!isDefault) {
                bool anyJetway = sel.Any(k => standInfo.TryGetValue(k, out ApronMapStand st) && st.Jetway);
                // Jetway use is only offered per stand. The help text reflects whether the map is
                // missing, or whether any selected stand has a jetway.
                Seg(form, UiText.Key("apron.profile.jetwayUse"), new[] { UiText.Key("apron.profile.use"), UiText.Key("apron.profile.dontUse") }, new[] { "auto", "off" }, Common(s => s.Jetway ?? "auto"), v => Apply((s, d) => s.Jetway = v), standMap == null ? UiText.Key("apron.profile.jetwayNoInfo") : UiText.Key(anyJetway ? "apron.profile.jetwayNote" : "apron.profile.jetwayNone"));
            }
            // The same values are labelled differently: for the default, "auto" means automatic,
            // and for stands it means follow the default.
            Seg(form, UiText.Key("apron.profile.buses"), isDefault ? new[] { UiText.Key("apron.profile.autoGsx"), UiText.Key("apron.profile.always"), UiText.Key("apron.profile.never") } : new[] { same, UiText.Key("apron.profile.always"), UiText.Key("apron.profile.never") }, new[] { "auto", "on", "off" }, isDefault ? (profile.Default.Bus ?? "auto") : Common(s => s.Bus ?? "auto"), v => Apply((s, d) => s.Bus = v));
            Seg(form, UiText.Key("apron.profile.fuelling"), isDefault ? new[] { UiText.Key("apron.profile.autoSize"), UiText.Key("apron.profile.truck"), UiText.Key("apron.profile.hydrant") } : new[] { same, UiText.Key("apron.profile.truck"), UiText.Key("apron.profile.hydrant") }, new[] { "auto", "truck", "hydrant" }, isDefault ? (profile.Default.Fuel ?? "auto") : Common(s => s.Fuel ?? "auto"), v => Apply((s, d) => s.Fuel = v));

            // 自己的廊桥
            ApronUiKit.Section(form, UiText.Key("apron.profile.ownBridgeTitle"), UiText.Key("apron.profile.ownBridgeHelp"));
            Seg(form, UiText.Key("apron.profile.ownBridge"), new[] { isDefault ? UiText.Key("apron.profile.globalSetting") : same, UiText.Key("apron.profile.use"), UiText.Key("apron.profile.dontUse") }, new[] { "auto", "on", "off" }, isDefault ? (profile.Default.OwnBridge ?? "auto") : Common(s => s.OwnBridge ?? "auto"), v => Apply((s, d) => s.OwnBridge = v));
            // 廊桥模型样式
            List<UiText> storeLabels = StyleLabels.Select((k, i) => i == 0 && !isDefault ? same : UiText.Key(k)).ToList();
            string curStore = isDefault ? (profile.Default.BridgeStyle ?? "auto") : Common(s => s.BridgeStyle ?? "auto");
            // A null common value gives -1, which Select shows as mixed. A style not in Styles
            // falls back to index 0.
            int curIdx = curStore == null ? -1 : Math.Max(0, Array.IndexOf(Styles, curStore));
            Select(form, UiText.Key("apron.profile.bridgeStyle"), storeLabels, curIdx, i => Apply((s, d) => s.BridgeStyle = Styles[i]));
            // 廊桥广告：auto = 跟全局设置，否则为指定槽位
            List<UiText> adLabels = new List<UiText> { isDefault ? UiText.Key("apron.settings.auto") : same, UiText.Key("apron.profile.adNone") };
            for (int n = 1; n <= 8; n++) {
                int k = n;
                adLabels.Add(UiText.From(() => Tr.F("apron.profile.adSlot", ("n", k))));
            }
            string curAd = isDefault ? (profile.Default.Ad ?? "auto") : Common(s => s.Ad ?? "auto");
            // Stored "0" maps to index 1 (no ad) and "3" to index 4. The setter reverses this:
            // index 4 stores "3" and index 0 stores "auto". Text that does not parse shows as
            // index 0.
            int adIdx = curAd == null ? -1 : curAd == "auto" ? 0 : (int.TryParse(curAd, out int adN) ? adN + 1 : 0);
            Select(form, UiText.Key("apron.profile.ad"), adLabels, adIdx, i => Apply((s, d) => s.Ad = i == 0 ? "auto" : (i - 1).ToString(CultureInfo.InvariantCulture)));

            // 转台微调：仅单选一个廊桥机位时出现
            if (sel.Count == 1 && standInfo.TryGetValue(sel[0], out ApronMapStand pick) && pick.Jetway) {
                BuildRotunda(form, pick);
            }

            // ——— 服务 ———
            ApronUiKit.Section(form, UiText.Key("apron.profile.servicesTitle"), UiText.Key("apron.profile.airportServicesHelp"));
            if (isDefault) {
                SwitchGrid grid = form.AddSwitchGrid();
                grid.MaxColumns = 3;
                foreach (string key in Groups) {
                    // For the default a missing service key means on. Turning a service on removes
                    // the key and turning it off stores false, so only disabled services are
                    // stored.
                    grid.Add(UiText.Key(GroupLabels[key]), !profile.Default.Services.TryGetValue(key, out bool current2) || current2, v => Apply((s, d) => { if (v) { s.Services.Remove(key); } else { s.Services[key] = false; } }));
                }
            } else {
                foreach (string key in Groups) {
                    // Per stand there are three states: missing key = follow default ("auto"),
                    // true = "on", false = "off".
                    string common = Common(s => s.Services != null && s.Services.TryGetValue(key, out bool b) ? (b ? "on" : "off") : "auto");
                    Seg(form, UiText.Key(GroupLabels[key]), new[] { same, UiText.Key("apron.profile.on"), UiText.Key("apron.profile.off") }, new[] { "auto", "on", "off" }, common, v => Apply((s, d) => { if (v == "auto") { s.Services.Remove(key); } else { s.Services[key] = v == "on"; } }));
                }
            }

            // ——— 服务车型 · 每类服务从可用车型里挑一辆 ———
            ApronUiKit.Section(form, UiText.Key("apron.profile.vehiclesTitle"), UiText.Key("apron.profile.vehiclesHelp"));
            Seg(form, UiText.Key("apron.profile.baggageCart"), isDefault
                    ? new[] { UiText.Key("apron.settings.auto"), UiText.Key("apron.profile.cartOpen"), UiText.Key("apron.profile.cartClosed") }
                    : new[] { same, UiText.Key("apron.profile.cartOpen"), UiText.Key("apron.profile.cartClosed") },
                new[] { "auto", "open", "closed" }, isDefault ? (profile.Default.BaggageCart ?? "auto") : Common(s => s.BaggageCart ?? "auto"),
                v => Apply((s, d) => s.BaggageCart = v), UiText.Key("apron.profile.baggageCartAirportHelp"));
            bool shows = false;
            foreach (string key in VehicleServices) {
                IReadOnlyList<string> choices = profiles.VehicleChoices(key);
                if (choices.Count == 0) {
                    continue;
                }
                shows = true;
                List<UiText> opts = new List<UiText> { isDefault ? UiText.Key("apron.settings.auto") : same };
                opts.AddRange(choices.Select(UiText.Raw));
                // An empty string stands for "no choice stored".
                string cur = isDefault ? (profile.Default.Vehicles.TryGetValue(key, out string chosen) ? chosen : "") : Common(s => s.Vehicles != null && s.Vehicles.TryGetValue(key, out string e) ? e : "");
                // With choices ["A","B"], stored "B" gives 1 + 1 = 2, and "" gives 0. A stored
                // vehicle that is no longer offered also gives 0, shown as auto/same.
                int index = cur == null ? -1 : (cur.Length == 0 ? 0 : Math.Max(0, choices.ToList().IndexOf(cur) + 1));
                Select(form, UiText.Key("apron.profile.v." + key), opts, index, i => {
                    Apply((s, d) => {
                        // Index 0 clears the choice. Otherwise the chosen vehicle name is stored,
                        // offset by one for the leading entry.
                        if (i <= 0) {
                            s.Vehicles.Remove(key);
                        } else {
                            s.Vehicles[key] = choices[i - 1];
                        }
                    });
                });
            }
            if (!shows) {
                form.AddFull(Ui.Muted(UiText.Key("apron.profile.noVehicles"), 10f, true), 0f);
            }
            // 自定义（机场级覆盖）：默认停靠位配置下才出现
            if (isDefault) {
                BuildOverrides(form);
            }

            right.Add(form);
            // Restored after the new form is added, so the scroll range already covers the new
            // content.
            right.ScrollOffset = scroll;
        }

        // 转台微调：前推 / 左偏 / 相对高度 / 转角；可存为机位或模型级
        private void BuildRotunda(FormPanel form, ApronMapStand stand) {
            // Edits are stored either for this stand or for the stand's bridge model. The static
            // rotundaModel flag keeps the last choice across rebuilds, and the model option is
            // used only when the stand has a model.
            ApronUiKit.Section(form, UiText.Key("apron.profile.rotundaTitle"), UiText.Key("apron.profile.rotundaHelp"));
            string editModel = profiles.BridgeModel(icao, stand.Index); // null = 这个机位没有模型可调
            bool useModel = rotundaModel && !string.IsNullOrEmpty(editModel);
            // Switching the save target rebuilds the inspector, because the values shown come from
            // the other store.
            SkTabStrip span = FormPanel.Segmented(new[] { UiText.Key("apron.profile.rotundaStand"), UiText.Key("apron.profile.rotundaModel") }, useModel ? 1 : 0, i => { rotundaModel = i == 1; BuildRight(); });
            span.Uniform = true;
            if (string.IsNullOrEmpty(editModel)) {
                span.SetItemEnabled(1, false);
                span.SetItemToolTip(1, UiText.Key("apron.profile.rotundaNoModel"));
            }
            form.AddRow(UiText.Key("apron.profile.rotundaSaveAs"), span, 270f);
            if (useModel) {
                form.AddFull(new SkLabel { Text = UiText.Raw(Tr.F("apron.profile.rotundaModelName", ("m", editModel))), FontPx = 9f, Bold = false, Wrap = true }, 0f);
            }

            // A missing record gives zero values. The sliders edit this instance in place, and it
            // is what gets saved.
            ApronRotunda cur = profiles.GetRotunda(icao, stand.Index, useModel) ?? new ApronRotunda();
            SkKey restore = Ui.Button("apron.profile.restore", "RefreshOutline");
            // Passing null to SetRotunda restores the stored values. The timer is stopped first so
            // a pending tick does not fire in the middle of the restore.
            restore.Click += (s, e) => { rotundaTimer.Stop(); profiles.SetRotunda(icao, stand.Index, useModel, null); BuildRight(); };
            form.AddButtons(restore);
            // Each slider writes its value into cur, queues a save of cur for the current target,
            // and restarts the 250 ms debounce.
            void Step(UiText title, double min, double max, double step, int dec, double value, Action<double> set, string unit = null) {
                ApronStepSlider s = new ApronStepSlider(min, max, step, dec, unit) { Value = value };
                s.ValueChanged += (o, v) => { set(v); rotundaSave = () => profiles.SetRotunda(icao, stand.Index, useModel, cur); rotundaTimer.Stop(); rotundaTimer.Start(); };
                form.AddRow(title, s, 290f);
            }
            // Ranges and steps per field: two ±15 sliders with 0.1 steps, one ±4 slider with 0.05
            // steps, and one ±45 slider with whole-degree steps.
            Step(UiText.Key("apron.profile.forwardM"), -15.0, 15.0, 0.1, 2, cur.F, v => cur.F = v);
            Step(UiText.Key("apron.profile.leftM"), -15.0, 15.0, 0.1, 2, cur.L, v => cur.L = v);
            Step(UiText.Key("apron.profile.heightM"), -4.0, 4.0, 0.05, 2, cur.H, v => cur.H = v);
            Step(UiText.Key("apron.profile.turn"), -45.0, 45.0, 1, 0, cur.G, v => cur.G = v, "°");
        }

        // 分段条目：value 为 null = 混合（不选任何项，显示「混合」）
        private FormRow Seg(FormPanel form, UiText title, IList<UiText> options, string[] values, string value, Action<string> set, UiText help = default) {
            // A null value selects nothing and shows the mixed hint. A value not found in values
            // selects option 0. Every pick rebuilds the inspector so that common values and mixed
            // hints are recomputed.
            return ApronUiKit.SegmentedBlock(form, title, help, options, value == null ? -1 : Math.Max(0, Array.IndexOf(values, value)), i => { set(values[i]); BuildRight(); }, value == null ? UiText.Key("apron.profile.mixed") : default(UiText));
        }

        // 没有统一设置 = 混合（显示「混合」，不选首项）
        private void Select(FormPanel form, UiText title, IList<UiText> options, int index, Action<int> set) {
            // The options are copied, so inserting the mixed entry does not change the caller's
            // list.
            List<UiText> labels = options.ToList();
            if (index < 0) {
                // In the mixed case index 0 is a placeholder: picking it does nothing, and pick i
                // is passed on as i - 1.
                labels.Insert(0, UiText.Key("apron.profile.mixed"));
                form.AddSelect(title, labels, 0, i => { if (i > 0) { set(i - 1); BuildRight(); } }, out _, 270f);
                return;
            }
            // In the normal case the select index goes to the setter unchanged, and there is no
            // rebuild, unlike in the mixed case.
            form.AddSelect(title, labels, index, i => set(i), out _, 270f);
        }

        // ——— 配置的导出 / 导入 ———
        private void Export() {
            // With no open airport there is nothing to export.
            if (icao == null) {
                return;
            }
            // Flushed first so the exported text includes edits still waiting in the debounce.
            Flush();
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.Filter = "JSON|*.json";
                dialog.FileName = icao + "-airport-profile.json";
                dialog.OverwritePrompt = true;
                if (dialog.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                try {
                    // Write errors are shown in the status line instead of being raised.
                    File.WriteAllText(dialog.FileName, profiles.ExportAirport(icao));
                    status.Text = UiText.Raw(Tr.F("apron.profile.exported", ("file", Path.GetFileName(dialog.FileName))));
                } catch (Exception ex) {
                    status.Text = UiText.Raw(Tr.T("apron.profile.exportFailed") + " " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Flushes before the dialog so pending edits are saved before the import can change stored
        /// profiles.
        /// </summary>
        private void Import() {
            Flush();
            using (OpenFileDialog dialog = new OpenFileDialog()) {
                dialog.Filter = "JSON|*.json|*.*|*.*";
                dialog.CheckFileExists = true;
                if (dialog.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                string json;
                try {
                    json = File.ReadAllText(dialog.FileName);
                } catch (Exception ex) {
                    status.Text = UiText.Raw(Tr.T("apron.profile.importFailed") + " " + ex.Message);
                    return;
                }
                // The profiles service parses the text. Invalid results show their error, when one
                // is given, in brackets.
                ApronImportResult result = profiles.Import(json);
                if (result.Kind == ApronImportKind.Invalid) {
                    status.Text = UiText.Raw(Tr.T("apron.profile.importFailed") + (string.IsNullOrEmpty(result.Error) ? "" : " (" + result.Error + ")"));
                    return;
                }
                // Only airport imports refresh the country list and open the imported airport.
                // Other kinds only report the imported id.
                if (result.Kind == ApronImportKind.Airport) {
                    RebuildCountries();
                    Open(result.Id);
                }
                status.Text = UiText.Raw(Tr.F("apron.profile.imported", ("id", result.Id)));
            }
        }

        // ——— 恢复默认（确认后清空本机该机场的停靠配置）———
        private void Reset() {
            // Without an open airport there is nothing to reset.
            if (icao == null) {
                return;
            }
            if (!Dialogs.Confirm(Tr.T("apron.profile.reset"), Tr.F("apron.profile.resetConfirm", ("id", icao)), Tr.T("apron.profile.yes"), Tr.T("apron.profile.no"), true, this)) {
                return;
            }
            saveTimer.Stop();   // 别让还没写的旧内容复活
            // Open calls Flush, which would otherwise save the in-memory profile over the reset
            // one.
            dirty = false;
            profiles.ResetAirport(icao);
            // Reopening loads the profile as it is after the reset, and redraws the map and
            // inspector.
            Open(icao);
            status.Text = UiText.Key("apron.profile.resetDone");
        }

        /// <summary>
        /// Pending profile and rotunda edits are written before the timers stop and the event
        /// handler is removed, so a close right after an edit still saves it.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e) {
            Flush();
            FlushRotunda();
            saveTimer.Stop();
            trafficTimer.Stop();
            profiles.AirportChanged -= OnAirportChanged;
            base.OnFormClosed(e);
        }
    }
}
