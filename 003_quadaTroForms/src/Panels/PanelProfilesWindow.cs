/*
 * Edits panel profiles and their window layouts. A left card lists the profiles. The right side
 * has four tabs: fragment cropping, template composition, window layout capture and per-profile
 * settings. ShowPage clears the page and dispatches on the tab index to a builder, which tells the
 * feed hub which panel ids it needs and may install an onPoll hook. A one-second timer runs Poll,
 * which rebuilds the list when the aircraft or its matching profile changes and then runs that
 * hook. Editors change profile objects in place and persist through SaveQuiet, which mutes this
 * window's own Changed handler so the page is not rebuilt mid-edit.
 */
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Web;
using quadaTro.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;

namespace quadaTro.Forms.Panels
{
    /// <summary>
    /// パネルプロファイル（フラグメント・テンプレート・レイアウト）を管理する画面。
    /// </summary>
    [global::quadaTro.Forms.Window("panel-profiles")]
    public sealed class PanelProfilesWindow : ToolWindow
    {
        /// <summary>
        /// Same string as the Window attribute on the class.
        /// </summary>
        public const string Key = "panel-profiles";
        private readonly IPanelProfiles profiles;
        private readonly IPanelStream stream;
        private readonly ISimHost sim;
        private readonly IWebAccess web;
        private readonly Core.Settings.UserSettings settings;
        private readonly PanelFeedHub feeds;
        /// <summary>
        /// WinForms timer, so Tick runs on the UI thread. It is started in the constructor, stopped
        /// in OnFormClosed and disposed in Dispose.
        /// </summary>
        private readonly System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 1000 };
        private readonly ScrollStack profileList;
        private readonly SkTabStrip tabs;
        private readonly Flex page;
        /// <summary>
        /// Selected profile id, or null when there are no profiles. It is re-resolved through
        /// Profile on every use, so a profile deleted elsewhere reads as null.
        /// </summary>
        private string profileId;
        /// <summary>
        /// Remembered fragment selection for the fragments tab. When it no longer matches,
        /// BuildFragments falls back to the first fragment and writes that id back.
        /// </summary>
        private string fragmentId;
        /// <summary>
        /// Remembered template selection. It follows the same fallback rule as fragmentId, and
        /// Select clears both ids.
        /// </summary>
        private string templateId;
        /// <summary>
        /// Last "aircraft|matchedProfileId" key seen by Poll. It starts empty and the key always
        /// contains "|", so the first Poll always rebuilds the list.
        /// </summary>
        private string listKey = "";
        /// <summary>
        /// True only while SaveQuiet is saving, so OnProfilesChanged ignores notifications this
        /// window caused itself.
        /// </summary>
        private bool quiet;
        /// <summary>
        /// Per-tab refresh hook set by the page builders and cleared by ShowPage. It runs at the
        /// end of every Poll.
        /// </summary>
        private Action onPoll;

        /// <summary>
        /// Builds the window shell, then subscribes to profile changes, starts the timer, selects
        /// the first profile and renders the list and page. Poll is called once directly so the
        /// list and page hooks do not wait a full second.
        /// </summary>
        public PanelProfilesWindow(
            IPanelProfiles profiles, IPanelStream stream, ISimHost sim, IWebAccess web, SettingsStore store)
        {
            this.profiles = profiles;
            this.stream = stream;
            this.sim = sim;
            this.web = web;
            // Only the Current settings object is kept. Its properties are read live on each poll
            // and each link build.
            settings = store.Current;
            // The feed hub wraps the panel stream. Builders call Keep with the panel ids they
            // display and Get to obtain a frame source, and Poll switches it live with SetLive.
            feeds = new PanelFeedHub(stream);
            LockedTitle = "quadaTro Panel Profiles";
            TitleKey = "panel.settings.profiles";
            ResizableBorder = true;
            SetDesignSize(1080, 700, false);
            // The minimum size is given in design pixels and scaled to the window's DPI through
            // SkDpi.Px.
            MinimumSize = new Size(SkDpi.Px(this, 760), SkDpi.Px(this, 480));
            profileList = Layouts.VStack(4);
            var add = Ui.Primary("panel.settings.newProfile", "AddOutline");
            // The new profile is named after the current count plus one, so with two profiles it
            // gets n = 3. After deletions this can repeat an existing name.
            add.Click += (s, e) => Select(profiles.Create(Tr.F("panel.profiles.profileN", ("n", (profiles.Profiles.Count + 1).ToString()))).Id);
            var duplicate = Ui.Button("panel.settings.duplicate", "CopyOutline");
            duplicate.Click += (s, e) =>
            {
                var src = Profile;
                // Duplicate may yield null, and Select ignores a null id, so a failed duplicate
                // leaves the selection unchanged.
                if (src != null) Select(profiles.Duplicate(src.Id, src.Name + " (" + Tr.T("panel.settings.duplicate") + ")")?.Id);
            };
            var delete = Ui.Danger("panel.settings.deleteProfile", "TrashOutline");
            delete.Click += (s, e) => DeleteProfile();
            var import = Ui.Button("panel.settings.importProfile", "DownloadOutline");
            import.Click += (s, e) => ImportProfile();
            var export = Ui.Button("panel.settings.exportProfile", "ShareOutline");
            export.Click += (s, e) => ExportProfile();
            var copies = new Flex { Horizontal = true, Gap = 4 };
            copies.Add(duplicate, FlexSize.Fill(1)).Add(delete, FlexSize.Fill(1));
            var json = new Flex { Horizontal = true, Gap = 4 };
            json.Add(import, FlexSize.Fill(1)).Add(export, FlexSize.Fill(1));
            var card = new Card { Title = "panel.settings.myProfiles" };
            card.Body.ChildSize = FlexSize.Content;
            var listColumn = new Flex { Gap = 6 };
            // The profile list takes the remaining height; the three button rows below it are 27
            // px each.
            listColumn.Add(profileList, FlexSize.Fill(1))
                      .Add(add, FlexSize.Px(27))
                      .Add(copies, FlexSize.Px(27))
                      .Add(json, FlexSize.Px(27));
            card.Body.Add(listColumn, FlexSize.Fill(1));
            tabs = new SkTabStrip();
            // The order of these four items fixes the indices used by the switch in ShowPage: 1
            // templates, 2 layout, 3 settings, anything else fragments.
            tabs.SetItems(new UiText[] { "panel.settings.tabFragments", "panel.settings.tabTemplates", "panel.settings.tabLayout", "panel.settings.tabSettings" });
            tabs.SelectedChanged += (s, i) => ShowPage();
            page = new Flex();
            var main = new Flex { Gap = 6 };
            main.Add(tabs, FlexSize.Px(30)).Add(page, FlexSize.Fill(1));
            var split = new Flex { Horizontal = true, Gap = 8 };
            split.Add(card, FlexSize.Px(250)).Add(main, FlexSize.Fill(1));
            Body.Add(split, FlexSize.Fill(1));
            profiles.Changed += OnProfilesChanged;
            poll.Tick += (s, e) => Poll();
            poll.Start();
            // Initial selection is the first profile, or null when the collection is empty.
            profileId = profiles.Profiles.FirstOrDefault()?.Id;
            RebuildList();
            ShowPage();
            Poll();
        }

        /// <summary>
        /// Looks the profile up on every access rather than caching it, so a stale id yields null
        /// instead of a removed object.
        /// </summary>
        private PanelProfile Profile => profileId == null ? null : profiles.Find(profileId);

        private void OnProfilesChanged(object sender, EventArgs e)
        {
            // Changes raised by SaveQuiet are skipped, so an editor the user is typing in is not
            // torn down. Notifications that arrive after disposal are ignored as well.
            if (quiet || IsDisposed) return;
            // When the selected profile is gone, for example after DeleteProfile cleared
            // profileId, the selection falls back to the first remaining profile.
            if (Profile == null) profileId = profiles.Profiles.FirstOrDefault()?.Id;
            RebuildList();
            ShowPage();
        }

        private void SaveQuiet()
        {
            // The finally block resets the flag even if Save throws, so later external changes are
            // still handled.
            quiet = true;
            try { profiles.Save(); }
            finally { quiet = false; }
            // Redraws the page so labels bound through UiText.From pick up the values just edited.
            page.InvalidateVisual();
        }

        private void Select(string id)
        {
            // A null id comes from a failed Duplicate or Create; the current selection is kept.
            if (id == null) return;
            profileId = id;
            // Both sub-selections are cleared so the new profile opens on its first fragment and
            // first template.
            fragmentId = templateId = null;
            RebuildList();
            ShowPage();
        }

