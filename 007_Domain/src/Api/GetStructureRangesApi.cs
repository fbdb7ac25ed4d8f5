using Domain.Json;

namespace Domain.Api;

/// <summary>
/// The ranges at one node of one solution; the result passes through from the engine as text.
/// </summary>
public static class GetStructureRangesApi
{
    public record Input : IJsonDto<Input>
    {
        public Guid Guid { get; init; }
        public string NodeId { get; init; } = default!;

        public static Input Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(p => new Input
            {
                Guid = p.GetGuid("Guid"),
                NodeId = p.GetString("NodeId"),
            });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer()
            .Add(Guid, "Guid")
            .Add(NodeId, "NodeId");
    }

    public record Result;
}
