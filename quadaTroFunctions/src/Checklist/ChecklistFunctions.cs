using System.ComponentModel;
using System.Text.Json.Nodes;
using quadaTro.Core.Data;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Functions.Checklist;

/// <summary>
/// The phase checklists. The workbook is checklists.json in the program's data folder, else the
/// built-in one: an object of sheets, each named for the aircraft type it serves (the simulator's
/// ATC model) or GENERIC for any other, holding sections with their flight phase and items. An
/// item may name a simulator variable and the value it must be above or below; such items tick
/// themselves once their phase has come. A section can be ticked from its phase on.
/// </summary>
public sealed class ChecklistFunctions
{
    /// <summary>
    /// The sheet used for any aircraft whose code matches no sheet name.
    /// </summary>
    private const string Generic = "GENERIC";
    private static readonly ILogger log = Log.ForContext<ChecklistFunctions>();

    private readonly ChecklistStore store;
    private readonly FlightRuntimeStore runtime;
    private readonly ISimHost sim;
    /// <summary>
    /// Read once at construction; edits to the file later are not seen by this instance.
    /// </summary>
    private readonly JsonObject? workbook;
    private List<Section> sections = [];
    private string aircraft = "", sheet = "";
    /// <summary>
    /// Changes on a new sheet or ResetAll, not on ticks or ResetSection, and is published with
    /// every state.
    /// </summary>
    private int revision;

    public ChecklistFunctions(ChecklistStore store, FlightRuntimeStore runtime, ISimHost sim)
        : this(store, runtime, sim, Path.Combine(AppData.Directory, "checklists.json")) { }

    internal ChecklistFunctions(ChecklistStore store, FlightRuntimeStore runtime, ISimHost sim, string userWorkbook)
    {
        this.store = store;
        this.runtime = runtime;
        this.sim = sim;
        workbook = Read(userWorkbook);
        runtime.PropertyChanged += OnRuntimeChanged;
        Update();
    }

    private static JsonObject? Read(string path)
    {
        try
        {
            // A user file wins. If it exists but fails to parse or isn't an object, the result is
            // null and the built-in workbook is not tried.
            if (File.Exists(path)) return JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
            using var stream = typeof(ChecklistFunctions).Assembly.GetManifestResourceStream("checklists.json");
            return stream == null ? null : JsonNode.Parse(stream) as JsonObject;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or System.Text.Json.JsonException)
        {
            log.Warning(e, "Checklist workbook {Path} unreadable", path);
            return null;
        }
    }

