/*
 * Converts a user content item to and from JSON. Parse reads the Guid, three strings and a
 * DateTime under keys taken from nameof, and ToJsonSerializer writes the same five keys, so the
 * output parses back into an equal record.
 */
using System;
using Domain.Json;

namespace Domain.InternalApi.User
{
    #region Records

    public record RalnonorUserContentDto: IJsonDto<RalnonorUserContentDto>
    {
        public Guid Id { get; init; }

        public string Name { get; init; }

        public string ContentType { get; init; }

        public string Content { get; init; }

        public DateTime CreationDate { get; init; }

        /// <summary>
        /// Content and ContentType are both kept as plain strings here; nothing in this record
        /// interprets Content by its type.
        /// </summary>
        public static RalnonorUserContentDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new RalnonorUserContentDto
        {
            Id = p.GetGuid(nameof(Id)),
            Name = p.GetString(nameof(Name)),
            ContentType = p.GetString(nameof(ContentType)),
            Content = p.GetString(nameof(Content)),
            CreationDate = p.GetDateTime(nameof(CreationDate))
        });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer().
            Add(Id, nameof(Id)).
            Add(Name, nameof(Name)).
            Add(ContentType, nameof(ContentType)).
            Add(Content, nameof(Content)).
            Add(CreationDate, nameof(CreationDate));
    }
    #endregion
}