        private void RebuildList()
        {
            profileList.Clear();
            // The aircraft title counts only while the simulator is running; otherwise it is empty
            // and no active profile is computed.
            string aircraft = sim.Running ? sim.AircraftTitle ?? "" : "";
            var active = aircraft.Length > 0 ? profiles.MatchForAircraft(aircraft) : null;
            foreach (var p in profiles.Profiles)
            {
                string id = p.Id;
                var pick = Ui.Button(UiText.Raw(p.Name), "LayersOutline");
                pick.Selected = id == profileId;
                pick.Click += (s, e) => Select(id);
                // Info line, e.g. "3 fragments · 2 templates · A320 · window layout 4" when a
                // pattern and a layout with 4 placements are set.
                string info = p.Fragments.Count + " " + Tr.T("panel.settings.fragmentsCount") + " · "
                            + p.Templates.Count + " " + Tr.T("panel.settings.templatesCount");
                if (!string.IsNullOrWhiteSpace(p.AircraftPattern)) info += " · " + p.AircraftPattern;
                if (p.Layout != null) info += " · " + Tr.T("panel.settings.windowLayout") + " " + p.Layout.Placements.Count;
                // Every profile whose pattern matches gets the match tag. Only the single profile
                // returned by MatchForAircraft also gets the active prefix, which is added in
                // front of it.
                if (PanelLayouts.AircraftMatches(p, aircraft)) info = Tr.T("panel.profiles.matchTag") + " · " + info;
                if (active == p) info = "● " + Tr.T("panel.profiles.active") + " · " + info;
                var infoLabel = Ui.Muted(UiText.Raw(info), 9, false);
                var column = new Flex { Gap = 1 };
                column.Add(pick, FlexSize.Px(27), 0).Add(infoLabel, FlexSize.Px(16), 0);
                // Each entry is 44 px: a 27 px button, a 1 px gap and a 16 px info line.
                profileList.Add(column, FlexSize.Px(44));
            }
            // When no profiles exist, the hint is the only content.
            if (profiles.Profiles.Count == 0)
                profileList.Add(Ui.Muted("panel.settings.noProfileHint", 10, true));
        }

        private void Poll()
        {
            // An empty title stands for "no aircraft". MatchForAircraft is still called with it so
            // the key reflects its result.
            string aircraft = sim.Running ? sim.AircraftTitle ?? "" : "";
            // Example key "A320 Neo|p1". Any change in the title or the matched profile triggers
            // one list rebuild; an unchanged key costs nothing.
            string key = aircraft + "|" + profiles.MatchForAircraft(aircraft)?.Id;
            if (key != listKey)
            {
                listKey = key;
                RebuildList();
            }
            // Frames are streamed only while panel capture is enabled in settings and the stream
            // reports it is running.
            feeds.SetLive(settings.PanelCaptureEnabled && stream.Status.Running);
            // Lets the current tab refresh live values once per second.
            onPoll?.Invoke();
        }

        private void ShowPage()
        {
            // The previous hook is dropped before building, so closures bound to discarded
            // controls stop running.
            page.Clear();
            onPoll = null;
            var p = Profile;
            if (p == null)
            {
                // Without a profile no panel feeds are needed, and the placeholder is shown
                // instead of any tab.
                feeds.Keep(Enumerable.Empty<string>());
                var g = new Flex { Gap = 6, AlignCenter = true, ChildSize = FlexSize.Content };
                g.Add(Ui.Label("panel.settings.noProfile", 12, true),
                      Ui.Muted("panel.settings.noProfileHint", 10, true));
                page.Add(g, FlexSize.Fill(1), 0f);
                return;
            }
            // Index 0 and any unexpected index both land on the fragments tab.
            switch (tabs.SelectedIndex)
            {
                case 1: BuildTemplates(p); break;
                case 2: BuildLayout(p); break;
                case 3: BuildSettings(p); break;
                default: BuildFragments(p); break;
            }
        }

        private IReadOnlyList<PanelInfo> Panels => stream.Panels;

        /// <summary>
        /// Falls back to the raw id when the panel is not in the current stream list.
        /// </summary>
        private string PanelName(string id) => Panels.FirstOrDefault(x => x.Id == id)?.Name ?? id;

        // ------------------------------------------------------------- フラグメント

        private void BuildFragments(PanelProfile p)
        {
            // Uses the remembered fragment if it still exists in this profile, otherwise the first
            // fragment, otherwise null.
            var frag = p.Fragments.FirstOrDefault(f => f.Id == fragmentId) ?? p.Fragments.FirstOrDefault();
            fragmentId = frag?.Id;
            // With PanelHideEmptyPanels on, only panels with GpuMatched are offered as crop
            // sources. The resulting list is the snapshot the dropdown indices refer to.
            var panels = (settings.PanelHideEmptyPanels
                    ? Panels.Where(x => x.GpuMatched)
                    : Panels).ToList();
            var source = new SkSelect();
            source.SetOptions(panels.Select(x => UiText.Raw(x.Name)), panels.Count > 0 ? 0 : -1);
            var create = Ui.Primary("panel.settings.newFragment", "CropOutline");
            create.Enabled = panels.Count > 0;
            create.Click += (s, e) =>
            {
                // Guards against an empty dropdown (index -1) or an index outside the snapshot.
                if (source.SelectedIndex < 0 || source.SelectedIndex >= panels.Count) return;
                var pi = panels[source.SelectedIndex];
                // A new fragment covers the whole source panel from the origin. Max(1) keeps a
                // zero-size panel from producing a zero-size crop.
                var f = new PanelFragment
                {
                    Id = profiles.NewId("frag"),
                    Name = pi.Name,
                    PanelId = pi.Id,
                    X = 0,
                    Y = 0,
                    Width = Math.Max(1, pi.Width),
                    Height = Math.Max(1, pi.Height)
                };
                p.Fragments.Add(f);
                fragmentId = f.Id;
                SaveQuiet();
                // Rebuilding the page shows the new fragment selected, because fragmentId now
                // points at it.
                ShowPage();
            };
            var create2 = new Flex { Gap = 6 };
            create2.Add(Ui.Label("panel.settings.sourcePanel", 11, false), FlexSize.Px(18))
                   .Add(source, FlexSize.Px(26))
                   .Add(create, FlexSize.Px(27))
                   .Add(FragmentList(p), FlexSize.Fill(1));
            SkElement body;
            if (frag == null)
            {
                feeds.Keep(Enumerable.Empty<string>());
                body = Ui.Muted("panel.settings.noFragments", 10, true);
            }
            else
            {
                // Only the selected fragment's source panel is requested from the feed hub.
                feeds.Keep(new[] { frag.PanelId });
                var pi = Panels.FirstOrDefault(x => x.Id == frag.PanelId);
                var editor = new CropEditor
                {
                    Source = feeds.Get(frag.PanelId),
                    PanelSize = pi != null ? new Size(pi.Width, pi.Height) : new Size(frag.X + frag.Width, frag.Y + frag.Height),
                    Rect = new RectangleF(frag.X, frag.Y, frag.Width, frag.Height),
                    Others = p.Fragments.Where(f => f != frag && f.PanelId == frag.PanelId)
                        .Select(f => (f.Id, f.Name, new RectangleF(f.X, f.Y, f.Width, f.Height))).ToList()
                };
                // Picking another fragment in the editor switches the selection and rebuilds the
                // page around it.
                editor.OtherPicked += id => { fragmentId = id; ShowPage(); };
                // Set while RectChanging writes into the number boxes, so their ValueChanged
                // handlers do not write back into the fragment mid-drag.
                bool syncing = false;
                SkNumberBox nx = null, ny = null, nw = null, nh = null;
                // Reads all four boxes, so it relies on every box already being assigned; they are
                // assigned before any value change can fire. Width and height are clamped to at
                // least 1, and the result is saved on every number change.
                Action sync = () =>
                {
                    if (syncing) return;
                    frag.X = (int)nx.Value;
                    frag.Y = (int)ny.Value;
                    frag.Width = Math.Max(1, (int)nw.Value);
                    frag.Height = Math.Max(1, (int)nh.Value);
                    editor.Rect = new RectangleF(frag.X, frag.Y, frag.Width, frag.Height);
                    SaveQuiet();
                };
                // X and Y range over 0..16384; width and height over 1..16384.
                nx = Number(0, 16384, frag.X, v => sync());
                ny = Number(0, 16384, frag.Y, v => sync());
                nw = Number(1, 16384, frag.Width, v => sync());
                nh = Number(1, 16384, frag.Height, v => sync());
                // During a drag only the boxes mirror the editor's rectangle. The fragment itself
                // is written on RectCommitted.
                editor.RectChanging += (s, e) =>
                {
                    syncing = true;
                    nx.Value = (decimal)editor.Rect.X;
                    ny.Value = (decimal)editor.Rect.Y;
                    nw.Value = (decimal)editor.Rect.Width;
                    nh.Value = (decimal)editor.Rect.Height;
                    syncing = false;
                };
                // On commit the float rectangle is truncated to ints and stored, then saved.
                editor.RectCommitted += (s, e) =>
                {
                    frag.X = (int)editor.Rect.X;
                    frag.Y = (int)editor.Rect.Y;
                    frag.Width = (int)editor.Rect.Width;
                    frag.Height = (int)editor.Rect.Height;
                    SaveQuiet();
                };
                // The name is written on every keystroke; TextInput saves on blur or submit.
                var name = TextInput(frag.Name, v => frag.Name = v);
                var canvas = Ui.Button("panel.profiles.openCanvas", "OpenOutline");
                canvas.Click += (s, e) => PanelLayouts.OpenCanvas(new PanelCanvasWindow.Args(p.Id, PanelPlacementType.Fragment, frag.Id));
                var delete = Ui.Danger("panel.profiles.deleteFragment", "TrashOutline");
                // After confirmation the fragment is removed, and so is every template item that
                // uses it as a fragment source. Clearing fragmentId makes the rebuilt page show
                // the first remaining fragment.
                delete.Click += (s, e) =>
                {
                    if (!ConfirmDelete(frag.Name)) return;
                    p.Fragments.Remove(frag);
                    foreach (var tpl in p.Templates)
                        tpl.Items.RemoveAll(i => i.Type == PanelTemplateItemType.Fragment && i.SourceId == frag.Id);
                    fragmentId = null;
                    SaveQuiet();
                    ShowPage();
                };
                var head = new Flex { Horizontal = true, Gap = 6 };
                head.Add(Ui.Label("panel.settings.name", 11, false), FlexSize.Content)
                    .Add(name, FlexSize.Fill(1), 26).Add(canvas, FlexSize.Content).Add(CopyLinkButton(p, PanelPlacementType.Fragment, frag.Id), FlexSize.Content).Add(delete, FlexSize.Content);
                var row = new Flex { Horizontal = true, Gap = 10 };
                row.Add(Ui.Label("panel.settings.cropRect", 11, false), FlexSize.Content)
                   .Add(Labeled(UiText.Raw("X"), nx, 90), FlexSize.Content).Add(Labeled(UiText.Raw("Y"), ny, 90), FlexSize.Content)
                   .Add(Labeled(UiText.Raw("W"), nw, 90), FlexSize.Content).Add(Labeled(UiText.Raw("H"), nh, 90), FlexSize.Content);
                // The caption is evaluated when drawn, so a panel renamed in the stream shows up;
                // onPoll below redraws it every second.
                var src = Ui.Muted(UiText.From(() => Tr.T("panel.settings.sourcePanel") + ": " + PanelName(frag.PanelId)), 10, false);
                var edit = new Flex { Gap = 6 };
                edit.Add(head, FlexSize.Px(28)).Add(row, FlexSize.Px(28)).Add(src, FlexSize.Px(18))
                    .Add(editor, FlexSize.Fill(1)).Add(Ui.Muted("panel.settings.editorHint", 10, false), FlexSize.Px(18));
                body = edit;
                onPoll = () => src.InvalidateVisual();
            }
            var split = new Flex { Horizontal = true, Gap = 8 };
            // The left column is a fixed 220 px: source picker, create button and grouped fragment
            // list.
            split.Add(create2, FlexSize.Px(220)).Add(body, FlexSize.Fill(1));
            page.Add(split, FlexSize.Fill(1));
        }

