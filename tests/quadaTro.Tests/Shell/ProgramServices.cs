using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.App;
using quadaTro.Backend;
using quadaTro.Core.Ads;
using quadaTro.Core.Auth;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.ReplayHost;

namespace quadaTro.Tests.Shell;

/// <summary>
/// The program's container as Main composes it: the modules Main loads, then
/// <see cref="Program.AddProgram"/> on these settings with the licence and ads servers' stand-ins.
/// A test registers what it replaces after this.
/// </summary>
internal static class ProgramServices
{
    public static IServiceCollection AddProgram(this IServiceCollection services, SettingsStore store)
    {
        ComponentRegistry.LoadModules(typeof(Program).Assembly, typeof(ReplayServiceCollectionExtensions).Assembly);
        return services.AddProgram(store, new LicenseService(store, new HttpClient(new LicenseServerStandIn())), new AdService(store, new HttpClient(new AdServerStandIn())));
    }
}
