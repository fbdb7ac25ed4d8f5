/*
 * Implements the licensing API by handing each call to a native library. Every method copies its
 * arguments into unmanaged memory as null-terminated UTF-16 strings and calls the matching
 * NativeImports entry. It then turns the returned buffer into a typed DTO through
 * GetResultOrThrowError. All unmanaged memory, including the buffer the native call returns, is
 * released in a finally block, so it is freed whether the call succeeds or throws. The two Async
 * methods do their work synchronously on the calling thread and only wrap the finished result in a
 * completed task.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Ralnonor.Licensing.PublicAPI.Definition;
using Ralnonor.Licensing.PublicAPI.Definition.Api;
using Ralnonor.Licensing.PublicAPI.Definition.Api.Dto;
using Ralnonor.PublicAPI.Local.Service.NativeInterop;

namespace Ralnonor.PublicAPI.Local.Service.Api;

public partial class RalnonorLicensingApiNativeInterop : IRalnonorLicensingApi
{
    public LoginResultDto Login(string userName, string password, Guid fingerprint, IPAddress ipAddress, string country)
    {
        IntPtr userNamePtr    = Marshal.StringToHGlobalUni(userName);
        IntPtr passwordPtr    = Marshal.StringToHGlobalUni(password);
        IntPtr fingerprintPtr = Marshal.StringToHGlobalUni(fingerprint.ToString());
        IntPtr ipAddressPtr   = Marshal.StringToHGlobalUni(ipAddress.ToString());
        IntPtr countryPtr     = Marshal.StringToHGlobalUni(country);

        // Starts as IntPtr.Zero so the finally block can free it unconditionally; if the native
        // call throws, FreeHGlobal receives zero and does nothing.
        IntPtr interopResultDtoPtr = IntPtr.Zero;

        try
        {
            interopResultDtoPtr = NativeImports.Login(userNamePtr,
                                                        passwordPtr,
                                                        fingerprintPtr,
                                                        ipAddressPtr,
                                                        countryPtr);

            // The DTO is decoded inside try because the return value is computed before finally
            // runs, so the buffer is read fully into managed objects before it is freed.
            return GetResultOrThrowError<LoginResultDto>(interopResultDtoPtr, nameof(Login));
        }
        finally
        {
            Marshal.FreeHGlobal(userNamePtr);
            Marshal.FreeHGlobal(passwordPtr);
            Marshal.FreeHGlobal(fingerprintPtr);
            Marshal.FreeHGlobal(ipAddressPtr);
            Marshal.FreeHGlobal(countryPtr);
            // The caller owns the returned buffer; releasing it with FreeHGlobal requires the
            // native library to allocate it with the matching allocator.
            Marshal.FreeHGlobal(interopResultDtoPtr);
        }
    }

    public LoginResultDto GetSession(Guid sessionId, IPAddress ipAddress, string country)
    {
        IntPtr sessionIdPtr = Marshal.StringToHGlobalUni(sessionId.ToString());
        IntPtr ipAddressPtr = Marshal.StringToHGlobalUni(ipAddress.ToString());
        IntPtr countryPtr   = Marshal.StringToHGlobalUni(country);

        IntPtr interopResultDtoPtr = IntPtr.Zero;

        try
        {
            interopResultDtoPtr = NativeImports.GetSession(sessionIdPtr,
                                                           ipAddressPtr,
                                                           countryPtr);

            return GetResultOrThrowError<LoginResultDto>(interopResultDtoPtr, nameof(GetSession));
        }
        finally
        {
            Marshal.FreeHGlobal(sessionIdPtr);
            Marshal.FreeHGlobal(ipAddressPtr);
            Marshal.FreeHGlobal(countryPtr);
            Marshal.FreeHGlobal(interopResultDtoPtr);
        }
    }

    public LicenseInfoResultDto GetLicenseInfo(Guid sessionId)
    {
        IntPtr sessionIdPtr = Marshal.StringToHGlobalUni(sessionId.ToString());

        IntPtr interopResultDtoPtr = IntPtr.Zero;

        try
        {
            interopResultDtoPtr = NativeImports.GetLicenseInfo(sessionIdPtr);

            return GetResultOrThrowError<LicenseInfoResultDto>(interopResultDtoPtr, nameof(GetLicenseInfo));
        }
        finally
        {
            Marshal.FreeHGlobal(sessionIdPtr);
            Marshal.FreeHGlobal(interopResultDtoPtr);
        }
    }

    public Task<ActivateProductKeyResultDto> ActivateProductKeyAsync(string userName, string password, string productKey)
    {
        IntPtr userNamePtr   = Marshal.StringToHGlobalUni(userName);
        IntPtr passwordPtr   = Marshal.StringToHGlobalUni(password);
        IntPtr productKeyPtr = Marshal.StringToHGlobalUni(productKey);

        IntPtr interopResultDtoPtr = IntPtr.Zero;

        try
        {
            interopResultDtoPtr = NativeImports.ActivateProductKey(userNamePtr,
                                                                   passwordPtr,
                                                                   productKeyPtr);

            // Task.FromResult yields an already completed task, so an error from
            // GetResultOrThrowError is thrown directly from this call rather than stored in the
            // task.
            return Task.FromResult(GetResultOrThrowError<ActivateProductKeyResultDto>(interopResultDtoPtr, nameof(ActivateProductKeyAsync)));
        }
        finally
        {
            Marshal.FreeHGlobal(userNamePtr);
            Marshal.FreeHGlobal(passwordPtr);
            Marshal.FreeHGlobal(productKeyPtr);
            Marshal.FreeHGlobal(interopResultDtoPtr);
        }
    }

    /// <summary>
    /// Authenticates by session id instead of credentials, otherwise following the same marshal,
    /// call, decode and free sequence as ActivateProductKeyAsync.
    /// </summary>
    public Task<ActivateProductKeyResultDto> ActivateProductKeyBySessionIdAsync(Guid sessionId, string productKey)
    {
        IntPtr sessionIdPtr  = Marshal.StringToHGlobalUni(sessionId.ToString());
        IntPtr productKeyPtr = Marshal.StringToHGlobalUni(productKey);

        IntPtr interopResultDtoPtr = IntPtr.Zero;

        try
        {
            interopResultDtoPtr = NativeImports.ActivateProductKeyBySessionId(sessionIdPtr,
                                                                              productKeyPtr);

            return Task.FromResult(GetResultOrThrowError<ActivateProductKeyResultDto>(interopResultDtoPtr, nameof(ActivateProductKeyBySessionIdAsync)));
        }
        finally
        {
            Marshal.FreeHGlobal(sessionIdPtr);
            Marshal.FreeHGlobal(productKeyPtr);
            Marshal.FreeHGlobal(interopResultDtoPtr);
        }
    }
}
