/*
 * Shows an in-flight checklist as two panes: on the left, sections grouped under phase headers,
 * and on the right, the items of the selected section with reset buttons. ChecklistView reads
 * ChecklistStore.State in Refresh, which Activate calls directly and which the store and license
 * handlers call only while the view is active. The selected section is the one the user clicked,
 * or else one picked from the state; a new revision or phase clears the manual pick. Rows are
 * rebuilt only when the revision, the section or the row count changes. Otherwise existing rows
 * receive new Data, so scroll offsets stay put.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using License = quadaTro.Core.Auth.License;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.Checklist;

namespace quadaTro.Forms.Pages.Flight
{
    /// <summary>飞行中检查单单项——手形光标、hover 底板、开启方块。</summary>
    internal sealed class ChecklistItemRow : SkElement
    {
        /// <summary>
        /// Box is the side of the checkbox square, and the paddings and gap surround it.
        /// MeasureOverride, Columns and Draw all use these values, so they must change together.
        /// </summary>
        private const float Box = 16f;
        private const float PadX = 6f, PadY = 5f, Gap = 8f;

        private ChecklistItemState data;

        public ChecklistItemRow(ChecklistItemState data) => Data = data;

        public string Id => data.Id;

        public ChecklistItemState Data
        {
            get => data;
            set
            {
                data = value;
                // Note rows are informational, so they get no hand cursor and no tooltip. For
                // other rows the unavailable hint takes priority over the locked hint, and armed,
                // available rows get no tooltip.
                Cursor = value.IsNote ? null : Cursors.Hand;
                ToolTip = value.IsNote ? default(UiText)
                    : value.Unavailable ? (UiText)"checklistUnavailableHint"
                    : value.Armed ? default(UiText) : (UiText)"checklistLockedHint";
                // New data can change the title or action text and therefore the wrapped height,
                // so the row asks to be measured again.
                InvalidateMeasure();
            }
        }

        private static SkFont TitleFont => SkFonts.Ui(11f);
        private static SkFont ActionFont => SkFonts.Ui(11f, bold: true);
        private static SkFont NoteFont => SkFonts.Ui(10f);

        private string Title => data.Title.Pick(Tr.Language);
        private string Action => data.Action.Pick(Tr.Language);

        /// <summary>
        /// Splits the width after the paddings, box and gap (floored at 40) into a title column and
        /// a right-aligned action column. For example, a width of 300 gives a span of
        /// 300-12-16-8=264. An action measuring 50.3 becomes ceil+1=52, under the 45% cap of 118.8,
        /// which leaves the title 264-52-8=204.
        /// </summary>
        private void Columns(float width, out float titleWidth, out float actionWidth)
        {
            var span = Math.Max(40f, width - PadX * 2f - Box - Gap);
            var action = Action;
            actionWidth = action.Length == 0 ? 0f : Math.Min((float)Math.Ceiling(MeasureText(action, ActionFont).Width) + 1f, span * 0.45f);
            titleWidth = Math.Max(20f, span - actionWidth - (actionWidth > 0f ? Gap : 0f));
        }

        protected override SizeF MeasureOverride(SizeF available)
        {
            float height;
            if (data.IsNote)
                height = MeasureText(Title, NoteFont, Math.Max(20f, available.Width - PadX * 2f - Box - Gap)).Height;
            else
            {
                Columns(available.Width, out var titleWidth, out var actionWidth);
                height = Math.Max(MeasureText(Title, TitleFont, titleWidth).Height,
                    actionWidth > 0f ? MeasureText(Action, ActionFont, actionWidth).Height : 0f);
            }
            // The height is the taller of the wrapped texts, rounded up and never less than Box,
            // plus PadY above and below. For example, 13.2 becomes 14, which raises to 16, giving
            // 26.
            return new SizeF(available.Width, Math.Max(Box, (float)Math.Ceiling((double)height)) + PadY * 2f);
        }

        protected override void Draw(SkCanvas c)
        {
            var width = Bounds.Width;
            var height = Bounds.Height;
            var box = new RectangleF(PadX, (height - Box) / 2f, Box, Box);
            // The text starts at x=30, which equals PadX+Box+Gap (6+16+8). This matches the span
            // subtracted in Columns.
            var text = 30f;

            if (data.IsNote)
            {
                // A note always gets a faint background and a circled "i" in place of a checkbox.
                // It then returns early, so it never shows hover, a check mark or an action
                // column.
                SkPaint.Flat(c, new RectangleF(0f, 0f, width, height), 6f, Color.FromArgb(18, Theme.Text));
                var mark = RectangleF.Inflate(box, -1f, -1f);
                c.StrokeRoundRect(mark, mark.Width / 2f, Theme.TextDim, 1f);
                c.DrawText("i", SkFonts.Ui(9f, bold: true), Theme.TextDim, mark, ContentAlignment.MiddleCenter);
                c.DrawText(Title, NoteFont, Theme.TextDim, new RectangleF(text, 5f, width - text - PadX, height - 10f), new SkTextStyle(ContentAlignment.MiddleLeft, wrap: true));
                return;
            }

            if (IsHovered)
                SkPaint.Flat(c, new RectangleF(0f, 0f, width, height), 6f, Color.FromArgb(24, Theme.Text));

            SkPaint.Slot(c, box, 4f);
            if (data.Checked)
            {
                var mark = RectangleF.Inflate(box, -2f, -2f);
                SkPaint.ToneFill(c, mark, 3f, data.AutoChecked ? Tone.Info : Tone.Success);
                c.DrawIcon("Checkmark", Color.White, RectangleF.Inflate(mark, -1f, -1f));
            }

            // Text is dimmed both for rows that are not yet armed and for rows that are already
            // done.
            var faded = !data.Armed || data.Checked;
            var titleColor = faded ? Theme.TextDim : Theme.Text;
            Columns(width, out var titleWidth, out var actionWidth);
            c.DrawText(Title, TitleFont, titleColor, new RectangleF(text, 5f, titleWidth, height - 10f), new SkTextStyle(ContentAlignment.MiddleLeft, wrap: true));

            if (actionWidth > 0f)
            {
                // 已完成项的操作词随 ✓ 转色（蓝=自动 / 绿=手动）
                var actionColor = data.Checked ? SkTheme.ToneText(data.AutoChecked ? Tone.Info : Tone.Success)
                    : (faded ? Theme.TextDim : Theme.Text);
                c.DrawText(Action, ActionFont, actionColor,
                    new RectangleF(width - PadX - actionWidth, 5f, actionWidth, height - 10f), new SkTextStyle(ContentAlignment.MiddleRight, wrap: true));
            }

            // The attention badge overlaps the top-right corner of the checkbox.
            if (data.Unavailable)
                c.DrawIcon("AlertCircleOutline", SkTheme.Of(Tone.Attention).Top, new RectangleF(box.Right - 5f, box.Y - 4f, 9f, 9f));
        }

        /// <summary>
        /// The hover background depends on IsHovered, so entering or leaving the row forces a
        /// redraw.
        /// </summary>
        protected override void OnPointerEnter() { base.OnPointerEnter(); InvalidateVisual(); }
        protected override void OnPointerLeave() { base.OnPointerLeave(); InvalidateVisual(); }
    }

    public sealed class ChecklistView : SkElement
    {
        /// <summary>
        /// Compared case-insensitively in ShowSections, where it is replaced by a translated label.
        /// </summary>
        const string GenericSheet = "GENERIC";
        /// <summary>
        /// Indexed by phase number. PhaseName clamps out-of-range values, so 12 gives "parked" and
        /// -1 gives "ready".
        /// </summary>
        static readonly string[] PhaseKeys = { "ready", "taxiOut", "takeoff", "climb", "cruise", "descent", "approach", "landing", "taxiIn", "parked" };

        /// <summary>按预设的阶段名（随界面语言）。</summary>
        public static string PhaseName(int phase) => Tr.T(PhaseKeys[Math.Max(0, Math.Min(PhaseKeys.Length - 1, phase))]);

        readonly ChecklistStore store;
        readonly ChecklistFunctions functions;
        readonly Flex root;
        readonly SkLabel empty;
        readonly SkAlert locked;
        readonly SkPanel sectionPanel;
        readonly SkPanel itemPanel;
        readonly List<ChecklistPhaseRow> phaseRows = new List<ChecklistPhaseRow>();
        readonly List<ChecklistSectionRow> sectionRows = new List<ChecklistSectionRow>();
        readonly List<ChecklistItemRow> itemRows = new List<ChecklistItemRow>();
        readonly ScrollStack sectionList;
        readonly ScrollStack itemList;
        readonly SkKey reset;
        readonly SkKey resetAll;
        /// <summary>
        /// Holds the "revision|sectionId" key of the item rows currently built, or null when the
        /// item pane is cleared.
        /// </summary>
        string itemsOf;
        ChecklistState shown = ChecklistState.Empty;
        string manualSectionId = "";    // 用户手动选中的章节；空则跟随阶段
        int builtRevision = -1;         // 当前左列表构建对应的修订号
        /// <summary>
        /// Gates the store and license handlers, so an inactive view does no work until Activate
        /// refreshes it.
        /// </summary>
        bool active;

        public ChecklistView(ChecklistStore store, ChecklistFunctions functions)
        {
            this.store = store;
            this.functions = functions;

            empty = new SkLabel { Align = ContentAlignment.MiddleCenter, Wrap = true, Dim = true, FontPx = 11f };

            sectionList = new ScrollStack { Gap = 2f };
            sectionPanel = new SkPanel { Title = (UiText)"flightChecklistTab", Content = sectionList };

            itemList = new ScrollStack { Gap = 2f };

            reset = Ui.Button("checklistReset", "RefreshOutline");
            reset.ToolTip = (UiText)"flight.checklist.resetHint";
            // Acts on whatever section is selected at click time. It does nothing when no section
            // is selected.
            reset.Click += (s, e) => { if (Selected is ChecklistSectionState section) functions.ResetSection(section.Id); };
            resetAll = Ui.Button("checklistResetAll", "ReloadOutline");
            resetAll.Click += (s, e) =>
            {
                // ResetAll runs only after the user confirms the dialog, which is owned by this
                // view's form.
                if (Dialogs.Confirm(Tr.T("checklistResetAll"), Tr.T("flight.checklist.resetAllConfirm"),
                    Tr.T("checklistResetAll"), owner: FindForm()))
                    functions.ResetAll();
            };
            var actions = new WrapPanel { Uniform = false, Stretch = false, Gap = 4f, LineGap = 4f };
            actions.Add(reset, resetAll);
            var controls = new Flex { Horizontal = true };
            // The empty filling Flex pushes the button group to the right edge.
            controls.Add(new Flex(), FlexSize.Fill(), 0f).Add(actions, FlexSize.Content, 0f);
            var itemsStack = new Flex { Gap = 4f };
            itemsStack.Add(itemList, FlexSize.Fill(), 0f).Add(controls, FlexSize.Content, 0f);
            itemPanel = new SkPanel { Content = itemsStack };

            root = new Flex { Horizontal = true, Gap = 4f };
            root.Add(sectionPanel, FlexSize.Fill(2f)).Add(itemPanel, FlexSize.Fill(3f));

            AddChild(root);
            AddChild(empty);
            locked = Layouts.Locked("checklist.subscribeTitle", "checklist.subscribeDesc");
            locked.Visible = false;
            AddChild(locked);
            store.PropertyChanged += OnStoreChanged;
            // License changes are posted to the UI thread, and active is checked there before
            // refreshing.
            License.Changed += info => UiThread.Post(() => { if (active) Refresh(); });
        }

        protected override void ArrangeOverride(SizeF size)
        {
            var bounds = new RectangleF(PointF.Empty, size);
            root.Arrange(bounds);
            empty.Arrange(bounds);
            // The locked alert is placed at the top at its own measured height, while root and the
            // empty label fill the whole area.
            var lockedSize = locked.Measure(size);
            locked.Arrange(new RectangleF(0, 0, size.Width, lockedSize.Height));
        }

        public void Activate() { active = true; Refresh(); }
        public void Deactivate() => active = false;

        void OnStoreChanged(object sender, PropertyChangedEventArgs e) { if (active) Refresh(); }

        public void Refresh()
        {
            var state = store.State;
            // A new revision or phase drops the manual selection, so the view goes back to
            // following the active section.
            if (state.Revision != shown.Revision || state.Phase != shown.Phase) manualSectionId = "";
            shown = state;
            // Snapshots the visibility of the three layers, so layout is only invalidated when one
            // of them actually flips.
            var layout = (empty.Visible, root.Visible, locked.Visible);
            // No active subscription hides everything but the lock. Otherwise the empty message
            // shows until the state is loaded.
            locked.Visible = !SubscriptionStatus.IsActive();
            empty.Visible = !locked.Visible && !state.Loaded;
            root.Visible = !locked.Visible && state.Loaded;
            if (empty.Visible) empty.Text = EmptyText(state);
            if (layout != (empty.Visible, root.Visible, locked.Visible)) InvalidateMeasure();
            if (!root.Visible) return;

            // A manual section that no longer exists is dropped. A finished manual section moves
            // on to the next open section after it, or to automatic selection if there is none.
            // Sections with Total 0 never count as finished here.
            var manual = state.Sections.FirstOrDefault(s => s.Id == manualSectionId);
            if (manual == null)
                manualSectionId = "";
            else if (manual.Total > 0 && manual.Done >= manual.Total)
                manualSectionId = NextOpen(state, manual.Id);
            ShowSections(state);
            ShowItems();
        }

        static UiText EmptyText(ChecklistState st)
        {
            if (!st.WorkbookLoaded) return "checklistEmpty";
            if (!st.AircraftLoaded) return "flight.checklist.noAircraft";
            var ac = st.Aircraft;
            // The aircraft name is appended on its own line in parentheses, and only when it is
            // non-empty.
            return UiText.From(() => Tr.T("checklistNoProfile") + (ac.Length > 0 ? "\n(" + ac + ")" : ""));
        }

        static string ActiveSectionId(ChecklistState st)
        {
            // Prefers the first armed, unfinished section. Failing that it takes the last armed
            // section, then the first section, then "". A section with Total 0 is never picked by
            // the first rule.
            var current = st.Sections.FirstOrDefault(s => s.Armed && s.Done < s.Total);
            if (current != null) return current.Id;
            var lastArmed = st.Sections.LastOrDefault(s => s.Armed);
            return lastArmed?.Id ?? st.Sections.FirstOrDefault()?.Id ?? "";
        }

        static string NextOpen(ChecklistState st, string afterId)
        {
            // Finds afterId's position and returns the first later section that is either empty or
            // unfinished. It returns "" when afterId is absent or nothing follows.
            var i = st.Sections.ToList().FindIndex(s => s.Id == afterId);
            if (i < 0) return "";
            return st.Sections.Skip(i + 1).FirstOrDefault(s => s.Total == 0 || s.Done < s.Total)?.Id ?? "";
        }

        string SelectedId => manualSectionId.Length > 0 ? manualSectionId : ActiveSectionId(shown);
        ChecklistSectionState Selected => shown.Sections.FirstOrDefault(s => s.Id == SelectedId);

        void ShowSections(ChecklistState st)
        {
            var sheet = string.Equals(st.Sheet, GenericSheet, StringComparison.OrdinalIgnoreCase)
                ? Tr.T("flight.checklist.generic") : st.Sheet;
            // The right side of the title shows the sheet and overall progress, for example "A320
            // · 12/40".
            sectionPanel.TitleRight = UiText.Raw(sheet + " · " + st.Done + "/" + st.Total);

            var current = SelectedId;
            // The list is rebuilt when the revision or the section count changes. Otherwise rows
            // are updated in place by index, which relies on the same sections arriving in the
            // same order.
            if (st.Revision != builtRevision || sectionRows.Count != st.Sections.Count)
            {
                builtRevision = st.Revision;
                sectionList.Clear();
                phaseRows.Clear();
                sectionRows.Clear();
                var prevPhase = -1;
                foreach (var section in st.Sections)
                {
                    // A header is inserted whenever the phase differs from the previous section's
                    // phase. If a phase reappears after another phase, it gets a second header.
                    if (section.Phase != prevPhase)
                    {
                        prevPhase = section.Phase;
                        var phaseRow = new ChecklistPhaseRow(section.Phase);
                        phaseRows.Add(phaseRow);
                        sectionList.Add(phaseRow, FlexSize.Content);
                    }
                    var row = new ChecklistSectionRow(section);
                    row.Click += (sender, e) =>
                    {
                        // A click sets the manual selection and redraws from the shown state
                        // without rereading the store. Later refreshes keep this choice until the
                        // revision or phase changes.
                        manualSectionId = ((ChecklistSectionRow)sender).Id;
                        ShowSections(shown);
                        ShowItems();
                    };
                    sectionRows.Add(row);
                    sectionList.Add(row, FlexSize.Content);
                }
                // A rebuilt list starts scrolled to the top. In-place updates keep the user's
                // scroll position.
                sectionList.ScrollOffset = 0f;
            }
            else
            {
                for (var i = 0; i < sectionRows.Count; i++) sectionRows[i].Data = st.Sections[i];
            }
            // Highlights the header of the phase the state reports as current.
            foreach (var phaseRow in phaseRows) phaseRow.Current = phaseRow.Phase == st.Phase;

            ChecklistSectionRow selectedRow = null;
            foreach (var row in sectionRows)
            {
                row.Selected = row.Id == current;
                if (row.Selected) selectedRow = row;
            }
            // Auto-scrolls only while following the active section, so a manual click never makes
            // the list jump.
            if (manualSectionId.Length == 0 && selectedRow != null) sectionList.ScrollIntoView(selectedRow);
        }

        void ShowItems()
        {
            // With no section selected, the item pane is emptied and the reset button is disabled.
            // Clearing itemsOf forces a rebuild next time.
            if (!(Selected is ChecklistSectionState section))
            {
                itemPanel.Title = default(UiText);
                itemPanel.TitleRight = default(UiText);
                itemList.Clear();
                itemRows.Clear();
                itemsOf = null;
                reset.Enabled = false;
                return;
            }
            itemPanel.Title = UiText.From(() => section.Title.Pick(Tr.Language));
            // Phase and Skipped are copied into locals, so the title delegate uses this section's
            // values.
            var phase = section.Phase; var skipped = section.Skipped;
            itemPanel.TitleRight = UiText.From(() =>
                Tr.T("checklistPhaseLabel") + " · " + PhaseName(phase) + (skipped ? " · " + Tr.T("checklistSkipped") : ""));
            reset.Enabled = true;

            // The key changes when either the revision or the selected section changes, and either
            // change triggers a rebuild of the item rows.
            var key = shown.Revision + "|" + section.Id;
            if (key != itemsOf || itemRows.Count != section.Items.Count)
            {
                itemsOf = key;
                itemList.Clear();
                itemRows.Clear();
                foreach (var it in section.Items)
                {
                    var row = new ChecklistItemRow(it);
                    // Note rows get no click handler. Toggle uses the sender row's current Id,
                    // which follows in-place Data updates.
                    if (!it.IsNote) row.Click += (sender, e) => functions.Toggle(((ChecklistItemRow)sender).Id);
                    itemRows.Add(row);
                    itemList.Add(row, FlexSize.Content);
                }
                itemList.ScrollOffset = 0f;
            }
            else
            {
                // Updating Data in place keeps the rows, their hover state and the scroll offset,
                // while the Data setter refreshes the tooltip, cursor and layout.
                for (var i = 0; i < itemRows.Count; i++) itemRows[i].Data = section.Items[i];
            }
        }
    }
}
