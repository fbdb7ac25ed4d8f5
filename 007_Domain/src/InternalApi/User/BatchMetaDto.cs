/*
 * Maps a batch id, optional creation time and string array to and from JSON through Parse and
 * ToJsonSerializer.
 */
using Domain.Json;


namespace Domain.InternalApi.User;


public record BatchMetaDto : IJsonDto<BatchMetaDto>
{
	public Guid       Id      { get; init; }
	public DateTime?  Created { get; init; }
	public string[]   Flops   { get; init; }


	public static BatchMetaDto Parse(JsonDeserializer deserializer) =>
		deserializer.Parse(p => new BatchMetaDto
		{
			Id      = p.GetGuid        ( "Id"      ),
			Created = p.GetDateTimeNullable("Created"),
			Flops   = p.GetStringArray ( "Flops"   )
		});


	/// <summary>
	/// Keys come from nameof, so renaming a property must be matched in the literal keys that Parse
	/// reads.
	/// </summary>
	public JsonSerializer ToJsonSerializer()
	{
		return new JsonSerializer()
			.Add(Id     , nameof(Id)     )
			.Add(Created, nameof(Created))
			.Add(Flops  , nameof(Flops)  );
	}


	public override string ToString() =>
		this.ToJson();
}
