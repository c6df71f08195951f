using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Airport;
using quadaTro.Core.Data;
using quadaTro.Core.Security;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Core.Web;
using quadaTro.Engine.Sim;

namespace quadaTro.Core;

/// <summary>
/// The quadaTro.Core services the program resolves, one line each; Main adds the ones it builds
/// itself (settings, licence, ads). Clients of the program's own back end take their
/// <see cref="HttpMessageHandler"/> as a keyed service ("resources", …) that Main registers, so it
/// decides which server (or stand-in) answers.
/// </summary>
public static class CoreServices
{
    public static IServiceCollection AddQuadaTroCore(this IServiceCollection services)
    {
        services.AddSingleton<SimClientHub>();
        services.AddSingleton<FlightRuntimeStore>();
        services.AddSingleton<AircraftStore>();
        services.AddSingleton<CareerStore>();
        services.AddSingleton<FlightScoreStore>();
        services.AddSingleton<LandingStore>();
        services.AddSingleton<VideoStore>();
        services.AddSingleton<ISimHost, SimHost>();
        services.AddSingleton<IWebAccess, WebAccess>();
        services.AddSingleton<IEncryptedFiles, EncryptedFiles>();
        services.AddSingleton<ISpeechSynthesizer, LocalSpeech>();
        services.AddSingleton<IAdvancedSpeech>(sp => new AdvancedSpeech(sp.GetRequiredService<SettingsStore>()));
        services.AddSingleton<IResourceDownloads>(sp => new ResourceDownloads(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("resources"))));
        services.AddSingleton<IAircraftShapes, AircraftShapeFiles>();
        return services;
    }
}