    private void OnRuntimeChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only these three properties cause a new evaluation; other changes are ignored.
        if (e.PropertyName is nameof(FlightRuntimeStore.Readouts) or nameof(FlightRuntimeStore.CurrentPhase) or nameof(FlightRuntimeStore.AircraftCode))
            Update();
    }

    /// <summary>Ticks or unticks an item of a section whose phase has come.</summary>
    public void Toggle(string itemId)
    {
        // Only items of sections whose phase has come can be toggled, never notes; an unknown id
        // does nothing.
        var item = sections.Where(s => s.Phase <= runtime.CurrentPhase).SelectMany(s => s.Items).FirstOrDefault(i => i.Id == itemId && !i.IsNote);
        if (item == null) return;
        item.Checked = !item.Checked;
        // Cleared so a hand tick is not shown as automatic.
        item.Auto = false;
        // Unticked by hand, it stays so until reset even when the simulator shows it done.
        item.Handled = true;
        Publish();
    }

    public void ResetSection(string sectionId)
    {
        foreach (var item in sections.Where(s => s.Id == sectionId).SelectMany(s => s.Items)) item.Clear();
        // Forced so the cleared state is published. Items whose variable already meets its bound
        // tick again in the same pass.
        Update(force: true);
    }

    public void ResetAll()
    {
        foreach (var item in sections.SelectMany(s => s.Items)) item.Clear();
        revision++;
        Update(force: true);
    }

    /// <summary>Loads the sheet of the aircraft in the simulator and ticks what the simulator shows done.</summary>
    private void Update(bool force = false)
    {
        var connected = sim.State == SimConnectionState.Connected;
        // The runtime's aircraft code is preferred over the simulator title. When disconnected the
        // code is empty, which clears the sheet.
        var code = connected ? (runtime.AircraftCode.Length > 0 ? runtime.AircraftCode : sim.AircraftTitle) : "";
        var changed = force;
        if (code != aircraft)
        {
            aircraft = code;
            // Sheet names match case-insensitively. Falls back to GENERIC, or to no sheet when
            // there is no workbook or no GENERIC sheet. A sheet that isn't an array gives no
            // sections.
            var key = workbook?.Select(p => p.Key).FirstOrDefault(k => string.Equals(k, code, StringComparison.OrdinalIgnoreCase))
                ?? (workbook?.ContainsKey(Generic) == true ? Generic : "");
            sheet = code.Length > 0 ? key : "";
            sections = sheet.Length > 0 ? Parse(workbook![sheet] as JsonArray) : [];
            revision++;
            changed = true;
        }
        foreach (var item in sections.Where(s => s.Phase <= runtime.CurrentPhase).SelectMany(s => s.Items).Where(i => i.Var != null))
        {
            var v = sim.Var(item.Var!);
            // Unavailable only while connected and the simulator has no value; disconnecting
            // clears it.
            var unavailable = connected && !v.HasValue;
            changed |= unavailable != item.Unavailable;
            item.Unavailable = unavailable;
            // Bounds are strict and a missing bound is ignored. With above 0 and below 100, 50
            // ticks but 0 and 100 do not. Items are only ever ticked here, never unticked.
            if (!item.Checked && !item.Handled && v.HasValue && (item.Above is not { } above || v.Value > above) && (item.Below is not { } below || v.Value < below))
            {
                item.Checked = item.Auto = true;
                changed = true;
            }
        }
        // Also published when only the phase or the loaded state moved, so the Armed and Skipped
        // flags follow the phase.
        if (changed || store.State.Phase != runtime.CurrentPhase || store.State.AircraftLoaded != (code.Length > 0)) Publish();
    }

    private void Publish()
    {
        var phase = runtime.CurrentPhase;
        var list = sections.Select(s =>
        {
            var armed = s.Phase <= phase;
            var items = s.Items.Select(i => new ChecklistItemState
            {
                Id = i.Id, Title = i.Title, Action = i.Action, IsNote = i.IsNote, Armed = armed,
                Checked = i.Checked, AutoChecked = i.Checked && i.Auto, Unavailable = i.Unavailable,
            }).ToList();
            // Notes count toward neither total nor done.
            var total = items.Count(i => !i.IsNote);
            var done = items.Count(i => !i.IsNote && i.Checked);
            // Skipped means the flight is past this section's phase with items still open.
            return new ChecklistSectionState
            {
                Id = s.Id, Title = s.Title, Phase = s.Phase, Armed = armed, Skipped = phase > s.Phase && done < total,
                Done = done, Total = total, Items = items,
            };
        }).ToList();
        store.State = new ChecklistState
        {
            Revision = revision, Phase = phase, WorkbookLoaded = workbook != null, AircraftLoaded = aircraft.Length > 0,
            Aircraft = aircraft, Sheet = sheet, Sections = list, Done = list.Sum(s => s.Done), Total = list.Sum(s => s.Total),
        };
    }

    private static List<Section> Parse(JsonArray? sheet)
    {
        static ChecklistText Text(JsonNode? node)
            => new((node as JsonObject)?.ToDictionary(p => p.Key, p => (string?)p.Value ?? "") ?? new Dictionary<string, string>());
        var list = new List<Section>();
        foreach (var s in sheet?.OfType<JsonObject>() ?? [])
        {
            // Default ids come from position: "s" plus the section's index, and an item's index
            // within its section. Item ids are prefixed with the section id. Duplicate ids resolve
            // to the first match in Toggle.
            var id = (string?)s["id"] ?? "s" + list.Count;
            var items = (s["items"] as JsonArray)?.OfType<JsonObject>().Select((i, n) => new Item
            {
                Id = id + "/" + ((string?)i["id"] ?? n.ToString()),
                IsNote = i["note"] != null,
                Title = Text(i["note"] ?? i["title"]),
                Action = Text(i["action"]),
                Var = (string?)i["var"],
                Above = (double?)i["above"],
                Below = (double?)i["below"],
            }).ToList() ?? [];
            // The phase is clamped to 0–9, so 12 becomes 9 and a missing phase is 0. The OrderBy
            // that follows is stable, so sheet order holds within a phase.
            list.Add(new Section(id, Math.Max(0, Math.Min(9, (int?)s["phase"] ?? 0)), Text(s["title"]), items));
        }
        // Sections come grouped by phase, in flying order.
        return [.. list.OrderBy(s => s.Phase)];
    }

    private sealed record Section(string Id, int Phase, ChecklistText Title, List<Item> Items);

    private sealed class Item
    {
        public string Id = "";
        public bool IsNote;
        public ChecklistText Title = null!, Action = null!;
        public string? Var;
        public double? Above, Below;
        public bool Checked, Auto, Handled, Unavailable;

        /// <summary>
        /// Unavailable is left alone; the next Update sets it.
        /// </summary>
        public void Clear() => Checked = Auto = Handled = false;
    }
}
