/*
 * Declares the exports of the native licensing library. Every parameter is a pointer to a
 * null-terminated UTF-16 string. Every function returns a pointer to an unmanaged result buffer
 * that the caller must free. The runtime marshals none of these values itself.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralnonor.PublicAPI.Local.Service.NativeInterop;

public static class NativeImports
{
    /// <summary>
    /// The library name has no extension; the runtime's platform probing adds the suffix and prefix
    /// when loading it.
    /// </summary>
    [DllImport("Ralnonor.Licensing.PublicAPI.NativeLib", EntryPoint = "Login")]
    public static extern IntPtr Login(
        IntPtr userNamePtr,
        IntPtr passwordPtr,
        IntPtr fingerprintPtr,
        IntPtr ipAddressPtr,
        IntPtr countryPtr);

    [DllImport("Ralnonor.Licensing.PublicAPI.NativeLib", EntryPoint = "ActivateProductKey")]
    public static extern IntPtr ActivateProductKey(
        IntPtr userNamePtr,
        IntPtr passwordPtr,
        IntPtr productKeyPtr);

    [DllImport("Ralnonor.Licensing.PublicAPI.NativeLib", EntryPoint = "GetSession")]
    public static extern IntPtr GetSession(
        IntPtr sessionIdPtr,
        IntPtr ipAddressPtr,
        IntPtr countryPtr);

    [DllImport("Ralnonor.Licensing.PublicAPI.NativeLib", EntryPoint = "GetLicenseInfo")]
    public static extern IntPtr GetLicenseInfo(
        IntPtr sessionIdPtr);

    [DllImport("Ralnonor.Licensing.PublicAPI.NativeLib", EntryPoint = "ActivateProductKeyBySessionId")]
    public static extern IntPtr ActivateProductKeyBySessionId(
        IntPtr sessionIdPtr,
        IntPtr productKeyPtr);
}
