/*
 * A JSON DTO with no fields: Parse builds an empty record, and the serializer adds nothing.
 */
using Domain.Json;

namespace Domain.Dto;

public record AutoBuilderProgressDto : IJsonDto<AutoBuilderProgressDto>
{
    public static AutoBuilderProgressDto Parse(JsonDeserializer deserializer)
        => deserializer.Parse(p => new AutoBuilderProgressDto());

    public JsonSerializer ToJsonSerializer() => new JsonSerializer();
}
