/*
 * Wraps a list of payout amounts as a double array and reads or writes it under the single JSON
 * key Payouts.
 */
using Domain.Json;

namespace Domain.PokerParser.Shared;

public record PayoutStructureDto : IJsonDto< PayoutStructureDto >
{
    public double[] Payouts { get; init; }

    public static PayoutStructureDto Parse( JsonDeserializer deserializer )
    {
        return deserializer.Parse( p => new PayoutStructureDto { Payouts = p.GetNumberArray< double >( nameof ( Payouts ) ) } );
    }

    public JsonSerializer ToJsonSerializer()
    {
        return new JsonSerializer() .Add( Payouts, nameof ( Payouts ) );
    }
}
