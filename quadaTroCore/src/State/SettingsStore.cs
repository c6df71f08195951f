using System.Text.Json;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using Serilog;

namespace quadaTro.Core.State;

/// <summary>
/// Holds the user's settings: loads them from <c>settings.json</c> under the application-data
/// folder and writes the file again whenever a setting changes.
/// </summary>
public sealed class SettingsStore
{
    private static readonly ILogger log = Log.ForContext<SettingsStore>();
    private readonly object gate = new();

    public SettingsStore(string? path = null)
    {
        FilePath = path ?? System.IO.Path.Combine(AppData.Root, "settings.json");
        Current = Read();
        Current.PropertyChanged += OnChanged;
    }

    public string FilePath { get; }

    public UserSettings Current { get; private set; }

    /// <summary>Raised after <see cref="Load"/> replaced <see cref="Current"/> with a new instance.</summary>
    public event EventHandler? Reloaded;

    /// <summary>Without a purchase the language choice is limited to the first entry (English).</summary>
    public static bool LanguageLocked => !SubscriptionStatus.IsPurchased();

    /// <summary>The UI language a saved choice comes to, given <see cref="LanguageLocked"/>.</summary>
    public static AppLanguage EffectiveLanguage(AppLanguage setting) => LanguageLocked ? AppLanguages.All[0].Language : setting;

    /// <summary>Reads the file again into a new <see cref="Current"/>.</summary>
    public void Load()
    {
        Current.PropertyChanged -= OnChanged;
        Current = Read();
        Current.PropertyChanged += OnChanged;
        Reloaded?.Invoke(this, EventArgs.Empty);
    }

    public void Save()
    {
        lock (gate)
        {
            try
            {
                JsonFiles.Write(FilePath, Current, SettingsJson.Indented);
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                log.Warning(e, "Saving settings to {Path} failed", FilePath);
            }
        }
    }

    /// <summary>The settings in the file; defaults when it is missing or unreadable.</summary>
    private UserSettings Read()
    {
        var settings = new UserSettings();
        try
        {
            if (File.Exists(FilePath)) SettingsJson.Populate(File.ReadAllText(FilePath), settings);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            log.Warning(e, "Reading settings from {Path} failed; using defaults", FilePath);
            return new UserSettings();
        }
        return settings;
    }

    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => Save();
}
