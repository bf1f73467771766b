// Stand-in for the host framework's module contract (NormeLor.Frame.Core.Modules): the host runs
// each module's configure actions in key order to fill its service container.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace NormeLor.Frame.Core.Modules
{
    /// <summary>
    /// A module's entry point as the host sees it.
    /// </summary>
    public interface IModuleInitializer
    {
        IEnumerable<KeyValuePair<int, Action<IServiceCollection>>> ConfigureServicesActionsByPriorities { get; }
    }

    /// <summary>
    /// Base of a module's entry point; a module overrides the actions it registers.
    /// </summary>
    public abstract class ModuleInitializerBase
    {
        public abstract IEnumerable<KeyValuePair<int, Action<IServiceCollection>>> ConfigureServicesActionsByPriorities { get; }
    }
}
