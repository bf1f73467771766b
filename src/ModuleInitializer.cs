/*
 * Registers this module's service interfaces with the dependency injection container, contributed
 * as a single action under a priority key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using NormeLor.Frame.Core.Modules;
using NormeLor.Service.Plugin.FeiShu.Implementation;

namespace NormeLor.Service.Plugin.FeiShu
{
    public class ModuleInitializer : ModuleInitializerBase, IModuleInitializer
    {
        /// <summary>
        /// AddCoreServices is offered under priority key 20700.
        /// </summary>
        public override IEnumerable<KeyValuePair<int, Action<IServiceCollection>>> ConfigureServicesActionsByPriorities =>
            new Dictionary<int, Action<IServiceCollection>>
            {
                { 20700, AddCoreServices }
            };
        /// <summary>
        /// 依赖注入 
        /// </summary>
        /// <param name="services"></param>
        private void AddCoreServices(IServiceCollection services)
        {
            // Every registration is transient, so each resolution builds a new instance; for
            // BaseService that means the configuration is read again through ReadConfig each time.
            services.AddTransient<IBaseService, BaseService>();
            services.AddTransient<ITokenService, TokenService>();
            services.AddTransient<IDeptService, DeptService>();
            services.AddTransient<IUserService, UserService>();
            services.AddTransient<IJobService, JobService>();
            services.AddTransient<IEnterpriseService, EnterpriseService>();
            services.AddTransient<IGroupService, GroupService>();
            services.AddTransient<IWebSiteService, WebSiteService>();
        }
    }
}