        /// <summary>
        /// Groups fragments by source panel, in order of first appearance. Each group gets a header
        /// with the panel name, and each entry's detail reads like "(10, 20)  300 × 200". Clicking
        /// an entry selects it and rebuilds the page.
        /// </summary>
        private ScrollStack FragmentList(PanelProfile p)
        {
            var list = Layouts.VStack(4);
            foreach (var group in p.Fragments.GroupBy(f => f.PanelId))
            {
                list.Add(Ui.Label(UiText.Raw(PanelName(group.Key)), 10, true), FlexSize.Px(18));
                foreach (var f in group)
                    AddEntry(list, f, x => x.Name, x => "(" + x.X + ", " + x.Y + ")  " + x.Width + " × " + x.Height,
                        x => x.Id == fragmentId, x => { fragmentId = x.Id; ShowPage(); });
            }
            return list;
        }

        // ------------------------------------------------------------- テンプレート

        private void BuildTemplates(PanelProfile p)
        {
            // Same fallback as fragments: the remembered template, else the first, else null.
            var tpl = p.Templates.FirstOrDefault(t => t.Id == templateId) ?? p.Templates.FirstOrDefault();
            templateId = tpl?.Id;
            var create = Ui.Primary("panel.settings.newTemplate", "AddOutline");
            create.Click += (s, e) =>
            {
                // Named from count plus one, e.g. the third template gets n = 3.
                var t = new PanelTemplate { Id = profiles.NewId("tpl"), Name = Tr.F("panel.profiles.templateN", ("n", (p.Templates.Count + 1).ToString())) };
                p.Templates.Add(t);
                templateId = t.Id;
                SaveQuiet();
                ShowPage();
            };
            var left = new Flex { Gap = 6 };
            // Detail text per template, e.g. "1024 × 768 · 3 items".
            left.Add(create, FlexSize.Px(27)).Add(List(p.Templates, t => t.Name, t => t.CanvasWidth + " × " + t.CanvasHeight + " · " + t.Items.Count + " " + Tr.T("panel.profiles.itemsUnit"), t => t.Id == templateId, t => { templateId = t.Id; ShowPage(); }), FlexSize.Fill(1));
            SkElement body;
            if (tpl == null)
            {
                // No template means no feeds are needed.
                feeds.Keep(Enumerable.Empty<string>());
                body = Ui.Muted("panel.settings.noTemplates", 10, true);
            }
            else
                body = BuildTemplateEditor(p, tpl);
            var split = new Flex { Horizontal = true, Gap = 8 };
            split.Add(left, FlexSize.Px(220)).Add(body, FlexSize.Fill(1));
            page.Add(split, FlexSize.Fill(1));
        }

