/*
 * Converts the solver control setting FailAt between the domain type, this record and JSON,
 * mapping null to null in both conversion directions.
 */
using Domain.Json;
using Domain.Task;

namespace Domain.Dto
{
    public record SolverControlDto : IJsonDto<SolverControlDto>
    {
        public int? FailAt { get; init; }

        public static SolverControlDto? ToDto(SolverControl? decoded) => decoded == null
            ? null
            : new() { FailAt = decoded.FailAt };

        public static SolverControl? FromDto(SolverControlDto? encoded) => encoded == null
            ? null
            : new() { FailAt = encoded.FailAt };

        public static SolverControlDto Parse(JsonDeserializer deserializer)
            => deserializer.Parse(p => new SolverControlDto()
            {
                FailAt = p.GetNumberNullable<int>(nameof(FailAt))
            });

        /// <summary>
        /// FailAt is an int?, so an unset value reaches Add as null rather than as a number.
        /// </summary>
        public JsonSerializer ToJsonSerializer() => new JsonSerializer().Add(FailAt, nameof(FailAt));
    }
}
