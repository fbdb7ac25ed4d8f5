/*
 * Entry point that starts the local licensing service with the native-library API factory.
 */
using Ralnonor.Licensing.PublicAPI.Service;
using Ralnonor.Licensing.PublicAPI.Service.CoHosting;
using Ralnonor.Licensing.PublicAPI.Service.Service.Initialization;
using Ralnonor.PublicAPI.Local.Service.Container;
using Ralnonor.PublicAPI.Local.Service.NativeInterop;
using Ralnonor.PublicAPI.Local.Service.Service.Client;
using Ralnonor.PublicAPI.Local.Service.Service.Initialization;

namespace Ralnonor.PublicAPI.Local.Service;

public static class ProgramLocal
{
    public static void Main(string[] args)
    {
        // args go to InitializationLocal, which keeps them for its port option and passes an empty
        // array to the base initialization.
        new InitializationLocal(args, new RalnonorLicensingApiFactoryNativeInterop()).InitializeService();
    }
}
