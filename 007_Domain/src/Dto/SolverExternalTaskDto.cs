/*
 * Wraps one optional external configuration string for JSON reading and writing under the key
 * ExternalConfig; as a class rather than a record, its instances compare by reference.
 */
using Domain.Json;

namespace Domain.Dto
{
    public class SolverExternalTaskDto : IJsonDto<SolverExternalTaskDto>
    {
        public string? ExternalConfig { get; init; }

        public static SolverExternalTaskDto Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(p => new SolverExternalTaskDto()
            {
                ExternalConfig = p.GetString(nameof(ExternalConfig)),
            });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer().Add(ExternalConfig, nameof(ExternalConfig));

        public override string ToString() => this.ToJson(false);
    }
}
