using Microsoft.Extensions.DependencyInjection;

namespace quadaTro.Forms.Overlays;

/// <summary>Registers the overlays as one shared instance each.</summary>
public sealed class OverlaysModule : IModuleStartup
{
    public void ConfigureServices(IServiceCollection services) => services.AddSingleton<C2gSubtitleOverlay>();
}
