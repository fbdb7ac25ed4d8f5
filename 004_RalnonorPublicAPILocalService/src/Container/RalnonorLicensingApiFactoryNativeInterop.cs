using Ralnonor.Licensing.PublicAPI.Definition.Api;
using Ralnonor.Licensing.PublicAPI.Service.Service;

namespace Ralnonor.PublicAPI.Local.Service.Container;

/// <summary>
/// Makes the web API use the native-library implementation for every IRalnonorLicensingApi it
/// creates.
/// </summary>
public class RalnonorLicensingApiFactoryNativeInterop : IRalnonorLicensingApiFactory
{
    public IRalnonorLicensingApi Create() => 
        new Api.RalnonorLicensingApiNativeInterop();
}
