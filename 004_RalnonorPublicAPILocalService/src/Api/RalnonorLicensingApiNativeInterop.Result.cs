using System;
using System.Runtime.InteropServices;
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.PublicAPI.Local.Service.NativeInterop;

namespace Ralnonor.PublicAPI.Local.Service.Api;

public partial class RalnonorLicensingApiNativeInterop
{
    /// <summary>
    /// Reads the native UTF-16 result (the caller frees it afterwards): a Successful envelope gives
    /// its Content parsed as T; an Error envelope, any other status or no result at all throws.
    /// </summary>
    private static T GetResultOrThrowError<T>(IntPtr interopResultDtoPtr, string methodName) where T : IJsonDto<T>
    {
        if (interopResultDtoPtr == IntPtr.Zero)
        {
            throw new InvalidOperationException($"{methodName}: the native library returned no result");
        }

        InteropResultDto interopResultDto = InteropResultDto.Parse(new JsonDeserializer(Marshal.PtrToStringUni(interopResultDtoPtr)!));

        return interopResultDto.Status switch
        {
            InteropResultDto.SuccessfulStatus => T.Parse(new JsonDeserializer(interopResultDto.Content)),
            InteropResultDto.ErrorStatus      => throw new InvalidOperationException($"{methodName} failed in the native library: {interopResultDto.Content}"),
            _                                 => throw new InvalidOperationException($"{methodName}: unknown native result status {interopResultDto.Status}"),
        };
    }
}
