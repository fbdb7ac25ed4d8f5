/*
 * Local variant of the service initialization. It binds the web API to the loopback address only,
 * on a forced port or one the operating system picks. It then writes the chosen port as JSON to
 * standard output and starts the watchdog that stops the service when the client programs are
 * gone.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using TalneVo.CoHosting.Impl;
using Ralnonor.Licensing.PublicAPI.Service;
using Ralnonor.Licensing.PublicAPI.Service.CoHosting;
using Ralnonor.Licensing.PublicAPI.Service.Service;
using Ralnonor.Licensing.PublicAPI.Service.Service.Initialization;
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.PublicAPI.Local.Service.Communication;
using Ralnonor.PublicAPI.Local.Service.Service.Client;

namespace Ralnonor.PublicAPI.Local.Service.Service.Initialization;

public class InitializationLocal : Licensing.PublicAPI.Service.Service.Initialization.Initialization
{
    private readonly string[] args;
    private          ClientMonitor    clientMonitor;

    /// <summary>
    /// Command-line args are kept here rather than forwarded, so the base receives an empty array.
    /// </summary>
    public InitializationLocal(string[] args, IRalnonorLicensingApiFactory licensingApiFactory, OpenApiInfo info = null) : base(Array.Empty<string>(), info, licensingApiFactory)
    {
        this.args = args;
    }

    protected override CoHostingInfo[] GetCoHostingInfos()
    {
        CoHostingProvider calculatorCoHostingProvider = new();

        CoHostingInfo coHostingInfo = new()
        {
            InitializationMethod = (serviceCollection, mvcBuilder) => calculatorCoHostingProvider.AddToHostWebApplication(serviceCollection, mvcBuilder),
        };

        return new CoHostingInfo[]
               {
                   coHostingInfo,
               };
    }

    protected override void SetupUrls(WebApplication app)
    {
        app.Urls.Clear();

        if (args.Length == 2 && string.Equals(args[0], "--forcePort", StringComparison.InvariantCultureIgnoreCase) && int.TryParse(args[1], out int port))
        {
            app.Urls.Add($"http://127.0.0.1:{port}");
            return;
        }

        // Port 0 lets the operating system assign a free port when the server binds.
        app.Urls.Add("http://127.0.0.1:0");
    }

    protected override void ApplicationStarted(WebApplication app)
    {
        Uri startupUrl = new(app.Urls.First());
        Console.WriteLine(new StartupInfoDto(startupUrl.Port).ToJson(false));

        StartClientMonitor();
    }

    private void StartClientMonitor()
    {
        clientMonitor = new ClientMonitor();
        clientMonitor.Start();
    }
}