        /// <summary>
        /// Builds the editor for one template. The canvas editor, the library of panels and
        /// fragments, and the selected-item row all act on the same tpl.Items list, and each add or
        /// remove re-keeps the feeds and rebinds the editor.
        /// </summary>
        private SkElement BuildTemplateEditor(PanelProfile p, PanelTemplate tpl)
        {
            // Maps each item to the panel it streams from. Panel items use SourceId directly;
            // fragment items use their fragment's PanelId, or "" when that fragment no longer
            // exists.
            feeds.Keep(tpl.Items.Select(it => it.Type == PanelTemplateItemType.Panel
                ? it.SourceId
                : p.Fragments.FirstOrDefault(f => f.Id == it.SourceId)?.PanelId ?? ""));
            var editor = new TemplateEditor();
            // The editor receives the profile, the template, a frame lookup through the feed hub
            // and the panel name lookup.
            editor.Bind(p, tpl, feeds.Get, PanelName);
            editor.BackgroundImage = PanelImages.Get(profiles, tpl.BackgroundImage);
            var name = TextInput(tpl.Name, v => tpl.Name = v);
            // Canvas width and height range over 100..16384 in steps of 10. Each change redraws
            // the editor and saves.
            var cw = Number(100, 16384, tpl.CanvasWidth, v => { tpl.CanvasWidth = (int)v; editor.InvalidateVisual(); SaveQuiet(); }, 10);
            var ch = Number(100, 16384, tpl.CanvasHeight, v => { tpl.CanvasHeight = (int)v; editor.InvalidateVisual(); SaveQuiet(); }, 10);
            var bgError = Ui.Tag("panel.profiles.colorInvalid", Kind.Danger);
            bgError.Visible = false;
            // Text is validated with PanelColors.TryParse. Only a valid value is stored, in its
            // normalized form, so invalid input keeps the previous color and shows the error tag.
            var bg = TextInput(tpl.BackgroundColor, v =>
            {
                bool valid = PanelColors.TryParse(v, out string normalized);
                // Visibility and layout are touched only when the error state flips, avoiding a
                // remeasure on every keystroke.
                if (bgError.Visible == valid) { bgError.Visible = !valid; page.InvalidateMeasure(); }
                if (!valid) return;
                tpl.BackgroundColor = normalized;
                editor.InvalidateVisual();
            }, UiText.Raw("#000000"));
            var swatches = new Flex { Horizontal = true, Gap = 3 };
            // Preset swatches bypass parsing and write the value directly. "transparent" is drawn
            // as a checkerboard by Swatch.
            foreach (string c in new[] { "transparent", "#000000", "#1b1f24", "#3a3f47", "#ffffff", "#0b2340", "#12301c", "#3b1010" })
            {
                var sample = new Swatch(c) { ToolTip = UiText.Raw(c) };
                sample.Click += (s, e) => { tpl.BackgroundColor = c; bg.Text = c; bgError.Visible = false; editor.InvalidateVisual(); SaveQuiet(); };
                swatches.Add(sample, FlexSize.Px(18), 18);
            }
            var head = new Flex { Horizontal = true, Gap = 10 };
            head.Add(Ui.Label("panel.settings.name", 11, false), FlexSize.Content).Add(name, FlexSize.Fill(1), 26)
                .Add(Ui.Label("panel.settings.canvasSize", 11, false), FlexSize.Content).Add(cw, FlexSize.Px(96), 26)
                .Add(Ui.Label(UiText.Raw("×"), 11, false), FlexSize.Content).Add(ch, FlexSize.Px(96), 26)
                .Add(Ui.Label("panel.profiles.background", 11, false), FlexSize.Content).Add(swatches, FlexSize.Content, 18).Add(bg, FlexSize.Px(96), 26).Add(bgError, FlexSize.Content);
            var canvas = Ui.Button("panel.profiles.openCanvas", "OpenOutline");
            canvas.Click += (s, e) => PanelLayouts.OpenCanvas(new PanelCanvasWindow.Args(p.Id, PanelPlacementType.Template, tpl.Id));
            var delete = Ui.Danger("panel.settings.deleteTemplate", "TrashOutline");
            delete.Click += (s, e) =>
            {
                if (!ConfirmDelete(tpl.Name)) return;
                p.Templates.Remove(tpl);
                templateId = null;
                SaveQuiet();
                ShowPage();
            };
            // The caption reads "choose" or "change" depending on whether an image id is set;
            // UiText.From evaluates it at draw time.
            string ImageCaption() =>
                Tr.T(string.IsNullOrEmpty(tpl.BackgroundImage) ? "panel.profiles.bgImage" : "panel.profiles.bgImageChange");
            var chooseImage = Ui.Button(UiText.From(ImageCaption), "ImageOutline");
            var removeImage = Ui.Button("panel.profiles.bgImageRemove", "CloseOutline");
            var fitCanvas = Ui.Button("panel.profiles.bgImageFitCanvas", "ResizeOutline");
            var imageHint = Ui.Muted(default(UiText), 9, false);
            // The remove button shows when an image id is stored. The fit button and hint show
            // when a loaded frame differs from the canvas size. The hint says "smaller" if either
            // side is smaller, else "stretched": 800×600 on 1024×768 is smaller, 2000×500 is
            // smaller, 1920×1080 is stretched.
            Action refreshImage = () =>
            {
                var image = editor.BackgroundImage;
                removeImage.Visible = !string.IsNullOrEmpty(tpl.BackgroundImage);
                bool mismatch = image != null && image.HasFrame && (image.Width != tpl.CanvasWidth || image.Height != tpl.CanvasHeight);
                fitCanvas.Visible = imageHint.Visible = mismatch;
                if (mismatch)
                    imageHint.Text = UiText.Raw(Tr.F(image.Width < tpl.CanvasWidth || image.Height < tpl.CanvasHeight
                        ? "panel.profiles.bgImageSmaller" : "panel.profiles.bgImageStretched",
                        ("w", image.Width.ToString()), ("h", image.Height.ToString())));
                page.InvalidateMeasure();
            };
            chooseImage.Click += (s, e) =>
            {
                using var dialog = new OpenFileDialog
                {
                    Filter = Tr.T("panel.profiles.bgImageFilter") + "|*.png;*.jpg;*.jpeg;*.webp;*.gif"
                };
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                byte[] data;
                try
                {
                    // The size is checked before reading; anything over 10485760 bytes (10 MiB) is
                    // refused without loading it.
                    if (new FileInfo(dialog.FileName).Length > 10485760)
                    {
                        Dialogs.Error(Tr.T("panel.profiles.bgImage"), Tr.T("panel.profiles.imageTooLarge"), this);
                        return;
                    }
                    data = File.ReadAllBytes(dialog.FileName);
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    Dialogs.Error(Tr.T("panel.profiles.bgImage"), ex.Message, this);
                    return;
                }
                // SaveAsset returns null on failure and supplies a translation key for the
                // message.
                string id = profiles.SaveAsset(data, out string error);
                if (id == null)
                {
                    Dialogs.Error(Tr.T("panel.profiles.bgImage"), Tr.T(error), this);
                    return;
                }
                tpl.BackgroundImage = id;
                editor.BackgroundImage = PanelImages.Get(profiles, id);
                SaveQuiet();
                refreshImage();
            };
            removeImage.Click += (s, e) =>
            {
                // An empty string means "no image" for the IsNullOrEmpty checks elsewhere.
                tpl.BackgroundImage = "";
                editor.BackgroundImage = null;
                SaveQuiet();
                refreshImage();
            };
            // Sets the canvas to the image's pixel size, floored at 100 to match the boxes'
            // minimum. A 64×64 image therefore gives a 100×100 canvas and the mismatch hint stays.
            fitCanvas.Click += (s, e) =>
            {
                var image = editor.BackgroundImage;
                if (image == null || !image.HasFrame) return;
                tpl.CanvasWidth = Math.Max(100, image.Width);
                tpl.CanvasHeight = Math.Max(100, image.Height);
                cw.Value = tpl.CanvasWidth;
                ch.Value = tpl.CanvasHeight;
                editor.InvalidateVisual();
                SaveQuiet();
                refreshImage();
            };
            var imageRow = new Flex { Horizontal = true, Gap = 6 };
            imageRow.Add(chooseImage, FlexSize.Content).Add(removeImage, FlexSize.Content)
                    .Add(imageHint, FlexSize.Fill(1)).Add(fitCanvas, FlexSize.Content);
            var row2 = new Flex { Horizontal = true, Gap = 6 };
            row2.Add(Ui.Muted("panel.profiles.libraryHint", 10, false), FlexSize.Fill(1)).Add(canvas, FlexSize.Content).Add(CopyLinkButton(p, PanelPlacementType.Template, tpl.Id), FlexSize.Content).Add(delete, FlexSize.Content);
            var library = Layouts.VStack(3);
            library.Add(Ui.Label("panel.profiles.libraryPanels", 11, false), FlexSize.Px(18));
            // The library lists every stream panel, without the hide-empty filter used on the
            // fragments tab.
            foreach (var pi in Panels)
            {
                var add = Ui.Button(UiText.Raw(pi.Name), "TvOutline");
                add.Click += (s, e) =>
                {
                    // Adds the panel as an item. The item set then changes, so the feeds are
                    // re-kept and the editor is rebound.
                    AddItem(tpl, PanelTemplateItemType.Panel, pi.Id, pi.Width, pi.Height, editor);
                    feeds.Keep(tpl.Items.Select(it => it.Type == PanelTemplateItemType.Panel
                        ? it.SourceId : p.Fragments.FirstOrDefault(f => f.Id == it.SourceId)?.PanelId ?? ""));
                    editor.Bind(p, tpl, feeds.Get, PanelName);
                };
                library.Add(add, FlexSize.Px(27));
            }
            if (Panels.Count == 0) library.Add(Ui.Muted("panel.settings.noPanels", 9, true));
            library.Add(Ui.Label("panel.profiles.libraryFragments", 11, false), FlexSize.Px(18));
            foreach (var f in p.Fragments)
            {
                var add = Ui.Button(UiText.Raw(f.Name), "CropOutline");
                add.Click += (s, e) =>
                {
                    AddItem(tpl, PanelTemplateItemType.Fragment, f.Id, f.Width, f.Height, editor);
                    feeds.Keep(tpl.Items.Select(it => it.Type == PanelTemplateItemType.Panel
                        ? it.SourceId : p.Fragments.FirstOrDefault(x => x.Id == it.SourceId)?.PanelId ?? ""));
                    editor.Bind(p, tpl, feeds.Get, PanelName);
                };
                library.Add(add, FlexSize.Px(27));
            }
            if (p.Fragments.Count == 0) library.Add(Ui.Muted("panel.settings.noFragments", 9, true));
            // Set while Refresh or Resize writes into the item boxes, so those writes do not call
            // Resize again or change LockAspect.
            bool syncing = false;
            var itemRow = new Flex { Horizontal = true, Gap = 10 };
            SkNumberBox ix = null, iy = null, iw = null, ih = null;
            var lockAspect = new SkCheck { Text = "panel.settings.lockAspect" };
            // X and Y allow negative values, so items may sit partly off the canvas. For X, Y and
            // width edits the width drives the aspect; an unchanged width recomputes the same
            // height.
            ix = Number(-16384, 16384, 0, v => Resize(true)); iy = Number(-16384, 16384, 0, v => Resize(true));
            // Only the height box drives the width when the aspect is locked.
            iw = Number(1, 16384, 1, v => Resize(true)); ih = Number(1, 16384, 1, v => Resize(false));
            // Stores the checkbox on the selected item and ignores the programmatic updates made
            // by Refresh.
            lockAspect.CheckedChanged += (s, v) =>
            {
                if (syncing || editor.Selected == null) return;
                editor.Selected.LockAspect = v;
                SaveQuiet();
            };
            var naturalAspect = Ui.Button("panel.settings.resetAspect", "ResizeOutline");
            // Restores the source's aspect while keeping the width: width 400 on a 1024×768 source
            // gives height round(400·768/1024) = 300. Nothing happens when the source is missing
            // (empty size).
            naturalAspect.Click += (s, e) =>
            {
                var item = editor.Selected;
                if (item == null) return;
                var source = SourceSize(p, item);
                if (source.Width <= 0 || source.Height <= 0) return;
                item.Height = Math.Max(1, (int)Math.Round((double)item.Width * source.Height / source.Width));
                Refresh();
                editor.InvalidateVisual();
                SaveQuiet();
            };
            var remove = Ui.Danger("panel.settings.removeItem", "CloseOutline");
            // Removes the selected item and clears the selection, then re-keeps the feeds and
            // rebinds so a panel no longer used is not requested.
            remove.Click += (s, e) =>
            {
                var item = editor.Selected;
                if (item == null) return;
                tpl.Items.Remove(item);
                editor.Selected = null;
                feeds.Keep(tpl.Items.Select(it => it.Type == PanelTemplateItemType.Panel
                    ? it.SourceId : p.Fragments.FirstOrDefault(f => f.Id == it.SourceId)?.PanelId ?? ""));
                editor.Bind(p, tpl, feeds.Get, PanelName);
                SaveQuiet();
            };
            // Hides the item row when nothing is selected. Otherwise it copies the item's values
            // into the boxes and checkbox under the syncing flag.
            void Refresh()
            {
                var item = editor.Selected;
                itemRow.Visible = item != null;
                if (item == null) return;
                syncing = true;
                ix.Value = item.X; iy.Value = item.Y; iw.Value = item.Width; ih.Value = item.Height;
                lockAspect.Checked = item.LockAspect;
                syncing = false;
            }
            // Applies all four boxes to the selected item. With LockAspect, the other side is
            // derived from the pre-edit ratio: 400×300 with width set to 200 gives height
            // round(200·300/400) = 150, and with height set to 150 gives width 200. The derived
            // value is written back to its box under syncing.
            void Resize(bool widthDriven)
            {
                var item = editor.Selected;
                if (syncing || item == null) return;
                int oldW = item.Width, oldH = item.Height;
                item.X = (int)ix.Value; item.Y = (int)iy.Value;
                item.Width = Math.Max(1, (int)iw.Value); item.Height = Math.Max(1, (int)ih.Value);
                if (item.LockAspect && oldW > 0 && oldH > 0)
                {
                    syncing = true;
                    if (widthDriven) ih.Value = item.Height = Math.Max(1, (int)Math.Round(item.Width * oldH / (double)oldW));
                    else iw.Value = item.Width = Math.Max(1, (int)Math.Round(item.Height * oldW / (double)oldH));
                    syncing = false;
                }
                editor.InvalidateVisual();
                SaveQuiet();
            }
            // Selection and in-progress drags only mirror into the boxes; a finished drag saves.
            editor.SelectionChanged += (s, e) => Refresh();
            editor.ItemChanging += (s, e) => Refresh();
            editor.ItemCommitted += (s, e) => SaveQuiet();
            itemRow.Add(Ui.Label("panel.settings.selected", 11, false), FlexSize.Content)
                .Add(Labeled(UiText.Raw("X"), ix, 90), FlexSize.Content).Add(Labeled(UiText.Raw("Y"), iy, 90), FlexSize.Content)
                .Add(Labeled(UiText.Raw("W"), iw, 90), FlexSize.Content).Add(Labeled(UiText.Raw("H"), ih, 90), FlexSize.Content)
                .Add(lockAspect, FlexSize.Content)
                .Add(naturalAspect, FlexSize.Content)
                .Add(remove, FlexSize.Content);
            // Sets the initial row visibility from the editor's current selection.
            Refresh();
            var edit = new Flex { Horizontal = true, Gap = 6 };
            edit.Add(editor, FlexSize.Fill(1)).Add(library, FlexSize.Px(200));
            var column = new Flex { Gap = 6 };
            // Sets the image buttons and hint before the column is first laid out.
            refreshImage();
            column.Add(head, FlexSize.Px(28)).Add(imageRow, FlexSize.Px(27)).Add(row2, FlexSize.Px(28))
                  .Add(edit, FlexSize.Fill(1)).Add(itemRow, FlexSize.Px(28))
                  .Add(Ui.Muted("panel.settings.editorHint", 10, false), FlexSize.Px(18));
            return column;
        }

