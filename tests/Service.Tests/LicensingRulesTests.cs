/*
 * Tests the licensing controller and DTOs without a running service. A test double returns a fixed
 * licence result, and the controller turns its Status into an HTTP result. A separate test writes
 * a login result to JSON and reads it back.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Ralnonor.Licensing.PublicAPI.Definition.Api;
using Ralnonor.Licensing.PublicAPI.Definition.Api.Dto;
using Ralnonor.Licensing.PublicAPI.Definition.Api.Reference;
using Ralnonor.Licensing.PublicAPI.Service.Controllers;
using Ralnonor.Licensing.Utilities.Json;

namespace Service.Tests;

public class LicensingRulesTests
{
    /// <summary>
    /// Only GetLicenseInfo answers, with the result given to the constructor. Every other member
    /// throws, so a controller path that reached one would fail the test.
    /// </summary>
    private sealed class LicensingApiDouble(LicenseInfoResultDto licenseInfo) : IRalnonorLicensingApi
    {
        public LoginResultDto Login(string userName, string password, Guid fingerprint, IPAddress ipAddress, string country) => throw new NotSupportedException();
        public LoginResultDto GetSession(Guid sessionId, IPAddress ipAddress, string country) => throw new NotSupportedException();
        public LicenseInfoResultDto GetLicenseInfo(Guid sessionId) => licenseInfo;
        public Task<ActivateProductKeyResultDto> ActivateProductKeyAsync(string userName, string password, string productKey) => throw new NotSupportedException();
        public Task<ActivateProductKeyResultDto> ActivateProductKeyBySessionIdAsync(Guid sessionId, string productKey) => throw new NotSupportedException();
    }

    private static ActionResult<LicenseInfoResultDto> GetLicenseInfo(LicenseInfoResultDto dto) =>
        new RalnonorLicensingApiController(new LicensingApiDouble(dto)).GetLicenseInfo(Guid.NewGuid());

    [Fact]
    public void ControllerMapsStatusToHttp()
    {
        var success = new LicenseInfoResultDto { Status = "Success", IsActive = true };
        var successResult = Assert.IsType<ObjectResult>(GetLicenseInfo(success).Result);
        // A success result keeps a null StatusCode, leaving the status to the framework, and
        // carries the same DTO instance as its value.
        Assert.Null(successResult.StatusCode);
        Assert.Same(success, successResult.Value);

        var forbidden = Assert.IsType<ObjectResult>(GetLicenseInfo(LicenseInfoResultDto.CreateForbidden<LicenseInfoResultDto>("PF1000")).Result);
        Assert.Equal(403, forbidden.StatusCode);
        // A forbidden result carries the canned error report for its code, not the DTO itself.
        Assert.Equal(ErrorReportDto.PF1000InvalidSession, forbidden.Value);

        var error = Assert.IsType<ObjectResult>(GetLicenseInfo(new LicenseInfoResultDto { Status = "Error", ErrorCode = "PF08", ErrorDescription = "Please contact support" }).Result);
        Assert.Equal(400, error.StatusCode);
        Assert.Equal(ErrorReportDto.PF08PleaseContactSupport, error.Value);

        // Assert.Throws matches the exact type, so an unrecognized Status must throw a plain
        // Exception, not a subclass.
        Assert.Throws<Exception>(() => GetLicenseInfo(new LicenseInfoResultDto { Status = "Unknown" }));
    }

    [Fact]
    public void LoginResultRoundTripsThroughJson()
    {
        var session = new SessionDto { SessionId = Guid.NewGuid(), LicenseType = "Pro", MelrarelAddons = ["a", "b"], IsIcmAllowed = true };
        var product = new ProductDto { Name = "Solver", Price = 75, PurchaseUrls = new() { ["month"] = "https://example.invalid/m" }, PriceWithoutDiscount = 100 };
        // The DTO is serialized with ToJson and parsed back through JsonDeserializer. The checks
        // cover nested session fields, the product list and its purchase URL map.
        var parsed = LoginResultDto.Parse(new JsonDeserializer(new LoginResultDto { Status = "Success", Session = session, Products = [product] }.ToJson()));

        Assert.Equal("Success", parsed.Status);
        Assert.Equal(session.SessionId, parsed.Session!.SessionId);
        Assert.Equal(session.MelrarelAddons, parsed.Session.MelrarelAddons);
        Assert.True(parsed.Session.IsIcmAllowed);
        Assert.Equal("Solver", parsed.Products![0].Name);
        Assert.Equal(75, parsed.Products[0].Price);
        Assert.Equal("https://example.invalid/m", parsed.Products[0].PurchaseUrls!["month"]);
    }
}
