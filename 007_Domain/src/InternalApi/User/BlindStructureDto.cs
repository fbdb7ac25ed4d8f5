/*
 * Moves three blind amounts, BigBlind, SmallBlind and Ante, between JSON and an immutable record,
 * each held as a nullable double.
 */
using Domain.Json;


namespace Domain.InternalApi.User;


public record BlindStructureDto : IJsonDto<BlindStructureDto>
{
	public double? BigBlind   { get; init; }
	public double? SmallBlind { get; init; }
	public double? Ante       { get; init; }


	/// <summary>
	/// Reads each amount by a literal key as a nullable double, so these keys must stay equal to
	/// the nameof keys written by ToJsonSerializer.
	/// </summary>
	public static BlindStructureDto Parse(JsonDeserializer deserializer) =>
		deserializer.Parse(p => new BlindStructureDto
		{
			BigBlind   = p.GetNumberNullable<double>("BigBlind"  ),
			SmallBlind = p.GetNumberNullable<double>("SmallBlind"),
			Ante       = p.GetNumberNullable<double>("Ante"      )
		});


	public JsonSerializer ToJsonSerializer()
	{
		return new JsonSerializer()
			.Add(BigBlind  , nameof(BigBlind)  )
			.Add(SmallBlind, nameof(SmallBlind))
			.Add(Ante      , nameof(Ante)      );
	}


	public override string ToString() =>
		this.ToJson();
}