        /// <summary>
        /// Natural size of an item's source: the fragment's crop size for fragment items, the
        /// panel's pixel size otherwise. It is SizeF.Empty when the source is missing.
        /// </summary>
        private SizeF SourceSize(PanelProfile p, PanelTemplateItem item)
        {
            if (item.Type == PanelTemplateItemType.Fragment)
            {
                var frag = p.Fragments.FirstOrDefault(f => f.Id == item.SourceId);
                return frag == null ? SizeF.Empty : new SizeF(frag.Width, frag.Height);
            }
            var pi = Panels.FirstOrDefault(x => x.Id == item.SourceId);
            return pi == null ? SizeF.Empty : new SizeF(pi.Width, pi.Height);
        }

        /// <summary>
        /// Sizes a new item to fit within half the canvas in both directions without enlarging it.
        /// On a 1000×800 canvas a 1024×768 panel gives s = min(1, 0.488, 0.521) and becomes
        /// 500×375, while a 200×100 panel stays 200×100. The item is selected after saving; callers
        /// rebind the editor themselves.
        /// </summary>
        private void AddItem(PanelTemplate tpl, PanelTemplateItemType type, string sourceId, int width, int height, TemplateEditor editor)
        {
            double s = Math.Min(1.0, Math.Min(tpl.CanvasWidth / 2.0 / Math.Max(1, width), tpl.CanvasHeight / 2.0 / Math.Max(1, height)));
            var item = new PanelTemplateItem
            {
                Id = profiles.NewId("item"),
                Type = type,
                SourceId = sourceId,
                Width = Math.Max(1, (int)Math.Round(width * s)),
                Height = Math.Max(1, (int)Math.Round(height * s))
            };
            tpl.Items.Add(item);
            SaveQuiet();
            editor.Selected = item;
        }

        // ------------------------------------------------------------- レイアウト

