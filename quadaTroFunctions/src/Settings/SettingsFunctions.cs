using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Pa;
using quadaTro.Functions.Raas;
using Serilog;

namespace quadaTro.Functions.Settings;

/// <summary>
/// The footer's Apply: writes the settings file, puts the announcement folder in use, registers or
/// removes the start-with-simulator entry, and hands the new values to the running RAAS module.
/// </summary>
public sealed class SettingsFunctions
{
    private static readonly ILogger log = Log.ForContext<SettingsFunctions>();
    private readonly SettingsStore store;
    private readonly RaasModule raas;
    private readonly PaFunctions pa;
    private readonly SimAutoStart autoStart;
    private int running;

    public SettingsFunctions(SettingsStore store, RaasModule raas, PaFunctions pa) : this(store, raas, pa, SimCommunityFolder.UserFolders()) { }

    internal SettingsFunctions(SettingsStore store, RaasModule raas, PaFunctions pa, IReadOnlyList<string> simFolders)
    {
        this.store = store;
        this.raas = raas;
        this.pa = pa;
        autoStart = new SimAutoStart(simFolders);
    }

    public async Task<SettingsApplyResult> ApplyAsync()
    {
        // Only one Apply runs at a time. A call made while one is running returns "busy" at once
        // and is not queued.
        if (Interlocked.Exchange(ref running, 1) == 1) return new SettingsApplyResult(false, "busy");
        try
        {
            // Apply does file work, so it runs on a pool thread.
            return await Task.Run(Apply).ConfigureAwait(false);
        }
        finally { Interlocked.Exchange(ref running, 0); }
    }

    private SettingsApplyResult Apply()
    {
        var settings = store.Current;
        // The steps run in order and stop at the first failure. By then the settings file may
        // already be saved, while the later steps are left undone.
        try { store.Save(); }
        catch (Exception e) { log.Warning(e, "Apply: saving settings failed"); return new SettingsApplyResult(false, "save"); }

        if (!pa.ApplyFolder().Success) return new SettingsApplyResult(false, "pa");

        try
        {
            // An empty path is passed on when the entry assembly has no location.
            var exe = System.Reflection.Assembly.GetEntryAssembly()?.Location ?? "";
            if (!autoStart.Apply(settings.AutoStartWithSim, exe))
            {
                log.Warning("Apply: no simulator installation to start with");
                return new SettingsApplyResult(false, "autostart");
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or System.Xml.XmlException)
        {
            log.Warning(e, "Apply: writing exe.xml failed");
            return new SettingsApplyResult(false, "autostart");
        }

        // RAAS sees the new values only after every earlier step has succeeded.
        raas.ApplyFilter();
        raas.ReloadAircraft();
        return new SettingsApplyResult(true);
    }
}
