/*
 * Declares one method yielding an IRalnonorLicensingApi, which Initialization calls once at
 * startup.
 */
using Ralnonor.Licensing.PublicAPI.Definition.Api;

namespace Ralnonor.Licensing.PublicAPI.Service.Service;

public interface IRalnonorLicensingApiFactory {
    IRalnonorLicensingApi Create();
}
