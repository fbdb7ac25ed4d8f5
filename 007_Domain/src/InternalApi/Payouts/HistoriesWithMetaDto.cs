using Domain.Json;

namespace Domain.InternalApi.Payouts;

/// <summary>
/// Hand histories sent as one string, together with their payout places and rake.
/// </summary>
public record HistoriesWithMetaDto : IJsonDto<HistoriesWithMetaDto>
{
    /// <summary>
    /// Create returns null when there are no places and no rake, so this can be null.
    /// </summary>
    public PayoutsInfoDto PayoutsInfo { get; init; }
    public string Histories { get; init; }

    public static HistoriesWithMetaDto Parse(JsonDeserializer deserializer) =>
        deserializer.Parse<HistoriesWithMetaDto>(parse => new HistoriesWithMetaDto
        {
            PayoutsInfo = parse.GetDto<PayoutsInfoDto>("PayoutsInfo"),
            Histories = parse.GetString("Histories")
        });

    public JsonSerializer ToJsonSerializer() =>
        new JsonSerializer()
            .Add(PayoutsInfo, "PayoutsInfo")
            .Add(Histories, "Histories");
}
