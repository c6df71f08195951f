/*
 * Hosts a multi-line text box with its native scrollbars turned off and keeps a separate custom
 * scrollbar in step with it, both ways. Messages that can move the text or caret reach a
 * NativeWindow listener attached to the box's handle, and each one triggers Sync, which copies the
 * line count and first visible line onto the bar. Dragging or wheeling the bar raises
 * ValueChanged, and ScrollTo turns the new value into a relative line scroll of the box. A shared
 * syncing flag stops each direction from feeding back into the other.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace quadaTro.Controls
{
    /// <summary>A skeuomorphic multi-line text well on a native EditBox, with a recess-striped scrollbar on
    /// the right. The native surface stays for its built-in selection / IME / clipboard; the scrollbar mirrors
    /// its first visible line and tells it to scroll when you drag it.</summary>
    public sealed class SkTextArea : SkInputBase
    {
        const float BarGap = 4;
        const int WM_SIZE = 0x0005, WM_SETTEXT = 0x000C, WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_CHAR = 0x0102,
                  WM_IME_COMPOSITION = 0x010F, WM_TIMER = 0x0113, WM_MOUSEMOVE = 0x0200, WM_LBUTTONDOWN = 0x0201,
                  WM_LBUTTONUP = 0x0202, WM_CUT = 0x0300, WM_PASTE = 0x0302, WM_CLEAR = 0x0303, WM_UNDO = 0x0304,
                  EM_SETSEL = 0x00B1, EM_LINESCROLL = 0x00B6, EM_SCROLLCARET = 0x00B7, EM_GETLINECOUNT = 0x00BA,
                  EM_REPLACESEL = 0x00C2, EM_UNDO = 0x00C7, EM_GETFIRSTVISIBLELINE = 0x00CE;

        readonly Listener listener;
        /// <summary>
        /// SmallChange of 3 sets how many lines a wheel notch or small step moves the bar.
        /// </summary>
        readonly SkScrollBar bar = new SkScrollBar { Visible = false, SmallChange = 3 };
        /// <summary>
        /// True while Sync or ScrollTo runs, so a bar update made by Sync cannot scroll the box
        /// again.
        /// </summary>
        bool syncing;

        [DllImport("user32.dll")] static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public SkTextArea()
        {
            Box.Multiline = true;
            Box.WordWrap = true;
            Box.AcceptsReturn = true;
            Box.ScrollBars = ScrollBars.None;
            Box.TextChanged += (s, e) => TextChanged?.Invoke(this, EventArgs.Empty);
            // Marking the wheel event handled keeps the box from also scrolling itself, so the bar
            // stays the only source of wheel scrolling.
            Box.MouseWheel += (s, e) => { bar.Wheel(e.Delta); if (e is System.Windows.Forms.HandledMouseEventArgs h) h.Handled = true; };
            bar.ValueChanged += (s, v) => ScrollTo(v);
            AddChild(bar);
            listener = new Listener(this);
            // The listener can only attach once a handle exists, and Sync runs right away so the
            // bar matches any text set before that.
            Box.HandleCreated += (s, e) => { listener.AssignHandle(Box.Handle); Sync(); };
            Box.HandleDestroyed += (s, e) => listener.ReleaseHandle();
        }

        public event EventHandler TextChanged;

        /// <summary>
        /// A null assignment is stored as an empty string.
        /// </summary>
        public string Text { get => Box.Text; set => Box.Text = value ?? ""; }
        public bool ReadOnly { get => Box.ReadOnly; set => Box.ReadOnly = value; }

        /// <summary>Inserts at the caret (or over the selection) and gives the box keyboard focus.</summary>
        public void InsertAtCaret(string text)
        {
            // Read-only or disabled boxes and null or empty text change nothing and do not take
            // focus.
            if (Box.ReadOnly || !IsEnabled || string.IsNullOrEmpty(text)) return;
            Box.SelectedText = text;
            Box.Focus();
        }

        protected override SizeF MeasureOverride(SizeF available)
        {
            bar.Measure(available);
            // Width is capped at 160 and height is at least 78, so an unbounded height measures as
            // 78.
            return new SizeF(Math.Min(available.Width, 160), Math.Max(78f, float.IsInfinity(available.Height) ? 0 : available.Height));
        }

        protected override void ArrangeOverride(SizeF size) =>
            bar.Arrange(new RectangleF(size.Width - BarGap - 10, BarGap, 10, Math.Max(1, size.Height - BarGap * 2)));

        protected internal override RectangleF NativeRect() =>
            new RectangleF(9, 6, Math.Max(1, Bounds.Width - 9 - 8 - 10), Math.Max(1, Bounds.Height - 12));

        void Sync()
        {
            if (syncing || !Box.IsHandleCreated) return;
            syncing = true;
            try
            {
                int lines = SendMessage(Box.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero).ToInt32();
                int first = SendMessage(Box.Handle, EM_GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero).ToInt32();
                // Visible rows are client height over font height, at least 1, e.g. 100 / 15 gives
                // 6.
                int visible = Math.Max(1, Box.ClientSize.Height / Math.Max(1, Box.Font.Height));
                bar.Maximum = lines;
                bar.LargeChange = visible;
                // This raises ValueChanged, but ScrollTo returns at once because syncing is
                // already set.
                bar.Value = first;
                bool more = lines > visible;
                if (bar.Visible != more)
                {
                    bar.Visible = more;
                    // A change in bar visibility asks for a new layout.
                    InvalidateMeasure();
                }
            }
            finally
            {
                syncing = false;
            }
        }

        void ScrollTo(float value)
        {
            if (syncing || !Box.IsHandleCreated) return;
            syncing = true;
            try
            {
                int first = SendMessage(Box.Handle, EM_GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero).ToInt32();
                int want = (int)Math.Round(value);
                int delta = want - first;
                // The line count goes in lParam as a vertical scroll, e.g. first 4 and value 7.4
                // gives want 7 and delta 3.
                if (delta != 0) SendMessage(Box.Handle, EM_LINESCROLL, IntPtr.Zero, (IntPtr)delta);
            }
            finally
            {
                syncing = false;
            }
        }

        sealed class Listener : NativeWindow
        {
            readonly SkTextArea owner;
            public Listener(SkTextArea owner) => this.owner = owner;
            protected override void WndProc(ref Message m)
            {
                // The box handles the message first, so Sync reads the state after the change.
                base.WndProc(ref m);
                switch (m.Msg)
                {
                    case WM_SIZE: case EM_SETSEL: case EM_SCROLLCARET: case EM_REPLACESEL: case EM_UNDO: case WM_SETTEXT:
                    case WM_KEYDOWN: case WM_CHAR: case WM_KEYUP: case WM_IME_COMPOSITION: case WM_TIMER:
                    case WM_LBUTTONDOWN: case WM_LBUTTONUP: case WM_CUT: case WM_PASTE: case WM_CLEAR: case WM_UNDO:
                        owner.Sync();
                        break;
                    case WM_MOUSEMOVE:
                        // Bit 1 of wParam is the left mouse button, so Sync runs only while
                        // dragging a selection, which can scroll the text.
                        if (((long)m.WParam & 1) != 0) owner.Sync();
                        break;
                }
            }
        }
    }
}
