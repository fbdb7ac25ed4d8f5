/*
 * Describes a tournament and its type as records backed by JSON. TourneyInfoDto reads its buy-in,
 * type and payout structure as nested DTOs. Its id, starting chips and participant count are read
 * as nullable numbers. TourneyTypeDto is the nested type record and pairs a description with a
 * numeric id.
 */
using Domain.Json;
using Domain.PokerParser.Shared;

namespace Domain.PokerParser.Parsing;

public record TourneyInfoDto : IJsonDto<TourneyInfoDto>
{
    public long? Id { get; init; }
    public BuyInDto BuyIn { get; init; }
    public TourneyTypeDto Type { get; init; }
    public string Server { get; init; }
    public int? StartChips { get; init; }
    public int? Participants { get; init; }
    public PayoutStructureDto PayoutStructure { get; init; }

    public static TourneyInfoDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new TourneyInfoDto()
    {
        Id = p.GetNumberNullable<long>(nameof(Id)),
        BuyIn = p.GetDto<BuyInDto>(nameof(BuyIn)),
        Type = p.GetDto<TourneyTypeDto>(nameof(Type)),
        Server = p.GetString(nameof(Server)),
        StartChips = p.GetNumberNullable<int>(nameof(StartChips)),
        Participants = p.GetNumberNullable<int>(nameof(Participants)),
        PayoutStructure = p.GetDto<PayoutStructureDto>(nameof(PayoutStructure)),
    });

    public JsonSerializer ToJsonSerializer() => new JsonSerializer()
        .Add((double?)Id, nameof(Id))
        .Add(BuyIn, nameof(BuyIn))
        .Add(Type, nameof(Type))
        .Add(Server, nameof(Server))
        .Add(StartChips, nameof(StartChips))
        .Add(Participants, nameof(Participants))
        .Add(PayoutStructure, nameof(PayoutStructure));

    public override string ToString() => this.ToJson();
}

public record TourneyTypeDto : IJsonDto<TourneyTypeDto>
{
    public string Description { get; init; }
    public int Id { get; init; }

    /// <summary>
    /// Both fields are read with non-nullable getters, so the type object needs a description and
    /// an integer id.
    /// </summary>
    public static TourneyTypeDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new TourneyTypeDto
    {
        Description = p.GetString(nameof(Description)),
        Id = p.GetNumber<int>(nameof(Id)),
    });

    public JsonSerializer ToJsonSerializer() => new JsonSerializer()
        .Add(Description, nameof(Description))
        .Add(Id, nameof(Id));

    public override string ToString() => this.ToJson();
}
