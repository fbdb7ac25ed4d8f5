/*
 * Defines the request for editing a strategy: a required Guid plus an array of lock entries, built
 * either by Create or by Parse, and written out by ToJsonSerializer under the same property-name
 * keys.
 */
using System.Diagnostics.CodeAnalysis;
using Domain.Dto;
using Domain.Json;

namespace Domain.Api;

public static class EditStrategyApi
{
    public record Input : IJsonDto<Input>
    {
        public required Guid Guid { get; init; }
        /// <summary>
        /// Create takes the entries as params, so calling it with only a guid sets Locks to an
        /// empty array.
        /// </summary>
        public LockEntryDto[] Locks { get; init; } = null!;

        // ReSharper disable once ParameterTypeCanBeEnumerable.Global
        public static Input Create(Guid guid, params LockEntryDto[] lockEntries) => new()
        {
            Guid = guid,
            Locks = lockEntries,
        };

        public static Input Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new Input
        {
            Guid = p.GetGuid(nameof(Guid)),
            Locks = p.GetDtoArray<LockEntryDto>(nameof(Locks)),
        });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                                                   .Add(Guid, nameof(Guid))
                                                   .Add(Locks, nameof(Locks));

        public override string ToString() => this.ToJson(false);
    }
}
