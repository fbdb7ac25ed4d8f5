/*
 * Exposes the licensing API over HTTP. Each action gathers request data, passes it to the injected
 * IRalnonorLicensingApi, and turns the returned DTO into a response through one shared status
 * mapper. Login and GetSession also forward the caller's remote IP and the CF-IPCountry header
 * value, while the other actions pass only their own parameters. Success returns the DTO itself,
 * and failures return an ErrorReportDto with status 403 or 400.
 */
using System.Net;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Ralnonor.Licensing.PublicAPI.Definition.Api;
using Ralnonor.Licensing.PublicAPI.Definition.Api.Dto;
using Ralnonor.Licensing.PublicAPI.Definition.Api.Reference;

namespace Ralnonor.Licensing.PublicAPI.Service.Controllers;

/// <summary>
/// Routes resolve as /RalnonorLicensingApi/{action}, so renaming the class or a method changes the
/// public URL.
/// </summary>
[ApiController]
[Route("[controller]/[action]")]
[EnableCors("APIPolicy")]
public class RalnonorLicensingApiController : ControllerBase {
    /// <summary>
    /// Injected from the container, where the host registers one instance that every request
    /// shares.
    /// </summary>
    private readonly IRalnonorLicensingApi licensingApi;

    public RalnonorLicensingApiController(IRalnonorLicensingApi licensingApi) {
        this.licensingApi = licensingApi;
    }

    [HttpGet]
    public string Ping() {
        return "Ok";
    }

    /// <summary>
    /// Under [ApiController], userName and fingerprint bind from the query string, while the
    /// password is read as a JSON string from the request body.
    /// </summary>
    [HttpPost]
    public ActionResult<LoginResultDto> Login(string userName, [FromBody] string password, Guid fingerprint) {
        try {
            // Either value may be null, since RemoteIpAddress is nullable and FirstOrDefault
            // yields null when the header is missing.
            var ip = Request.HttpContext.Connection.RemoteIpAddress;
            var countryCode = Request.Headers["CF-IPCountry"].FirstOrDefault();
            var resultDto = licensingApi.Login(userName, password, fingerprint, ip, countryCode);
            // The success result is wrapped in a lambda so the ObjectResult is built only when
            // Status is Success.
            return InterpretLoginRelatedResult(resultDto, () => new ObjectResult(resultDto));
        } catch {
            throw;
        }
    }

    [HttpPost]
    public ActionResult<LoginResultDto> GetSession(Guid sessionId) {
        try {
            var ip = Request.HttpContext.Connection.RemoteIpAddress;
            var countryCode = Request.Headers["CF-IPCountry"].FirstOrDefault();
            var resultDto = licensingApi.GetSession(sessionId, ip, countryCode);
            return InterpretLoginRelatedResult(resultDto, () => new ObjectResult(resultDto));
        } catch {
            throw;
        }
    }

    [HttpPost]
    public ActionResult<LicenseInfoResultDto> GetLicenseInfo(Guid sessionId) {
        try {
            var resultDto = licensingApi.GetLicenseInfo(sessionId);
            return InterpretLoginRelatedResult(resultDto, () => new ObjectResult(resultDto));
        } catch {
            throw;
        }
    }

    [HttpPost]
    public async Task<ActionResult<ActivateProductKeyResultDto>> ActivateProductKeyAsync(string userName, [FromBody] string password, string productKey) {
        try {
            var resultDto = await licensingApi.ActivateProductKeyAsync(userName, password, productKey);
            return InterpretLoginRelatedResult(resultDto, () => new ObjectResult(resultDto));
        } catch {
            throw;
        }
    }
    
    [HttpPost]
    public async Task<ActionResult<ActivateProductKeyResultDto>> ActivateProductKeyBySessionIdAsync(Guid sessionId, string productKey) {
        try {
            var resultDto = await licensingApi.ActivateProductKeyBySessionIdAsync(sessionId, productKey);
            return InterpretLoginRelatedResult(resultDto, () => new ObjectResult(resultDto));
        } catch {
            throw;
        }
    }

    /// <summary>
    /// Compares Status exactly and case-sensitively. For example, "Forbidden" gives a 403 whose
    /// body carries the DTO's ErrorCode and ErrorDescription, and "Error" gives 400 with the same
    /// body. Any other value, null included, throws instead of producing a response.
    /// </summary>
    private ActionResult InterpretLoginRelatedResult<T>(T resultDto, Func<ActionResult> successFunc) where T : AuthenticationRelatedResultDtoBase {
        return resultDto.Status switch {
            "Success" => successFunc(),
            "Forbidden" => StatusCode((int)HttpStatusCode.Forbidden, new ErrorReportDto(resultDto.ErrorCode, resultDto.ErrorDescription)),
            "Error" => StatusCode((int)HttpStatusCode.BadRequest, new ErrorReportDto(resultDto.ErrorCode, resultDto.ErrorDescription)),
            _ => throw new Exception($"Unrecognized status: {resultDto.Status}")
        };
    }
}