        private void BuildLayout(PanelProfile p)
        {
            // The layout tab shows no panel frames, so no feeds are kept.
            feeds.Keep(Enumerable.Empty<string>());
            var result = Ui.Alert(Kind.Info);
            result.Visible = false;
            var drift = Ui.Alert(Kind.Warning, "panel.profiles.drift");
            var placements = new Card { Title = "panel.profiles.placements" };
            placements.Body.ChildSize = FlexSize.Content;
            var update = Ui.Primary("panel.profiles.updateLayout", "SaveOutline");
            update.Click += (s, e) =>
            {
                // The drift alert's button recaptures the layout but reports only a non-zero
                // count. The plain save button below also warns when nothing was captured.
                int n = PanelLayouts.Capture(profiles, p, sim.AircraftTitle);
                if (n > 0) Result(Kind.Success, Tr.T("panel.settings.layoutSavedCount") + " " + n);
                Lists();
            };
            drift.Trailing = update;
            var screens = Ui.Alert(Kind.Warning, "panel.profiles.screensChangedTitle", "panel.profiles.screensChanged");
            var save = Ui.Primary("panel.settings.captureLayout", "SaveOutline");
            save.Click += (s, e) =>
            {
                int n = PanelLayouts.Capture(profiles, p, sim.AircraftTitle);
                if (n == 0) Result(Kind.Warning, Tr.T("panel.profiles.noOpenWindows"));
                else Result(Kind.Success, Tr.T("panel.settings.layoutSavedCount") + " " + n);
                Lists();
            };
            var run = Ui.Button("panel.settings.runLayout", "PlayOutline");
            // Runs the saved layout, with this window passed as the owner.
            run.Click += (s, e) => PanelLayouts.Run(p, this);
            var wipe = Ui.Button("panel.settings.closeAllWindows", "CloseCircleOutline");
            wipe.Click += (s, e) => PanelLayouts.CloseAll();

            var summary = new FormPanel(190);
            // Summary values are closures, so they reflect the current layout whenever the summary
            // is redrawn.
            summary.AddValue("panel.settings.windowLayout", UiText.From(() => p.Layout == null
                ? Tr.T("panel.profiles.noLayout")
                : Tr.T("panel.settings.layoutSavedCount") + " " + p.Layout.Placements.Count));
            summary.AddValue("panel.profiles.openNow", UiText.From(() => PanelLayouts.OpenCount(p).ToString()));
            summary.AddValue("panel.profiles.layoutAircraft", UiText.From(() => string.IsNullOrEmpty(p.Layout?.Aircraft) ? "—" : p.Layout.Aircraft));
            summary.AddButtons(save, run, wipe);
            var layoutCard = new Card { Title = "panel.settings.windowLayout" };
            layoutCard.Body.Add(Ui.Muted("panel.settings.layoutHint", 10, true), screens, drift, summary, result);

            // 配置イメージ
            var map = new DisplayMap(() => PanelLayouts.OpenWindows()
                .Where(f => f.WindowState != FormWindowState.Minimized)
                .Select(f => ((f.WindowState == FormWindowState.Normal ? f.Bounds : f.RestoreBounds), WindowName(f)))
                .ToList());
            var mapCard = new Card { Title = "panel.profiles.displayMap" };
            mapCard.Body.Add(map, FlexSize.Px(150));

            // 開いている各ウィンドウ（タイトルバーが無くても数値で微調整できる）
            var openCard = new Card { Title = "panel.profiles.openViewers" };
            openCard.Body.ChildSize = FlexSize.Content;
            // Refresh actions for the rows built by OpenWindowRow. They are replaced together with
            // the rows when the set of open windows changes.
            var openRows = new List<Action>();
            string openKey = null;
            // Both alerts start hidden; State shows them when the layout has drift or the screens
            // have changed.
            screens.Visible = drift.Visible = false;

            // Rebuilds the placements card from the saved layout, hiding it when there are none.
            // It iterates a copy, so removing a placement from a row button does not disturb the
            // loop. Removing the last placement sets Layout to null.
            void Lists()
            {
                placements.Body.Clear();
                var items = p.Layout?.Placements ?? new List<PanelLayoutPlacement>();
                placements.Visible = items.Count > 0;
                var form = new FormPanel(190);
                foreach (var item in items.ToList())
                {
                    var remove = Ui.IconButton("TrashOutline", default(UiText), 24);
                    remove.ToolTip = "panel.profiles.removePlacement";
                    remove.Click += (s, e) =>
                    {
                        p.Layout.Placements.Remove(item);
                        if (p.Layout.Placements.Count == 0) p.Layout = null;
                        SaveQuiet();
                        Lists();
                    };
                    var row = new Flex { Horizontal = true, Gap = 6 };
                    row.Add(Ui.Muted(UiText.Raw("(" + item.X + ", " + item.Y + ")  " + item.Width + " × " + item.Height), 10, false), FlexSize.Fill(1))
                        .Add(remove, FlexSize.Px(24), 27);
                    form.AddRow(UiText.From(() => PlacementName(p, item)), row, 240);
                }
                placements.Body.Add(form);
                page.InvalidateMeasure();
            }

            // Enables Run only when a layout exists, and remeasures only when an alert's
            // visibility actually changes.
            void State()
            {
                bool hasLayout = p.Layout != null;
                run.Enabled = hasLayout;
                bool haveDrift = PanelLayouts.HasDrift(p);
                bool screensChanged = PanelLayouts.ScreensChanged(p);
                if (drift.Visible != haveDrift || screens.Visible != screensChanged)
                {
                    drift.Visible = haveDrift;
                    screens.Visible = screensChanged;
                    page.InvalidateMeasure();
                }
                summary.InvalidateVisual();
            }

            // Builds an identity key from the object hash codes of the open windows, e.g. "12|57".
            // Rows are rebuilt only when that set or its order changes, so edits typed into
            // existing rows survive polling.
            Action openRefresh = () =>
            {
                var open = PanelLayouts.OpenWindows().ToList();
                string key = string.Join("|", open.Select(f => RuntimeHelpers.GetHashCode(f)));
                if (key == openKey) return;
                openKey = key;
                openRows.Clear();
                openCard.Body.Clear();
                openCard.Visible = open.Count > 0;
                var rows = new Flex { Gap = 8, ChildSize = FlexSize.Content };
                foreach (var f in open) rows.Add(OpenWindowRow(f, openRows), FlexSize.Px(50));
                openCard.Body.Add(rows);
                page.InvalidateMeasure();
            };

            State();
            openRefresh();
            // Each poll updates the alerts, rebuilds rows if windows opened or closed, syncs each
            // row with its window's bounds and redraws the map.
            onPoll = () =>
            {
                State();
                openRefresh();
                foreach (var row in openRows) row();
                map.InvalidateVisual();
            };
            Lists();
            var stack = Layouts.VStack(8);
            stack.Add(layoutCard, mapCard, openCard, placements);
            page.Add(stack, FlexSize.Fill(1));

            // Shows the result alert with the given kind and text; it starts hidden.
            void Result(Kind kind, string text)
            {
                result.Kind = kind;
                result.Title = UiText.Raw(text);
                result.Visible = true;
                page.InvalidateMeasure();
            }
        }

        /// <summary>
        /// One editable bounds row for an open window. last holds the bounds last shown in the
        /// boxes. Apply is enabled only while the boxes differ from the live bounds.
        /// </summary>
        private SkElement OpenWindowRow(Form window, List<Action> refreshers)
        {
            var last = Bounds();
            bool syncing = false;
            SkNumberBox x = null, y = null, w = null, h = null;
            SkKey apply = null;

            // A window that is not in the Normal state reports its restore rectangle, so the
            // numbers always describe the restored size.
            Rectangle Bounds() => window.WindowState == FormWindowState.Normal ? window.Bounds : window.RestoreBounds;
            Rectangle Wanted() => new(
                (int)x.Value, (int)y.Value, (int)w.Value, (int)h.Value);
            void Sync()
            {
                // Skipped during programmatic writes. Apply also stays disabled once the window is
                // disposed.
                if (!syncing) apply.Enabled = !window.IsDisposed && Wanted() != Bounds();
            }
            // Position ranges over -32768..32767, so monitors left of or above the primary are
            // reachable. Size ranges over 1..32767.
            x = Number(-32768, 32767, last.X, _ => Sync());
            y = Number(-32768, 32767, last.Y, _ => Sync());
            w = Number(1, 32767, last.Width, _ => Sync());
            h = Number(1, 32767, last.Height, _ => Sync());
            apply = Ui.Primary("panel.profiles.applyBounds", "CheckmarkOutline");
            apply.Enabled = false;
            apply.Click += (s, e) =>
            {
                if (window.IsDisposed) return;
                // Restores a minimized or maximized window first, so the new bounds apply to the
                // visible restored window.
                if (window.WindowState != FormWindowState.Normal) window.WindowState = FormWindowState.Normal;
                window.Bounds = Wanted();
                // Reads the bounds back after assignment, since the window may adjust them, and
                // shows the actual result.
                last = Bounds();
                syncing = true;
                x.Value = last.X; y.Value = last.Y; w.Value = last.Width; h.Value = last.Height;
                syncing = false;
                apply.Enabled = false;
            };
            // On each poll, if the window moved or resized on its own, the boxes take its new
            // bounds and any unapplied edits in them are replaced.
            refreshers.Add(() =>
            {
                if (window.IsDisposed) return;
                var now = Bounds();
                if (now == last) return;
                last = now;
                syncing = true;
                x.Value = now.X; y.Value = now.Y; w.Value = now.Width; h.Value = now.Height;
                syncing = false;
                apply.Enabled = false;
            });
            var row = new Flex { Horizontal = true, Gap = 10 };
            row.Add(Labeled(UiText.Raw("X"), x, 90), FlexSize.Content).Add(Labeled(UiText.Raw("Y"), y, 90), FlexSize.Content)
               .Add(Labeled(UiText.Raw("W"), w, 90), FlexSize.Content).Add(Labeled(UiText.Raw("H"), h, 90), FlexSize.Content)
               .Add(apply, FlexSize.Content);
            var col = new Flex { Gap = 4 };
            col.Add(Ui.Label(UiText.Raw(WindowName(window)), 10, true), FlexSize.Px(18))
               .Add(row, FlexSize.Px(28));
            return col;
        }

