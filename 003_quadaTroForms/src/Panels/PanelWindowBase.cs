/*
 * Serves as a base for panel tool windows. These windows can keep their content's aspect ratio
 * while being resized, remember their bounds per key, and zoom with touch pinches. Subclasses
 * supply ContentSize and BoundsKey. Place restores stored bounds and turns on tracking, after
 * which moves and resizes are written to PanelWindowBounds, and closing writes the final bounds
 * and flushes them. The fit mode comes from a per-window override or else the setting; when it is
 * not Keep, WM_SIZING reshapes the drag rectangle to the content ratio. A NativeWindow hook on
 * Surface turns zoom gestures into synthetic mouse-wheel messages, and a one-second timer
 * reasserts topmost placement while that setting is on.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using UiThread = quadaTro.Core.Threading.UiThread;

namespace quadaTro.Forms.Panels;

public abstract class PanelWindowBase : ToolWindow {
    private const int WM_SIZING = 0x0214;
    private const int WMSZ_LEFT = 1;
    private const int WMSZ_RIGHT = 2;
    private const int WMSZ_TOP = 3;
    private const int WMSZ_TOPLEFT = 4;
    private const int WMSZ_TOPRIGHT = 5;
    private const int WMSZ_BOTTOM = 6;
    private const int WMSZ_BOTTOMLEFT = 7;
    private const int WMSZ_BOTTOMRIGHT = 8;
    private const uint SWP_NOSIZE = 0x1;
    private const uint SWP_NOMOVE = 0x2;
    private const uint SWP_NOACTIVATE = 0x10;
    private readonly SkKey fitKey;
    private readonly GestureHook gestures;
    /// <summary>
    /// Each tick puts the window back at HWND_TOPMOST without moving, sizing or activating it. It
    /// does this only while PanelAlwaysOnTop is on and the handle exists.
    /// </summary>
    private readonly System.Windows.Forms.Timer topmostTimer = new() { Interval = 1000 };
    /// <summary>
    /// Null means follow Settings.PanelFitMode; ToggleFit and the FitOverride setter change it.
    /// </summary>
    private PanelFitMode? fitOverride;
    /// <summary>
    /// This stays false until Place has applied bounds, so the Bounds assignment inside Place is
    /// not saved back.
    /// </summary>
    private bool trackBounds;
    private const int WM_GESTURE = 0x0119;
    private const int WM_MOUSEWHEEL = 0x020A;
    private const uint GID_ZOOM = 3;
    private const uint GF_BEGIN = 1;
    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(nint hWnd, nint after, int x, int y, int cx, int cy, uint flags);
    private static readonly nint HWND_TOPMOST = -1;
    /// <summary>
    /// Each 1.2-fold change in finger distance from the reference sends one wheel notch.
    /// </summary>
    private const double PinchStep = 1.2;
    protected abstract SizeF ContentSize { get; }
    protected abstract string BoundsKey { get; }
    protected PanelWindowBase(SettingsStore store) {
        Settings = store.Current;
        TitleBarStyle = TitleBarStyle.AutoHide;
        CanMaximize = true;
        StartPosition = FormStartPosition.Manual;
        // The minimum size of 120×90 is converted to device pixels for this window's DPI.
        MinimumSize = new Size(SkDpi.Px(this, 120f), SkDpi.Px(this, 90f));
        Body.Padding = new SkThickness(0);
        fitKey = Ui.IconButton("ExpandOutline", UiText.From(() => Tr.T(Fit == PanelFitMode.Keep ? "panel.viewer.fitKeep" : "panel.viewer.fitStretch")), size: 24f);
        fitKey.Click += (_, _) => ToggleFit();
        TitleBarExtras.Add(fitKey, FlexSize.Px(24f), 27f);
        topmostTimer.Tick += (_, _) => { if (Settings.PanelAlwaysOnTop && IsHandleCreated) SetWindowPos(Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE); };
        topmostTimer.Start();
        Surface.MouseUp += OnSurfaceMouseUp;
        gestures = new GestureHook(this);
        // The hook follows Surface's handle across recreation. The check below covers a handle
        // that already exists.
        Surface.HandleCreated += (_, _) => gestures.AssignHandle(Surface.Handle);
        Surface.HandleDestroyed += (_, _) => gestures.ReleaseHandle();
        if (Surface.IsHandleCreated) gestures.AssignHandle(Surface.Handle);
        Settings.PropertyChanged += OnBaseSettingChanged;
        ApplyChrome();
    }
    protected UserSettings Settings { get; }
    /// <summary>
    /// The per-window override wins, and otherwise the user setting applies.
    /// </summary>
    public PanelFitMode Fit => fitOverride ?? Settings.PanelFitMode;
    public PanelFitMode? FitOverride {
        get => fitOverride;
        set { fitOverride = value; OnFitChanged(); }
    }
    /// <summary>
    /// Explicit bounds are sanitized; otherwise the stored bounds for BoundsKey are used, and
    /// otherwise placeDefault runs. The method returns true when remembered or given bounds were
    /// applied. Tracking is off during the assignment so it is not saved.
    /// </summary>
    protected bool Place(Rectangle? bounds, Action placeDefault) {
        trackBounds = false;
        Rectangle? stored = bounds is { } b ? PanelWindowBounds.Sanitize(b, MinimumSize) : PanelWindowBounds.Get(BoundsKey, MinimumSize);
        if (stored is { } remembered) Bounds = remembered; else placeDefault();
        trackBounds = true;
        return stored is not null;
    }
    private void RememberBounds() {
        // Only a visible window in the normal state is saved while moving or resizing. Maximized
        // and minimized bounds are skipped.
        if (!trackBounds || WindowState != FormWindowState.Normal || !Visible) return;
        PanelWindowBounds.Set(BoundsKey, Bounds);
    }
    protected override void OnMove(EventArgs e) {
        base.OnMove(e);
        RememberBounds();
    }
    protected override void OnSizeChanged(EventArgs e) {
        base.OnSizeChanged(e);
        RememberBounds();
    }
    protected virtual void OnFitChanged() {
        fitKey.Icon = Fit == PanelFitMode.Keep ? "ContractOutline" : "ExpandOutline";
        fitKey.InvalidateVisual();
    }
    private void ToggleFit() => FitOverride = Fit == PanelFitMode.Keep ? PanelFitMode.Stretch : PanelFitMode.Keep;
    /// <summary>
    /// Setting changes are posted to the UI thread, and the window may be disposed by the time the
    /// callback runs.
    /// </summary>
    private void OnBaseSettingChanged(object? sender, PropertyChangedEventArgs e) => UiThread.Post(() => {
        if (IsDisposed) return;
        switch (e.PropertyName) {
            case nameof(UserSettings.PanelAlwaysOnTop):
            case nameof(UserSettings.PanelLockViewerWindows):
                ApplyChrome();
                break;
            // A change to the fit setting matters only while this window has no override of its
            // own.
            case nameof(UserSettings.PanelFitMode) when fitOverride is null:
                OnFitChanged();
                break;
        }
    });
    /// <summary>
    /// Locking stops moving, removes the resizable border and sets NoActivate.
    /// </summary>
    private void ApplyChrome() {
        TopMost = Settings.PanelAlwaysOnTop;
        bool locked = Settings.PanelLockViewerWindows;
        MoveLocked = locked;
        ResizableBorder = !locked;
        NoActivate = locked;
    }
    private void OnSurfaceMouseUp(object? sender, System.Windows.Forms.MouseEventArgs e) {
        if (e.Button != System.Windows.Forms.MouseButtons.Right) return;
        // The menu labels its first item with the current fit mode. Item 0 toggles the fit and
        // item 1 closes the window.
        string[] items = [Tr.T(Fit == PanelFitMode.Keep ? "panel.viewer.fitKeep" : "panel.viewer.fitStretch"), Tr.T("panel.viewer.close")];
        System.Drawing.Point at = System.Windows.Forms.Cursor.Position;
        SkMenu.Show(this, new Rectangle(at.X, at.Y, 1, 1), items, -1, i => {
            if (i == 0) ToggleFit();
            else if (i == 1) Close();
        });
    }
    [StructLayout(LayoutKind.Sequential)]
    private struct RECT {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
    protected override void WndProc(ref System.Windows.Forms.Message m) {
        // The ratio is enforced only when not in Keep mode and when the content has a positive
        // size; otherwise the default handling applies.
        if (m.Msg == WM_SIZING && Fit != PanelFitMode.Keep) {
            SizeF aspect = ContentSize;
            if (aspect.Width > 0 && aspect.Height > 0) {
                RECT r = Marshal.PtrToStructure<RECT>(m.LParam);
                float ratio = aspect.Width / aspect.Height;
                int width = r.Right - r.Left;
                int height = r.Bottom - r.Top;
                int edge = m.WParam.ToInt32();
                // Dragging a side edge keeps the dragged dimension and derives the other; for
                // example, ratio 16/9 with width 800 gives height 450. For corners, whichever
                // dimension changed more from the current Width/Height drives the other.
                if (edge is WMSZ_LEFT or WMSZ_RIGHT) height = (int)Math.Round(width / ratio);
                else if (edge is WMSZ_TOP or WMSZ_BOTTOM) width = (int)Math.Round(height * ratio);
                else if (Math.Abs(width - Width) >= Math.Abs(height - Height)) height = (int)Math.Round(width / ratio);
                else width = (int)Math.Round(height * ratio);
                // The side opposite the dragged edge stays fixed: left-edge drags move Left, and
                // other drags move Right.
                if (edge is WMSZ_LEFT or WMSZ_TOPLEFT or WMSZ_BOTTOMLEFT) r.Left = r.Right - width; else r.Right = r.Left + width;
                if (edge is WMSZ_TOP or WMSZ_TOPLEFT or WMSZ_TOPRIGHT) r.Top = r.Bottom - height; else r.Bottom = r.Top + height;
                Marshal.StructureToPtr(r, m.LParam, false);
                // The adjusted rectangle is written back, and returning TRUE tells Windows that
                // WM_SIZING was processed.
                m.Result = (nint)1;
                return;
            }
        }
        base.WndProc(ref m);
    }
    [StructLayout(LayoutKind.Sequential)]
    private struct GESTUREINFO {
        public uint cbSize;
        public uint dwFlags;
        public uint dwID;
        public nint hwndTarget;
        public short x;
        public short y;
        public uint dwInstanceID;
        public uint dwSequenceID;
        public ulong ullArguments;
        public uint cbExtraArgs;
    }
    [DllImport("user32.dll")]
    private static extern bool GetGestureInfo(nint hGestureInfo, ref GESTUREINFO info);
    [DllImport("user32.dll")]
    private static extern bool CloseGestureInfoHandle(nint hGestureInfo);
    [DllImport("user32.dll")]
    private static extern nint SendMessage(nint hWnd, int msg, nint wParam, nint lParam);
    protected virtual void OnPinchStart() { }
    /// <summary>
    /// Returns false for gestures other than zoom, or when the info cannot be read, so those go on
    /// to the default window procedure.
    /// </summary>
    private bool HandleGesture(ref System.Windows.Forms.Message m) {
        var info = new GESTUREINFO { cbSize = (uint)Marshal.SizeOf<GESTUREINFO>() };
        if (!GetGestureInfo(m.LParam, ref info) || info.dwID != GID_ZOOM) return false;
        // For GID_ZOOM, the low 32 bits of ullArguments hold the distance between the touch
        // points.
        double current = (uint)(info.ullArguments & 0xFFFFFFFF);
        // A new pinch, or having no reference yet, resets the reference to the current distance
        // (at least 1) and calls OnPinchStart.
        if ((info.dwFlags & GF_BEGIN) != 0 || pinchReference <= 0) {
            pinchReference = Math.Max(1, current);
            OnPinchStart();
        } else {
            var point = new System.Drawing.Point(info.x, info.y);
            // Example: reference 100 and current 150. Since 150≥120, the reference becomes 120 and
            // one notch is sent; since 150≥144, the reference becomes 144 and another notch is
            // sent. Then 150<172.8, so the loop stops after two notches up.
            while (current >= pinchReference * PinchStep) { pinchReference *= PinchStep; Wheel(point, 120); }
            while (current <= pinchReference / PinchStep) { pinchReference /= PinchStep; Wheel(point, -120); }
        }
        // The gesture handle is closed only for gestures handled here.
        CloseGestureInfoHandle(m.LParam);
        m.Result = (nint)0;
        return true;
    }
    private sealed class GestureHook(PanelWindowBase owner) : System.Windows.Forms.NativeWindow {
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            if (m.Msg == WM_GESTURE && owner.HandleGesture(ref m)) return;
            base.WndProc(ref m);
        }
    }
    /// <summary>
    /// This is 0 until the first zoom gesture, and that 0 forces a reset in HandleGesture.
    /// </summary>
    private double pinchReference;
    private void Wheel(System.Drawing.Point screen, int delta) {
        if (!Surface.IsHandleCreated) return;
        var before = System.Windows.Forms.Cursor.Position;
        System.Windows.Forms.Cursor.Position = screen;
        // The wheel delta goes in the high word of wParam, and lParam packs the screen Y and X
        // into its high and low words. The cursor is moved to the pinch point for the send and
        // then put back.
        SendMessage(Surface.Handle, WM_MOUSEWHEEL, delta << 16, ((screen.Y & 0xFFFF) << 16) | (screen.X & 0xFFFF));
        System.Windows.Forms.Cursor.Position = before;
    }
    protected override void OnFormClosed(FormClosedEventArgs e) {
        if (trackBounds) {
            // For a maximized or minimized window, RestoreBounds is used so the normal-state
            // rectangle is stored. Flush writes it at once instead of waiting for the debounce
            // timer.
            Rectangle final = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            PanelWindowBounds.Set(BoundsKey, final);
            PanelWindowBounds.Flush();
        }
        topmostTimer.Stop();
        // Unsubscribes from the shared settings object so later changes do not post work for this
        // closed window.
        Settings.PropertyChanged -= OnBaseSettingChanged;
        base.OnFormClosed(e);
    }
    protected override bool SupportsClickThrough => true;
    protected override void Dispose(bool disposing) { if (disposing) topmostTimer.Dispose(); base.Dispose(disposing); }
}
