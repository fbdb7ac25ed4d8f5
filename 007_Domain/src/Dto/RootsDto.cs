/*
 * Moves a roots description (input id, output id and runouts string) between the domain Roots
 * type, this record and JSON. ToDto and FromDto copy the three strings field for field, while
 * Parse and ToJsonSerializer read and write them under keys equal to the property names.
 */
using Domain.Json;
using Domain.Task;

namespace Domain.Dto
{
    public record RootsDto : IJsonDto<RootsDto>
    {
        public string InputId { get; init; }
        public string OutputId { get; init; }
        public string Runouts { get; init; }

        public static RootsDto Parse(JsonDeserializer deserializer)
            => deserializer.Parse(p => new RootsDto()
            {
                InputId = p.GetString(nameof(InputId)),
                OutputId = p.GetString(nameof(OutputId)),
                Runouts = p.GetString(nameof(Runouts)),
            });

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(InputId, nameof(InputId));
            serializer = serializer.Add(OutputId, nameof(OutputId));
            serializer = serializer.Add(Runouts, nameof(Runouts));
            return serializer;
        }

        /// <summary>
        /// A null Roots maps to a null DTO, and FromDto mirrors this, so optional roots pass
        /// through both directions unchanged.
        /// </summary>
        public static RootsDto? ToDto(Roots? decoded) => decoded == null ? null : new RootsDto()
        {
            InputId = decoded.InputId,
            OutputId = decoded.OutputId,
            Runouts = decoded.Runouts
        };

        public static Roots? FromDto(RootsDto? encoded) => encoded == null ? null : new Roots()
        {
            InputId = encoded.InputId,
            OutputId = encoded.OutputId,
            Runouts = encoded.Runouts,
        };
    }
}
