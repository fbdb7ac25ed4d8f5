/*
 * Extends the BlindStructureDto fields with an integer Id and a TsTournamentId Guid, read and
 * written as JSON through Parse and ToJsonSerializer.
 */
using Domain.Json;


namespace Domain.InternalApi.User;


public record BlindStructureTournamentDto : IJsonDto<BlindStructureTournamentDto>
{
	public int     Id             { get; init; }
	public Guid    TsTournamentId { get; init; }
	public double? BigBlind       { get; init; }
	public double? SmallBlind     { get; init; }
	public double? Ante           { get; init; }


	/// <summary>
	/// Id and TsTournamentId use non-nullable getters while the three amounts use nullable ones,
	/// matching which properties are declared nullable.
	/// </summary>
	public static BlindStructureTournamentDto Parse(JsonDeserializer deserializer) =>
		deserializer.Parse(p => new BlindStructureTournamentDto
		{
			Id             = p.GetNumber<int>      ( "Id"            ),
			TsTournamentId = p.GetGuid             ( "TsTournamentId" ),
			BigBlind       = p.GetNumberNullable<double>("BigBlind"  ),
			SmallBlind     = p.GetNumberNullable<double>("SmallBlind"),
			Ante           = p.GetNumberNullable<double>("Ante"      )
		});


	/// <summary>
	/// Writes all five properties in declaration order, keyed by nameof.
	/// </summary>
	public JsonSerializer ToJsonSerializer()
	{
		return new JsonSerializer()
			.Add(Id            , nameof(Id)            )
			.Add(TsTournamentId, nameof(TsTournamentId))
			.Add(BigBlind      , nameof(BigBlind)      )
			.Add(SmallBlind    , nameof(SmallBlind)    )
			.Add(Ante          , nameof(Ante)          );
	}
}
