/*
 * Lets each registered module's startup types add their own services, then registers every
 * registered page and window type as transient. A module whose types cannot be listed, or a
 * startup that throws, is logged and skipped, so one broken module does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Core;
using Microsoft.Extensions.DependencyInjection;
using Serilog;

namespace quadaTro.Forms;

/// <summary>
/// 模块服务注册的公共辅助方法。
///
/// 模块的 <see cref="IModuleStartup"/> 约定为：定义一个公开、无参的实例构造函数注册服务。
/// </summary>
public static class ComponentServiceCollectionExtensions
{
    private static readonly ILogger log = Log.ForContext(typeof(ComponentServiceCollectionExtensions));

    /// <summary>
    /// 让每个已注册模块程序集中的 <see cref="IModuleStartup"/> 注册其服务，
    /// 再把模块面板（<see cref="ComponentRegistry.Pages"/>）与独立窗口
    /// （<see cref="ComponentRegistry.Windows"/>）注册为瞬时服务。
    /// </summary>
    public static IServiceCollection AddModules(this IServiceCollection services)
    {
        // Modules are handled one at a time, so a failure inside one module only loses that
        // module's startups.
        foreach (var module in ComponentRegistry.Modules)
        {
            IEnumerable<Type> startups;
            try
            {
                // GetTypes runs eagerly inside the try, so a load failure while listing types is
                // caught here; IsAbstract also filters out interfaces.
                startups = module.Assembly.GetTypes()
                    .Where(t => !t.IsAbstract && typeof(IModuleStartup).IsAssignableFrom(t));
            }
            catch (Exception e)
            {
                log.Error(e, "Scan module {Module} for startup failed", module.Name);
                continue;
            }

            foreach (var type in startups)
            {
                // Activator.CreateInstance needs a public parameterless constructor. Services a
                // startup added before it threw stay in the collection.
                try { ((IModuleStartup)Activator.CreateInstance(type)).ConfigureServices(services); }
                catch (Exception e) { log.Error(e, "Module startup {Startup} failed", type.FullName); }
            }
        }

        // These registrations come after all startups, so every page and window type is resolvable
        // even if no startup mentions it.
        foreach (var d in ComponentRegistry.Pages)
            services.AddTransient(d.Type);
        foreach (var d in ComponentRegistry.Windows)
            services.AddTransient(d.Type);
        return services;
    }
}
