using System.Diagnostics;

namespace quadaTro.Functions.Media;

/// <summary>
/// The ffmpeg program, which converts audio and exports video. It is looked for at the configured
/// location (the FFMPEG environment variable or ffmpeg next to the program), then on the PATH.
/// </summary>
public static class Ffmpeg
{
    private static string? path;
    private static bool looked;

    /// <summary>Where ffmpeg is; null when it is nowhere to be found.</summary>
    public static string? Path
    {
        get
        {
            if (!looked) { path = Find(); looked = true; }
            return path;
        }
    }

    public static bool IsAvailable => Path != null;

    /// <summary>Forgets the earlier search, so the next use looks again.</summary>
    public static void Reset() => looked = false;

    private static string? Find()
    {
        string exe = Environment.OSVersion.Platform == PlatformID.Win32NT ? "ffmpeg.exe" : "ffmpeg";
        var candidates = new List<string?>
        {
            Environment.GetEnvironmentVariable("FFMPEG"),
            System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe),
        };
        candidates.AddRange((Environment.GetEnvironmentVariable("PATH") ?? "").Split(System.IO.Path.PathSeparator)
            .Where(d => d.Length > 0).Select(d => System.IO.Path.Combine(d.Trim('"'), exe)));
        return candidates.FirstOrDefault(c => !string.IsNullOrEmpty(c) && File.Exists(c));
    }

    /// <summary>Runs ffmpeg with the arguments; the exit code and the end of its error output come back.</summary>
    public static async Task<(int ExitCode, string Error)> RunAsync(string arguments, CancellationToken token = default)
    {
        var exe = Path ?? throw new FileNotFoundException("ffmpeg");
        using var process = new Process
        {
            StartInfo = new ProcessStartInfo(exe, "-hide_banner -loglevel error -y " + arguments)
            {
                UseShellExecute = false, RedirectStandardError = true, CreateNoWindow = true,
            },
            EnableRaisingEvents = true,
        };
        var done = new TaskCompletionSource<int>();
        process.Exited += (_, _) => done.TrySetResult(process.ExitCode);
        process.Start();
        var error = process.StandardError.ReadToEndAsync();
        using (token.Register(() => { try { process.Kill(); } catch (InvalidOperationException) { } }))
        {
            int code = await done.Task.ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            return (code, (await error.ConfigureAwait(false)).Trim());
        }
    }

    /// <summary>Converts an audio file to MP3 (44.1 kHz stereo).</summary>
    public static async Task ConvertToMp3Async(string source, string target, CancellationToken token = default)
    {
        var (code, error) = await RunAsync("-i \"" + source + "\" -vn -ar 44100 -ac 2 -b:a 192k \"" + target + "\"", token).ConfigureAwait(false);
        if (code != 0) throw new IOException("ffmpeg: " + (error.Length > 0 ? error : "exit " + code));
    }
}
