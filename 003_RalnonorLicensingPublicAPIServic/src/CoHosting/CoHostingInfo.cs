/*
 * Carries one required callback that adds a co-hosted API's services and MVC setup.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Ralnonor.Licensing.PublicAPI.Service.CoHosting;

public class CoHostingInfo {
    public required Action<IServiceCollection, IMvcBuilder> InitializationMethod { get; init; }
}
