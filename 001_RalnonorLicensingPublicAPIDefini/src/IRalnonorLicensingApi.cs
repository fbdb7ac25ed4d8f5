/*
 * Declares the licensing operations: login with credentials and a machine fingerprint, session
 * lookup, license info by session id, and product key activation either by credentials or by
 * session id. Login, session lookup and license info are synchronous, while both activations
 * return a Task of ActivateProductKeyResultDto.
 */
using System.Net;
using Ralnonor.Licensing.PublicAPI.Definition.Api.Dto;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api
{
    public interface IRalnonorLicensingApi
    {
        LoginResultDto Login(string userName, string password, Guid fingerprint, IPAddress? ipAddress, string country);
        LoginResultDto GetSession(Guid sessionId, IPAddress? ipAddress, string country);
        LicenseInfoResultDto GetLicenseInfo(Guid sessionId);

        Task<ActivateProductKeyResultDto> ActivateProductKeyAsync(
            string userName, string password, string productKey);
        
        Task<ActivateProductKeyResultDto> ActivateProductKeyBySessionIdAsync(
            Guid sessionId, string productKey);
    }
}
