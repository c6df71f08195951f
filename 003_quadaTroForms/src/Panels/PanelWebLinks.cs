/*
 * Builds links to the web panel pages: one panel, a template or fragment instance, or a canvas
 * page that gets the instance layout inline in its query. Each link ends with the same query of
 * fit mode, click delay and target fps from the user settings. Config serializes the JSON object
 * that Layout builds from the profile, and both return null when the profile or the id is not
 * found. Root is joined with no separator, so it must end in a slash.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;

namespace quadaTro.Forms.Panels;

internal static class PanelWebLinks
{
    /// <summary>
    /// Any fit mode not listed falls back to "contain".
    /// </summary>
    private static string FitName(PanelFitMode fit) => fit switch
    {
        PanelFitMode.Native => "native",
        PanelFitMode.Stretch => "stretch",
        _ => "contain"
    };

    /// <summary>
    /// The profile's delay wins when it is set; a null profile or an unset delay uses the settings
    /// value.
    /// </summary>
    public static int ClickDelay(UserSettings settings, PanelProfile? profile)
        => profile?.TouchClickDelayMs ?? settings.PanelTouchClickDelayMs;

    /// <summary>
    /// With Stretch, a delay of 150 and 30 fps this gives
    /// "?fit=stretch&amp;clickDelay=150&amp;fps=30"; every call shown passes true for withFit.
    /// </summary>
    private static string Query(UserSettings settings, PanelProfile? profile, bool withFit)
        => "?" + (withFit ? "fit=" + FitName(settings.PanelFitMode) + "&" : "") +
           "clickDelay=" + ClickDelay(settings, profile) +
           "&fps=" + settings.PanelTargetFps;

    /// <summary>
    /// No profile is passed, so the click delay always comes from the settings.
    /// </summary>
    public static string Panel(string root, string panelId, UserSettings settings)
        => root + "panel/" + Uri.EscapeDataString(panelId) + Query(settings, null, true);

    /// <summary>
    /// Profile id and instance id are escaped separately, so a slash inside an id cannot add a path
    /// segment.
    /// </summary>
    public static string Instance(string root, PanelPlacementType kind, PanelProfile profile, string id, UserSettings settings)
        => root + (kind == PanelPlacementType.Template ? "template/" : "fragment/") +
           Uri.EscapeDataString(profile.Id) + "/" + Uri.EscapeDataString(id) +
           Query(settings, profile, true);

    // Encodes the layout of the selected instance as base64url and passes it to the canvas page.
    public static string? Config(string root, PanelPlacementType kind, PanelProfile profile, string id, UserSettings settings)
    {
        var layout = Layout(profile, kind, id);
        if (layout is null) return null;
        // Base64url form: padding is stripped and '+' and '/' become '-' and '_', so "a+b/c="
        // turns into "a-b_c".
        var raw = Convert.ToBase64String(Encoding.UTF8.GetBytes(layout.ToJsonString()))
            .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        // The query already starts with '?', so the layout is appended with '&'.
        return root + "canvas" + Query(settings, profile, true) + "&c=" + raw;
    }

    private static JsonObject Rect(int x, int y, int w, int h)
        => new JsonObject { ["x"] = x, ["y"] = y, ["w"] = w, ["h"] = h };

    // For a template, each item placed at its rectangle, fragment items cropped to their fragment;
    // for a fragment, its panel cropped to the fragment rectangle.
    public static JsonObject? Layout(PanelProfile? profile, PanelPlacementType kind, string id)
    {
        if (profile is null) return null;
        var items = new JsonArray();
        JsonObject o;
        if (kind == PanelPlacementType.Fragment)
        {
            // If ids repeat, the first match is used.
            var f = profile.Fragments.FirstOrDefault(x => x.Id == id);
            if (f is null) return null;
            // The crop takes the fragment's area from its panel, and the rect places it at the
            // origin at the same size, so the canvas matches the fragment exactly.
            items.Add(new JsonObject { ["panel"] = f.PanelId, ["crop"] = Rect(f.X, f.Y, f.Width, f.Height), ["rect"] = Rect(0, 0, f.Width, f.Height) });
            o = new JsonObject { ["kind"] = "fragment", ["name"] = f.Name, ["canvasWidth"] = f.Width, ["canvasHeight"] = f.Height, ["background"] = "#000000" };
        }
        else
        {
            var t = profile.Templates.FirstOrDefault(x => x.Id == id);
            if (t is null) return null;
            foreach (var it in t.Items)
            {
                // For items that are not fragments the crop stays null and the source id is used
                // as is.
                JsonNode? crop = null;
                var source = it.SourceId;
                if (it.Type == PanelTemplateItemType.Fragment)
                {
                    var f = profile.Fragments.FirstOrDefault(x => x.Id == it.SourceId);
                    // An item whose fragment is not found is skipped, and the other items are
                    // still emitted.
                    if (f is null) continue;
                    source = f.PanelId;
                    crop = Rect(f.X, f.Y, f.Width, f.Height);
                }
                items.Add(new JsonObject { ["panel"] = source, ["crop"] = crop, ["rect"] = Rect(it.X, it.Y, it.Width, it.Height) });
            }
            o = new JsonObject
            {
                ["kind"] = "template",
                ["name"] = t.Name,
                ["canvasWidth"] = t.CanvasWidth,
                ["canvasHeight"] = t.CanvasHeight,
                ["background"] = string.IsNullOrEmpty(t.BackgroundColor) ? "#000000" : t.BackgroundColor,
                ["backgroundImage"] = string.IsNullOrEmpty(t.BackgroundImage) ? "" : "/assets/" + t.BackgroundImage
            };
        }
        // The delay is written only when the profile sets one.
        if (profile.TouchClickDelayMs.HasValue) o["clickDelay"] = profile.TouchClickDelayMs.Value;
        o["items"] = items;
        return o;
    }
}