        /// <summary>ウィンドウの表示名。別プロファイルのキャンバスにはプロファイル名を添える。</summary>
        private string WindowName(Form window)
        {
            // Viewer windows are named after their panel.
            if (window is PanelViewerWindow v) return Tr.T("panel.profiles.typePanel") + " · " + PanelName(v.PanelId);
            // A canvas window is named like a layout placement of its current content. A missing
            // owning profile is replaced by an empty one, so the name falls back to the raw source
            // id.
            if (window is PanelCanvasWindow c && c.Current != null)
            {
                var owner = profiles.Find(c.Current.ProfileId);
                string name = PlacementName(owner ?? new PanelProfile(), new PanelLayoutPlacement
                {
                    Type = c.Current.Type,
                    SourceId = c.Current.SourceId
                });
                // The profile name is appended only for canvases owned by a different profile.
                return owner == null || owner.Id == profileId ? name : name + "  (" + owner.Name + ")";
            }
            return window.Text;
        }

        /// <summary>
        /// Display name for a placement by type. A fragment or template id missing from the profile
        /// falls back to the raw id, and every other type is named as a panel.
        /// </summary>
        private string PlacementName(PanelProfile p, PanelLayoutPlacement pl) => pl.Type switch
        {
            PanelPlacementType.Fragment => Tr.T("panel.profiles.typeFragment") + " · "
                + (p.Fragments.FirstOrDefault(f => f.Id == pl.SourceId)?.Name ?? pl.SourceId),
            PanelPlacementType.Template => Tr.T("panel.profiles.typeTemplate") + " · "
                + (p.Templates.FirstOrDefault(t => t.Id == pl.SourceId)?.Name ?? pl.SourceId),
            _ => Tr.T("panel.profiles.typePanel") + " · " + PanelName(pl.SourceId)
        };

        // ------------------------------------------------------------- 設定

        private void BuildSettings(PanelProfile p)
        {
            // The settings tab shows no frames, so no feeds are kept.
            feeds.Keep(Enumerable.Empty<string>());
            var form = new FormPanel(190);
            // A rename updates the profile list immediately; TextInput saves it on blur or submit.
            form.AddRow("panel.settings.profileName", TextInput(p.Name, v => { p.Name = v; RebuildList(); }));
            SkBadge match = null;
            // Each keystroke re-evaluates the pattern against the current aircraft and refreshes
            // the match tags in the list.
            form.AddRow("panel.settings.aircraftPattern", TextInput(p.AircraftPattern, v => { p.AircraftPattern = v; MatchStatus(); RebuildList(); }, "panel.settings.aircraftPatternPlaceholder"));
            form.AddTag("panel.profiles.patternResult", default(UiText), Kind.Neutral, out match);
            SkNumberBox delayBox = null;
            FormRow delayRow = null;
            // On means null, so the global delay applies. Off copies the number box's current
            // value into the profile and reveals the box.
            form.AddSwitch("panel.profiles.clickDelayFollowGlobal", p.TouchClickDelayMs == null, v =>
            {
                p.TouchClickDelayMs = v ? null : (int)delayBox.Value;
                delayRow.Visible = !v;
                page.InvalidateMeasure();
                SaveQuiet();
            });
            // The box shows the profile's own value or, failing that, the global one. It writes
            // only while the profile has its own value. Range 0..5000 ms in steps of 50.
            delayRow = form.AddNumber("panel.profiles.clickDelay", p.TouchClickDelayMs ?? settings.PanelTouchClickDelayMs, 0, 5000,
                v => { if (p.TouchClickDelayMs != null) { p.TouchClickDelayMs = (int)v; SaveQuiet(); } }, out delayBox, "ms", 50);
            delayRow.Visible = p.TouchClickDelayMs != null;
            // Reads the global delay at draw time, so the hint follows changes made in other
            // settings screens.
            form.AddAlert(Kind.Info, UiText.From(() => Tr.F("panel.profiles.clickDelayHint",
                ("ms", settings.PanelTouchClickDelayMs.ToString()))));
            form.AddValue("panel.settings.currentAircraft", UiText.From(() => sim.Running && sim.AircraftTitle is { Length: > 0 } title ? title : "—"));
            // The tag is hidden without a pattern or a running aircraft. Matching is
            // case-insensitive with a 200 ms timeout. An invalid pattern shows a danger tag, and a
            // timeout counts as no match.
            void MatchStatus()
            {
                string aircraft = sim.Running ? sim.AircraftTitle ?? "" : "";
                if (string.IsNullOrWhiteSpace(p.AircraftPattern) || aircraft.Length == 0)
                {
                    match.Visible = false;
                    return;
                }
                match.Visible = true;
                bool matched;
                try { matched = Regex.IsMatch(aircraft, p.AircraftPattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(200)); }
                catch (ArgumentException)
                {
                    match.Text = "panel.profiles.patternInvalid";
                    match.Tone = (Kind.Danger).ToTone();
                    return;
                }
                catch (RegexMatchTimeoutException)
                {
                    matched = false;
                }
                match.Text = matched ? "panel.profiles.patternMatches" : "panel.profiles.patternNoMatch";
                match.Tone = (matched ? Kind.Success : Kind.Neutral).ToTone();
            }
            MatchStatus();
            // Re-evaluates the match every second, because the aircraft can change while the tab
            // is open.
            onPoll = () => { MatchStatus(); form.InvalidateVisual(); };
            var card = new Card { Title = "panel.settings.tabSettings" };
            card.Body.Add(form);
            page.Add(card, FlexSize.Content);
        }

        // ------------------------------------------------------------- 共通

        private static ScrollStack List<T>(IEnumerable<T> items, Func<T, string> name, Func<T, string> detail, Func<T, bool> selected, Action<T> pick)
        {
            // Generic selectable list; each item becomes an AddEntry row.
            var list = Layouts.VStack(4);
            foreach (var item in items) AddEntry(list, item, name, detail, selected, pick);
            return list;
        }

        /// <summary>
        /// A 44 px entry: a 27 px name button, a 1 px gap and a 16 px detail line. The detail is
        /// evaluated at draw time, so edits such as size changes show without rebuilding.
        /// </summary>
        private static void AddEntry<T>(ScrollStack list, T item, Func<T, string> name, Func<T, string> detail, Func<T, bool> selected, Action<T> pick)
        {
            var row = Ui.Button(UiText.Raw(name(item)), null);
            row.Selected = selected(item);
            row.Click += (s, e) => pick(item);
            var column = new Flex { Gap = 1 };
            column.Add(row, FlexSize.Px(27), 0)
                  .Add(Ui.Muted(UiText.From(() => detail(item)), 9, false), FlexSize.Px(16), 0);
            list.Add(column, FlexSize.Px(44));
        }

        private static SkNumberBox Number(decimal min, decimal max, decimal value, Action<decimal> changed, decimal step = 1)
        {
            // Value is set in the initializer before the handler is attached, so creating a box
            // never calls changed.
            var box = new SkNumberBox { Minimum = min, Maximum = max, Increment = step, Value = value };
            box.ValueChanged += (s, v) => changed(v);
            return box;
        }

        private static Flex Labeled(UiText label, SkElement editor, float width)
        {
            var row = new Flex { Horizontal = true, Gap = 4 };
            row.Add(Ui.Label(label, 11, false), FlexSize.Content).Add(editor, FlexSize.Px(width), 26);
            return row;
        }

