using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Security;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Web;
using quadaTro.Engine.Sim;

namespace quadaTro.Core;

/// <summary>The quadaTro.Core services the program resolves, one line each; Main adds the ones it builds itself (settings, licence, ads).</summary>
public static class CoreServices
{
    public static IServiceCollection AddQuadaTroCore(this IServiceCollection services)
    {
        services.AddSingleton<SimClientHub>();
        services.AddSingleton<FlightRuntimeStore>();
        services.AddSingleton<AircraftStore>();
        services.AddSingleton<ISimHost, SimHost>();
        services.AddSingleton<IWebAccess, WebAccess>();
        services.AddSingleton<IEncryptedFiles, EncryptedFiles>();
        return services;
    }
}
