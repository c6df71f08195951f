using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Replay;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Aircraft;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Atc;
using quadaTro.Functions.Cabin.Sim;
using quadaTro.Functions.Career;
using quadaTro.Functions.Checklist;
using quadaTro.Functions.Apron;
using quadaTro.Functions.Apron.Packs;
using quadaTro.Functions.Diagnostics;
using quadaTro.Functions.FirstOfficer;
using quadaTro.Functions.History;
using quadaTro.Functions.FlightPath;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Phase;
using quadaTro.Functions.Plan;
using quadaTro.Functions.Pa;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Replay;
using quadaTro.Functions.Settings;
using quadaTro.Functions.Weather.Inject;
using quadaTro.Functions.Weather.Strata.Frame;

namespace quadaTro.Functions;

/// <summary>
/// The Functions services for the container. Back-end clients take their
/// <see cref="HttpMessageHandler"/> as a keyed service ("bugreport", "weather", "packs", "simbrief", "flightdata", "historycloud") that the
/// composition root registers.
/// </summary>
public static class FunctionsServices
{
    public static IServiceCollection AddQuadaTroFunctions(this IServiceCollection services)
    {
        services.AddSingleton<SettingsFunctions>();
        services.AddSingleton<RaasModule>();
        services.AddSingleton<CrewVoice>();
        services.AddSingleton<FirstOfficerModule>();
        // Each back-end client gets its own HttpClient over the keyed handler. Resolving one
        // throws when the composition root has not registered that key.
        services.AddSingleton<BugReportService>(sp => new BugReportService(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("bugreport"))));
        services.AddSingleton<StrataFeed>(sp => new StrataFeed(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("weather"))));
        services.AddSingleton<WeatherModule>();
        services.AddSingleton<CareerData>();
        services.AddSingleton<CareerEngine>();
        services.AddSingleton<CareerFunctions>();
        services.AddSingleton<ContentPacksService>(sp => new ContentPacksService(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("packs"))));
        // Resolves to the same ContentPacksService instance. Registering the type directly would
        // build a second instance with its own state.
        services.AddSingleton<ICommunityPackages>(sp => sp.GetRequiredService<ContentPacksService>());
        services.AddSingleton<ReplayFunctions>();
        services.AddSingleton<ApronModule>();
        // Both interfaces forward to the one ApronModule singleton, so the module list and the
        // apron objects see the same instance.
        services.AddSingleton<ISimModule>(sp => sp.GetRequiredService<ApronModule>());
        services.AddSingleton<ISimApronObjects>(sp => sp.GetRequiredService<ApronModule>());
        // Needs MyBriefLink, FlightPlanStore and SettingsStore from the container besides the
        // "simbrief" handler.
        services.AddSingleton(sp => new PlanFunctions(sp.GetRequiredService<SettingsStore>(), sp.GetRequiredService<FlightPlanStore>(),
            sp.GetRequiredService<MyBriefLink>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("simbrief"))));
        // Both airport services use the "flightdata" handler, each through its own HttpClient.
        services.AddSingleton(sp => new AirportFunctions(sp.GetRequiredService<INavData>(), sp.GetRequiredService<SettingsStore>(),
            new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("flightdata"))));
        services.AddSingleton(sp => new AirportBoardFunctions(sp.GetRequiredService<SettingsStore>(), sp.GetRequiredService<INavData>(),
            sp.GetRequiredService<ISimHost>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("flightdata"))));
        services.AddSingleton<FlightPhaseFunctions>();
        services.AddSingleton<LightFunctions>();
        services.AddSingleton<GroundCommsModule>();
        services.AddSingleton<AtcFunctions>();
        services.AddSingleton<ProcedureRouteService>();
        services.AddSingleton<quadaTro.Functions.Cabin.CabinCommsModule>();
        services.AddHostedService<FlightModulesStartup>();
        services.AddSingleton<PaTexts>();
        services.AddSingleton<PaFunctions>();
        services.AddSingleton<CabinSimModule>();
        services.AddSingleton<FlightScoring>();
        services.AddSingleton<LandingAnalyzer>();
        // The container only uses public constructors, so the default workbook path is taken. It
        // subscribes to the runtime store when built and never unsubscribes, so it must stay a
        // singleton.
        services.AddSingleton<ChecklistFunctions>();
        services.AddSingleton<HistoryCloud>(sp => new HistoryCloud(sp.GetRequiredService<SettingsStore>(), new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("historycloud"))));
        services.AddSingleton<FlightLogFunctions>();
        services.AddSingleton<LandingRecordingFunctions>();
        return services;
    }
}
