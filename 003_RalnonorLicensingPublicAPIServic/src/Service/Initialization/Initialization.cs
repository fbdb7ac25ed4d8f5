/*
 * Builds and runs the ASP.NET Core host for the licensing API. It configures controllers and JSON,
 * response compression and the "APIPolicy" CORS policy, and registers one licensing API instance.
 * It then lets each co-hosting callback add registrations before the app is built. Derived classes
 * customize startup through three virtual hooks, and the protected constructor means it is created
 * only through such a subclass.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.OpenApi.Models;
using Ralnonor.Licensing.PublicAPI.Definition.Api;
using Ralnonor.Licensing.PublicAPI.Service.CoHosting;

namespace Ralnonor.Licensing.PublicAPI.Service.Service.Initialization;

public class Initialization {
    /// <summary>
    /// Handed to WebApplication.CreateBuilder, so command-line arguments feed host configuration.
    /// </summary>
    private readonly string[] args;
    private readonly OpenApiInfo info;
    private readonly IRalnonorLicensingApiFactory licensingApiFactory;

    protected Initialization(string[] args, OpenApiInfo info, IRalnonorLicensingApiFactory licensingApiFactory) {
        this.args = args;
        this.info = info;
        this.licensingApiFactory = licensingApiFactory;
    }

    public void InitializeService() {
        // Read before the builder exists; a null from an override becomes an empty array.
        var hostedApis = GetCoHostingInfosOrEmpty();

        var builder = WebApplication.CreateBuilder(args);

        // Removes the default logging providers, so nothing is logged unless a later registration
        // adds one.
        builder.Logging.ClearProviders();
        var services = builder.Services;

        // Add services to the container.

        var controllers = services.AddControllers()
            .AddJsonOptions(options => {
                // Null properties are left out of responses, and NaN or Infinity are written as
                // strings instead of failing serialization.
                options.JsonSerializerOptions.DefaultIgnoreCondition =
                    System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;
                options.JsonSerializerOptions.NumberHandling =
                    System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals;
            });

        // Lets MVC find this assembly's controllers even when the entry assembly is another one.
        controllers.AddApplicationPart(typeof(Controllers.RalnonorLicensingApiController).Assembly);

        services.AddResponseCompression(options => {
            // Compression over HTTPS is off by default, so this turns it on.
            options.EnableForHttps = true;
        });

        // The name must match the [EnableCors] attribute on the controller.
        services.AddCors(o => o.AddPolicy("APIPolicy", corsBuilder => {
            corsBuilder.AllowAnyOrigin()
                .AllowAnyMethod()
                .AllowAnyHeader();
        }));


        // Create runs once, and the same instance serves all requests, so it must tolerate
        // concurrent calls.
        services.AddSingleton(licensingApiFactory.Create());
        
        // Callbacks run after the core registrations and before Build, the last point at which
        // services can be added.
        foreach (var hostedApi in hostedApis) {
            hostedApi.InitializationMethod(services, controllers);
        }

        var app = builder.Build();

        // Configure the HTTP request pipeline.
        app.UseHttpsRedirection();

        app.UseRouting();

        app.UseAuthorization();
        app.UseResponseCompression();
        app.UseCors();

        app.MapControllers();
            
        // Called before Run, so URLs set here are in place before the server starts.
        SetupUrls(app);

        app.Lifetime.ApplicationStarted.Register(() => {
            ApplicationStarted(app);
        });

        // Blocks until the host shuts down.
        app.Run();
    }

    /// <summary>
    /// The empty default leaves URL choice to configuration.
    /// </summary>
    protected virtual void SetupUrls(WebApplication app) {
    }

    private CoHostingInfo[] GetCoHostingInfosOrEmpty() {
        return GetCoHostingInfos() ?? [];
    }

    /// <summary>
    /// The empty default means no co-hosted APIs.
    /// </summary>
    protected virtual CoHostingInfo[] GetCoHostingInfos() {
        return [];
    }

    /// <summary>
    /// Runs once the host has started; the default does nothing.
    /// </summary>
    protected virtual void ApplicationStarted(WebApplication app) {
    }
}
