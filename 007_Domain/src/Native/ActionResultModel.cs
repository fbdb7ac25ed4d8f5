/*
 * Pairs an HTTP-style status code with a text body in one immutable record. Static factories build
 * it for success (200), forbidden (403) or server error (500), or copy the status from an
 * HttpResponseException. The record itself round-trips through JSON under the keys StatusCode and
 * Content, so Parse and ToJsonSerializer must keep using the same names.
 */
using Domain.Json;
using Domain.Dto;
using Domain.InternalApi;
using Utilities.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Nodes;

namespace Domain.Native;

public record ActionResultModel : IJsonDto<ActionResultModel>
{
    public required int StatusCode { get; init; }
    public required string Content { get; init; }

    /// <summary>
    /// A bool body becomes its JSON literal, so true gives Content "true".
    /// </summary>
    public static ActionResultModel CreateSuccessful(bool content) => CreateSuccessful(JsonValue.Create(content).ToJsonString());
    public static ActionResultModel CreateSuccessful(string content) => new ActionResultModel()
    {
        StatusCode = 200,
        Content = content,
    };

    public static ActionResultModel CreateForbidden<T>(T? contentObject) where T : IJsonDto<T> => new ActionResultModel()
    {
        StatusCode = 403,
        Content = contentObject?.ToJson()
    };

    /// <summary>
    /// The status comes from the exception itself, and the body is its Error object serialized to
    /// JSON.
    /// </summary>
    public static ActionResultModel CreateHttpResponse(HttpResponseException exception) => new ActionResultModel()
    {
        StatusCode = exception.StatusCode,
        Content = exception.Error.ToJson(),
    };

    /// <summary>
    /// With a null exception the body falls back to the same "error" text as the parameterless
    /// overload.
    /// </summary>
    public static ActionResultModel CreateServerError(Exception? exception) => new ActionResultModel()
    {
        StatusCode = 500,
        Content = exception?.ToStringDetailed() ?? "error",
    };

    public static ActionResultModel CreateServerError() => new ActionResultModel()
    {
        StatusCode = 500,
        Content = "error",
    };

    public static ActionResultModel Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new ActionResultModel()
    {
        StatusCode = p.GetNumber<int>(nameof(StatusCode)),
        Content = p.GetString(nameof(Content)),
    });

    public JsonSerializer ToJsonSerializer() => new JsonSerializer()
        .Add(StatusCode, nameof(StatusCode))
        .Add(Content, nameof(Content));

    public override string ToString() => this.ToJson();
}
