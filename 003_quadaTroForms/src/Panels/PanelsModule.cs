/*
 * Registers the panel feature's two hosted services, which the host starts and stops with the
 * application.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace quadaTro.Forms.Panels;

public sealed class PanelsModule : IModuleStartup
{
    public void ConfigureServices(IServiceCollection services)
    {
        // Runs a matching profile's layout once per aircraft load.
        services.AddHostedService<PanelAutoRunService>();
        services.AddHostedService<PanelWebViewer>();
    }
}
