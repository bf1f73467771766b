// The host's part: a container with logging and the cache stand-in, filled by the module's
// configure actions in key order; then one department is created under the root.
// Usage: dotnet run --project example -- "Department name"
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NormeLor.Service.Plugin.Caches;
using NormeLor.Service.Plugin.FeiShu;
using NormeLor.Service.Plugin.FeiShu.Model;

ServiceCollection services = new ServiceCollection();
services.AddLogging(logging => logging.AddConsole());
services.AddSingleton<IRedisCachesService, MemoryRedisCachesService>();
foreach (KeyValuePair<int, Action<IServiceCollection>> configure in new ModuleInitializer().ConfigureServicesActionsByPriorities.OrderBy(action => action.Key))
{
    configure.Value(services);
}
using ServiceProvider provider = services.BuildServiceProvider();

IDeptService deptService = provider.GetRequiredService<IDeptService>();
var result = await deptService.CreateAsync(new DepartmentRequest
{
    department = new Department
    {
        name = new DepartmentName { default_value = args.FirstOrDefault() ?? string.Empty },
        parent_department_id = "0",
        enabled_status = true
    }
});
Console.WriteLine($"Success: {result.Success}");
Console.WriteLine($"Code: {result.Code}");
Console.WriteLine($"Msg: {result.Msg}");
return result.Success ? 0 : 1;
