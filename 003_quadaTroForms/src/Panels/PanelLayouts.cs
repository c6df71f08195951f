using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using Serilog;

namespace quadaTro.Forms.Panels;

// Saving, checking and restoring panel window layouts. A layout pins the open panel
// windows for one profile; it records the aircraft it was saved on and the monitor set,
// so opening under a changed screen configuration can be asked before anything moves.
public static class PanelLayouts
{
    // Geometry of every monitor, ordered by position.
    public static string ScreenSignature() => string.Join(";",
        System.Windows.Forms.Screen.AllScreens.Select(s => s.Bounds).OrderBy(b => b.X).ThenBy(b => b.Y).Select(b => $"{b.X},{b.Y},{b.Width}x{b.Height}"));

    /// <summary>
    /// False when there is no layout or it was saved without a monitor signature, so older layouts
    /// never prompt; otherwise any difference in monitor geometry or order counts.
    /// </summary>
    public static bool ScreensChanged(PanelProfile profile) =>
        profile?.Layout != null && !string.IsNullOrEmpty(profile.Layout.Screens) && profile.Layout.Screens != ScreenSignature();

    // Whether the profile's aircraft pattern names the aircraft you're sitting in.
    public static bool AircraftMatches(PanelProfile profile, string aircraftTitle)
    {
        // A blank pattern never matches, so a profile without one is never picked by aircraft.
        if (profile == null || string.IsNullOrWhiteSpace(profile.AircraftPattern) || string.IsNullOrEmpty(aircraftTitle))
        {
            return false;
        }
        try
        {
            // The pattern is user text: the 200 ms timeout bounds a runaway expression, and
            // matching ignores case.
            return System.Text.RegularExpressions.Regex.IsMatch(aircraftTitle, profile.AircraftPattern,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(200));
        }
        catch (ArgumentException)
        {
            // An invalid pattern counts as no match rather than an error.
            return false;
        }
        catch (System.Text.RegularExpressions.RegexMatchTimeoutException)
        {
            return false;
        }
    }

    /// <summary>
    /// Viewers come before canvas windows; both kinds are what a layout captures and what CloseAll
    /// closes.
    /// </summary>
    public static IEnumerable<Form> OpenWindows() =>
        WindowManager.Get("panel-viewer").Concat(WindowManager.Get("panel-canvas"));

    /// <summary>
    /// Null maps to the empty string, which ParseFit turns back into null; any other mode not
    /// listed is saved as "contain".
    /// </summary>
    private static string FitName(PanelFitMode? fit) => fit switch
    {
        null => "",
        PanelFitMode.Stretch => "stretch",
        PanelFitMode.Native => "native",
        _ => "contain"
    };

    /// <summary>
    /// Unknown or empty text gives null, meaning no fit override on restore.
    /// </summary>
    private static PanelFitMode? ParseFit(string s) => s switch
    {
        "stretch" => PanelFitMode.Stretch,
        "native" => PanelFitMode.Native,
        "contain" => PanelFitMode.Contain,
        _ => null
    };

    // The open panel windows as placements for this profile. A window belongs when it is
    // a viewer showing a panel, or the canvas instance carrying this profile's id.
    // Maximized windows keep their restore bounds with the flag, so they restore as they
    // were and un-maximize cleanly.
    private static List<PanelLayoutPlacement> Snapshot(PanelProfile profile)
    {
        var list = new List<PanelLayoutPlacement>();
        foreach (var form in OpenWindows())
        {
            // RestoreBounds for maximized or minimized windows, so the saved rectangle is the
            // normal-state one.
            var b = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            var p = new PanelLayoutPlacement
            {
                X = b.X,
                Y = b.Y,
                Width = b.Width,
                Height = b.Height,
                Maximized = form.WindowState == FormWindowState.Maximized
            };
            // A viewer with an empty panel id is skipped, as is a canvas belonging to another
            // profile.
            if (form is PanelViewerWindow vw && vw.PanelId.Length > 0)
            {
                p.Type = PanelPlacementType.Panel;
                p.SourceId = vw.PanelId;
                p.Fit = FitName(vw.FitOverride);
            }
            else if (form is PanelCanvasWindow cw && cw.Current != null && cw.Current.ProfileId == profile.Id)
            {
                p.Type = cw.Current.Type;
                p.SourceId = cw.Current.SourceId;
                p.Fit = FitName(cw.FitOverride);
            }
            else
            {
                continue;
            }
            list.Add(p);
        }
        return list;
    }

    // Panel windows currently open that would end up in this layout.
    public static int OpenCount(PanelProfile profile) => profile == null ? 0 : Snapshot(profile).Count;

