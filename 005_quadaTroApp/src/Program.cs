using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using quadaTro.App.Shell;
using quadaTro.Backend;
using quadaTro.PlanService;
using quadaTro.ReplayHost;
using quadaTro.Controls;
using quadaTro.Core;
using quadaTro.Core.Ads;
using quadaTro.Core.Auth;
using quadaTro.Core.Diagnostics;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Core.Update;
using quadaTro.Forms;
using quadaTro.Forms.Mirror;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Functions;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace quadaTro.App;

/// <summary>The program's start: the one place that creates the services and the main window.</summary>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        if (!SingleInstance.Acquire())
        {
            return;
        }
        var level = new LoggingLevelSwitch();
        Log.Logger = new LoggerConfiguration().MinimumLevel.ControlledBy(level).WriteTo.Sink(new SessionLog()).CreateLogger();
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        UiThread.Initialize();

        var store = new SettingsStore();
        var settings = store.Current;
        // The bug report's debug log switch.
        void Level() => level.MinimumLevel = settings.DebugLogging ? LogEventLevel.Debug : LogEventLevel.Information;
        Level();
        settings.PropertyChanged += (_, _) => Level();
        Tr.Language = SettingsStore.EffectiveLanguage(settings.Language);
        // The licence is known only after its check, which unlocks (or locks again) the saved language.
        License.Changed += _ => UiThread.Post(() => Tr.Language = SettingsStore.EffectiveLanguage(settings.Language));
        ThemeManager.Apply(settings.IsDarkTheme);
        // The rest of the saved appearance, as the settings page applies it.
        ThemeManager.FontFamily = settings.FontFamily;
        SkDpi.UiScale = (float)settings.UiScale;
        SkWindow.WindowOpacity = settings.WindowOpacity / 100d;
        SkWindow.CompactOpacity = settings.CompactOpacity / 100d;
        SkWindow.ClickThrough = settings.ClickThrough;
        // Before the first window, so the agreement and update prompts find their string tables.
        ComponentRegistry.LoadModules(typeof(Program).Assembly, typeof(ReplayServiceCollectionExtensions).Assembly);
        if (!AgreementWindow.EnsureAccepted(settings))
        {
            return;
        }

        var licenses = new LicenseService(store, new HttpClient(new LicenseServerStandIn()));
        var update = UpdateCheck.Begin(args);
        if (UpdateCheck.PromptAndStart(update, licenses.VerifyAsync()!, settings))
        {
            return;
        }

        var ads = new AdService(store, new HttpClient(new AdServerStandIn()));
        using var host = new HostBuilder().ConfigureServices(services => services.AddProgram(store, licenses, ads)).Build();
        host.StartAsync().GetAwaiter().GetResult();

        WindowManager.Initialize(host.Services);
        var main = new MainWindow(host.Services);
        WindowManager.MainForm = main;
        host.Services.GetRequiredService<WebMirror>().Attach(main);
        AppUpdater.CheckAsync = () => UpdateCheck.CheckNowAsync(store.Current);
        AppUpdater.Ask = o => UpdateCheck.Ask(o.Version, o.Notes, o.Required);
        AppUpdater.Start = o => UpdateCheck.StartUpdater(store.Current.UpdateSource, o.CloudflareOnly);
        Application.Run(main);

        host.StopAsync().GetAwaiter().GetResult();
        Log.CloseAndFlush();
    }

    /// <summary>Where the back-end stand-ins keep what they are sent and find the files placed for them.</summary>
    private static string Backend => Path.Combine(Core.Data.AppData.Root, "backend");

    /// <summary>
    /// The composition root: the settings, licence and ads made in <see cref="Main"/>, the back-end
    /// clients' servers (stand-ins), the modules' services, then Core's and Functions'.
    /// </summary>
    internal static IServiceCollection AddProgram(this IServiceCollection services, SettingsStore store, ILicenseService licenses, IAdService ads) => services
        .AddSingleton(store)
        .AddSingleton(licenses)
        .AddSingleton(ads)
        .AddKeyedSingleton<HttpMessageHandler>("resources", new ResourceServerStandIn(Path.Combine(Backend, "resources")))
        .AddKeyedSingleton<HttpMessageHandler>("bugreport", new BugReportServerStandIn(Path.Combine(Backend, "bugreports")))
        .AddKeyedSingleton<HttpMessageHandler>("weather", new WeatherFeedStandIn(Backend))
        .AddKeyedSingleton<HttpMessageHandler>("careercloud", new CareerCloudServerStandIn(Path.Combine(Backend, "career")))
        .AddKeyedSingleton<HttpMessageHandler>("historycloud", new HistoryCloudServerStandIn(Path.Combine(Backend, "history")))
        .AddKeyedSingleton<HttpMessageHandler>("packs", new PackServerStandIn(Path.Combine(Backend, "packs")))
        .AddKeyedSingleton<HttpMessageHandler>("flightdata", new FlightDataServerStandIn(Path.Combine(Backend, "flightdata")))
        .AddKeyedSingleton<HttpMessageHandler>("pastore", new PaStoreStandIn())
        .AddKeyedSingleton<HttpMessageHandler>("simbrief", new SimBriefServerStandIn(Path.Combine(Core.Data.AppData.Root, "simbrief")))
        .AddModules()
        .AddQuadaTroReplay()
        .AddQuadaTroCore()
        .AddQuadaTroFunctions();
}
