/*
 * Carries tournament settings as an immutable record and converts it to and from JSON. Parse reads
 * each property under its own name through the deserializer, using the nullable getters for the
 * nullable fields and the plain ones for the rest. ToJsonSerializer writes the same keys back, and
 * ToString turns the record into JSON text.
 */
using System;
using Domain.Json;

namespace Domain.InternalApi.User;

public record TournamentDto : IJsonDto<TournamentDto>
{
    public Guid Id { get; init; }
    public string Name { get; init; }
    /// <summary>
    /// Marked nullable, unlike the other strings, yet it is read with the same GetString call as
    /// Name and DisplayName.
    /// </summary>
    public string? Payouts { get; init; }
    public int PokerNetworkId { get; init; }
    public int SpeedId { get; init; }
    public int TypeId { get; init; }
    public int? PlayersPerTable { get; init; }
    public int SngPlayerCount { get; init; }
    public int PlayerCountWhenTourneyStops { get; init; }
    public int TournamentCreatorTypeId { get; init; }
    public int TotalChipsSum { get; init; }
    public double? PrizePool { get; init; }
    public double? KnockoutCoefficient { get; init; }
    public bool IsProgressiveKnockout { get; init; }
    public int? KnockoutsPlacesFrom { get; init; }
    public int? KnockoutsPlacesTo { get; init; }
    public string DisplayName { get; init; }
    /// <summary>
    /// Nested blind structures are read as an array of DTOs with GetDtoArray and written back with
    /// a single Add call.
    /// </summary>
    public BlindStructureDto[] BlindStructures { get; init; }

    /// <summary>
    /// The key strings here must stay in step with those in ToJsonSerializer, or a round trip would
    /// not read back what was written.
    /// </summary>
    public static TournamentDto Parse(JsonDeserializer deserializer) =>
        deserializer.Parse<TournamentDto>(parse => new TournamentDto
        {
            Id = parse.GetGuid("Id"),
            Name = parse.GetString("Name"),
            Payouts = parse.GetString("Payouts"),
            PokerNetworkId = parse.GetNumber<int>("PokerNetworkId"),
            SpeedId = parse.GetNumber<int>("SpeedId"),
            TypeId = parse.GetNumber<int>("TypeId"),
            PlayersPerTable = parse.GetNumberNullable<int>("PlayersPerTable"),
            SngPlayerCount = parse.GetNumber<int>("SngPlayerCount"),
            PlayerCountWhenTourneyStops = parse.GetNumber<int>("PlayerCountWhenTourneyStops"),
            TournamentCreatorTypeId = parse.GetNumber<int>("TournamentCreatorTypeId"),
            TotalChipsSum = parse.GetNumber<int>("TotalChipsSum"),
            PrizePool = parse.GetNumberNullable<double>("PrizePool"),
            KnockoutCoefficient = parse.GetNumberNullable<double>("KnockoutCoefficient"),
            IsProgressiveKnockout = parse.GetBool("IsProgressiveKnockout"),
            KnockoutsPlacesFrom = parse.GetNumberNullable<int>("KnockoutsPlacesFrom"),
            KnockoutsPlacesTo = parse.GetNumberNullable<int>("KnockoutsPlacesTo"),
            DisplayName = parse.GetString("DisplayName"),
            BlindStructures = parse.GetDtoArray<BlindStructureDto>("BlindStructures")
        });

    /// <summary>
    /// Writes the fields in the order Parse reads them, and passes nullable values through as they
    /// are; the Add overloads decide how a null is emitted.
    /// </summary>
    public JsonSerializer ToJsonSerializer() =>
        new JsonSerializer()
            .Add(Id, "Id")
            .Add(Name, "Name")
            .Add(Payouts, "Payouts")
            .Add(PokerNetworkId, "PokerNetworkId")
            .Add(SpeedId, "SpeedId")
            .Add(TypeId, "TypeId")
            .Add(PlayersPerTable, "PlayersPerTable")
            .Add(SngPlayerCount, "SngPlayerCount")
            .Add(PlayerCountWhenTourneyStops, "PlayerCountWhenTourneyStops")
            .Add(TournamentCreatorTypeId, "TournamentCreatorTypeId")
            .Add(TotalChipsSum, "TotalChipsSum")
            .Add(PrizePool, "PrizePool")
            .Add(KnockoutCoefficient, "KnockoutCoefficient")
            .Add(IsProgressiveKnockout, "IsProgressiveKnockout")
            .Add(KnockoutsPlacesFrom, "KnockoutsPlacesFrom")
            .Add(KnockoutsPlacesTo, "KnockoutsPlacesTo")
            .Add(DisplayName, "DisplayName")
            .Add(BlindStructures, "BlindStructures");

    /// <summary>
    /// Replaces the record's default member listing with its JSON text, passing false as the second
    /// argument of ToJson.
    /// </summary>
    public override string ToString() => JsonDtoExtentions.ToJson(this, false);
}
