using System.Text.Json.Nodes;

namespace Ralnonor.Licensing.Utilities.Json;

public interface IJsonDto<T> where T : IJsonDto<T>
{
    /// <summary>
    /// Static factory that builds T from a deserializer, so callers can parse through the type
    /// parameter.
    /// </summary>
    static abstract T Parse(JsonDeserializer deserializer);

    /// <summary>
    /// Parses a JSON node as T through Parse.
    /// </summary>
    static virtual T FromJson(JsonNode node) => T.Parse(new JsonDeserializer(node));

    JsonSerializer ToJsonSerializer();
}
