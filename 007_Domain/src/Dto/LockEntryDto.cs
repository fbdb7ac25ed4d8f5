/*
 * Describes a lock on one node. NodeId names the node, Runouts is an optional string, and Pockets
 * maps string keys to entries that each hold a strategy array and an optional Type. Both records
 * read and write their JSON by property name.
 */
using Domain.Json;
namespace Domain.Dto;

public record LockEntryDto : IJsonDto<LockEntryDto>
{
    public required string NodeId { get; init; }
    public string Runouts { get; init; }
	public Dictionary<string, PocketEntryDto> Pockets { get; init; }
    
    public static LockEntryDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new LockEntryDto
    {
        NodeId = p.GetString(nameof(NodeId)),
        Runouts = p.GetString(nameof(Runouts)),
        Pockets = p.GetDtoDictionary<PocketEntryDto>(nameof(Pockets)),
    });
	public JsonSerializer ToJsonSerializer()
    {
        var serializer = new JsonSerializer();
        serializer = serializer.Add(NodeId, nameof(NodeId));
        serializer = serializer.Add(Runouts, nameof(Runouts));
        serializer = serializer.Add(Pockets, nameof(Pockets));
        return serializer;
    }

    public record PocketEntryDto : IJsonDto<PocketEntryDto>
    {
        public required double[] Strategy { get; init; }
        public string Type { get; init; }
        /// <summary>
        /// Lets a single number stand for a one-element strategy, so assigning 0.25 yields Strategy
        /// [0.25] with Type null.
        /// </summary>
        public static implicit operator PocketEntryDto(double strategy) => new PocketEntryDto { Strategy = [strategy] };
        /// <summary>
        /// The given array becomes Strategy itself without a copy, so later changes to that array
        /// show in the entry.
        /// </summary>
        public static implicit operator PocketEntryDto(double[] strategy) => new PocketEntryDto { Strategy = strategy };

        public static PocketEntryDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new PocketEntryDto
        {
            Strategy = p.GetNumberArray<double>(nameof(Strategy)),
            Type = p.GetString(nameof(Type))
        });
        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(Strategy, nameof(Strategy));
            serializer = serializer.Add(Type, nameof(Type));
            return serializer;
        }
	}
}
