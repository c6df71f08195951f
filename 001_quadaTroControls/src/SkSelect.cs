/*
 * Implements a closed dropdown control and the popup lists it and other controls open. SkSelect
 * builds its caption lazily from the selected option. A click snapshots the option texts and lock
 * flags and hands them to SkMenu.Show, whose pick callback updates the selection and raises
 * SelectedChanged. Show and ShowChecks record their popup in a static field, so opening either
 * closes the previous one. Both share Place for sizing and screen placement with Suggest, a
 * non-activating list for text fields. MenuList paints, scrolls and hit-tests the rows inside
 * every popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace quadaTro.Controls
{
    /// <summary>Closed dropdown. Caption is UiText for the current pick; a provider refreshes it.</summary>
    public sealed class SkSelect : SkScreen
    {
        /// <summary>
        /// Shared with MenuList so each menu row's lock glyph matches the caption's trailing icon.
        /// </summary>
        internal const string LockIcon = "LockClosed";
        readonly List<UiText> options = new List<UiText>();
        /// <summary>
        /// -1 means no pick. The caption lambda yields an empty string for -1 or for any other
        /// index outside the options.
        /// </summary>
        int index = -1;

        public SkSelect()
        {
            Chevron = true;
            Cursor = System.Windows.Forms.Cursors.Hand;
            // The caption is a lambda re-evaluated on each resolve, so later changes to index or
            // options show up after InvalidateMeasure without reassigning Text.
            Text = UiText.From(() => index >= 0 && index < options.Count ? options[index].Resolve() : "");
        }

        /// <summary>
        /// Raised only when a menu pick changes the index; SetOptions and the SelectedIndex setter
        /// do not raise it.
        /// </summary>
        public event EventHandler<int> SelectedChanged;
        public IReadOnlyList<UiText> Options => options;

        /// <summary>Per-option lock glyph shown at the caption's trailing edge and after each menu row's text. Null = none.</summary>
        public Func<int, bool> Locked { get; set; }

        /// <summary>
        /// Range-checks first so the Locked delegate only ever sees valid indices; index -1 gives
        /// false.
        /// </summary>
        bool IsLocked(int i) => Locked != null && i >= 0 && i < options.Count && Locked(i);

        protected override string TrailingIcon => IsLocked(index) ? LockIcon : null;
        internal static System.Drawing.Color LockColor => SkTheme.Of(Tone.Blue).Top;

        /// <summary>
        /// The selected index is not range-checked: with three options and selected 5 the caption
        /// is empty and no lock icon shows.
        /// </summary>
        public void SetOptions(IEnumerable<UiText> list, int selected = 0)
        {
            options.Clear();
            options.AddRange(list);
            index = selected;
            InvalidateMeasure();
        }

        public int SelectedIndex
        {
            get => index;
            // Neither clamps the value nor raises SelectedChanged; it only remeasures the caption.
            set { index = value; InvalidateMeasure(); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            // With no options or no hosting surface there is nothing to anchor a popup to, so the
            // click does nothing more.
            if (options.Count == 0 || Surface == null) return;
            // Brings layout up to date before ScreenBounds is read as the popup's anchor.
            Surface.UpdateLayout();
            // Lock flags are captured once, at opening; the list stays null when no Locked
            // delegate is set, so the menu reserves no lock space.
            var locked = Locked == null ? null : options.Select((o, i) => IsLocked(i)).ToList();
            // Option texts are resolved to plain strings now, so the open menu does not follow
            // later changes to them.
            SkMenu.Show(Surface, ScreenBounds, options.Select(o => o.Resolve()).ToList(), index, i =>
            {
                // Re-picking the current option changes nothing and raises no event.
                if (i == index) return;
                index = i;
                InvalidateMeasure();
                SelectedChanged?.Invoke(this, i);
            }, locked);
        }
    }

    /// <summary>
    /// Popup lists for SkSelect and the list-box context menu. Opening one closes any other that is up.
    /// </summary>
    public static class SkMenu
    {
        /// <summary>
        /// Logical units, multiplied by the DPI scale in Place; ItemHeight and Pad must match
        /// MenuList's row layout.
        /// </summary>
        const float ItemHeight = 24, Pad = 4, LockSize = 14, LockGap = 6;
        const float CheckBox = 16, CheckGap = 6;
        const int MaxVisible = 12;
        /// <summary>
        /// The popup most recently opened by Show or ShowChecks; Suggest popups are not recorded
        /// here.
        /// </summary>
        static MenuForm open;

        /// <summary>
        /// One popup regardless of how long it is: items beyond maxVisible scroll vertically.
        /// </summary>
        public static void Show(System.Windows.Forms.Control owner, System.Drawing.Rectangle anchor,
            IList<string> items, int current, Action<int> picked, IList<bool> locked = null)
        {
            // An empty list opens nothing and also leaves any popup already up open.
            if (items.Count == 0) return;
            CloseOpen();
            // While remote input is active the popup is neither shown activated nor activated
            // afterwards.
            bool noActivate = SkSurface.RemoteInputActive;
            var pop = new Popup(items, current, picked, noActivate, locked)
            { Bounds = Place(owner, anchor, items, MaxVisible, locked?.Contains(true) == true) };
            open = pop;
            // Clears the record only if it still points at this popup, so a late close of an older
            // popup cannot erase a newer one.
            pop.FormClosed += (s, e) => { if (open == pop) open = null; };
            pop.Show(owner.FindForm());
            if (!noActivate) pop.Activate();
        }

        /// <summary>Checkbox rows that stay open while toggled; toggled(index, checked). Same scroll rules.</summary>
        public static void ShowChecks(System.Windows.Forms.Control owner, System.Drawing.Rectangle anchor,
            IList<string> items, IList<bool> states, Action<int, bool> toggled)
        {
            if (items.Count == 0) return;
            CloseOpen();
            bool noActivate = SkSurface.RemoteInputActive;
            var pop = new CheckPopup(items, states, toggled, noActivate)
            { Bounds = Place(owner, anchor, items, MaxVisible, extra: 8) };
            open = pop;
            pop.FormClosed += (s, e) => { if (open == pop) open = null; };
            pop.Show(owner.FindForm());
            if (!noActivate) pop.Activate();
        }

        /// <summary>
        /// Sizes the popup to the widest item (at least the anchor's width) and places it below the
        /// anchor, or above it when it would leave the working area.
        /// </summary>
        static System.Drawing.Rectangle Place(System.Windows.Forms.Control owner, System.Drawing.Rectangle anchor,
            IList<string> items, int maxVisible = MaxVisible, bool locks = false, float extra = 0)
        {
            // Sizes are worked out in logical units, then converted to pixels with this scale.
            float scale = SkDpi.Of(owner);
            SkFont font = SkFonts.Ui(11);
            // Example at scale 1.5: a 150 px anchor is 100 units; a widest text of 80 gives 80 +
            // 44 = 124, so the width is 124 units, 186 px.
            float width = Math.Max(anchor.Width / scale, items.Max(t => SkText.Width(t, font)) + 44 + extra + (locks ? LockGap + LockSize : 0));
            // Example: 20 items with a cap of 12 give 12 * 24 + 8 = 296 units tall; extra rows
            // scroll.
            float height = Math.Min(items.Count, maxVisible) * ItemHeight + Pad * 2;
            var size = new System.Drawing.Size((int)Math.Ceiling(width * scale), (int)Math.Ceiling(height * scale));

            // Uses the working area of the screen holding the anchor, so taskbars are avoided.
            var work = System.Windows.Forms.Screen.FromRectangle(anchor).WorkingArea;
            int gap = (int)(2 * scale);
            // Drops below the anchor with a small gap if it fits, otherwise opens above; the next
            // line still keeps the top inside the working area.
            int y = anchor.Bottom + gap + size.Height <= work.Bottom ? anchor.Bottom + gap : anchor.Top - gap - size.Height;
            return new System.Drawing.Rectangle(new System.Drawing.Point(
                Math.Max(work.Left, Math.Min(anchor.Left, work.Right - size.Width)), Math.Max(work.Top, y)), size);
        }

        /// <summary>Close the popup (if any); true when one was open.</summary>
        public static bool CloseOpen()
        {
            // Returns false when nothing is recorded or it is already disposed; CloseMenu itself
            // ignores repeat calls.
            if (open == null || open.IsDisposed) return false;
            open.CloseMenu();
            return true;
        }

        /// <summary>
        /// Non-activating dropdown for a text field: same geometry, scrolling and drop shadow as Show().
        /// Safe to call with a list that is momentarily empty (it closes instead).
        /// </summary>
        public sealed class Suggest
        {
            readonly System.Windows.Forms.Control owner;
            SuggestPopup popup;
            Action<int> picked;
            /// <summary>
            /// Rows shown before scrolling; Update treats values below 1 as 1.
            /// </summary>
            public int MaxVisible { get; set; } = 5;

            public Suggest(System.Windows.Forms.Control owner, Action<int> picked)
            {
                this.owner = owner;
                this.picked = picked;
            }

            public bool IsOpen => popup != null && !popup.IsDisposed;

            /// <summary>True while the list is being shown: the box losing the focus then is not the user leaving it.</summary>
            public bool Showing { get; private set; }

            public void Update(System.Drawing.Rectangle anchor, IList<string> items)
            {
                // A null or empty list, or an owner not on a form, closes the list instead of
                // showing it.
                if (items == null || items.Count == 0 || owner.FindForm() == null) { Close(); return; }
                var bounds = Place(owner, anchor, items, Math.Max(1, MaxVisible));
                // An open list is reused: SetItems builds a fresh MenuList, so the highlight and
                // scroll position reset on every update.
                if (IsOpen)
                {
                    popup.SetItems(items);
                    popup.Bounds = bounds;
                }
                else
                {
                    // Opening a suggestion list closes any Show or ShowChecks popup first.
                    CloseOpen();
                    popup = new SuggestPopup(items, Pick) { Bounds = bounds };
                    var p = popup;
                    // Same-instance check as in Show: a stale close must not clear a newer popup.
                    p.FormClosed += (s, e) => { if (popup == p) popup = null; };
                    // Mono focuses a form it shows whatever ShowWithoutActivation says: the focus
                    // goes back to the box, and the focus the list took while showing closes nothing.
                    Showing = true;
                    p.Show(owner.FindForm());
                    Showing = false;
                    owner.Focus();
                }
            }

            /// <summary>
            /// Returns false when no list is open; otherwise moves the highlight and returns true.
            /// </summary>
            public bool Move(int delta)
            {
                if (!IsOpen) return false;
                // With no highlight yet, both directions land on row 0, because the list has no
                // current row and the result is clamped.
                popup.List.Move(delta);
                return true;
            }

            /// <summary>Accept the highlighted row; false when nothing is highlighted or open.</summary>
            public bool PickHot()
            {
                if (!IsOpen || popup.List.Hot < 0) return false;
                Pick(popup.List.Hot);
                return true;
            }

            /// <summary>
            /// Closes before invoking the callback, so the callback sees IsOpen false and can open
            /// a new list through Update.
            /// </summary>
            void Pick(int index)
            {
                Close();
                picked(index);
            }

            public void Close()
            {
                // The field is cleared before closing, so the FormClosed handler's check fails and
                // re-entrant calls find no popup.
                var p = popup; popup = null;
                if (p != null && !p.IsDisposed) p.Close();
            }
        }

        sealed class SuggestPopup : System.Windows.Forms.Form
        {
            /// <summary>
            /// Win32 values: the drop-shadow class style and the no-activate extended window style.
            /// </summary>
            const int CS_DROPSHADOW = 0x00020000, WS_EX_NOACTIVATE = 0x08000000;
            /// <summary>
            /// Win32 mouse-activation message and the reply that declines activation.
            /// </summary>
            const int WM_MOUSEACTIVATE = 0x0021, MA_NOACTIVATE = 3;

            readonly SkSurface surface;
            readonly Action<int> picked;
            public MenuList List { get; private set; }

            public SuggestPopup(IList<string> items, Action<int> picked)
            {
                this.picked = picked;
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                // A click picks a row without taking the focus from the box that opened the list.
                surface = new SkSurface { Dock = System.Windows.Forms.DockStyle.Fill, TakeFocusOnPointerDown = false };
                Controls.Add(surface);
                SetItems(items);
            }

            public void SetItems(IList<string> items)
            {
                // Each call replaces the whole list with no current row and no lock flags, and
                // subscribes the forwarding handler on that new list.
                List = new MenuList(items, -1, null);
                List.Picked += i => picked(i);
                surface.Content = List;
            }

            /// <summary>
            /// Asks WinForms not to activate the form when it is shown, so keyboard focus stays in
            /// the text field.
            /// </summary>
            protected override bool ShowWithoutActivation => true;

            protected override System.Windows.Forms.CreateParams CreateParams
            {
                // Adds a drop shadow and marks the window as never taking activation.
                get { var cp = base.CreateParams; cp.ClassStyle |= CS_DROPSHADOW; cp.ExStyle |= WS_EX_NOACTIVATE; return cp; }
            }

            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                // Clicking the popup must not take activation from the text field.
                if (m.Msg == WM_MOUSEACTIVATE) { m.Result = (IntPtr)MA_NOACTIVATE; return; }
                base.WndProc(ref m);
            }
        }

        abstract class MenuForm : System.Windows.Forms.Form
        {
            const int CS_DROPSHADOW = 0x00020000;
            /// <summary>
            /// Chosen by the caller from the remote-input state and fed to ShowWithoutActivation.
            /// </summary>
            readonly bool noActivate;
            /// <summary>
            /// Set once closing starts; guards against the several close paths (pick, Escape,
            /// deactivation, CloseOpen) each calling Close.
            /// </summary>
            bool closing;

            protected MenuForm(bool noActivate)
            {
                this.noActivate = noActivate;
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                // Lets the form see key presses before the child surface does, so the arrow,
                // Return and Escape handling below runs.
                KeyPreview = true;
            }

            /// <summary>Shown without activation when the caller asks for it.</summary>
            protected override bool ShowWithoutActivation => noActivate;

            protected override System.Windows.Forms.CreateParams CreateParams
            {
                get
                {
                    var cp = base.CreateParams;
                    cp.ClassStyle |= CS_DROPSHADOW;
                    return cp;
                }
            }

            public void CloseMenu()
            {
                // Idempotent: only the first call closes the form.
                if (closing) return;
                closing = true;
                Close();
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                // Losing activation, such as a click elsewhere, dismisses the menu; the close is
                // posted with BeginInvoke to run after the current message, and skipped when
                // already closing or without a handle.
                if (!closing && IsHandleCreated) BeginInvoke(CloseMenu);
            }

            protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
            {
                base.OnKeyDown(e);
                // Escape dismisses without picking, so the callback never runs.
                if (e.KeyCode == System.Windows.Forms.Keys.Escape) CloseMenu();
            }
        }

        sealed class Popup : MenuForm
        {
            readonly Action<int> picked;
            readonly MenuList list;

            public Popup(IList<string> items, int current, Action<int> picked, bool noActivate, IList<bool> locked = null) : base(noActivate)
            {
                this.picked = picked;
                list = new MenuList(items, current, locked);
                list.Picked += Pick;
                Controls.Add(new SkSurface { Dock = System.Windows.Forms.DockStyle.Fill, Content = list });
            }

            /// <summary>
            /// Closes first, then reports, so the callback runs with the popup already closed.
            /// </summary>
            void Pick(int index)
            {
                CloseMenu();
                picked(index);
            }

            protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
            {
                base.OnKeyDown(e);
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Up: list.Move(-1); break;
                    case System.Windows.Forms.Keys.Down: list.Move(1); break;
                    // Return picks only a highlighted row; with nothing highlighted it does
                    // nothing.
                    case System.Windows.Forms.Keys.Return:
                        if (list.Hot >= 0) Pick(list.Hot);
                        break;
                }
            }
        }

        /// <summary>Checkbox rows that stay open while toggled.</summary>
        sealed class CheckPopup : MenuForm
        {
            readonly MenuList list;
            public CheckPopup(IList<string> items, IList<bool> states, Action<int, bool> toggled, bool noActivate)
                : base(noActivate)
            {
                // The states are copied, so toggling never writes into the caller's list; rows
                // past the end of states show an empty box and cannot be toggled.
                list = new MenuList(items, -1, null, states.ToArray());
                // The caller hears each toggle as (index, new state) while the popup stays open.
                list.Toggled += toggled;
                Controls.Add(new SkSurface { Dock = System.Windows.Forms.DockStyle.Fill, Content = list });
            }

            protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
            {
                base.OnKeyDown(e);
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Up: list.Move(-1); break;
                    case System.Windows.Forms.Keys.Down: list.Move(1); break;
                    case System.Windows.Forms.Keys.Return:
                    case System.Windows.Forms.Keys.Space:
                        // Return and Space toggle the highlighted row without closing the popup.
                        if (list.Hot >= 0) list.Toggle(list.Hot);
                        break;
                }
            }
        }

        /// <summary>Scrolls vertically: item i occupies y in [4 + i * 24, 4 + (i + 1) * 24) minus scroll.</summary>
        sealed class MenuList : SkElement
        {
            readonly IList<string> items;
            /// <summary>
            /// The row drawn as the current pick; -1 for check lists and suggestion lists.
            /// </summary>
            readonly int current;
            readonly IList<bool> locked;
            readonly bool[] checks;
            /// <summary>
            /// Scrolls three rows per small step.
            /// </summary>
            readonly SkScrollBar bar = new SkScrollBar { Visible = false, SmallChange = ItemHeight * 3 };
            /// <summary>
            /// The highlighted row, starting at the current pick; -1 means none.
            /// </summary>
            int hot;
            /// <summary>
            /// Ensures the current row is scrolled into view only on the first arrange, not on
            /// every relayout.
            /// </summary>
            bool revealed;

            public MenuList(IList<string> items, int current, IList<bool> locked = null, bool[] checks = null)
            {
                this.items = items;
                this.current = current;
                this.locked = locked;
                this.checks = checks;
                hot = current;
                Cursor = System.Windows.Forms.Cursors.Hand;
                // Scrolling changes only what is painted, so a repaint is enough.
                bar.ValueChanged += (s, v) => InvalidateVisual();
                AddChild(bar);
            }

            public event Action<int> Picked;
            public event Action<int, bool> Toggled;
            public int Hot => hot;

            public void Toggle(int index)
            {
                // Ignored for lists without checkboxes and for indices outside the copied states.
                if (checks == null || index < 0 || index >= checks.Length) return;
                checks[index] = !checks[index];
                InvalidateVisual();
                Toggled?.Invoke(index, checks[index]);
            }

            protected override void ArrangeOverride(System.Drawing.SizeF size)
            {
                float viewport = size.Height - Pad * 2;
                // The half-unit tolerance hides the bar when content and viewport are equal after
                // rounding, e.g. 12 rows of 24 in a 288-unit viewport.
                bar.Visible = items.Count * ItemHeight > viewport + 0.5f;
                bar.Maximum = items.Count * ItemHeight;
                bar.LargeChange = Math.Max(1, viewport);
                // The bar is 10 units wide, inset by the padding on the right.
                if (bar.Visible) bar.Arrange(new System.Drawing.RectangleF(size.Width - Pad - 10, Pad, 10, viewport));
                if (!revealed && bar.Visible && current >= 0)
                {
                    revealed = true;
                    // Centres the current row: with current 20 and a 288-unit viewport the scroll
                    // value is 480 - 144 + 12 = 348.
                    bar.Value = current * ItemHeight - viewport / 2 + ItemHeight / 2;
                }
            }

            /// <summary>
            /// When the bar shows, rows narrow by 13 units: its 10-unit width plus a 3-unit gap.
            /// </summary>
            System.Drawing.RectangleF ItemRect(int i) =>
                new System.Drawing.RectangleF(Pad, Pad + i * ItemHeight - bar.Value,
                    Bounds.Width - Pad * 2 - (bar.Visible ? 13 : 0), ItemHeight);

            protected override void Draw(SkCanvas c)
            {
                var r = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, Bounds.Size);
                c.FillRect(r, SkBrush.Vertical(r, Theme.PanelTop, Theme.PanelBottom));
                c.StrokeRoundRect(System.Drawing.RectangleF.Inflate(r, -0.5f, -0.5f), 0, Theme.Lowlight, 1);
                c.DrawLine(1, 1.5f, r.Width - 1, 1.5f, Theme.Highlight);
                float viewport = r.Height - Pad * 2;
                var clip = new System.Drawing.RectangleF(Pad, Pad, r.Width - Pad * 2, viewport);
                c.PushClip(clip);
                SkFont font = SkFonts.Ui(11);
                // Only rows intersecting the viewport can be visible.
                int first = Math.Max(0, (int)(bar.Value / ItemHeight));
                // Example with scroll 100 and viewport 288: rows 4 through 17 are drawn, the last
                // capped at the final item.
                int last = Math.Min(items.Count - 1, (int)((bar.Value + viewport) / ItemHeight) + 1);
                for (int i = first; i <= last; i++)
                {
                    var rect = System.Drawing.RectangleF.Inflate(ItemRect(i), 0, -1);
                    // Text starts one lock-size in from the row's left and leaves lock space plus
                    // a gap at the right.
                    var text = new System.Drawing.RectangleF(rect.X + LockSize, rect.Y, rect.Width - LockSize - LockGap, rect.Height);
                    // Check rows draw a highlight, box and label, then skip the normal row
                    // painting.
                    if (checks != null)
                    {
                        if (i == hot) SkPaint.Cap(c, new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, rect.Height - 2), 5);
                        float by = rect.Y + (rect.Height - 2 - CheckBox) / 2;
                        var box = new System.Drawing.RectangleF(rect.X + Pad + 4, by, CheckBox, CheckBox);
                        SkPaint.Slot(c, box, 4);
                        if (i < checks.Length && checks[i])
                        {
                            var chk = System.Drawing.RectangleF.Inflate(box, -2, -2);
                            SkPaint.ToneFill(c, chk, 3, Tone.Green, false, false);
                            c.DrawIcon("Checkmark", System.Drawing.Color.White, System.Drawing.RectangleF.Inflate(chk, -1, -1));
                        }
                        c.DrawText(items[i], font, Theme.Text, new System.Drawing.RectangleF(box.Right + CheckGap, rect.Y, rect.Right - box.Right - CheckGap - 6, rect.Height - 2), System.Drawing.ContentAlignment.MiddleLeft);
                        continue;
                    }
                    // The current row's pressed look with accent bar wins over the hover
                    // highlight, so hovering it shows no change.
                    if (i == current)
                    {
                        SkPaint.Pressed(c, rect, 5);
                        c.FillRect(new System.Drawing.RectangleF(rect.X + 5, rect.Y + rect.Height / 2 - 6, 3, 12), Theme.Accent);
                    }
                    else if (i == hot)
                    {
                        SkPaint.Cap(c, new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, rect.Height - 2), 5);
                        // Matches the hover background, which is 2 units shorter, so the text
                        // stays centred on it.
                        text.Height -= 2;
                    }
                    c.DrawText(items[i], font, Theme.Text, text, System.Drawing.ContentAlignment.MiddleLeft);
                    if (locked != null && i < locked.Count && locked[i])
                    {
                        // Puts the glyph 6 units after the measured text, capped so it stays
                        // inside the text rectangle for long labels.
                        float tw = Math.Min(SkElement.MeasureText(items[i], font, 0).Width, text.Width - LockSize - 6);
                        c.DrawIcon(SkSelect.LockIcon, SkSelect.LockColor, new System.Drawing.RectangleF(text.X + tw + 6, text.Y + (text.Height - LockSize) / 2, LockSize, LockSize));
                    }
                }
                c.PopClip();
            }

            int HitItem(System.Drawing.PointF p)
            {
                // Points over the scrollbar and its 3-unit gap, or inside the top and bottom
                // padding, hit no row.
                if (bar.Visible && p.X >= Bounds.Width - Pad - 10 - 3) return -1;
                if (p.Y < Pad || p.Y > Bounds.Height - Pad) return -1;
                // Example: y 52 with scroll 0 gives floor(48 / 24) = row 2.
                int index = (int)Math.Floor((p.Y - Pad + bar.Value) / ItemHeight);
                return index >= 0 && index < items.Count ? index : -1;
            }

            public void Move(int delta)
            {
                // Clamped to the list; with no highlight it starts from the current row.
                hot = Math.Max(0, Math.Min(items.Count - 1, (hot < 0 ? current : hot) + delta));
                var rect = ItemRect(hot);
                // Scrolls just far enough for the new highlight to be fully inside the viewport,
                // up or down.
                if (rect.Top < Pad) bar.Value -= Pad - rect.Top;
                else if (rect.Bottom > Bounds.Height - Pad) bar.Value += rect.Bottom - (Bounds.Height - Pad);
                InvalidateVisual();
            }

            protected override void OnPointerMove(SkPointerEventArgs e)
            {
                base.OnPointerMove(e);
                int index = HitItem(e.Position);
                // Moving off the rows keeps the last highlight rather than clearing it.
                if (index == hot || index < 0) return;
                hot = index;
                InvalidateVisual();
            }

            protected override void OnPointerUp(SkPointerEventArgs e)
            {
                base.OnPointerUp(e);
                int index = HitItem(e.Position);
                if (index < 0 || e.Button != System.Windows.Forms.MouseButtons.Left) return;
                // Check lists toggle on click and stay open; other lists report the pick, and
                // their owners close.
                if (checks != null) { Toggle(index); return; }
                Picked?.Invoke(index);
            }

            protected override void OnPointerWheel(SkPointerEventArgs e)
            {
                base.OnPointerWheel(e);
                // The wheel scrolls only when the bar is visible and no other handler took the
                // event.
                if (!e.Handled && bar.Visible) e.Handled = bar.Wheel(e.Delta);
            }
        }
    }
}
