using System;
using System.IO;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Backend;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Career;
using quadaTro.Tests.Shell;

namespace quadaTro.Tests.Career;

/// <summary>
/// The program's container as Main builds it, with the settings, the career save and the cloud
/// options in a temporary folder and the back-end stand-ins behind their keys (the career cloud
/// keeps its backups there too).
/// </summary>
internal sealed class CareerScope : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "quadaTro-career-" + Guid.NewGuid().ToString("N"));
    public readonly ServiceProvider Services;

    public CareerScope(string dir = null)
    {
        if (dir != null) Dir = dir;
        var services = new ServiceCollection();
        services.AddProgram(new SettingsStore(Path.Combine(Dir, "settings.json")));
        services.AddKeyedSingleton<HttpMessageHandler>("careercloud", new CareerCloudServerStandIn(Path.Combine(Dir, "backend", "career")));
        services.AddSingleton(new CareerStore(Path.Combine(Dir, "career", "career.json")));
        services.AddSingleton(sp => new CareerCloud(sp.GetRequiredService<SettingsStore>(),
            new HttpClient(sp.GetRequiredKeyedService<HttpMessageHandler>("careercloud")), Path.Combine(Dir, "career", "cloud.json")));
        Services = services.BuildServiceProvider();
        SimBrief.Set(null);
    }

    public CareerFunctions Functions => Services.GetRequiredService<CareerFunctions>();
    public CareerStore Store => Services.GetRequiredService<CareerStore>();

    public void Dispose()
    {
        Services.GetRequiredService<ISimHost>().Stop();
        Services.Dispose();
        SimBrief.Set(null);
    }
}
