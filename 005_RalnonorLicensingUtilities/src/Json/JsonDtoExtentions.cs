/*
 * Serializes a JSON DTO through its own serializer, optionally as multi-line text instead of a
 * single line.
 */
using Ralnonor.Licensing.Utilities.Json;

namespace Ralnonor.Licensing.Utilities.Json;

public static class JsonDtoExtentions
{
    public static string ToJson<T>(this IJsonDto<T> jsonDto, bool multilined = false)
        where T : IJsonDto<T>
        => jsonDto.ToJsonSerializer().ToJson(multilined);
}
