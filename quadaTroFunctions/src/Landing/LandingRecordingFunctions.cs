using System.Diagnostics;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.Media;

namespace quadaTro.Functions.Landing;

/// <summary>The landing recorder's functions (recordings list, video export). So far: finding what video export can use.</summary>
public sealed class LandingRecordingFunctions
{
    private readonly LandingRecordingStore store;

    public LandingRecordingFunctions(LandingRecordingStore store) => this.store = store;

    /// <summary>Looks for ffmpeg and the H.264 encoders it offers (GPU ones first, then "cpu"), into the store.</summary>
    public async Task LoadAsync()
    {
        Ffmpeg.Reset();
        var encoders = new List<string>();
        if (Ffmpeg.Path is { } exe)
        {
            var listed = await Task.Run(() =>
            {
                using var process = Process.Start(new ProcessStartInfo(exe, "-hide_banner -encoders")
                {
                    UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true,
                })!;
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }).ConfigureAwait(false);
            encoders.AddRange(new[] { "nvenc", "qsv", "amf" }.Where(e => listed.Contains("h264_" + e)));
            encoders.Add("cpu");
        }
        await UiThread.InvokeAsync(() =>
        {
            store.FfmpegAvailable = encoders.Count > 0;
            store.Encoders = encoders;
        }).ConfigureAwait(false);
    }
}
