using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.GroundComms;

namespace quadaTro.Forms.Overlays;

/// <summary>
/// The ground-comms subtitle strip over the simulator: each spoken line of the ground crew
/// conversation shows for a few seconds at the bottom of the screen, at the scale, opacity and
/// height the settings give, while subtitles are on.
/// </summary>
public sealed class C2gSubtitleOverlay
{
    private static readonly TimeSpan ShowFor = TimeSpan.FromSeconds(4);
    private readonly SettingsStore settings;
    private Form? strip;
    private Label? text;
    private Timer? hide;

    public C2gSubtitleOverlay(SettingsStore settings, GroundCommsModule ground)
    {
        this.settings = settings;
        ground.Transcript.LineSpoken += e =>
        {
            if (e.IsHeader || !settings.Current.C2gSubtitleEnabled) return;
            var who = Tr.T(e.Speaker == SpeakerRole.Ground ? "c2g.subtitle.ground" : "c2g.subtitle.cockpit");
            UiThread.Post(() => Show(who + ": " + e.Text));
        };
    }

    /// <summary>Shows a sample line as the settings would show it.</summary>
    public void Preview() => Show(Tr.T("c2g.subtitle.ground") + ": " + Tr.T("c2g.scenario.radioCheck.2"));

    private void Show(string line)
    {
        var s = settings.Current;
        if (strip == null || strip.IsDisposed)
        {
            text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.White, BackColor = Color.Black };
            strip = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual, BackColor = Color.Black };
            strip.Controls.Add(text);
            hide = new Timer { Interval = (int)ShowFor.TotalMilliseconds };
            hide.Tick += (_, _) => { hide.Stop(); strip?.Hide(); };
        }
        var screen = Screen.PrimaryScreen.Bounds;
        text!.Font = new Font(FontFamily.GenericSansSerif, 14f * s.C2gSubtitleScale / 100f, FontStyle.Bold);
        text.Text = line;
        var height = (int)(text.Font.GetHeight() * 2);
        strip.Opacity = Math.Max(0.3, Math.Min(1, s.C2gSubtitleOpacity / 100.0));
        strip.Bounds = new Rectangle(screen.X + screen.Width / 6, screen.Bottom - height - screen.Height * s.C2gSubtitleBottom / 100, screen.Width * 2 / 3, height);
        strip.Show();
        hide!.Stop();
        hide.Start();
    }
}
