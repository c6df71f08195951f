using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>
/// 所有可见界面的统一窗口：无边框窗体，整个客户区由一张 <see cref="SkSurface"/> 绘制，
/// 提供标题栏拖动、边缘调整大小、透明度、点击穿透、不抢焦点与按设计尺寸的 DPI 换算。
/// </summary>
public class SkWindow : Form
{
    private const int WS_MINIMIZEBOX = 0x00020000;
    private const int WS_SYSMENU = 0x00080000;
    private const int CS_DROPSHADOW = 0x00020000;
    private const int WM_NCLBUTTONDOWN = 0xA1;
    private const int HTCAPTION = 2;
    // Win11 圆角：经 DWM 请求
    private const int DWMWA_WINDOW_CORNER_PREFERENCE = 33;
    private const int DWMWCP_ROUND = 2;
    // 点击穿透需要的层叠样式位
    private const int WS_EX_LAYERED = 0x00080000;
    private const int WS_EX_TRANSPARENT = 0x00000020;
    private const int LWA_ALPHA = 0x2;

    // —— 不抢焦点（NoActivate）所需的样式与消息 ——
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_NOACTIVATE = 0x08000000;
    private const int WM_MOUSEACTIVATE = 0x0021;
    private const int MA_NOACTIVATE = 3;

    private bool noActivate;

    /// <summary>透明度下限。</summary>
    public const double MinOpacity = 0.5;

    private static double windowOpacity = 1.0;
    private static double compactOpacity = 1.0;

