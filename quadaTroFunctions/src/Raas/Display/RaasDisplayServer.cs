using System.Globalization;
using System.Net;
using quadaTro.Functions.Raas.Messages;

namespace quadaTro.Functions.Raas.Display;

/// <summary>
/// The cockpit panels connected to RAAS, and how a message is drawn on one. A panel joins with
/// <see cref="Connect"/> when its page connects and leaves with <see cref="Disconnect"/>; frames
/// are HTML the panel page puts over its own content (<c>show:</c>), or commands (<c>find</c>,
/// <c>cancel</c>).
/// </summary>
public sealed class RaasDisplayServer
{
    private readonly List<RaasPanelConnection> panels = new();

    public IReadOnlyList<RaasPanelConnection> Panels { get { lock (panels) return panels.ToList(); } }

    public event Action? Changed;

    public void Connect(RaasPanelConnection panel)
    {
        lock (panels) { panels.RemoveAll(p => p.Id == panel.Id); panels.Add(panel); }
        Changed?.Invoke();
    }

    public void Disconnect(string id)
    {
        lock (panels) panels.RemoveAll(p => p.Id == id);
        Changed?.Invoke();
    }

    /// <summary>
    /// The HTML for one display, or "" when it shows nothing: switched off, unpowered, showing
    /// terrain (when linked), or no message of its level and category is up. Text is placed at
    /// PosX/PosY (centred on it with CenterOnSpace), coloured by severity, dimmed by the
    /// brightness condition (percent), then the display's own CSS is applied.
    /// </summary>
    public static string Frame(RaasDisplay display, RaasMessage? message, MessageType level, bool linkTerrain, Func<string, double> variable)
    {
        if (!display.Enabled) return "";
        if (display.DisplayPower is { } power && !power.IsTrue(variable)) return "";
        if (linkTerrain && display.TerrainEnabled is { } terrain && terrain.IsTrue(variable)) return "";
        // Every message posted so far is a RAAS message (category bit 1).
        if (message is null || message.Type < level || (display.MessageCategoryFilter & 1) == 0) return "";
        var brightness = display.BrightnessVariable is { } b ? Math.Max(0, Math.Min(100, b.Evaluate(variable))) : 100;
        return Html(display, message.Text, message.Type, brightness);
    }

    /// <summary>The text drawn as the display places it.</summary>
    public static string Html(RaasDisplay display, string text, MessageType type, double brightness)
    {
        var inv = CultureInfo.InvariantCulture;
        var style = new List<string>
        {
            "position:absolute",
            "left:" + (display.PosX ?? "50%"),
            "top:" + (display.PosY ?? "50%"),
            "font-family:'" + (string.IsNullOrWhiteSpace(display.FontFamily) ? "VCR_OSD_MONO" : display.FontFamily) + "'",
            "font-size:" + display.FontSize.ToString(inv) + "px",
            "color:" + ColorOf(type),
            "opacity:" + (brightness / 100).ToString("0.##", inv),
            "white-space:pre",
        };
        if (display.CenterOnSpace) style.Add("transform:translate(-50%,-50%)");
        foreach (var extra in display.AdditionalStyles ?? new CssStyles()) style.Add(extra.Key + ":" + extra.Value);
        return "<div id=\"" + WebUtility.HtmlEncode(display.ID) + "\" style=\"" + WebUtility.HtmlEncode(string.Join(";", style)) + "\">"
               + WebUtility.HtmlEncode(text) + "</div>";
    }

    public static string ColorOf(MessageType type) => type switch
    {
        MessageType.Warning => "#ff2b2b",
        MessageType.Caution => "#ffb000",
        _ => "#26e05a",
    };
}
