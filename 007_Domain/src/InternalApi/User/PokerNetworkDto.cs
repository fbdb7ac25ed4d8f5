/*
 * Converts a poker network entry to and from JSON. Parse reads Id as an int and both names as
 * strings under their nameof keys, and ToJsonSerializer writes the same three keys.
 */
using Domain.Json;

namespace Domain.InternalApi.User
{
    #region Records

    /// <summary>
    /// The required modifier makes every object initializer, including the one in Parse, set all
    /// three properties.
    /// </summary>
    public record PokerNetworkDto: IJsonDto<PokerNetworkDto>
    {
        public required int Id { get; init; }

        public required string Name { get; init; }

        public required string ShortName { get; init; }

        public static PokerNetworkDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new PokerNetworkDto
        {
            Id = p.GetNumber<int>(nameof(Id)),
            Name = p.GetString(nameof(Name)),
            ShortName = p.GetString(nameof(ShortName))
        });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer().
            Add(Id, nameof(Id)).
            Add(Name, nameof(Name)).
            Add(ShortName, nameof(ShortName));
    }
    #endregion
}
