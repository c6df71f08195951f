/*
 * Registers the replay services for dependency injection, plus a hosted service that ties the sim
 * adapter to the static ReplayBridge port while the host runs. On start it publishes the adapter
 * and forces ReplayService to be created. On stop it clears the port.
 */
namespace quadaTro.ReplayHost {
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using quadaTro.Core.Replay;
    using quadaTro.ReplayHost.Replay;
    using quadaTro.ReplayHost.Sim;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;

    public static class ReplayServiceCollectionExtensions {

        public static IServiceCollection AddQuadaTroReplay(this IServiceCollection services) {
            services.AddSingleton<ReplaySimAdapter>();
            services.AddSingleton<ReplayService>();
            // The factory resolves the concrete singleton, so IReplayService and ReplayService
            // share one instance instead of creating two.
            services.AddSingleton<IReplayService>(sp => sp.GetRequiredService<ReplayService>());
            services.AddHostedService<ReplayStartup>();
            return services;
        }

        private sealed class ReplayStartup : IHostedService {
            private readonly ReplaySimAdapter port;
            private readonly IServiceProvider services;

            public ReplayStartup(ReplaySimAdapter port, IServiceProvider services) {
                this.port = port;
                this.services = services;
            }

            public Task StartAsync(CancellationToken cancellationToken) {
                // Current is set before ReplayService is resolved, so it is already non-null when
                // that singleton is constructed.
                ReplayBridge.ReplaySimPort.Current = port;
                // Resolving and discarding creates the singleton at host start rather than on
                // first use.
                _ = services.GetRequiredService<ReplayService>();
                return Task.CompletedTask;
            }

            public Task StopAsync(CancellationToken cancellationToken) {
                // Clearing the port stops the bridge from reaching the adapter after the host
                // stops.
                ReplayBridge.ReplaySimPort.Current = null;
                return Task.CompletedTask;
            }
        }
    }
}
