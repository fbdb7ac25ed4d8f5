/*
 * Defines the request for evaluating an outcome as three strings: the community cards and one hand
 * for each side. Parse and ToJsonSerializer use the property names as keys, so the two agree.
 */
using Domain.Json;

namespace Domain.Api;

public static class EvaluateOutcomeApi
{
    public record Input : IJsonDto<Input>
    {
        public string Community { get; init; } = null!;
        public string HandIp { get; init; } = null!;
        public string HandOop { get; init; } = null!;

        public static Input Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new Input
        {
            Community = p.GetString(nameof(Community)),
            HandIp = p.GetString(nameof(HandIp)),
            HandOop = p.GetString(nameof(HandOop)),
        });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                                                   .Add(Community, nameof(Community))
                                                   .Add(HandIp, nameof(HandIp))
                                                   .Add(HandOop, nameof(HandOop));

        /// <summary>
        /// ToString prints the record's JSON form by way of the ToJson extension.
        /// </summary>
        public override string ToString() => this.ToJson(false);
    }
}
