using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using NormeLor.Service.Plugin.Caches;
using NormeLor.Service.Plugin.FeiShu;
using OpenPlatform;
using System.Text.Json;
using Xunit;

namespace NormeLor.Service.Plugin.FeiShu.Tests
{
    /// <summary>
    /// Starts the open-platform stand-in on a loopback port and points config/FeiShu.json at it
    /// before any service is resolved.
    /// </summary>
    public sealed class PlatformFixture : IAsyncLifetime
    {
        public WebApplication Server { get; private set; }
        public PlatformState State => Server.Services.GetRequiredService<PlatformState>();
        public string WebSite { get; private set; }
        /// <summary>
        /// Runs before the stand-in answers each request, so a test can change its state between pages.
        /// </summary>
        public Action<HttpContext> BeforeRequest { get; set; }

        public async Task InitializeAsync()
        {
            Server = OpenPlatformServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            Server.Use(async (context, next) => { BeforeRequest?.Invoke(context); await next(); });
            await Server.StartAsync();
            WebSite = Server.Urls.First() + "/";
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "config"));
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "config", "FeiShu.json"), JsonSerializer.Serialize(new
            {
                IsAuthorize = false,
                AppID = State.Data.app_id,
                AppSecret = State.Data.app_secret,
                WebSite,
                PassportSite = WebSite,
                Scope = ""
            }));
        }

        /// <summary>
        /// A container as the host builds it: logging, its cache, and the module's configure
        /// actions run in key order.
        /// </summary>
        public ServiceProvider BuildServices(IRedisCachesService cache = null)
        {
            ServiceCollection services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(cache ?? new MemoryRedisCachesService());
            foreach (KeyValuePair<int, Action<IServiceCollection>> configure in new ModuleInitializer().ConfigureServicesActionsByPriorities.OrderBy(action => action.Key))
            {
                configure.Value(services);
            }
            return services.BuildServiceProvider();
        }

        public T Resolve<T>() => BuildServices().GetRequiredService<T>();

        public async Task DisposeAsync() => await Server.StopAsync();
    }

    [CollectionDefinition("platform")]
    public class PlatformCollection : ICollectionFixture<PlatformFixture>
    {
    }
}
