/*
 * Carries one raise rule between JSON and code. Parse builds a record from a deserializer, reading
 * each property under the key given by its own name, and ToJsonSerializer writes the same six keys
 * back, so a round trip keeps every field.
 */
using Domain.Json;

namespace Domain.Dto
{
    public record RaiseRuleDto : IJsonDto<RaiseRuleDto>
    {
        public string Player { get; init; }
        public string State { get; init; }
        public string Phase { get; init; }
        public int? RaiseNestingLimit { get; init; }
        public int? RaiseGlobalNestingLimit { get; init; }
        public string[] Actions { get; init; }

        /// <summary>
        /// Both nesting limits are read as nullable numbers, so a rule can leave either limit
        /// unset.
        /// </summary>
        public static RaiseRuleDto Parse(JsonDeserializer deserializer)
            => deserializer.Parse(p => new RaiseRuleDto()
            {
                Player = p.GetString(nameof(Player)),
                State = p.GetString(nameof(State)),
                Phase = p.GetString(nameof(Phase)),
                RaiseNestingLimit = p.GetNumberNullable<int>(nameof(RaiseNestingLimit)),
                RaiseGlobalNestingLimit = p.GetNumberNullable<int>(nameof(RaiseGlobalNestingLimit)),
                Actions = p.GetStringArray(nameof(Actions)),
            });

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            // Each Add's return value is carried forward, so the serializer returned at the end is
            // the one holding all six fields.
            serializer = serializer.Add(Player, nameof(Player));
            serializer = serializer.Add(State, nameof(State));
            serializer = serializer.Add(Phase, nameof(Phase));
            serializer = serializer.Add(RaiseNestingLimit, nameof(RaiseNestingLimit));
            serializer = serializer.Add(RaiseGlobalNestingLimit, nameof(RaiseGlobalNestingLimit));
            serializer = serializer.Add(Actions, nameof(Actions));
            return serializer;
        }

        public override string ToString() => this.ToJson(false);
    }
}
