/*
 * Adds the assembly holding CoHostingProvider to the host's MVC application parts, so the host's
 * MVC pipeline scans it for controllers.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TalneVo.CoHosting.Impl;

public class CoHostingProvider : ICoHostingProvider
{
    public void AddToHostWebApplication(IServiceCollection serviceCollection, IMvcBuilder mvcBuilder)
    {
        // add controllers
        mvcBuilder.AddApplicationPart(typeof(CoHostingProvider).Assembly);
    }
}
