/*
 * Blind sizes as a JSON DTO. Keys come from nameof, so renaming a property changes its JSON key
 * for both reading and writing.
 */
using Domain.Json;

namespace Domain.Dto;

public record BlindsDto : IJsonDto<BlindsDto>
{
    public double BigBlind { get; init; }
    public double SmallBlind { get; init; }
    /// <summary>
    /// Ante and NoSmallBlind are read with the nullable getters, unlike the two required blind
    /// amounts.
    /// </summary>
    public double? Ante { get; init; }
    public bool? NoSmallBlind { get; init; }

    public static BlindsDto Parse(JsonDeserializer deserializer)
        => deserializer.Parse(p => new BlindsDto()
        {
            BigBlind = p.GetNumber<double>(nameof(BigBlind)),
            SmallBlind = p.GetNumber<double>(nameof(SmallBlind)),
            Ante = p.GetNumberNullable<double>(nameof(Ante)),
            NoSmallBlind = p.GetBoolNullable(nameof(NoSmallBlind)),
        });

    public JsonSerializer ToJsonSerializer()
        => new JsonSerializer()
            .Add(BigBlind, nameof(BigBlind))
            .Add(SmallBlind, nameof(SmallBlind))
            .Add(Ante, nameof(Ante))
            .Add(NoSmallBlind, nameof(NoSmallBlind));
}
