/*
 * Registers WebMirror as one shared instance in the service collection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace quadaTro.Forms.Mirror;

public sealed class MirrorModule : IModuleStartup
{
    public void ConfigureServices(IServiceCollection services) => services.AddSingleton<WebMirror>();
}
