/*
 * Stores the ante, small blind and big blind amounts of a hand and maps them to and from JSON
 * objects keyed by the property names.
 */
using Domain.Json;

namespace Domain.PokerParser.Shared;

public record BlindStructureDto : IJsonDto< BlindStructureDto >
{
    public double Ante { get; init; }
    public double SmallBlind { get; init; }
    public double BigBlind { get; init; }

    /// <summary>
    /// Each amount is read as a non-nullable double, under the same keys and in the same order that
    /// ToJsonSerializer writes them.
    /// </summary>
    public static BlindStructureDto Parse( JsonDeserializer deserializer )
    {
        return deserializer.Parse( p => new BlindStructureDto { Ante = p.GetNumber< double >( nameof ( Ante ) ),
            SmallBlind = p.GetNumber< double >( nameof ( SmallBlind ) ),
            BigBlind = p.GetNumber< double >( nameof ( BigBlind ) ) } );
    }

    public JsonSerializer ToJsonSerializer()
    {
        return new JsonSerializer() .Add( Ante, nameof ( Ante ) ) .Add( SmallBlind, nameof ( SmallBlind ) )
            .Add( BigBlind, nameof ( BigBlind ) );
    }
}
