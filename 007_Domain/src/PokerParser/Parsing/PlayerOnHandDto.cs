/*
 * Holds one player's state within a parsed poker hand and converts it to JSON, from JSON, and to
 * an indented text dump. Parse, ToJsonSerializer and ToStringMultiline each walk the same thirteen
 * properties in the same order, using the property names as keys. A new or renamed property
 * therefore has to be added to all three. The nested result and the post-action array go through
 * their own DTO types.
 */
using Domain.Json;
using Utilities.Strings;
using Domain.PokerParser.Parsing;

namespace Domain.PokerParser.Parsing;

public record PlayerOnHandDto : IJsonDto<PlayerOnHandDto>, IMultilined
{
    public int PositionOnTable { get; init; }
    public string Name { get; init; }
    /// <summary>
    /// Nullable and read with GetBoolNullable, so the JSON can leave hero status unset instead of
    /// forcing false.
    /// </summary>
    public bool? IsHero { get; init; }
    public string PositionName { get; init; }
    public int SeatPosition { get; init; }
    public string SeatType { get; init; }
    public double InitialChipCount { get; init; }
    public double Bounty { get; init; }
    public string Hand { get; init; }
    public string HandCombination { get; init; }
    public bool Folded { get; init; }
    public HandResultDto Result { get; init; }
    public PlayerActionDto[] PostActions { get; init; }

    /// <summary>
    /// Keys come from nameof, so renaming a property also renames its JSON key and stops text
    /// written under the old name from being read into it.
    /// </summary>
    public static PlayerOnHandDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new PlayerOnHandDto()
    {
        PositionOnTable = p.GetNumber<int>(nameof(PositionOnTable)),
        Name = p.GetString(nameof(Name)),
        IsHero = p.GetBoolNullable(nameof(IsHero)),
        PositionName = p.GetString(nameof(PositionName)),
        SeatPosition = p.GetNumber<int>(nameof(SeatPosition)),
        SeatType = p.GetString(nameof(SeatType)),
        InitialChipCount = p.GetNumber<double>(nameof(InitialChipCount)),
        Bounty = p.GetNumber<double>(nameof(Bounty)),
        Hand = p.GetString(nameof(Hand)),
        HandCombination = p.GetString(nameof(HandCombination)),
        Folded = p.GetBool(nameof(Folded)),
        Result = p.GetDto<HandResultDto>(nameof(Result)),
        PostActions = p.GetDtoArray<PlayerActionDto>(nameof(PostActions)),
    });

    /// <summary>
    /// Writes the keys in the same order Parse reads them, with Result and PostActions serialized
    /// as nested objects and an array.
    /// </summary>
    public JsonSerializer ToJsonSerializer() => new JsonSerializer()
        .Add(PositionOnTable, nameof(PositionOnTable))
        .Add(Name, nameof(Name))
        .Add(IsHero, nameof(IsHero))
        .Add(PositionName, nameof(PositionName))
        .Add(SeatPosition, nameof(SeatPosition))
        .Add(SeatType, nameof(SeatType))
        .Add(InitialChipCount, nameof(InitialChipCount))
        .Add(Bounty, nameof(Bounty))
        .Add(Hand, nameof(Hand))
        .Add(HandCombination, nameof(HandCombination))
        .Add(Folded, nameof(Folded))
        .Add(Result, nameof(Result))
        .Add(PostActions, nameof(PostActions));

    /// <summary>
    /// The prefix and the type name are passed to MultilineHelper.Create, which starts the dump.
    /// The properties then follow in the same order as in the JSON.
    /// </summary>
    public string ToStringMultiline(string prefix = "") => MultilineHelper.Create(nameof(PlayerOnHandDto), prefix)
        .Add(PositionOnTable, nameof(PositionOnTable))
        .Add(Name, nameof(Name))
        .Add(IsHero, nameof(IsHero))
        .Add(PositionName, nameof(PositionName))
        .Add(SeatPosition, nameof(SeatPosition))
        .Add(SeatType, nameof(SeatType))
        .Add(InitialChipCount, nameof(InitialChipCount))
        .Add(Bounty, nameof(Bounty))
        .Add(Hand, nameof(Hand))
        .Add(HandCombination, nameof(HandCombination))
        .Add(Folded, nameof(Folded))
        .Add(Result, nameof(Result))
        .Add(PostActions, nameof(PostActions))
        .ToString();

    /// <summary>
    /// Gives single-line JSON, since the multilined flag of ToJson defaults to false.
    /// </summary>
    public override string ToString() => this.ToJson();
}
