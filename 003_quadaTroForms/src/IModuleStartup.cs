/*
 * Lets a module add its own services to a dependency-injection service collection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace quadaTro.Forms;

public interface IModuleStartup
{
    void ConfigureServices(IServiceCollection services);
}
