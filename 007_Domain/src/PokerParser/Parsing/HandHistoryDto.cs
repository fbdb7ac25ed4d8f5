/*
 * Carries one parsed hand history and converts it to JSON, to a labelled multi-line text and back.
 * It nests tournament info, blinds, player and hand-state records, and adds optional flags and
 * numbers. Parse, ToJsonSerializer and ToStringMultiline list the same thirteen properties in the
 * same order. The JSON keys are the property names, so a field added to one method should be added
 * to the other two.
 */
using Domain.Json;
using Domain.PokerParser.Shared;
using Utilities.Strings;

namespace Domain.PokerParser.Parsing;

public record HandHistoryDto : IJsonDto< HandHistoryDto >, IMultilined
{
    public TourneyInfoDto Tourney { get; init; }
    public string HandID { get; init; }
    public DateTime? When { get; init; }
    public string TableName { get; init; }
    public BlindStructureDto Blinds { get; init; }
    public bool? HasSmallBlind { get; init; }
    public PlayerOnHandDto[] Players { get; init; }
    public HandStateDto[] HandStates { get; init; }
    public string Cards { get; init; }
    public bool? IsPartialHistory { get; init; }
    public double? HarringtonsM { get; init; }
    public double? BigBlinds { get; init; }
    public bool? IsCashHistory { get; init; }

    /// <summary>
    /// Nested records are read by their own types through GetDto and GetDtoArray. The optional
    /// flags, numbers and the When timestamp use the Nullable getters, matching their nullable
    /// property types.
    /// </summary>
    public static HandHistoryDto Parse( JsonDeserializer deserializer )
    {
        return deserializer.Parse( p => new HandHistoryDto { Tourney = p.GetDto< TourneyInfoDto >( nameof ( Tourney ) ),
            HandID = p.GetString( nameof ( HandID ) ),
            When = p.GetDateTimeNullable( nameof ( When ) ),
            TableName = p.GetString( nameof ( TableName ) ),
            Blinds = p.GetDto< BlindStructureDto >( nameof ( Blinds ) ),
            HasSmallBlind = p.GetBoolNullable( nameof ( HasSmallBlind ) ),
            Players = p.GetDtoArray< PlayerOnHandDto >( nameof ( Players ) ),
            HandStates = p.GetDtoArray< HandStateDto >( nameof ( HandStates ) ),
            Cards = p.GetString( nameof ( Cards ) ),
            IsPartialHistory = p.GetBoolNullable( nameof ( IsPartialHistory ) ),
            HarringtonsM = p.GetNumberNullable< double >( nameof ( HarringtonsM ) ),
            BigBlinds = p.GetNumberNullable< double >( nameof ( BigBlinds ) ),
            IsCashHistory = p.GetBoolNullable( nameof ( IsCashHistory ) ) } );
    }

    /// <summary>
    /// Writes the fields in the same order and under the same nameof keys that Parse reads.
    /// Renaming a property therefore breaks reading JSON saved under the old name.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
        return new JsonSerializer() .Add( Tourney, nameof ( Tourney ) ) .Add( HandID, nameof ( HandID ) )
            .Add( When, nameof ( When ) ) .Add( TableName, nameof ( TableName ) ) .Add( Blinds, nameof ( Blinds ) )
            .Add( HasSmallBlind, nameof ( HasSmallBlind ) ) .Add( Players, nameof ( Players ) )
            .Add( HandStates, nameof ( HandStates ) ) .Add( Cards, nameof ( Cards ) )
            .Add( IsPartialHistory, nameof ( IsPartialHistory ) ) .Add( HarringtonsM, nameof ( HarringtonsM ) )
            .Add( BigBlinds, nameof ( BigBlinds ) ) .Add( IsCashHistory, nameof ( IsCashHistory ) );
    }

    /// <summary>
    /// Builds a readable listing headed by the type name, passing prefix through to
    /// MultilineHelper, and returns the assembled text from its ToString.
    /// </summary>
    public string ToStringMultiline( string prefix = "" )
    {
        return MultilineHelper.Create( nameof ( HandHistoryDto ), prefix ) .Add( Tourney, nameof ( Tourney ) )
            .Add( HandID, nameof ( HandID ) ) .Add( When, nameof ( When ) ) .Add( TableName, nameof ( TableName ) )
            .Add( Blinds, nameof ( Blinds ) ) .Add( HasSmallBlind, nameof ( HasSmallBlind ) )
            .Add( Players, nameof ( Players ) ) .Add( HandStates, nameof ( HandStates ) ) .Add( Cards, nameof ( Cards ) )
            .Add( IsPartialHistory, nameof ( IsPartialHistory ) ) .Add( HarringtonsM, nameof ( HarringtonsM ) )
            .Add( BigBlinds, nameof ( BigBlinds ) ) .Add( IsCashHistory, nameof ( IsCashHistory ) ) .ToString();
    }

    /// <summary>
    /// Returns the JSON form from ToJson rather than the multi-line listing, which is available
    /// separately through ToStringMultiline.
    /// </summary>
    public override string ToString()
    {
        return this.ToJson( false );
    }
}
