/*
 * Holds a tournament buy-in as total, KO part and fee amounts and converts it to and from JSON,
 * keyed by each property's name.
 */
using Domain.Json;

namespace Domain.PokerParser.Parsing;

public record BuyInDto : IJsonDto< BuyInDto >
{
    public double TotalBuyin { get; init; }
    public double KoPart { get; init; }
    public double Fee { get; init; }

    /// <summary>
    /// Keys come from nameof, so renaming a property also renames its JSON key, and JSON written
    /// under the old name no longer matches it.
    /// </summary>
    public static BuyInDto Parse( JsonDeserializer deserializer )
    {
        return deserializer.Parse( p => new BuyInDto { TotalBuyin = p.GetNumber< double >( nameof ( TotalBuyin ) ),
            KoPart = p.GetNumber< double >( nameof ( KoPart ) ),
            Fee = p.GetNumber< double >( nameof ( Fee ) ) } );
    }

    public JsonSerializer ToJsonSerializer()
    {
        return new JsonSerializer() .Add( TotalBuyin, nameof ( TotalBuyin ) ) .Add( KoPart, nameof ( KoPart ) )
            .Add( Fee, nameof ( Fee ) );
    }

    public override string ToString()
    {
        return this.ToJson( false );
    }
}
