using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Forms;
using quadaTro.Forms.Panels;
using Xunit;

namespace quadaTro.Tests.Panels;

/// <summary>The rules the panel jobs rest on: profile matching and files, window bounds, community conflicts, the capture's own states.</summary>
[Collection("License")]
public sealed class PanelRulesTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
    /// removes it.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-panelrules-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Theory]
    [InlineData("", "Airbus A320", false)]          // a blank pattern matches nothing
    [InlineData("a320", "Airbus A320neo", true)]    // case is ignored
    [InlineData("^Boeing", "Airbus A320", false)]
    [InlineData("A3[", "Airbus A320", false)]       // an invalid expression is no match, not an error
    public void An_aircraft_pattern_matches_the_same_in_the_store_and_the_layouts(string pattern, string title, bool matches)
    {
        var profiles = new PanelProfiles(dir);
        var profile = profiles.Create("p");
        profile.AircraftPattern = pattern;
        Assert.Equal(matches, PanelLayouts.AircraftMatches(profile, title));
        // The same pattern must give the same answer through both paths.
        Assert.Equal(matches ? profile : null, profiles.MatchForAircraft(title));
    }

    [Fact]
    public void The_first_matching_profile_wins_and_an_empty_title_matches_none()
    {
        var profiles = new PanelProfiles(dir);
        // ".*" is created first and matches every title, so "airbus" is never reached. Even ".*"
        // does not match an empty title.
        profiles.Create("any").AircraftPattern = ".*";
        profiles.Create("airbus").AircraftPattern = "Airbus";
        Assert.Equal("any", profiles.MatchForAircraft("Airbus A320").Name);
        Assert.Null(profiles.MatchForAircraft(""));
    }

    [Theory]
    [InlineData("not json")]
    [InlineData("[1, 2]")]
    [InlineData("null")]
    public void An_import_that_is_no_profile_is_refused(string text)
    {
        var profiles = new PanelProfiles(dir);
        Assert.Null(profiles.Import(text));
        Assert.Empty(profiles.Profiles);
    }

    [Fact]
    public void An_imported_export_becomes_a_second_profile_and_never_replaces_the_first()
    {
        var profiles = new PanelProfiles(dir);
        var original = profiles.Create("Glass");
        original.Templates.Add(new PanelTemplate { Id = "t1", Name = "Main", CanvasWidth = 1280, CanvasHeight = 720 });
        var copy = profiles.Import(profiles.Export(original.Id));
        Assert.NotEqual(original.Id, copy.Id);
        Assert.Equal(("Glass", 1280), (copy.Name, copy.Templates.Single().CanvasWidth));
        // A fresh read of the folder sees two profiles, so an import is saved at once.
        Assert.Equal(2, new PanelProfiles(dir).Profiles.Count);
    }

    [Fact]
    public void Only_pictures_are_stored_as_assets_and_only_by_their_plain_name()
    {
        var profiles = new PanelProfiles(dir);
        Assert.Null(profiles.SaveAsset(Encoding.ASCII.GetBytes("<html>"), out var error));
        // The error is a translation key, not display text.
        Assert.Equal("panel.profiles.imageUnsupported", error);
        // The PNG signature followed by two bytes; the signature alone decides the ".png" name.
        var png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0 };
        var name = profiles.SaveAsset(png, out _);
        Assert.EndsWith(".png", name);
        Assert.Equal(png, File.ReadAllBytes(profiles.AssetPath(name)));
        // A name that leaves the asset folder is refused, and so is a name not stored.
        Assert.Null(profiles.AssetPath("../profiles.json"));
        Assert.Null(profiles.AssetPath("missing.png"));
    }

    [Theory]
    [InlineData("#1B1F24", "#1b1f24")]
    [InlineData("abc", "#aabbcc")]
    [InlineData(" Transparent ", "transparent")]
    [InlineData("#12345", null)]
    [InlineData("red", null)]
    public void Background_colours_are_kept_in_their_stored_form(string typed, string stored)
    {
        Assert.Equal(stored != null, PanelColors.TryParse(typed, out var normalized));
        if (stored != null) Assert.Equal(stored, normalized);
    }

    [Fact]
    public void A_template_layout_for_the_web_crops_fragments_and_drops_items_whose_fragment_is_gone()
    {
        var profile = new PanelProfile { Id = "p" };
        profile.Fragments.Add(new PanelFragment { Id = "f1", PanelId = "nd", X = 10, Y = 20, Width = 300, Height = 200 });
        profile.Templates.Add(new PanelTemplate
        {
            Id = "t1",
            Items =
            {
                new PanelTemplateItem { Type = PanelTemplateItemType.Fragment, SourceId = "f1", Width = 150, Height = 100 },
                new PanelTemplateItem { Type = PanelTemplateItemType.Fragment, SourceId = "gone", Width = 10, Height = 10 },
                new PanelTemplateItem { Type = PanelTemplateItemType.Panel, SourceId = "pfd", X = 200, Width = 400, Height = 300 },
            },
        });
        var items = PanelWebLinks.Layout(profile, PanelPlacementType.Template, "t1")["items"].AsArray();
        Assert.Equal(new[] { "nd", "pfd" }, items.Select(i => i["panel"].ToString()));
        // The crop is the fragment's own 300 px width, not the item's 150. The item whose fragment
        // is gone is dropped, and a plain panel item has no crop.
        Assert.Equal(300, (int)items[0]["crop"]["w"]);
        Assert.Null(items[1]["crop"]);
    }

    [Fact]
    public void Community_packages_that_replace_the_base_instruments_are_named()
    {
        void Package(string folder, string title, params string[] paths)
        {
            var path = Path.Combine(dir, folder);
            Directory.CreateDirectory(path);
            // Only the content paths in layout.json are read. A package without a manifest is
            // named by its folder.
            File.WriteAllText(Path.Combine(path, "layout.json"), "{\"content\":[" + string.Join(",", paths.Select(p => "{\"path\":\"" + p + "\",\"size\":1}")) + "]}");
            if (title != null) File.WriteAllText(Path.Combine(path, "manifest.json"), "{\"title\":\"" + title + "\"}");
        }
        Package("a-livery", "A livery", "SimObjects/Airplanes/x/texture/a.dds");
        Package("b-core", "Core tweaks", "html_ui/Pages/VCockpit/Core/VCockpit.js");
        Package("c-instruments", null, "html_ui/Pages/VCockpit/Instruments/Shared/BaseInstrument.js");
        Directory.CreateDirectory(Path.Combine(dir, "d-broken"));
        File.WriteAllText(Path.Combine(dir, "d-broken", "layout.json"), "{");
        // The livery touches no base instrument files, and a layout.json that fails to parse is
        // skipped. A missing folder or null gives an empty list.
        Assert.Equal(new[] { "Core tweaks", "c-instruments" }, PanelCommunityConflicts.Scan(dir));
        Assert.Empty(PanelCommunityConflicts.Scan(Path.Combine(dir, "missing")));
        Assert.Empty(PanelCommunityConflicts.Scan(null));
    }

    [Fact]
    public void Without_a_simulator_the_capture_says_it_is_off_or_stopped_and_delivers_nothing()
    {
        using var scope = new PanelScope();
        var stream = scope.Services.GetRequiredService<IPanelStream>();
        var settings = scope.Store.Current;
        // The capture is off by default, and the text says so.
        Assert.Equal(Tr.T("panel.settings.statusDisabled"), PanelTexts.EngineBlocker(stream, settings));
        SpinWait.SpinUntil(() => stream.Status.Issue == PanelEngineIssue.CaptureDisabled, 5000);
        Assert.False(stream.Status.Running);

        settings.PanelCaptureEnabled = true;
        // Enabling clears the issue, but without a simulator the capture never runs.
        Assert.True(SpinWait.SpinUntil(() => stream.Status.Issue == PanelEngineIssue.None, 5000));
        Assert.False(stream.Status.Running);
        Assert.Equal(Tr.T("panel.viewer.sessionStopped"), PanelTexts.EngineBlocker(stream, settings));
        Assert.Empty(stream.Panels);
        var frames = 0;
        // A subscription and a pointer are accepted without effect, and no frame arrives.
        using (stream.Subscribe("pfd", 30, 85, _ => frames++)) stream.SendPointer("pfd", PanelPointerKind.Down, 1, 1, 1, 0, null);
        Assert.Equal(0, frames);
    }

    [Fact]
    public async Task The_antivirus_check_answers_an_empty_list_where_wmi_cannot_be_asked()
    {
        var found = await PanelAntivirus.ThirdPartyAsync();
        Assert.Empty(found);
        // The same task is returned on every call, so the check runs only once.
        Assert.Same(PanelAntivirus.ThirdPartyAsync(), PanelAntivirus.ThirdPartyAsync());
    }

    [Fact]
    public void Window_bounds_are_kept_per_panel_and_a_lost_window_comes_back_on_screen()
    {
        // The real per-user file; it is saved here and restored in finally.
        var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quadaTro", "data", "panels", "window-bounds.json");
        var before = File.Exists(file) ? File.ReadAllBytes(file) : null;
        // The private static cache; setting it to null forces a fresh read from the file.
        var cache = typeof(PanelWindowBounds).GetField("map", BindingFlags.NonPublic | BindingFlags.Static);
        using var scope = new PanelScope();
        try
        {
            var id = "bounds-" + Guid.NewGuid().ToString("N");
            var placed = new Rectangle(100, 120, 500, 400);
            var viewer = WindowManager.Show(PanelViewerWindow.Key, new PanelViewerWindow.Args(id, placed));
            Application.DoEvents();
            viewer.Bounds = new Rectangle(150, 160, 520, 410);
            viewer.Close();
            Assert.Contains(id, File.ReadAllText(file));

            // A fresh read of the file (as at the next start) puts the viewer back where it was closed.
            cache.SetValue(null, null);
            var again = WindowManager.Show(PanelViewerWindow.Key, new PanelViewerWindow.Args(id));
            Assert.Equal(new Rectangle(150, 160, 520, 410), again.Bounds);
            again.Close();

            // Nothing is kept for an empty size; a rectangle off every screen is centred on the primary one.
            PanelWindowBounds.Set(PanelWindowBounds.ViewerKey(id), new Rectangle(5, 5, 0, 10));
            Assert.Equal(new Rectangle(150, 160, 520, 410), PanelWindowBounds.Get(PanelWindowBounds.ViewerKey(id), Size.Empty));
            var work = Screen.PrimaryScreen.WorkingArea;
            // The fallback size is used and centred in the working area: on 1920×1040 at 0,0 that
            // is (860, 470, 200, 100).
            var lost = PanelWindowBounds.Sanitize(new Rectangle(-5000, -5000, 50, 40), new Size(200, 100));
            Assert.Equal(new Rectangle(work.Left + (work.Width - 200) / 2, work.Top + (work.Height - 100) / 2, 200, 100), lost);
        }
        finally
        {
            if (before != null) File.WriteAllBytes(file, before); else File.Delete(file);
            cache.SetValue(null, null);
        }
    }

    [Fact]
    public void A_captured_layout_notices_when_its_windows_drift()
    {
        using var scope = new PanelScope();
        var profile = scope.Profiles.Create("Layout");
        // A unique id keeps the saved bounds of this viewer apart from other runs.
        var viewer = PanelLayouts.OpenViewer(new PanelViewerWindow.Args("pfd-" + Guid.NewGuid().ToString("N"), new Rectangle(60, 60, 400, 300)));
        Application.DoEvents();
        // One open window is captured, and the layout is saved with the aircraft title.
        Assert.Equal(1, PanelLayouts.Capture(scope.Profiles, profile, "Airbus A320"));
        Assert.False(PanelLayouts.HasDrift(profile));
        // Moving the window 20 px from where it was captured counts as drift.
        viewer.Bounds = new Rectangle(80, 60, 400, 300);
        Assert.True(PanelLayouts.HasDrift(profile));
        Assert.Equal("Airbus A320", new PanelProfiles(Path.Combine(scope.Dir, "panels")).Find(profile.Id).Layout.Aircraft);
        PanelLayouts.CloseAll();
        Assert.Equal(0, PanelLayouts.OpenCount(profile));
    }
}
