using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Aircraft;
using quadaTro.Core.Airport;
using quadaTro.Core.Data;
using quadaTro.Core.Gsx;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Pa;
using quadaTro.Core.Replay;
using quadaTro.Core.Panels;
using quadaTro.Core.Security;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Core.Traffic;
using quadaTro.Core.Web;
using quadaTro.Engine.Sim;
using quadaTro.PanelCapture;

namespace quadaTro.Core;

/// <summary>
/// The quadaTro.Core services the program resolves, one line each; Main adds the ones it builds
/// itself (settings, licence, ads). Clients of the program's own back end take their
/// <see cref="HttpMessageHandler"/> as a keyed service ("resources", "flightdata", "pastore", "careercloud") that Main registers, so it
/// decides which server (or stand-in) answers.
/// </summary>
public static class CoreServices
{
    public static IServiceCollection AddQuadaTroCore(this IServiceCollection services)
    {
        // Order does not matter here: singletons are built on first resolve, so a factory may ask
        // for a service registered further down.
        services.AddSingleton<SimClientHub>();
        services.AddSingleton<FlightRuntimeStore>();
        // IGsxState is passed as a factory, so it is resolved only when AircraftStore calls it,
        // not when AircraftStore is built.
        services.AddSingleton(sp => new AircraftStore(sp.GetRequiredService<INavData>(), () => sp.GetRequiredService<IGsxState>()));
        services.AddSingleton<CareerStore>();
        // Each client wraps the keyed handler Main registers in its own HttpClient. Resolving
        // throws if that key or SettingsStore is not registered.
        services.AddSingleton(sp => new CareerCloud(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("careercloud"))));
        services.AddSingleton<FlightScoreStore>();
        services.AddSingleton<LandingStore>();
        services.AddSingleton<VideoStore>();
        services.AddSingleton<ChecklistStore>();
        services.AddSingleton<FlightLogStore>();
        services.AddSingleton<LandingRecordingStore>();
        services.AddSingleton<ISimHost, SimHost>();
        services.AddSingleton<IWebAccess, WebAccess>();
        services.AddSingleton<IEncryptedFiles, EncryptedFiles>();
        services.AddSingleton<ISpeechSynthesizer, LocalSpeech>();
        services.AddSingleton<IAdvancedSpeech>(sp => new AdvancedSpeech(sp.GetRequiredService<SettingsStore>()));
        services.AddSingleton<IResourceDownloads>(sp => new ResourceDownloads(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("resources"))));
        services.AddSingleton<IAircraftShapes, AircraftShapeFiles>();
        // Forwards to the AircraftStore singleton, so both types resolve to one instance rather
        // than two.
        services.AddSingleton<IAircraftSystems>(sp => sp.GetRequiredService<AircraftStore>());
        services.AddSingleton<FlightPlanStore>();
        services.AddSingleton<MapStore>();
        services.AddSingleton<FeatureStatusStore>();
        services.AddSingleton<IAirlineDirectory, AirlineDirectory>();
        services.AddSingleton<INavData, NavData>();
        services.AddSingleton<IGsxState, GsxState>();
        services.AddSingleton<IGsxInstallation, GsxInstallation>();
        // MyBriefLink and LiveTrafficStore share the "flightdata" handler, each in its own
        // HttpClient.
        services.AddSingleton(sp => new MyBriefLink(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("flightdata"))));
        services.AddSingleton(sp => new LiveTrafficStore(sp.GetRequiredService<SettingsStore>(), sp.GetRequiredService<ISimHost>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("flightdata"))));
        services.AddSingleton<OfficialPaService>(sp => new OfficialPaService(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("pastore"))));
        services.AddSingleton<ReplayStore>();
        services.AddSingleton<ReplayBackgroundRecording>();
        services.AddSingleton<IPanelProfiles, PanelProfiles>();
        services.AddSingleton<CaptureHost>();
        services.AddSingleton<IPanelStream, PanelStream>();
        return services;
    }
}
