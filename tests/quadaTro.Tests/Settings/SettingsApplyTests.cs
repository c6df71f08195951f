using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using quadaTro.Core.State;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Settings;
using Xunit;

namespace quadaTro.Tests.Settings;

/// <summary>The footer's Apply, on settings, a RAAS module and simulator folders in a temp folder.</summary>
public sealed class SettingsApplyTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-apply-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsStore store;
    private readonly RaasModule raas;

    public SettingsApplyTests()
    {
        store = new SettingsStore(Path.Combine(dir, "settings.json"));
        raas = new RaasModule(new OfflineSim(), store, new SilentVoice(), Path.Combine(dir, "raas"));
    }

    public void Dispose()
    {
        raas.Dispose();
        Directory.Delete(dir, true);
    }

    private static string[] Addons(string exeXml) => XDocument.Load(exeXml).Root!.Elements("Launch.Addon")
        .Select(e => (string)e.Element("Name")).ToArray();

    [Fact]
    public async Task Apply_saves_and_registers_then_removes_the_start_with_sim_entry()
    {
        var sim = Directory.CreateDirectory(Path.Combine(dir, "MSFS")).FullName;
        var absent = Path.Combine(dir, "MSFS 2024");
        var apply = new SettingsFunctions(store, raas, new[] { sim, absent });
        store.Current.AutoStartWithSim = true;

        var result = await apply.ApplyAsync();
        Assert.True(result.Success);
        Assert.True(File.Exists(store.FilePath));
        Assert.Equal(new[] { "quadaTro" }, Addons(Path.Combine(sim, "exe.xml")));
        Assert.False(Directory.Exists(absent));

        store.Current.AutoStartWithSim = false;
        Assert.True((await apply.ApplyAsync()).Success);
        Assert.Empty(Addons(Path.Combine(sim, "exe.xml")));
    }

    [Fact]
    public async Task Start_with_sim_without_a_simulator_installation_fails_as_autostart()
    {
        var apply = new SettingsFunctions(store, raas, new[] { Path.Combine(dir, "none") });
        store.Current.AutoStartWithSim = true;
        Assert.Equal(new SettingsApplyResult(false, "autostart"), await apply.ApplyAsync());

        store.Current.AutoStartWithSim = false;
        Assert.True((await apply.ApplyAsync()).Success);
    }

    [Fact]
    public async Task A_foreign_exe_xml_entry_is_kept()
    {
        var sim = Directory.CreateDirectory(Path.Combine(dir, "MSFS")).FullName;
        File.WriteAllText(Path.Combine(sim, "exe.xml"),
            "<SimBase.Document Type=\"SimConnect\" version=\"1,0\"><Launch.Addon><Name>Other</Name><Path>o.exe</Path></Launch.Addon></SimBase.Document>");
        store.Current.AutoStartWithSim = true;
        await new SettingsFunctions(store, raas, new[] { sim }).ApplyAsync();
        Assert.Equal(new[] { "Other", "quadaTro" }, Addons(Path.Combine(sim, "exe.xml")));
    }
}
