using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace quadaTro.Forms.Panels;

// On aircraft load: when an aircraft comes up, runs the panel profile whose pattern
// names it (plain reopen: close whatever panel windows are open, move them where the
// layout has them). Turning the panel feature off closes the open windows. One run per
// aircraft - reloading mid-session doesn't move anything out from under you.
internal sealed class PanelAutoRunService : IHostedService
{
    private static readonly ILogger log = Log.ForContext<PanelAutoRunService>();
    private readonly ISimHost sim;
    private readonly IPanelProfiles profiles;
    private readonly UserSettings settings;
    private System.Windows.Forms.Timer timer;
    /// <summary>
    /// Set once a title has been handled, whether or not a profile matched, so a title is tried at
    /// most once until it changes.
    /// </summary>
    private bool ranForTitle;
    private string lastTitle = "";

    public PanelAutoRunService(ISimHost sim, IPanelProfiles profiles, SettingsStore store)
    {
        this.sim = sim;
        this.profiles = profiles;
        settings = store.Current;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // A WinForms timer ticks on the UI thread, so Check and Run can touch windows directly.
        timer = new System.Windows.Forms.Timer { Interval = 2000 };
        timer.Tick += (_, _) => Check();
        timer.Start();
        settings.PropertyChanged += OnSettingChanged;
        return Task.CompletedTask;
    }

    private void OnSettingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only switching the panel feature off reacts; switching it on or other settings do
        // nothing.
        if (e.PropertyName != nameof(UserSettings.PanelCaptureEnabled) || settings.PanelCaptureEnabled)
        {
            return;
        }
        // Posted so the window teardown doesn't happen inside the settings-change handler.
        quadaTro.Core.Threading.UiThread.Post(PanelLayouts.CloseAll);
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        settings.PropertyChanged -= OnSettingChanged;
        timer?.Stop();
        timer?.Dispose();
        timer = null;
        return Task.CompletedTask;
    }

    private void Check()
    {
        // A stopped sim reads as an empty title, so the next aircraft load counts as a new title
        // and runs again.
        var title = sim.Running ? sim.AircraftTitle ?? "" : "";
        if (title != lastTitle)
        {
            lastTitle = title;
            ranForTitle = false;
        }
        // Waits for the main form; without it the title stays pending and is retried next tick.
        if (ranForTitle || title.Length == 0 || WindowManager.MainForm == null)
        {
            return;
        }
        // These checks come before ranForTitle is set, so enabling the feature later still runs
        // for the current aircraft.
        if (!SubscriptionStatus.IsActive() || !settings.PanelAutoRunOnAircraftMatch || !settings.PanelCaptureEnabled)
        {
            return;
        }
        ranForTitle = true;
        var profile = profiles.MatchForAircraft(title);
        if (profile == null)
        {
            return;
        }
        log.Information("Aircraft {Title} matches panel profile {Profile}, running its layout", title, profile.Name);
        // No owner is passed: a changed monitor set only logs a warning instead of asking.
        PanelLayouts.Run(profile, null);
    }
}
