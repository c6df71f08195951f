/*
 * Shows toast notifications and modal dialogs built from Sk widget trees. Notify creates a Toast,
 * stacks it at the top-right of the owner form below any toasts still open, and tracks it in a
 * shared list until it closes. Confirm, ShowContent and Choose wrap their content in a
 * ModalDialog. ShowModal then shows that dialog over the resolved owner, or centred on screen when
 * there is none. Choose records the clicked option in a captured local, which is read after the
 * modal call returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using quadaTro.Controls;

namespace quadaTro.Forms;

public static class Dialogs
{
    const float DialogWidth = 400;
    const float ToastWidth = 320;

    // Open toasts; a new toast is placed below the ones still showing.
    static readonly List<Toast> toasts = new();

    /// <summary>
    /// Resolves the owner by falling back from the explicit form, to WindowManager.MainForm, to the
    /// active form. It can still return null.
    /// </summary>
    static Form? Target(Form? form) =>
        form ?? WindowManager.MainForm ?? Form.ActiveForm;

    public static void Info(string title, string text, Form? owner = null) => Notify(Kind.Info, title, text, owner);
    public static void Success(string title, string text, Form? owner = null) => Notify(Kind.Success, title, text, owner);
    public static void Warn(string title, string text, Form? owner = null) => Notify(Kind.Warn, title, text, owner);
    public static void Error(string title, string text, Form? owner = null) => Notify(Kind.Error, title, text, owner);

    static void Notify(Kind kind, string title, string text, Form? form)
    {
        Form? target = Target(form);
        // With no usable owner, the notification is silently dropped.
        if (target == null || target.IsDisposed) return;

        var toast = new Toast(kind, title ?? "", text ?? "");
        var pb = target.Bounds;
        // Example at 1x scale: with the owner's top at 100, y starts at 156. An open toast whose
        // bottom is 240 pushes it to 246. The list is shared across all owners, so toasts from
        // other windows also push it down.
        int y = pb.Top + SkDpi.Px(target, 56);
        foreach (var t in toasts)
            y = Math.Max(y, t.Bottom + SkDpi.Px(target, 6));
        // Right-aligns the toast with a scaled 12 px margin inside the owner's right edge.
        toast.Location = new Point(pb.Right - toast.Width - SkDpi.Px(target, 12), y);
        toasts.Add(toast);
        // Removing the toast on close stops it affecting later placement. Toasts already shown do
        // not move up.
        toast.FormClosed += (_, _) => toasts.Remove(toast);
        toast.Show(target);
    }

    /// <summary>
    /// When text is blank, the title becomes the body and the title row is hidden, so the message
    /// is not shown twice. The result is true only when the dialog ends with OK.
    /// </summary>
    public static bool Confirm(string title, string text, string? okText = null, string? cancelText = null, bool danger = false, Form? owner = null) =>
        ShowContent(title, new SkLabel { Text = UiText.Raw(string.IsNullOrWhiteSpace(text) ? (title ?? "") : text), FontPx = 12, Bold = false, Dim = false, Wrap = true }, okText, cancelText, owner,
            danger, hideTitleRow: string.IsNullOrWhiteSpace(text)) == DialogResult.OK;

    public static DialogResult ShowContent(string title, SkElement content, string? okText = null, string? cancelText = null, Form? owner = null)
        => ShowContent(title, content, okText, cancelText, owner, false, false);

    // validate gates the OK button; the dialog stays open if it returns false.
    public static DialogResult ShowContent(string title, SkElement content,
        string? okText, string? cancelText, Form? owner, Func<bool>? validate)
        => ShowContent(title, content, okText, cancelText, owner, false, false, validate);

    // Re-measures the dialog hosting this content and keeps it on screen.
    public static void Refit(SkElement? content)
    {
        if (content?.FindForm() is ModalDialog d) d.Refit();
    }

    static DialogResult ShowContent(string title, SkElement content, string? okText, string? cancelText, Form? form,
                                     bool danger, bool hideTitleRow, Func<bool>? validate = null)
    {
        // The dialog is disposed once ShowDialog returns. Missing button labels fall back to
        // translated defaults.
        using var dlg = new ModalDialog(title ?? "", content, okText ?? Core.I18n.Tr.T("OK"), cancelText ?? Core.I18n.Tr.T("Cancel"), danger, hideTitleRow, validate);
        return ShowModal(dlg, form);
    }

    // Parent the modal when possible; otherwise centre it on screen and show it in the taskbar.
    static DialogResult ShowModal(Form dialog, Form? form)
    {
        Form? parent = Target(form);
        if (parent != null && !parent.IsDisposed)
            return dialog.ShowDialog(parent);
        dialog.StartPosition = FormStartPosition.CenterScreen;
        dialog.ShowInTaskbar = true;
        return dialog.ShowDialog();
    }

    // Returns the chosen option index, or -1 if cancelled. Options are big buttons with a description line; pass a recommended index to highlight it.
    public static int Choose(string title, IList<(UiText, UiText, string)> options, int recommended = -1, Form? owner = null)
    {
        int choice = -1;
        var col = new Flex { Gap = 4 };
        for (int i = 0; i < options.Count; i++)
        {
            int idx = i;
            // Item1 is the label, Item3 is passed as the button's second argument, and Item2
            // (below) is the description. The recommended index gets the Primary style.
            var btn = Ui.Button(options[i].Item1, options[i].Item3, i == recommended ? Kind.Primary : Kind.Default);
            btn.Click += (_, _) =>
            {
                // idx is a per-iteration copy, so each handler keeps its own index instead of the
                // shared loop variable.
                choice = idx;
                var f = btn.FindForm();
                // Setting OK here is what makes ShowModal report OK, and only then is choice
                // returned.
                if (f != null) { f.DialogResult = DialogResult.OK; f.Close(); }
            };
            if (i > 0) col.Add(new Flex(), FlexSize.Px(4));   // spacer between options
            col.Add(btn, FlexSize.Px(27));
            if (!options[i].Item2.IsEmpty)
                col.Add(new SkLabel { Text = options[i].Item2, FontPx = 10, Bold = false, Dim = true, Wrap = true }, FlexSize.Content);
        }
        // A null OK text leaves out the OK button, so only an option click, Cancel or Escape
        // closes this dialog.
        using var dlg = new ModalDialog(title ?? "", col, null, Core.I18n.Tr.T("Cancel"), false, false);
        // Cancel or Escape yields -1, whatever choice holds.
        return ShowModal(dlg, owner) == DialogResult.OK ? choice : -1;
    }

    // ---------------- Modal dialog (one widget tree) ----------------
    sealed class ModalDialog : SkWindow
    {
        readonly SkElement content;
        readonly bool hideTitleRow;
        /// <summary>
        /// Builds a panel whose content fills the space above a right-aligned button row. The
        /// dialog is sized once here, and can be sized again through Refit.
        /// </summary>
        public ModalDialog(string title, SkElement content, string? okText, string cancelText, bool danger, bool hideTitleRow, Func<bool>? validate = null)
        {
            this.content = content;
            this.hideTitleRow = hideTitleRow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = title;

            var cancel = Ui.Button(UiText.Raw(cancelText), null, Kind.Default, 88);
            cancel.Click += (_, _) => { DialogResult = DialogResult.Cancel; Close(); };
            var buttons = new WrapPanel { Uniform = true, Stretch = false, AlignRight = true, Gap = 8, LineGap = 6 };
            buttons.Add(cancel);
            if (okText != null)
            {
                var ok = Ui.Button(UiText.Raw(okText), null, danger ? Kind.Danger : Kind.Primary, 88);
                ok.Click += (_, _) =>
                {
                    // A failed validation returns early, leaving the dialog open with its
                    // DialogResult unchanged.
                    if (validate != null && !validate()) return;
                    DialogResult = DialogResult.OK; Close();
                };
                buttons.Add(ok);
            }
            var inner = new Flex { Gap = 10 };
            // The content takes the remaining height, and the button row takes only what it needs.
            inner.Add(content, FlexSize.Fill(), 0).Add(buttons, FlexSize.Content, 0);
            var panel = new SkPanel
            {
                Title = hideTitleRow ? default : UiText.Raw(title),
                Padding = new SkThickness(12f, 8f, 12f, 10f),
                Content = inner,
            };
            var root = new Flex { Padding = new SkThickness(6f) };
            root.Add(panel, FlexSize.Fill());
            Content = root;
            Fit();
            SetTitleBar(panel, buttons, content);

            KeyPreview = true;
            // KeyPreview lets Escape cancel even while a child element has focus.
            KeyDown += (_, e) => { if (e.KeyCode == Keys.Escape) { DialogResult = DialogResult.Cancel; Close(); } };
        }

        void Fit()
        {
            // Content height plus title row, padding and button row.
            float h = content.Measure(new SizeF(DialogWidth - 36, float.PositiveInfinity)).Height;
            // Example: 20 px of content with the title row shown gives 20+16+36+8+24+3+10+3 = 120,
            // since content height is floored at 36. Without the title row it gives 104.
            SetDesignSize(DialogWidth, 20 + (hideTitleRow ? 0 : 16)
                                       + Math.Max(36, h) + 8 + 24 + 3 + 10 + 3, true);
        }

        /// Resize to fit the content and keep the dialog on screen. No-op if disposed.
        public void Refit()
        {
            if (IsDisposed) return;
            Fit();
            // Before the window exists only the size is updated, and the on-screen check is
            // skipped.
            if (!IsHandleCreated) return;
            var wa = Screen.FromControl(this).WorkingArea;
            // Example: working area 0–1000, height 300 and bottom at 1100 gives Top = 700. A
            // dialog taller than the working area is pinned to its top.
            if (Bottom > wa.Bottom) Top = Math.Max(wa.Top, wa.Bottom - Height);
        }
    }

    // ---------------- Toast (non-modal, shown without activation) ----------------
    sealed class Toast : SkWindow
    {
        /// <summary>
        /// Closes the toast after 4 seconds unless the pointer is hovering over it.
        /// </summary>
        readonly System.Windows.Forms.Timer timer = new() { Interval = 4000 };
        public Toast(Kind kind, string title, string text)
        {
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            var close = Ui.IconButton("CloseOutline", default, 20);
            close.Click += (_, _) => Close();

            var alert = new SkAlert
            {
                Kind = kind,
                Title = UiText.Raw(title),
                Text = UiText.Raw(text),
                TitlePx = 14,
                TextPx = 12,
                Trailing = close,
                Cursor = Cursors.Hand,
            };
            alert.Click += (_, _) => Close();

            // Pause auto-close while the pointer is hovering the notification, resume on leave.
            alert.PointerEnter += (_, _) => timer.Stop();
            alert.PointerLeave += (_, _) => timer.Start();

            var root = new Flex { Padding = new SkThickness(3f) };
            root.Add(alert, FlexSize.Fill());
            Content = root;

            // Measures at 314 wide, allowing for the 3 px padding on each side. The same 6 px is
            // added back to the height.
            float h = alert.Measure(new SizeF(ToastWidth - 6, float.PositiveInfinity)).Height;
            SetDesignSize(ToastWidth, h + 6, true);
            timer.Tick += (_, _) => Close();
            timer.Start();
        }
        /// <summary>
        /// The toast appears without taking focus from the owner window.
        /// </summary>
        protected override bool ShowWithoutActivation => true;
        protected override void Dispose(bool disposing)
        {
            // The timer is disposed together with the form, so no Tick fires after disposal.
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
