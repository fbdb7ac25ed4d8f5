/*
 * Envelope for results crossing the native boundary: Status is either SuccessfulStatus or
 * ErrorStatus, and Content holds the payload as a string. On success the payload is the inner
 * DTO's own JSON, so JSON travels nested as a string; on error it is the exception text.
 */
using System;
using Microsoft.AspNetCore.Http;
using Ralnonor.Licensing.Utilities.Json;

namespace Ralnonor.PublicAPI.Local.Service.NativeInterop;

public class InteropResultDto : IJsonDto<InteropResultDto>
{
    public const string SuccessfulStatus = "Successful";
    public const string ErrorStatus      = "Error";

    public static InteropResultDto CreateSuccessful(IJsonDto<InteropResultDto> jsonDto)
    {
        InteropResultDto interopResultDto = new()
                                            {
                                                Status = SuccessfulStatus,
                                                Content = jsonDto.ToJson(false),
                                            };

        return interopResultDto;
    }

    /// <summary>
    /// exception.ToString() includes the exception type, message, inner exceptions and stack trace,
    /// so Content carries full diagnostic text, not just the message.
    /// </summary>
    public static InteropResultDto CreateError(Exception exception)
    {
        InteropResultDto interopResultDto = new()
                                            {
                                                Status = ErrorStatus,
                                                Content = exception.ToString(),
                                            };

        return interopResultDto;
    }

    public string Status  { get; init; }
    public string Content { get; init; }

    /// <summary>
    /// Keys are looked up in lower case, status and content, derived from the property names
    /// through ToLower.
    /// </summary>
    public static InteropResultDto Parse(JsonDeserializer deserializer)
    {
        InteropResultDto dto = new()
                               {
                                   Status = deserializer.GetString(nameof(Status).ToLower()),
                                   Content = deserializer.GetString(nameof(Content).ToLower()),
                               };

        return dto;
    }

    public JsonSerializer ToJsonSerializer() =>
        new JsonSerializer().Add(Status, nameof(Status))
                            .Add(Content, nameof(Content));
}
