using System.ComponentModel;
using System.IO;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Xunit;

namespace quadaTro.Tests.Core;

public class SettingsStoreTests : System.IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own folder, which Dispose
    /// removes.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-settings-" + System.Guid.NewGuid().ToString("N"));
    private string FilePath => Path.Combine(dir, "settings.json");

    public void Dispose()
    {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Fact]
    public void A_changed_setting_is_written_and_comes_back_after_a_fresh_load()
    {
        // There is no save call: each change is written to the file as soon as it is made.
        var store = new SettingsStore(FilePath);
        store.Current.CaptainName = "Mills";
        store.Current.Theme = AppThemeName.Light;
        store.Current.ApronMaxVehicles = 60;

        Assert.Contains("\"Mills\"", File.ReadAllText(FilePath));
        var fresh = new SettingsStore(FilePath).Current;
        Assert.Equal("Mills", fresh.CaptainName);
        Assert.False(fresh.IsDarkTheme);
        Assert.Equal(60, fresh.ApronMaxVehicles);
        // A setting never touched keeps its default through the round trip.
        Assert.Equal(new UserSettings().ApronMaxAircraft, fresh.ApronMaxAircraft);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{ not json")]
    [InlineData("[1, 2]")]
    public void A_missing_or_damaged_file_gives_defaults(string content)
    {
        // Null stands for no file at all. The folder itself is not created either.
        if (content != null)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, content);
        }
        // "[1, 2]" is valid JSON but not an object, and must also fall back to defaults.
        var settings = new SettingsStore(FilePath).Current;
        Assert.Equal(new UserSettings().WebAccessPort, settings.WebAccessPort);
        Assert.True(settings.IsDarkTheme);
    }

    [Fact]
    public void A_value_that_does_not_fit_keeps_its_default_and_the_rest_still_load()
    {
        Directory.CreateDirectory(dir);
        // The port has the wrong type and "Unknown" matches no setting. Neither may stop Nickname
        // from loading.
        File.WriteAllText(FilePath, "{\"WebAccessPort\": \"many\", \"Nickname\": \"pilot\", \"Unknown\": 3}");
        var settings = new SettingsStore(FilePath).Current;
        Assert.Equal(new UserSettings().WebAccessPort, settings.WebAccessPort);
        Assert.Equal("pilot", settings.Nickname);
    }

    [Fact]
    public void Load_replaces_Current_raises_Reloaded_and_keeps_saving_the_new_instance()
    {
        var store = new SettingsStore(FilePath);
        var old = store.Current;
        var reloaded = 0;
        store.Reloaded += (_, _) => reloaded++;
        store.Load();
        Assert.NotSame(old, store.Current);
        Assert.Equal(1, reloaded);

        // The old instance is changed first, so the value left in the file must come from the new
        // Current.
        old.Nickname = "stale";
        store.Current.Nickname = "live";
        Assert.Equal("live", new SettingsStore(FilePath).Current.Nickname);
    }
}
