using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using quadaTro.Backend;
using quadaTro.Core.Nav;
using quadaTro.Core.Pa;
using quadaTro.Core.Panels;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Functions.Pa;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Settings;
using quadaTro.PanelCapture;
using Xunit;

namespace quadaTro.Tests.Settings;

/// <summary>The footer's Apply, on settings, a RAAS module, the announcements and simulator folders in a temp folder.</summary>
[Collection("License")]
public sealed class SettingsApplyTests : IDisposable
{
    /// <summary>
    /// Each instance gets its own temp folder, so the settings file, exe.xml and announcements
    /// folder are never shared between tests.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-apply-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsStore store;
    private readonly RaasModule raas;
    private readonly PanelStream panels;
    private readonly PaFunctions pa;

    public SettingsApplyTests()
    {
        store = new SettingsStore(Path.Combine(dir, "settings.json"));
        var sim = new FakeSim { State = SimConnectionState.Disconnected };
        panels = new PanelStream(store, sim, new CaptureHost());
        raas = new RaasModule(sim, store, new SilentVoice(), new NavData(Path.Combine(dir, "airports.json")), panels, new FlightPlanStore(),
            Path.Combine(dir, "raas"));
        // The announcements folder lies inside the temp folder, so Dispose removes whatever Apply
        // creates there.
        store.Current.BroadcastDirectory = Path.Combine(dir, "pa");
        pa = new PaFunctions(store, new FlightRuntimeStore(), new FlightPlanStore(), new SilentVoice(), new AdvancedSpeech(store),
            new OfficialPaService(store, new HttpClient(new PaStoreStandIn())), new PaTexts(), new VideoStore());
    }

    public void Dispose()
    {
        raas.Dispose();
        panels.Dispose();
        // Apply moves PaPaths.Root to the applied folder. Putting the default back keeps later
        // tests off a folder that is about to be deleted.
        PaPaths.Root = PaPaths.DefaultRoot;
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Gives the names of the Launch.Addon entries in document order. An entry without a Name
    /// element gives null.
    /// </summary>
    private static string[] Addons(string exeXml) => XDocument.Load(exeXml).Root!.Elements("Launch.Addon")
        .Select(e => (string)e.Element("Name")).ToArray();

    [Fact]
    public async Task Apply_saves_and_registers_then_removes_the_start_with_sim_entry()
    {
        var sim = Directory.CreateDirectory(Path.Combine(dir, "MSFS")).FullName;
        // This folder is never created. Apply writes only into simulator folders that exist and
        // must not make this one.
        var absent = Path.Combine(dir, "MSFS 2024");
        var apply = new SettingsFunctions(store, raas, pa, new[] { sim, absent });
        store.Current.AutoStartWithSim = true;

        var result = await apply.ApplyAsync();
        Assert.True(result.Success);
        Assert.True(File.Exists(store.FilePath));
        Assert.Equal(new[] { "quadaTro" }, Addons(Path.Combine(sim, "exe.xml")));
        Assert.False(Directory.Exists(absent));

        store.Current.AutoStartWithSim = false;
        Assert.True((await apply.ApplyAsync()).Success);
        // The file stays readable after the program's entry is removed. With no other entry, no
        // add-on is left.
        Assert.Empty(Addons(Path.Combine(sim, "exe.xml")));
    }

    [Fact]
    public async Task Start_with_sim_without_a_simulator_installation_fails_as_autostart()
    {
        var apply = new SettingsFunctions(store, raas, pa, new[] { Path.Combine(dir, "none") });
        store.Current.AutoStartWithSim = true;
        // With no existing simulator folder, the failed step is reported as "autostart".
        Assert.Equal(new SettingsApplyResult(false, "autostart"), await apply.ApplyAsync());

        store.Current.AutoStartWithSim = false;
        // Turning autostart off needs no simulator folder, so it succeeds.
        Assert.True((await apply.ApplyAsync()).Success);
    }

    [Fact]
    public async Task A_foreign_exe_xml_entry_is_kept()
    {
        var sim = Directory.CreateDirectory(Path.Combine(dir, "MSFS")).FullName;
        File.WriteAllText(Path.Combine(sim, "exe.xml"),
            "<SimBase.Document Type=\"SimConnect\" version=\"1,0\"><Launch.Addon><Name>Other</Name><Path>o.exe</Path></Launch.Addon></SimBase.Document>");
        store.Current.AutoStartWithSim = true;
        await new SettingsFunctions(store, raas, pa, new[] { sim }).ApplyAsync();
        // The foreign entry keeps its place and the program's entry is added after it.
        Assert.Equal(new[] { "Other", "quadaTro" }, Addons(Path.Combine(sim, "exe.xml")));
    }

    [Fact]
    public async Task An_announcement_folder_that_cannot_be_made_fails_as_pa()
    {
        Directory.CreateDirectory(dir);
        // A file stands where a folder would have to be, so the announcements folder cannot be
        // made below it.
        File.WriteAllText(Path.Combine(dir, "file"), "");
        store.Current.BroadcastDirectory = Path.Combine(dir, "file", "pa");
        // An empty simulator list leaves the announcements folder as the only step that can fail.
        Assert.Equal(new SettingsApplyResult(false, "pa"), await new SettingsFunctions(store, raas, pa, new string[0]).ApplyAsync());
    }

    [Fact]
    public async Task Apply_while_one_runs_is_busy_and_the_pa_page_rereads_the_new_folder()
    {
        var apply = new SettingsFunctions(store, raas, pa, new string[0]);
        using var reading = new ManualResetEventSlim();
        using var release = new ManualResetEventSlim();
        // The handler holds the first Apply inside its catalogue reload until release is set.
        pa.CatalogChanged += (_, _) => { reading.Set(); release.Wait(); };
        var first = apply.ApplyAsync();
        Assert.True(reading.Wait(TimeSpan.FromSeconds(10)));
        // The second call has to return while the first is still held. Waiting for it would never
        // end.
        Assert.Equal(new SettingsApplyResult(false, "busy"), await apply.ApplyAsync());
        release.Set();
        Assert.True((await first).Success);
        Assert.True(Directory.Exists(Path.Combine(dir, "pa")));
        Assert.Equal(Path.Combine(dir, "pa"), PaPaths.Root);
    }
}