    // Whether the open panel windows have been moved, resized, maximized or set to
    // a different fit away from the saved layout.
    public static bool HasDrift(PanelProfile profile)
    {
        if (profile?.Layout == null)
        {
            return false;
        }
        var open = Snapshot(profile);
        // With nothing open there is nothing to drift, so the caller isn't told to resave.
        if (open.Count == 0)
        {
            return false;
        }
        // Order-independent comparison: both sides become sorted keys, so windows opened in a
        // different order still match; placement ids are left out on purpose of comparison.
        static string Key(PanelLayoutPlacement p) =>
            $"{p.Type}|{p.SourceId}|{p.X},{p.Y},{p.Width}x{p.Height}|{p.Fit}" + (p.Maximized ? "|max" : "");
        return !profile.Layout.Placements.Select(Key).OrderBy(x => x, StringComparer.Ordinal)
            .SequenceEqual(open.Select(Key).OrderBy(x => x, StringComparer.Ordinal));
    }

    // Saves the panel windows currently open as this profile's layout, tied to the
    // aircraft you're flying and the monitor set right now. Returns how many windows.
    public static int Capture(IPanelProfiles profiles, PanelProfile profile, string aircraftTitle)
    {
        var list = Snapshot(profile);
        // Nothing open leaves the existing layout untouched instead of saving an empty one.
        if (list.Count == 0)
        {
            return 0;
        }
        foreach (var p in list)
        {
            // Every capture gets fresh placement ids.
            p.Id = profiles.NewId("place");
        }
        // A null aircraft title is stored as empty text.
        profile.Layout = new PanelLayout { Placements = list, Aircraft = aircraftTitle ?? "", Screens = ScreenSignature() };
        profiles.Save();
        return list.Count;
    }

    // Opens the profile's panels where they were, sized and placed and fitted. Replaces
    // whatever panel windows are open. When the monitor set has changed since the layout
    // was saved and askOwner is given, asks before touching anything; without one it
    // logs a warning and opens anyway. Returns false when cancelled.
    public static bool Run(PanelProfile profile, Form askOwner)
    {
        if (profile?.Layout == null)
        {
            return false;
        }
        if (ScreensChanged(profile))
        {
            if (askOwner != null)
            {
                if (!Dialogs.Confirm(Tr.T("panel.profiles.screensChangedTitle"), Tr.T("panel.profiles.screensChanged"),
                        Tr.T("panel.profiles.openAnyway"), owner: askOwner))
                {
                    return false;
                }
            }
            else
            {
                Log.Warning("Panel layout {Profile}: screen configuration changed since it was saved - windows may be misplaced", profile.Name);
            }
        }
        // Closing first means windows not in the layout go away; those that are reopen through
        // OpenViewer/OpenCanvas.
        CloseAll();
        foreach (var p in profile.Layout.Placements)
        {
            var rect = new Rectangle(p.X, p.Y, p.Width, p.Height);
            var fit = ParseFit(p.Fit);
            Form restored = p.Type == PanelPlacementType.Panel
                ? OpenViewer(new PanelViewerWindow.Args(p.SourceId, rect, fit))
                : OpenCanvas(new PanelCanvasWindow.Args(profile.Id, p.Type, p.SourceId, rect, fit));
            // Maximizing after opening keeps the saved rectangle as the restore bounds.
            if (p.Maximized && restored != null)
            {
                restored.WindowState = FormWindowState.Maximized;
            }
        }
        return true;
    }

    // One window per page: a panel already open takes the new request and comes to the
    // front instead of a second instance.
    public static Form OpenViewer(PanelViewerWindow.Args args)
    {
        // Viewers are keyed by panel id alone; canvas windows below by profile and source.
        var existing = WindowManager.Get("panel-viewer").OfType<PanelViewerWindow>().FirstOrDefault(w => w.PanelId == args.PanelId);
        if (existing == null)
        {
            return WindowManager.Show("panel-viewer", args);
        }
        existing.ApplyArgs(args);
        Activate(existing);
        return existing;
    }

    public static Form OpenCanvas(PanelCanvasWindow.Args args)
    {
        var existing = WindowManager.Get("panel-canvas").OfType<PanelCanvasWindow>()
            .FirstOrDefault(w => w.Current != null && w.Current.ProfileId == args.ProfileId && w.Current.SourceId == args.SourceId);
        if (existing == null)
        {
            return WindowManager.Show("panel-canvas", args);
        }
        existing.ApplyArgs(args);
        Activate(existing);
        return existing;
    }

    private static void Activate(Form form)
    {
        // Activate alone doesn't bring back a minimized window.
        if (form.WindowState == FormWindowState.Minimized)
        {
            form.WindowState = FormWindowState.Normal;
        }
        form.Activate();
    }

    public static void CloseAll()
    {
        // Copied to a list first because closing forms changes what WindowManager returns.
        foreach (var form in OpenWindows().ToList())
        {
            form.Close();
        }
    }
}
