/*
 * Carries hand-history text with its payout info as a JSON DTO. Parse and ToJsonSerializer use the
 * same two keys, so a serialized Input reads back into an equal set of fields.
 */
using Domain.InternalApi.Payouts;
using Domain.Json;

namespace Domain.Api;

/// <summary>
/// Hand histories to parse into solver tasks.
/// </summary>
public static class ParseHistoryApi
{
    public record Input : IJsonDto<Input>
    {
        public PayoutsInfoDto PayoutsInfo { get; init; }
        public string Histories { get; init; }

        /// <summary>
        /// PayoutsInfo is read as a nested object through PayoutsInfoDto's own Parse.
        /// </summary>
        public static Input Parse(JsonDeserializer deserializer) =>
            deserializer.Parse<Input>(parse => new Input
            {
                PayoutsInfo = parse.GetDto<PayoutsInfoDto>("PayoutsInfo"),
                Histories = parse.GetString("Histories")
            });

        public JsonSerializer ToJsonSerializer() =>
            new JsonSerializer()
                .Add(PayoutsInfo, "PayoutsInfo")
                .Add(Histories, "Histories");
    }
}
