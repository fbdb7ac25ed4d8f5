/*
 * Converts a history item record to and from JSON through the project's Json helpers. Parse reads
 * each property from the deserializer under the key given by nameof, and ToJsonSerializer writes
 * every property under that same key, so a written item can be parsed back. Optional values are
 * read with the Nullable getters, and null passes through on write.
 */
using System;
using Domain.Json;

namespace Domain.InternalApi.User
{
    #region Records

    /// <summary>
    /// The properties are init-only, so Parse sets them all in one object initializer, and any
    /// later change has to produce a new record, for example with a with expression.
    /// </summary>
    public record HistoryItemDto: IJsonDto<HistoryItemDto>
    {
        public Guid Id { get; init; }

        public Guid? ParentId { get; init; }

        public Guid? SourceId { get; init; }

        public string Key { get; init; }

        public string NormalizedKey { get; init; }

        public DateTime Created { get; init; }

        public string CreatedSource { get; init; }

        public DateTime Calculated { get; init; }

        public DateTime Accessed { get; init; }

        public string AccessedSource { get; init; }

        public DateTime Frozen { get; init; }

        public int? TreeSize { get; init; }

        public ulong? MemoryRequired { get; init; }

        public double? IpEv { get; init; }

        public double? OopEv { get; init; }

        public string Name { get; init; }

        public string Type { get; init; }

        public bool? LazyLoad { get; init; }

        /// <summary>
        /// The Guid and DateTime fields are read with non-nullable getters and the optional ones
        /// with Nullable getters. Each key comes from nameof, so renaming a property also renames
        /// its JSON key.
        /// </summary>
        public static HistoryItemDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new HistoryItemDto
        {
            Id = p.GetGuid(nameof(Id)),
            ParentId = p.GetGuidNullable(nameof(ParentId)),
            SourceId = p.GetGuidNullable(nameof(SourceId)),
            Key = p.GetString(nameof(Key)),
            NormalizedKey = p.GetString(nameof(NormalizedKey)),
            Created = p.GetDateTime(nameof(Created)),
            CreatedSource = p.GetString(nameof(CreatedSource)),
            Calculated = p.GetDateTime(nameof(Calculated)),
            Accessed = p.GetDateTime(nameof(Accessed)),
            AccessedSource = p.GetString(nameof(AccessedSource)),
            Frozen = p.GetDateTime(nameof(Frozen)),
            TreeSize = p.GetNumberNullable<int>(nameof(TreeSize)),
            MemoryRequired = p.GetNumberNullable<ulong>(nameof(MemoryRequired)),
            IpEv = p.GetNumberNullable<double>(nameof(IpEv)),
            OopEv = p.GetNumberNullable<double>(nameof(OopEv)),
            Name = p.GetString(nameof(Name)),
            Type = p.GetString(nameof(Type)),
            LazyLoad = p.GetBoolNullable(nameof(LazyLoad))
        });

        /// <summary>
        /// Each Add returns the serializer, which lets the calls chain. MemoryRequired is turned
        /// into a double? first: null stays null, and 1048576 is written as the number 1048576,
        /// which Parse reads back as a ulong.
        /// </summary>
        public JsonSerializer ToJsonSerializer() => new JsonSerializer().
            Add(Id, nameof(Id)).
            Add(ParentId, nameof(ParentId)).
            Add(SourceId, nameof(SourceId)).
            Add(Key, nameof(Key)).
            Add(NormalizedKey, nameof(NormalizedKey)).
            Add(Created, nameof(Created)).
            Add(CreatedSource, nameof(CreatedSource)).
            Add(Calculated, nameof(Calculated)).
            Add(Accessed, nameof(Accessed)).
            Add(AccessedSource, nameof(AccessedSource)).
            Add(Frozen, nameof(Frozen)).
            Add(TreeSize, nameof(TreeSize)).
            Add(MemoryRequired == null ? default(double?) : Convert.ToDouble(MemoryRequired), nameof(MemoryRequired)).
            Add(IpEv, nameof(IpEv)).
            Add(OopEv, nameof(OopEv)).
            Add(Name, nameof(Name)).
            Add(Type, nameof(Type)).
            Add(LazyLoad, nameof(LazyLoad));
    }
    #endregion
}