    /// <summary>
    /// 常规目标透明度，所有窗口共享；取值限制在 <see cref="MinOpacity"/> 到 1 之间。
    /// </summary>
    public static double WindowOpacity
    {
        get => windowOpacity;
        set
        {
            // Example: 0.3 is stored as 0.5 and 1.2 as 1. An unchanged value does not raise the
            // event.
            var clamped = Math.Max(MinOpacity, Math.Min(1d, value));
            if (clamped == windowOpacity) return;
            windowOpacity = clamped;
            WindowOpacityChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 收起态的目标透明度，取值限制同 <see cref="WindowOpacity"/>。
    /// </summary>
    public static double CompactOpacity
    {
        get => compactOpacity;
        set
        {
            var clamped = Math.Max(MinOpacity, Math.Min(1d, value));
            if (clamped == compactOpacity) return;
            compactOpacity = clamped;
            WindowOpacityChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>当前实例应用的目标透明度（由子类按所处场景决定）。</summary>
    protected virtual double TargetOpacity => windowOpacity;

    /// <summary>让窗体透明度跟踪当前目标值。</summary>
    protected void RefreshOpacity()
    {
        // Opacity is applied in OnHandleCreated, so calls made before the handle exists can be
        // skipped.
        if (IsDisposed || !IsHandleCreated) return;
        var target = TargetOpacity;
        if (Opacity == target) return;
        Opacity = target;
        // When click-through is on, the layered alpha has to be written again, or the window would
        // keep its old transparency.
        ApplyLayeredAlpha();
    }

    private static bool clickThrough;

    /// <summary>
    /// 所有窗口共享的点击穿透开关；只有 <see cref="SupportsClickThrough"/> 的窗口响应。
    /// </summary>
    public static bool ClickThrough
    {
        get => clickThrough;
        set
        {
            if (value == clickThrough) return;
            clickThrough = value;
            ClickThroughChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>本窗口是否支持整窗点击穿透。</summary>
    protected virtual bool SupportsClickThrough => false;

    /// <summary>本窗口当前是否以整窗穿透呈现。</summary>
    private bool ClickThroughActive => clickThrough && SupportsClickThrough;

    /// <summary>按与 DPI 无关的设计尺寸设置窗体大小；<paramref name="fixedSize"/> 为 true 时锁定大小。</summary>
    protected void SetDesignSize(float width, float height, bool fixedSize = false)
    {
        var scale = SkDpi.Of(this);
        designWidth = width;
        designHeight = height;
        designFixed = fixedSize;
        sizedUiScale = SkDpi.UiScale;
        // Example: at 144 DPI the scale is 1.5 times UiScale; with UiScale 1, a design size of
        // 400×300 becomes 600×450.
        var size = new Size((int)Math.Round(width * scale), (int)Math.Round(height * scale));

        // 固定大小的窗体把最小与最大尺寸都钉死。
        if (fixedSize)
        {
            MinimumSize = MaximumSize = size;
        }
        else
        {
            // The first non-fixed design size becomes the minimum size; later calls keep that
            // minimum.
            if (minWidth <= 0f) { minWidth = width; minHeight = height; }
            ApplyMinimumSize(scale);
        }
        Size = size;
    }

#if MONO
    // Mono's Windows Forms has no per-monitor DPI (no DeviceDpi, DpiChangedEventArgs or
    // OnDpiChanged): the window's DPI is the one SkDpi reads.
    private new int DeviceDpi => (int)Math.Round(SkDpi.Of(this) / SkDpi.UiScale * 96);
#else
    /// <summary>切换显示器 DPI 时按新比例重设固定尺寸或最小尺寸。</summary>
    protected override void OnDpiChanged(DpiChangedEventArgs e)
    {
        // This recomputes the scale from the new DPI, because DeviceDpi may not have changed yet
        // when this runs.
        var scale = e.DeviceDpiNew / 96f * SkDpi.UiScale;
        Size? fixedSize = null;
        if (designFixed && designWidth > 0f)
        {
            fixedSize = new Size((int)Math.Round(designWidth * scale), (int)Math.Round(designHeight * scale));
            // MaximumSize is cleared first, so the new minimum is not limited by the old maximum
            // when it grows.
            MaximumSize = Size.Empty;
            MinimumSize = MaximumSize = fixedSize.Value;
        }
        else if (!designFixed && minWidth > 0f)
        {
            ApplyMinimumSize(scale);
        }
        base.OnDpiChanged(e);
        // Size is set after the base handler, because the base DPI handling would resize the
        // window again.
        if (fixedSize.HasValue) Size = fixedSize.Value;
    }
#endif

    /// <summary>
    /// 界面缩放改变时按新比例重设尺寸，并把窗口留在所在屏幕的工作区内。
    /// </summary>
    private void HandleUiScaleChanged(object sender, EventArgs e)
    {
        if (IsDisposed || !IsHandleCreated) return;
        if (InvokeRequired)
        {
            BeginInvoke(new Action(() => HandleUiScaleChanged(sender, e)));
            return;
        }

        if (designWidth <= 0f || designHeight <= 0f) return;
        if (designFixed)
        {
            SetDesignSize(designWidth, designHeight, true);
        }
        else if (WindowState == FormWindowState.Normal)
        {
            // Resizable windows turn their current pixel size back into design units with the old
            // UI scale, then scale it with the new one.
            var scale = DeviceDpi / 96f * sizedUiScale;
            SetDesignSize(Width / scale, Height / scale, false);
        }

        // After resizing, the window is moved so it stays inside the working area of its screen.
        var wa = Screen.FromControl(this).WorkingArea;
        Location = new Point(Math.Max(wa.Left, Math.Min(Left, wa.Right - Width)),
            Math.Max(wa.Top, Math.Min(Top, wa.Bottom - Height)));
    }

    private void HandleThemeChanged(object sender, EventArgs e)
    {
        if (!IsDisposed) BackColor = ThemeManager.AppBackground;
    }

    /// <summary>
    /// 透明度值在其它窗口里被改动时跟随（目标值由它的 <see cref="TargetOpacity"/> 决定）。
    /// </summary>
    private void HandleWindowOpacityChanged(object sender, EventArgs e)
    {
        if (IsDisposed || !IsHandleCreated) return;
        if (InvokeRequired) { BeginInvoke(new Action(() => HandleWindowOpacityChanged(sender, e))); return; }
        RefreshOpacity();
    }

    private void HandleClickThroughChanged(object sender, EventArgs e)
    {
        if (IsDisposed || !IsHandleCreated || !SupportsClickThrough) return;
        // 扩展样式须在窗口线程上更新。
        if (InvokeRequired) { BeginInvoke(new Action(() => HandleClickThroughChanged(sender, e))); return; }
        UpdateStyles();
        ApplyLayeredAlpha();
    }

    /// <summary>整窗穿透时把当前透明度写入层叠窗口属性。</summary>
    private void ApplyLayeredAlpha()
    {
        // This only applies while the window is layered for click-through; otherwise Form.Opacity
        // handles transparency.
        if (ClickThroughActive)
            SetLayeredWindowAttributes(Handle, 0, (byte)Math.Round(Opacity * 255d), LWA_ALPHA);
    }

    private static event EventHandler WindowOpacityChanged;

    private static event EventHandler ClickThroughChanged;

    /// <summary>窗口的主绘制表面，铺满整个客户区。</summary>
    public SkSurface Surface { get; }

    /// <summary>绘制表面的内容根。</summary>
    public SkElement Content { get => Surface.Content; set => Surface.Content = value; }

    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            // A window with no border still keeps its minimize box and system menu, so taskbar
            // minimize and the system menu keep working.
            cp.Style |= WS_MINIMIZEBOX | WS_SYSMENU;   // 无边框窗口仍保留最小化与系统菜单
            cp.ClassStyle |= CS_DROPSHADOW;
            if (noActivate) cp.ExStyle |= WS_EX_NOACTIVATE;
            // WS_EX_TRANSPARENT sends clicks to the windows below, and it needs WS_EX_LAYERED;
            // UpdateStyles applies the change again when the switch flips.
            if (ClickThroughActive) cp.ExStyle |= WS_EX_LAYERED | WS_EX_TRANSPARENT;
            return cp;
        }
    }

    /// <summary>
    /// 是否可拖动窗口边缘调整大小；命中区为四周按 DPI 换算的 6 像素（至少 4 像素）。
    /// </summary>
    public bool ResizableBorder
    {
        get => resizableBorder;
        set
        {
            resizableBorder = value;
            // The surface lets border clicks through to the window, so WM_NCHITTEST can report
            // them as resize edges.
            Surface.HitTestPassThrough = value ? p => ResizeHit(p) != 0 : null;
        }
    }

    /// <summary>
    /// 返回边缘命中码；不在边缘或窗口不处于 Normal 状态时返回 0。
    /// </summary>
    private int ResizeHit(Point p)
    {
        if (!resizableBorder || WindowState != FormWindowState.Normal) return 0;
        // Example: at 96 DPI the edge is 6 pixels, at 144 DPI it is 9; it is never smaller than 4.
        var m = Math.Max(4, (int)Math.Round(6.0 * DeviceDpi / 96));
        var w = ClientSize.Width;
        var h = ClientSize.Height;
        var cornerLeft = p.X < m;
        var cornerRight = p.X >= w - m;
        var edgeTop = p.Y < m;
        var edgeBottom = p.Y >= h - m;
        if (edgeTop && cornerLeft) return 13;   // HTTOPLEFT
        if (edgeTop && cornerRight) return 14;  // HTTOPRIGHT
        // 16 and 17 are the bottom-left and bottom-right hit codes. Corners are checked before
        // edges so diagonal resizing takes priority.
        if (edgeBottom && cornerLeft) return 16;
        if (edgeBottom && cornerRight) return 17;
        if (cornerLeft) return 10;              // HTLEFT
        if (cornerRight) return 11;             // HTRIGHT
        if (edgeTop) return 12;                 // HTTOP
        if (edgeBottom) return 15;              // HTBOTTOM
        return 0;
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_MOUSEACTIVATE && noActivate)
        {
            m.Result = (IntPtr)MA_NOACTIVATE;
            return;
        }
        if (m.Msg == 0x84 && resizableBorder) // WM_NCHITTEST
        {
            var lp = m.LParam.ToInt64();
            // The screen coordinates are signed 16-bit values; the short cast keeps negative
            // coordinates correct on monitors left of or above the primary one.
            var pt = PointToClient(new Point((short)(lp & 0xFFFF), (short)((lp >> 16) & 0xFFFF)));
            var hit = ResizeHit(pt);
            if (hit != 0) { m.Result = (IntPtr)hit; return; }
        }
        base.WndProc(ref m);
    }

    /// <summary>
    /// 开始拖动窗口：释放鼠标捕获并发送标题栏按下消息，由系统接管移动。
    /// </summary>
    public void BeginDrag()
    {
        // The mouse capture has to be released first, or the system will not start the caption
        // drag loop.
        ReleaseCapture();
        SendMessage(Handle, WM_NCLBUTTONDOWN, (IntPtr)HTCAPTION, IntPtr.Zero);
    }

    private bool barDownPending;
    private int lastBarDown;
    private Point lastBarDownAt;

    /// <summary>
    /// 标题栏双击时触发（按系统双击时间与双击范围判定）。
    /// </summary>
    public event EventHandler TitleBarDoubleClick;

    /// <summary>
    /// 标题栏（排除的按钮除外）上左键按下时识别双击，否则开始拖动。
    /// </summary>
    private void HandleElementPointerDown(SkElement target, SkPointerEventArgs e)
    {
        if (titleBar == null || e.Button != MouseButtons.Left) return;
        var inBarArea = false;
        for (var node = target; node != null; node = node.Parent)
        {
            // Walking up from the target, an excluded button anywhere among its ancestors stops
            // both drag and double-click handling.
            if (Array.IndexOf(titleBarExcluded, node) >= 0) return;
            if (ReferenceEquals(node, titleBar)) inBarArea = true;
        }
        if (!inBarArea) return;

        // Double-click detection only runs when someone has subscribed; otherwise every press
        // starts a drag straight away.
        if (TitleBarDoubleClick != null)
        {
            // 先识别双击，否则记下这次按下。
            var now = Environment.TickCount;
            var at = Cursor.Position;
            var dblSize = SystemInformation.DoubleClickSize;
            // The second press must come within the system double-click time and distance; a match
            // clears the pending press, so a third press starts a new pair.
            if (barDownPending
                && now - lastBarDown <= SystemInformation.DoubleClickTime
                && Math.Abs(at.X - lastBarDownAt.X) <= dblSize.Width
                && Math.Abs(at.Y - lastBarDownAt.Y) <= dblSize.Height)
            {
                barDownPending = false;
                TitleBarDoubleClick(this, EventArgs.Empty);
                return;
            }
            barDownPending = true;
            lastBarDown = now;
            lastBarDownAt = at;
        }
        // 锁定移动时不拖动，双击检测照常。
        if (!MoveLocked) BeginDrag();
    }

    /// <summary>为 true 时标题栏不可拖动。</summary>
    public bool MoveLocked { get; set; }

    private SkElement titleBar;

    /// <summary>
    /// 声明当前实例的可拖动区域（面板提供它自己的标题栏元素，<paramref name="excluded"/>
    /// 内的按钮由窗口负责"按了也不拖动"）。未声明时窗口不可拖动。
    /// </summary>
    public void SetTitleBar(SkElement area, params SkElement[] excluded)
    {
        titleBar = area;
        titleBarExcluded = excluded ?? Array.Empty<SkElement>();
    }

    private SkElement[] titleBarExcluded = Array.Empty<SkElement>();

    private bool resizableBorder;

    // 与 DPI 无关的设计尺寸、最小尺寸，以及设置尺寸时的界面缩放。
    private float designWidth;
    private float designHeight;
    private bool designFixed;
    private float minWidth;
    private float minHeight;
    private float sizedUiScale;

    private void ApplyMinimumSize(float scale)
    {
        // 最小尺寸不超过所在屏幕的工作区。
        var working = Screen.FromControl(this).WorkingArea;
        MinimumSize = new Size(
            Math.Min((int)Math.Round(minWidth * scale), working.Width),
            Math.Min((int)Math.Round(minHeight * scale), working.Height));
    }

    public SkWindow()
    {
        FormBorderStyle = FormBorderStyle.None;
        AutoScaleMode = AutoScaleMode.None;
        BackColor = ThemeManager.AppBackground;

        Surface = new SkSurface { Dock = DockStyle.Fill };
        Surface.ElementPointerDown += HandleElementPointerDown;
        Controls.Add(Surface);

        ThemeManager.Changed += HandleThemeChanged;
        WindowOpacityChanged += HandleWindowOpacityChanged;
        ClickThroughChanged += HandleClickThroughChanged;
        SkDpi.UiScaleChanged += HandleUiScaleChanged;
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        Opacity = TargetOpacity;
        ApplyLayeredAlpha();
        // Win11 圆角；缺少 dwmapi 的系统上忽略。
        try
        {
            var rounded = DWMWCP_ROUND;
            // DWM rejects this attribute on systems that do not support it; the return value is
            // ignored, so square corners remain.
            DwmSetWindowAttribute(Handle, DWMWA_WINDOW_CORNER_PREFERENCE, ref rounded, 4);
        }
        catch (DllNotFoundException) { }
    }

    protected override void OnShown(EventArgs e)
    {
        // 固定尺寸与当前 DPI 不符时重建尺寸。
        if (designFixed && designWidth > 0f)
        {
            var scale = SkDpi.Of(this);
            // The window may have been created at a DPI other than the one of the screen it ends
            // up on, so the fixed size is compared again before showing.
            if (new Size((int)Math.Round(designWidth * scale), (int)Math.Round(designHeight * scale)) != Size)
            {
                // 重建前记下中心点，重建后保持中心不动。
                var center = new Point(Left + Width / 2, Top + Height / 2);
                SetDesignSize(designWidth, designHeight, true);
                Location = new Point(center.X - Width / 2, center.Y - Height / 2);
            }
        }
        base.OnShown(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The events are static, so without unsubscribing they would keep disposed windows
            // alive and call into them.
            ThemeManager.Changed -= HandleThemeChanged;
            WindowOpacityChanged -= HandleWindowOpacityChanged;
            ClickThroughChanged -= HandleClickThroughChanged;
            SkDpi.UiScaleChanged -= HandleUiScaleChanged;
        }
        base.Dispose(disposing);
    }

    [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
    private static extern bool ReleaseCapture();

    [DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes")]
    private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, int crKey, byte alpha, int flags);

    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
    private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int value, int size);

    [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
    private static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int index);
    [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
    private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int index, IntPtr value);

    protected override bool ShowWithoutActivation => openedRemotely || noActivate;

    // 创建时正处于远程输入，则显示时不激活。
    private readonly bool openedRemotely = SkSurface.RemoteInputActive;

    /// <summary>
    /// 不抢焦点：此窗口弹出或被点击时不改变前台窗口。
    ///
    /// 三件套缺一不可：
    ///  ① WS_EX_NOACTIVATE 扩展样式——由 <see cref="CreateParams"/> 在创建时设定，句柄已存在时在此直接改写；
    ///  ② WM_MOUSEACTIVATE 返回 MA_NOACTIVATE——在 <see cref="WndProc"/> 中拦截，否则点击仍会激活窗口；
    ///  ③ <see cref="ShowWithoutActivation"/> 返回 true——显示时不激活。
    /// </summary>
    public bool NoActivate
    {
        get => noActivate;
        set
        {
            if (noActivate == value) return;
            noActivate = value;
            // 按下时也不抢键盘焦点
            Surface.TakeFocusOnPointerDown = !value;
            // Before the handle exists, CreateParams adds the style when the window is created;
            // after that, the extended style is rewritten directly.
            if (!IsHandleCreated) return;
            var exStyle = GetWindowLongPtr(Handle, GWL_EXSTYLE).ToInt64();
            exStyle = value ? exStyle | WS_EX_NOACTIVATE : exStyle & ~WS_EX_NOACTIVATE;
            SetWindowLongPtr(Handle, GWL_EXSTYLE, new IntPtr(exStyle));
        }
    }
}
