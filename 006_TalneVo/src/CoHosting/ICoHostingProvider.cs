/*
 * Lets a module register itself with a host app's services and MVC builder.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TalneVo.CoHosting;

public interface ICoHostingProvider
{
    void AddToHostWebApplication(IServiceCollection serviceCollection, IMvcBuilder mvcBuilder);
}