        /// <summary>
        /// Every keystroke applies the text to the model through changed, but saving happens only
        /// on blur or submit. A null initial value is shown as empty.
        /// </summary>
        private SkTextBox TextInput(string value, Action<string> changed, UiText placeholder = default)
        {
            var box = new SkTextBox { Text = value ?? "" };
            box.Placeholder = placeholder;
            box.TextChanged += (s, e) => changed(box.Text);
            box.Blurred += (s, e) => SaveQuiet();
            box.Submitted += (s, e) => SaveQuiet();
            return box;
        }

        /// <summary>フラグメント／テンプレートの Web リンクをコピーするボタン。</summary>
        private SkKey CopyLinkButton(PanelProfile p, PanelPlacementType kind, string id)
        {
            // Builds links from the first web URL, and only while web access is running.
            var button = Ui.Button("panel.profiles.copyLink", "LinkOutline");
            button.Click += (s, e) =>
            {
                string root = web.Running ? web.Urls.FirstOrDefault() : null;
                if (root == null)
                {
                    Dialogs.Info(Tr.T("panel.profiles.copyLink"), Tr.T("panel.profiles.webAccessOff"), this);
                    return;
                }
                string[] names = { Tr.T("panel.profiles.copyConfigUrl"), Tr.T("panel.profiles.copyInstanceUrl") };
                // The menu offers two link kinds: index 0 builds the config URL and any other
                // index builds the instance URL.
                SkMenu.Show(this, button.ScreenBounds, names, -1, i =>
                {
                    string url = i == 0
                        ? PanelWebLinks.Config(root, kind, p, id, settings)
                        : PanelWebLinks.Instance(root, kind, p, id, settings);
                    if (url == null) return;
                    // Clipboard.SetText throws ExternalException when the clipboard cannot be
                    // opened; then no success dialog is shown.
                    try { Clipboard.SetText(url); } catch (ExternalException) { return; }
                    Dialogs.Success(Tr.T("panel.settings.copied"), url, this);
                });
            };
            return button;
        }

        /// <summary>
        /// Confirmation dialog naming the item to delete.
        /// </summary>
        private bool ConfirmDelete(string name) => Dialogs.Confirm(
            Tr.T("panel.profiles.deleteTitle"),
            Tr.F("panel.profiles.deleteItemConfirm", ("name", name)), null, null, true, this);

        private void DeleteProfile()
        {
            var p = Profile;
            if (p == null) return;
            if (!Dialogs.Confirm(Tr.T("panel.settings.deleteProfile"),
                    Tr.F("panel.profiles.deleteConfirm", ("name", p.Name)), null, null, true, this)) return;
            // profileId is cleared first, so the Changed handling that follows the delete falls
            // back to the first remaining profile.
            profileId = null;
            profiles.Delete(p.Id);
        }

        private void ImportProfile()
        {
            // JSON files by default, with a second all-files filter.
            using var dialog = new OpenFileDialog { Filter = "JSON (*.json)|*.json|" + "*.*|*.*" };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            string text;
            try
            {
                // Read as UTF-8; file errors are reported and end the import.
                text = File.ReadAllText(dialog.FileName, Encoding.UTF8);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                Dialogs.Error(Tr.T("panel.settings.importProfile"), ex.Message, this);
                return;
            }
            // Import returns null when the text cannot be turned into a profile.
            var p = profiles.Import(text);
            if (p == null)
            {
                Dialogs.Error(Tr.T("panel.settings.importProfile"), Tr.T("panel.profiles.importFailed"), this);
                return;
            }
            // Selects the imported profile and rebuilds the list and page around it.
            Select(p.Id);
        }

        private void ExportProfile()
        {
            var p = Profile;
            if (p == null) return;
            // The JSON is produced before the dialog opens, so a cancel still costs the export
            // call.
            string json = profiles.Export(p.Id);
            // Characters invalid in file names are replaced with '_': a profile named "A/B"
            // suggests "A_B.panels.json".
            string safe = new string(p.Name.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) ? '_' : ch).ToArray());
            using var dialog = new SaveFileDialog { Filter = "JSON (*.json)|*.json", FileName = safe + ".panels.json" };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                // Written as UTF-8 without a byte order mark.
                File.WriteAllText(dialog.FileName, json, new UTF8Encoding(false));
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                Dialogs.Error(Tr.T("panel.settings.exportProfile"), ex.Message, this);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // A final save flushes edits from text boxes that never lost focus.
            SaveQuiet();
            profiles.Changed -= OnProfilesChanged;
            poll.Stop();
            onPoll = null;
            // Releases the feed hub after the hook and timer are stopped, so no poll can use it
            // afterwards.
            feeds.Dispose();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is disposed only on the disposing path; base disposal follows either way.
            if (disposing) poll.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>背景色の見本。透明色は市松模様で出す。</summary>
        private sealed class Swatch : SkElement
        {
            /// <summary>
            /// Color string exactly as listed in the presets, including "transparent".
            /// </summary>
            private readonly string color;

            public Swatch(string color)
            {
                this.color = color;
                Cursor = Cursors.Hand;
            }

            protected override void Draw(SkCanvas c)
            {
                var bounds = new RectangleF(PointF.Empty, Bounds.Size);
                // Transparent is drawn as a checkerboard; any other value is parsed into a solid
                // fill.
                if (TemplateEditor.IsTransparent(color))
                    TemplateEditor.Checker(c, bounds);
                else
                    c.FillRect(bounds, TemplateEditor.ParseColor(color));
                // The border switches to the accent color while hovered.
                c.StrokeRoundRect(bounds, 0, IsHovered ? EditorPaint.Accent : Color.FromArgb(140, 128, 128, 128));
            }
        }

        /// <summary>画面とウィンドウの配置図。複数画面はまとめて 1 枚の図にする。</summary>
        private sealed class DisplayMap : SkElement
        {
            /// <summary>
            /// Called on every draw, so the map follows windows as they move.
            /// </summary>
            private readonly Func<List<(Rectangle Bounds, string Name)>> windows;

            public DisplayMap(Func<List<(Rectangle Bounds, string Name)>> windows) => this.windows = windows;

            protected override void Draw(SkCanvas c)
            {
                var bounds = new RectangleF(PointF.Empty, Bounds.Size);
                c.FillRoundRect(bounds, 6, Color.FromArgb(20, 20, 20));
                var screens = Screen.AllScreens;
                // With no screens reported, only the background is drawn.
                if (screens.Length == 0) return;
                // The union of all screen bounds is the mapped area. Two 1920×1080 screens side by
                // side give 3840×1080.
                var all = screens.Select(s => s.Bounds).Aggregate(Rectangle.Union);
                // The union is fitted into the element inset by 8 px. A non-positive fitted width
                // ends drawing.
                var view = EditorPaint.Contain(RectangleF.Inflate(bounds, -8, -8), all.Size);
                if (view.Width <= 0) return;
                // One scale factor for both axes, taken from the fitted width.
                float k = view.Width / all.Width;
                // Offsets by the union's origin, so screens at negative coordinates still land
                // inside the view.
                RectangleF Map(Rectangle r) => new(view.X + (r.X - all.X) * k, view.Y + (r.Y - all.Y) * k, r.Width * k, r.Height * k);
                var font = SkFonts.Ui(9, true);
                for (int i = 0; i < screens.Length; i++)
                {
                    var rect = Map(screens[i].Bounds);
                    c.FillRect(rect, Color.FromArgb(38, 40, 46));
                    c.StrokeRoundRect(rect, 0, Color.FromArgb(140, 128, 128, 128));
                    // Screens are numbered from 1, with a star on the primary. The label is drawn
                    // only when it fits the scaled rectangle.
                    string label = (i + 1) + (screens[i].Primary ? " ★" : "");
                    if (rect.Height >= 18 && MeasureText(label, font).Width + 8 <= rect.Width)
                        c.DrawText(label, font, Color.FromArgb(170, 255, 255, 255), new RectangleF(rect.X + 4, rect.Bottom - 18, rect.Width - 8, 16), SkTextStyle.Left);
                }
                // Windows are drawn over the screens as translucent accent boxes. Names are drawn
                // only when they fit.
                foreach (var (rect0, name) in windows())
                {
                    var rect = Map(rect0);
                    c.FillRect(rect, Color.FromArgb(70, EditorPaint.Accent));
                    c.StrokeRoundRect(rect, 0, EditorPaint.Accent, 1.5f);
                    if (rect.Height >= 16 && MeasureText(name, font).Width + 6 <= rect.Width)
                        c.DrawText(name, font, Color.White, new RectangleF(rect.X + 3, rect.Y + 1, rect.Width - 6, 16), SkTextStyle.Left);
                }
            }
        }
    }
}
