/*
 * Holds a demo user key; object initializers must set all four required properties.
 */
namespace Domain.InternalApi.User;


public record DemoUserKeyDto
{
	public required Guid     Id       { get; init; }
	public required string   Key      { get; init; }
	public required string   Category { get; init; }
	public required DateTime Created  { get; init; }
}
