using quadaTro.Controls;

namespace quadaTro.App.Shell;

public sealed partial class MainWindow
{
    /// <summary>
    /// The start ad in place of the window's content until its Close is pressed. True when there
    /// was none to show or it ran its course; false when the window closed first.
    /// </summary>
    private async Task<bool> ShowStartAdAsync()
    {
        var ad = await ads.NextAsync();
        if (ad == null)
        {
            return true;
        }
        var overlay = new AdOverlay(this, ad, ads.OpenLink, out SkElement titleBar, out SkElement[] excluded);
        var done = new TaskCompletionSource<bool>();
        void OnClosed(object? sender, EventArgs e) => done.TrySetResult(true);
        void OnWindowClosed(object? sender, FormClosedEventArgs e) => done.TrySetResult(false);
        overlay.Closed += OnClosed;
        FormClosed += OnWindowClosed;
        Content = overlay.Root;
        SetTitleBar(titleBar, excluded);
        try
        {
            return await done.Task;
        }
        finally
        {
            FormClosed -= OnWindowClosed;
            overlay.Dispose();
            Content = root;
            SetTitleBar(Header,
                Header.SettingsButton, Header.CompactButton, Header.MinimizeButton, Header.CloseButton);
        }
    }
}
