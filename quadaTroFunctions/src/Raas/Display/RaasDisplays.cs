using System.Text.RegularExpressions;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Messages;

namespace quadaTro.Functions.Raas.Display;

/// <summary>
/// Binds the configured displays to the connected panels and sends them their frames; also the
/// display window's tools (identify a display, pick a position, preview unsaved displays).
/// </summary>
public sealed class RaasDisplays
{
    /// <summary>How a display found its panel.</summary>
    public enum BindingSource
    {
        /// <summary>By the panel's stable key.</summary>
        Key,
        /// <summary>By <c>index:regex</c>: the index-th panel the pattern matches.</summary>
        Regex,
        /// <summary>The pattern matches, but fewer panels than the index: the first match.</summary>
        FallbackIndex,
        /// <summary>By the panel's short name alone (configs from before keys and patterns).</summary>
        Legacy,
        /// <summary>A panel is named, but none connected matches.</summary>
        None,
        /// <summary>No panel is named.</summary>
        Unbound,
    }

    public sealed record Binding(BindingSource Source, IReadOnlyList<RaasPanelConnection> Panels);

    private readonly RaasDisplayServer server;
    private Action<string, string, RaasPanelConnection>? picked;
    private int holds;

    public RaasDisplays(RaasDisplayServer server) => this.server = server;

    /// <summary>Displays shown instead of the saved ones while the display window previews.</summary>
    public List<RaasDisplay>? TestDisplays { get; set; }

    /// <summary>True while something (the display window) keeps the displays running.</summary>
    public bool Awake => Volatile.Read(ref holds) > 0;

    public void HoldAwake(bool hold)
    {
        if (hold) Interlocked.Increment(ref holds);
        else if (Interlocked.Decrement(ref holds) < 0) Interlocked.Exchange(ref holds, 0);
    }

    public bool HasInteractivePanel => server.Panels.Any(p => p.Interactive);

    /// <summary>The panel's first key no other connected panel reports; null when it has none.</summary>
    public string? StableKeyOf(RaasPanelConnection panel)
    {
        var others = server.Panels.Where(p => p.Id != panel.Id).SelectMany(p => p.Keys).ToList();
        return panel.Keys.FirstOrDefault(k => !string.IsNullOrEmpty(k) && !others.Contains(k, StringComparer.OrdinalIgnoreCase));
    }

    public PanelIdentity? IdentityOf(RaasPanelConnection panel) => panel.Keys.Count == 0 ? null
        : new PanelIdentity(panel.Keys.Select(k => ShortName(panel.DisplayName) + "/" + k).ToList());

    public Binding Resolve(string? key, string? regex, string? name)
    {
        var panels = server.Panels.OrderBy(p => p.DisplayName, StringComparer.Ordinal).ToList();
        if (string.IsNullOrWhiteSpace(key) && string.IsNullOrWhiteSpace(regex) && string.IsNullOrWhiteSpace(name))
            return new Binding(BindingSource.Unbound, []);
        if (!string.IsNullOrWhiteSpace(key))
        {
            var byKey = panels.Where(p => string.Equals(StableKeyOf(p), key!.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
            if (byKey.Count > 0) return new Binding(BindingSource.Key, byKey);
        }
        if (Match(regex, panels) is { } match) return match;
        if (!string.IsNullOrWhiteSpace(name))
        {
            var byName = panels.Where(p => string.Equals(ShortName(p.DisplayName), name!.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
            if (byName.Count > 0) return new Binding(BindingSource.Legacy, byName);
        }
        return new Binding(BindingSource.None, []);
    }

    /// <summary>The id of the panel <c>index:regex</c> picks among <paramref name="panels"/> (ordinal by name); null when none.</summary>
    public static string? ResolveRegex(string? regex, IReadOnlyList<RaasPanelConnection> panels) =>
        Match(regex, panels.OrderBy(p => p.DisplayName, StringComparer.Ordinal).ToList())?.Panels[0].Id;

    private static Binding? Match(string? text, List<RaasPanelConnection> ordered)
    {
        if (string.IsNullOrWhiteSpace(text)) return null;
        var parts = text!.Split(new[] { ':' }, 2);
        if (parts.Length != 2 || !int.TryParse(parts[0], out var index) || index < 0) return null;
        Regex pattern;
        try { pattern = new Regex(parts[1].Trim()); }
        catch (ArgumentException) { return null; }
        var matches = ordered.Where(p => pattern.IsMatch(p.DisplayName)).ToList();
        if (matches.Count == 0) return null;
        return index < matches.Count
            ? new Binding(BindingSource.Regex, [matches[index]])
            : new Binding(BindingSource.FallbackIndex, [matches[0]]);
    }

    private static string ShortName(string name)
    {
        var space = name.IndexOf(' ');
        return space >= 0 ? name.Substring(0, space) : name;
    }

    /// <summary>Shows the display's id where it would draw; false when it has no panel.</summary>
    public bool Ident(RaasDisplay display)
    {
        var panels = Resolve(display.PanelKey, display.PanelRegex, display.PanelName).Panels;
        if (panels.Count == 0) return false;
        var frame = RaasDisplayServer.Html(display, display.ID, MessageType.Warning, 100);
        foreach (var panel in panels) panel.Send("show:" + frame);
        return true;
    }

    /// <summary>
    /// Asks the clickable panels for the next click; <paramref name="callback"/> gets its position
    /// (percent of the panel) and panel once. False when no panel can report a click.
    /// </summary>
    public bool FindPosition(Action<string, string, RaasPanelConnection> callback)
    {
        var interactive = server.Panels.Where(p => p.Interactive).ToList();
        if (interactive.Count == 0) return false;
        picked = callback;
        foreach (var panel in interactive) panel.Send("find");
        return true;
    }

    public void ClearFindPosition()
    {
        if (Interlocked.Exchange(ref picked, null) is null) return;
        foreach (var panel in server.Panels.Where(p => p.Interactive)) panel.Send("cancel");
    }

    /// <summary>A panel reports the click asked for by <see cref="FindPosition"/>.</summary>
    public void Picked(string panelId, string x, string y)
    {
        var panel = server.Panels.FirstOrDefault(p => p.Id == panelId);
        if (panel is null) return;
        Interlocked.Exchange(ref picked, null)?.Invoke(x, y, panel);
    }

    /// <summary>Sends every panel its frame: the displays bound to it, or nothing.</summary>
    public void Render(AircraftConfig config, RaasMessage? message, Func<string, double> variable)
    {
        var display = config.DisplayConfig;
        var enabled = display?.Enabled ?? true;
        var level = display?.MessageLevel ?? MessageType.Normal;
        var linkTerrain = config.General?.LinkTerrainSwitch ?? false;
        var frames = server.Panels.ToDictionary(p => p.Id, _ => new List<string>());
        if (enabled || TestDisplays != null)
            foreach (var d in TestDisplays ?? display?.Displays ?? new List<RaasDisplay>())
                foreach (var panel in Resolve(d.PanelKey, d.PanelRegex, d.PanelName).Panels)
                    if (frames.TryGetValue(panel.Id, out var list)) list.Add(RaasDisplayServer.Frame(d, message, level, linkTerrain, variable));
        foreach (var panel in server.Panels) panel.Send("show:" + (frames.TryGetValue(panel.Id, out var own) ? string.Concat(own) : ""));
    }
}
