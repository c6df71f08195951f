using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Auth;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Pa;
using quadaTro.Core.State;
using quadaTro.Tests.Shell;

namespace quadaTro.Tests.Cabin;

/// <summary>
/// A program container the way Main builds it, with every cabin and PA file in a folder of its own
/// and the licence holding the "pax" add-on (the gate the cabin pages sit behind).
/// </summary>
internal sealed class CabinScope : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "quadaTro-cabin-" + Guid.NewGuid().ToString("N"));
    public readonly ServiceProvider Services;
    public readonly SettingsStore Store;

    public CabinScope(bool subscribed = false)
    {
        LayoutLibrary.Folder = Path.Combine(Dir, "layouts");
        CabinSetupStore.FilePath = Path.Combine(Dir, "cabin", "setup.json");
        CabinSimSettings.FilePath = Path.Combine(Dir, "cabin", "sim.json");
        CabinHistory.FilePath = Path.Combine(Dir, "cabin", "history.json");
        Store = new SettingsStore(Path.Combine(Dir, "settings.json"));
        Store.Current.BroadcastDirectory = Path.Combine(Dir, "pa");
        PaPaths.Root = Store.Current.BroadcastDirectory;
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, Dlcs = ["pax"], SubscriptionActive = subscribed });
        Services = new ServiceCollection().AddProgram(Store).BuildServiceProvider();
        LayoutLibrary.Use(Services.GetRequiredService<quadaTro.Core.Security.IEncryptedFiles>());
        CabinSim.Current = new CabinSimState();
        CabinSim.SessionActive = false;
    }

    public void Dispose()
    {
        Services.Dispose();
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
