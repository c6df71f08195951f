/*
 * A tool window whose self-drawn title bar (title, extras, minimize, maximize, close) sits with
 * the Body in a private Frame that stacks or overlays them. With TitleBarStyle.Fixed the bar
 * always shows and takes height above the body. With AutoHide a 250 ms UI timer polls the cursor
 * and shows the bar only while the cursor is near the top edge and has moved recently. Title text
 * comes from a lambda read by the label, so the title setters only need to re-measure the bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core;
using quadaTro.Core.I18n;

namespace quadaTro.Forms;

/// <summary>带自绘顶栏的工具窗：顶栏可常驻(Fixed)或在光标靠近顶缘时显示(AutoHide)。</summary>
public class ToolWindow : SkWindow
{
    /// <summary>
    /// Frame reserves this height for the bar in measure and arrange, even in overlay mode.
    /// </summary>
    const float TitleHeight = 32;

    private readonly SkPanel titleBar;
    private readonly SkKey maximize;
    private readonly Frame frame;
    private readonly System.Windows.Forms.Timer autoHideTimer;
    private string? titleKey;
    private string? displayTitle;
    private TitleBarStyle titleBarStyle;
    /// <summary>
    /// At 250 ms polling, the bar hides roughly 1.5 to 1.75 s after the cursor stops.
    /// </summary>
    const int AutoHideIdleMs = 1500;
    private Point lastCursor;            // 屏幕坐标
    private int lastCursorMove;

    public ToolWindow()
    {
        StartPosition = FormStartPosition.CenterScreen;
        ShowInTaskbar = true;
        // The lambda is re-read whenever the label needs its text. A set key is translated in the
        // current language, else displayTitle is used, else an empty string.
        var title = new SkLabel
        {
            Text = UiText.From(() => titleKey is { } k ? Tr.T(k) : displayTitle ?? ""),
            FontPx = 11,
            Dim = false,
            Engraved = true,
        };
        var min = Ui.IconButton("RemoveOutline", default, 24);
        maximize = Ui.IconButton("StopOutline", default, 24);
        maximize.Visible = false;
        var close = Ui.IconButton("CloseOutline", default, 24);
        close.IconColor = SkTheme.Of(Tone.Base).Bottom;
        min.Click += (_, _) => WindowState = FormWindowState.Minimized;
        maximize.Click += (_, _) => ToggleMaximize();
        close.Click += (_, _) => Close();
        TitleBarExtras = new Flex { Horizontal = true, Gap = 6, ChildSize = FlexSize.Content };
        var row = new Flex { Horizontal = true, Gap = 6 };
        // The visual order is title (filling the spare width), extras, then minimize, with
        // maximize and close added next; maximize stays hidden until CanMaximize is set.
        row.Add(title, FlexSize.Fill(), 0).Add(TitleBarExtras, FlexSize.Content, 0).Add(min, FlexSize.Px(24), 27);
        row.Add(maximize, FlexSize.Px(24), 27).Add(close, FlexSize.Px(24), 27);
        titleBar = new SkPanel
        {
            Padding = new SkThickness(8, 2, 5, 2),
            Content = row,
        };
        Body = new Flex { Padding = new SkThickness(6) };
        frame = new Frame(titleBar, Body, TitleHeight);
        Content = frame;
        SetTitleBar(titleBar, min, maximize, close, TitleBarExtras);
        // A new WinForms timer starts disabled and ticks on the UI thread; only the TitleBarStyle
        // setter enables it.
        autoHideTimer = new System.Windows.Forms.Timer { Interval = 250 };
        autoHideTimer.Tick += (_, _) => UpdateAutoHide();
        if (WindowManager.MainForm?.Icon is { } mainIcon) Icon = mainIcon;
    }

    protected override bool SupportsClickThrough => false;

    /// <summary>标题栏附加区：位于最小化键之前。</summary>
    public Flex TitleBarExtras { get; }

    public Flex Body { get; }

    /// <summary>不随语言切换的标题：直接读写窗体 Text。</summary>
    public string LockedTitle { get => Text; set => Text = value; }

    public string? TitleKey
    {
        get => titleKey;
        set
        {
            titleKey = value;
            titleBar.InvalidateMeasure();
        }
    }

    /// <summary>运行时标题：设置即清除 <see cref="TitleKey"/>，不再随语言切换。</summary>
    public string? DisplayTitle
    {
        get => displayTitle;
        set
        {
            // The label prefers titleKey, so the key must be cleared or this title would never
            // show.
            titleKey = null;
            displayTitle = value;
            titleBar.InvalidateMeasure();
        }
    }

    public TitleBarStyle TitleBarStyle
    {
        get => titleBarStyle;
        set
        {
            titleBarStyle = value;
            // Any style other than Fixed or AutoHide leaves the bar hidden, with no overlay and
            // the timer off.
            titleBar.Visible = value == TitleBarStyle.Fixed;
            frame.Overlay = value == TitleBarStyle.AutoHide;
            autoHideTimer.Enabled = value == TitleBarStyle.AutoHide;
        }
    }

    /// <summary>可最大化：显示最大化键并响应顶栏双击。</summary>
    public bool CanMaximize
    {
        get => maximize.Visible;
        set
        {
            maximize.Visible = value;
            MaximizeBox = value;
            if (value) TitleBarDoubleClick += OnTitleBarDoubleClick;
            else TitleBarDoubleClick -= OnTitleBarDoubleClick;
            titleBar.InvalidateMeasure();
        }
    }

    private void OnTitleBarDoubleClick(object? sender, EventArgs e) => ToggleMaximize();

    private void ToggleMaximize()
    {
        // The double-click handler and the button both arrive here, so the check blocks maximizing
        // when it is disabled.
        if (!CanMaximize) return;
        WindowState = WindowState == FormWindowState.Maximized
            ? FormWindowState.Normal : FormWindowState.Maximized;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // This guards resize calls that arrive before the constructor has assigned maximize.
        if (maximize == null) return;
        string icon = WindowState == FormWindowState.Maximized ? "AlbumsOutline" : "StopOutline";
        // The icon is only redrawn when the window state has actually changed it.
        if (maximize.Icon == icon) return;
        maximize.Icon = icon;
        maximize.InvalidateVisual();
    }

    /// <summary>悬浮顶栏：光标在窗内顶缘且近期移动过时显示，否则隐藏。</summary>
    private void UpdateAutoHide()
    {
        if (IsDisposed) return;
        var current = System.Windows.Forms.Cursor.Position;
        // Only a changed cursor position resets the idle clock, so a still cursor lets the bar
        // time out.
        if (current != lastCursor)
        {
            lastCursor = current;
            lastCursorMove = Environment.TickCount;
        }
        var local = PointToClient(current);
        // The bar shows only if the cursor is inside the client area, in the top 40 DPI-scaled
        // pixels, and moved within the last 1500 ms. For example, y=20 after moving 1 s ago shows
        // the bar, and the next tick past 1.5 s hides it.
        bool show = ClientRectangle.Contains(local)
            && local.Y < SkDpi.Px(this, 40)
            && Environment.TickCount - lastCursorMove < AutoHideIdleMs;
        // Returning early here avoids a re-measure on every tick when nothing changed.
        if (titleBar.Visible == show) return;
        titleBar.Visible = show;
        frame.InvalidateMeasure();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) autoHideTimer.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>顶栏 + 内容：非悬浮时顶栏占高、内容在下；悬浮时内容占满、顶栏叠在上层。</summary>
    private sealed class Frame : SkElement
    {
        private readonly SkElement bar;
        private readonly SkElement body;
        private readonly float barHeight;

        public Frame(SkElement bar, SkElement body, float barHeight)
        {
            this.bar = bar;
            this.body = body;
            this.barHeight = barHeight;
            AddChild(body);
            AddChild(bar);
        }

        public bool Overlay { get; set; }
        protected override SizeF MeasureOverride(SizeF available)
        {
            // For example, with 300 available, a visible fixed bar leaves 268 for the body; a
            // hidden or overlaying bar leaves the full 300.
            float barTop = bar.Visible && !Overlay ? barHeight : 0;
            bar.Measure(new SizeF(available.Width, barHeight));
            body.Measure(new SizeF(available.Width, Math.Max(0, available.Height - barTop)));
            return available;
        }

        protected override void ArrangeOverride(SizeF size)
        {
            float barTop = bar.Visible && !Overlay ? barHeight : 0;
            // The bar is always arranged at the top, so in overlay mode it covers the first
            // barHeight of the body.
            bar.Arrange(new RectangleF(0, 0, size.Width, barHeight));
            body.Arrange(new RectangleF(0, barTop, size.Width, Math.Max(0, size.Height - barTop)));
        }
    }
}
