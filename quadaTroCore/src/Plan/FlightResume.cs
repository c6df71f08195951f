using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Data;
using quadaTro.Core.Settings;
using Serilog;

namespace quadaTro.Core.Plan;

/// <summary>
/// Carries a running flight over a restart (an update during the flight): <see cref="Request"/>
/// saves what the flight was started with and every registered part; the next start finds it as
/// <see cref="Pending"/> and starts again the same way.
/// </summary>
public static class FlightResume
{
    private static readonly ILogger log = Log.ForContext(typeof(FlightResume));
    private static readonly Dictionary<string, (Func<ResumeCodec, JsonNode?> Capture, Action<JsonNode, ResumeCodec> Restore)> parts = new(StringComparer.Ordinal);
    private static bool loaded;
    private static ResumeSnapshot? pending;
    private static string filePath = Path.Combine(AppData.Root, "resume.json");

    /// <summary>Where the snapshot is saved between runs; <see cref="Pending"/> is read from here.</summary>
    public static string FilePath
    {
        get => filePath;
        set
        {
            filePath = value;
            loaded = false;
        }
    }

    /// <summary>Whether a flight runs now (set by the main window).</summary>
    public static Func<bool>? IsFlightRunning { get; set; }

    /// <summary>How the running flight was started: "simbrief" (a fetched plan) or "simple".</summary>
    public static string StartMode { get; set; } = "";

    /// <summary>Whether the running flight was started with the cabin.</summary>
    public static bool StartCabin { get; set; }

    /// <summary>The snapshot saved by the last run, until it is restored or discarded.</summary>
    public static ResumeSnapshot? Pending
    {
        get
        {
            if (!loaded)
            {
                loaded = true;
                pending = Read();
            }
            return pending;
        }
    }

    /// <summary>A part of the snapshot: how to capture it, and how to put it back.</summary>
    public static void RegisterStatic(string name, Func<ResumeCodec, JsonNode?> capture, Action<JsonNode, ResumeCodec> restore)
        => parts[name] = (capture, restore);

    /// <summary>A part that is one long-lived object, captured and restored in place.</summary>
    public static void RegisterWellKnown(string name, object instance)
        => RegisterStatic(name, g => g.Capture(instance), (node, g) => g.Restore(instance, node as JsonObject));

    /// <summary>Saves the running flight for the next start.</summary>
    public static void Request()
    {
        var snapshot = new ResumeSnapshot { Mode = StartMode, Cabin = StartCabin };
        foreach (var part in parts)
        {
            try
            {
                snapshot.Parts[part.Key] = part.Value.Capture(ResumeCodec.Instance);
            }
            catch (Exception e) when (e is JsonException or NotSupportedException or InvalidOperationException)
            {
                log.Warning(e, "Resume part {Part} could not be saved", part.Key);
            }
        }
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(snapshot, SettingsJson.Options));
            log.Information("Flight saved for resume ({Mode}, cabin {Cabin})", snapshot.Mode, snapshot.Cabin);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Saving the flight for resume failed");
        }
    }

    /// <summary>Puts every registered part back from the pending snapshot, which is then used up.</summary>
    public static void RestoreStatics()
    {
        var snapshot = Pending;
        if (snapshot == null)
        {
            return;
        }
        foreach (var part in parts)
        {
            if (snapshot.Parts.TryGetValue(part.Key, out var node) && node != null)
            {
                try
                {
                    part.Value.Restore(node, ResumeCodec.Instance);
                }
                catch (Exception e) when (e is JsonException or NotSupportedException or InvalidOperationException or InvalidCastException)
                {
                    log.Warning(e, "Resume part {Part} could not be restored", part.Key);
                }
            }
        }
        pending = null;
        Delete();
    }

    /// <summary>Drops the pending snapshot.</summary>
    public static void Discard(string reason)
    {
        log.Information("Flight resume discarded: {Reason}", reason);
        pending = null;
        loaded = true;
        Delete();
    }

    private static void Delete()
    {
        try
        {
            File.Delete(FilePath);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Removing the resume file failed");
        }
    }

    private static ResumeSnapshot? Read()
    {
        try
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<ResumeSnapshot>(File.ReadAllText(FilePath), SettingsJson.Options) : null;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            log.Warning(e, "Reading the resume file failed");
            return null;
        }
    }
}
