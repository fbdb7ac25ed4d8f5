/*
 * JSON contract: a static Parse builds T, and ToJsonSerializer writes an instance.
 */
namespace Domain.Json;

public interface IJsonDto<T>
where T : IJsonDto<T>
{
    /// <summary>
    /// Being static abstract, generic code can call T.Parse without an instance.
    /// </summary>
    static abstract T Parse(JsonDeserializer deserializer);
    JsonSerializer ToJsonSerializer();
}
