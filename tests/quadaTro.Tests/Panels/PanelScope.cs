using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Auth;
using quadaTro.Core.Panels;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Panels;
using quadaTro.Tests.Shell;

namespace quadaTro.Tests.Panels;

/// <summary>A simulator connection whose aircraft a test chooses.</summary>
internal sealed class SimWithAircraft : ISimHost
{
    /// <summary>
    /// Every variable reads as having no value, so panels under test see no live simulator data.
    /// </summary>
    private sealed class NoValue : ISimVar { public bool HasValue => false; public double Value => 0; }
    public string Title = "";
    /// <summary>
    /// An empty title means a stopped simulator, so setting Title both connects the simulator and
    /// names the aircraft.
    /// </summary>
    public bool Running => Title.Length > 0;
    public SimConnectionState State => Running ? SimConnectionState.Connected : SimConnectionState.Disconnected;
    /// <summary>
    /// The state only follows Title and raises no event, so handlers are accepted and dropped.
    /// </summary>
    public event EventHandler StateChanged { add { } remove { } }
    public string SimName => "";
    public string AircraftTitle => Title;
    public string AtcModel => "";
    public IEnumerable<object> Modules => Array.Empty<object>();
    public void Start() { }
    public void Stop() { }
    public ISimVar Var(string name) => new NoValue();
    public Task<IReadOnlyList<SimObjectSighting>> ScanObjectsAsync(SimObjectKind kind, uint radiusMeters, TimeSpan timeout) =>
        Task.FromResult<IReadOnlyList<SimObjectSighting>>(Array.Empty<SimObjectSighting>());
}

/// <summary>
/// The program's container as Main composes it, with the settings and panel profiles in a folder
/// of their own and the web server on a free loopback port.
/// </summary>
internal sealed class PanelScope : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "quadaTro-panels-" + Guid.NewGuid().ToString("N"));
    public readonly SettingsStore Store;
    public readonly SimWithAircraft Sim = new();
    public readonly ServiceProvider Services;

    public PanelScope(Action<IServiceCollection> extra = null)
    {
        Store = new SettingsStore(Path.Combine(Dir, "settings.json"));
        // Port 0 lets the web server take any free port, so scopes in parallel tests do not clash.
        Store.Current.WebAccessPort = 0;
        var services = new ServiceCollection().AddProgram(Store);
        // These come after AddProgram because the container resolves a single service from its
        // last registration.
        services.AddSingleton<ISimHost>(Sim);
        services.AddSingleton<IPanelProfiles>(new PanelProfiles(Path.Combine(Dir, "panels")));
        // This runs last, so a test can replace anything registered above.
        extra?.Invoke(services);
        Services = services.BuildServiceProvider();
        WindowManager.Initialize(Services);
    }

    public IPanelProfiles Profiles => Services.GetRequiredService<IPanelProfiles>();

    public void Dispose()
    {
        // Panels are closed while the container that made them is still alive.
        PanelLayouts.CloseAll();
        Services.Dispose();
        // The licence is process-wide, so it is put back for the next test.
        License.Set(new LicenseInfo());
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
