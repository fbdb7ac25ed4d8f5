/*
 * Extension that lets any IJsonDto produce JSON text through its own serializer.
 */
namespace Domain.Json;

public static class JsonDtoExtentions
{
    public static string ToJson<T>(this IJsonDto<T> jsonDto, bool multilined = false) where T : IJsonDto<T> => jsonDto.ToJsonSerializer().ToJson(multilined);
}
