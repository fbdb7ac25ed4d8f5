/*
 * Declares one hook that receives the host's service collection and MVC builder for extra
 * registrations.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Ralnonor.Licensing.PublicAPI.Service.CoHosting;

public interface ICoHostingProvider {
    void AddToHostWebApplication(IServiceCollection serviceCollection, IMvcBuilder mvcBuilder);
}
