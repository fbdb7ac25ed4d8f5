/*
 * A record for one history entry, with a JSON round trip and a multi-line text listing. Parse
 * builds an instance from a JsonDeserializer by reading each field under its property name.
 * ToJsonSerializer writes those same names back through a chain of Add calls, and ToString reuses
 * that JSON form. ToStringMultiline feeds the same fields to MultilineHelper for a readable dump.
 * Only Id is required, so any other property may be null on an instance.
 */
using Domain.Json;
using Utilities.Strings;

namespace Domain.Dto;

public record HistoryRecordDto : IJsonDto<HistoryRecordDto>, IMultilined
{
    /// <summary>
    /// Id is the single required member, and it is what the implicit Guid conversion below returns.
    /// </summary>
    public required Guid Id { get; init; }
    public Guid? ParentId { get; init; }
    public Guid? SourceId { get; init; }
    public string? ClientStatus { get; init; }
    public string? HistoryStatus { get; init; }
    public string? RequestedMode { get; init; }
    public string? ErrorCode { get; init; }
    public string? Exception { get; init; }
    public DateTime? Created { get; init; }
    public DateTime? Calculated { get; init; }
    public DateTime? Accessed { get; init; }
    public DateTime? Frozen { get; init; }
    public CompoundTaskKeyDto? Key { get; init; }
    public long? RunningMs { get; init; }
    public string? Revision { get; init; }
    public double? Exploitability { get; init; }
    public double? ExploitabilityRelative { get; init; }
    public int? Time { get; init; }
    public double? IpEv { get; init; }
    public double? OopEv { get; init; }
    public ulong? MemoryRequired { get; init; }
    public int? TreeSize { get; init; }
    public long? FileSize { get; init; }
    public string? Name { get; init; }
    public bool? IsFolder { get; init; }
    public double? EffectivePrizePool { get; init; }
    public AutoBuilderProgressDto? AutoBuilderProgress { get; init; }

    /// <summary>
    /// Lets a record be passed wherever a Guid is expected, yielding its Id. A null dto throws a
    /// NullReferenceException here, because Id is read from it.
    /// </summary>
    public static implicit operator Guid(HistoryRecordDto dto) => dto.Id;

    /// <summary>
    /// Every key read here must match the name written in ToJsonSerializer, or a round trip loses
    /// that field. Key and AutoBuilderProgress are read as nested objects through GetDto.
    /// </summary>
    public static HistoryRecordDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new HistoryRecordDto
    {
        Id = p.GetGuid("Id"),
        ParentId = p.GetGuidNullable("ParentId"),
        SourceId = p.GetGuidNullable("SourceId"),
        ClientStatus = p.GetString("ClientStatus"),
        HistoryStatus = p.GetString("HistoryStatus"),
        RequestedMode = p.GetString("RequestedMode"),
        ErrorCode = p.GetString("ErrorCode"),
        Exception = p.GetString("Exception"),
        Created = p.GetDateTimeNullable("Created"),
        Calculated = p.GetDateTimeNullable("Calculated"),
        Accessed = p.GetDateTimeNullable("Accessed"),
        Frozen = p.GetDateTimeNullable("Frozen"),
        Key = p.GetDto<CompoundTaskKeyDto>("Key"),
        RunningMs = p.GetNumberNullable<long>("RunningMs"),
        Revision = p.GetString("Revision"),
        Exploitability = p.GetNumberNullable<double>("Exploitability"),
        ExploitabilityRelative = p.GetNumberNullable<double>("ExploitabilityRelative"),
        Time = p.GetNumberNullable<int>("Time"),
        IpEv = p.GetNumberNullable<double>("IpEv"),
        OopEv = p.GetNumberNullable<double>("OopEv"),
        MemoryRequired = p.GetNumberNullable<ulong>("MemoryRequired"),
        TreeSize = p.GetNumberNullable<int>("TreeSize"),
        FileSize = p.GetNumberNullable<long>("FileSize"),
        Name = p.GetString("Name"),
        IsFolder = p.GetBoolNullable("IsFolder"),
        EffectivePrizePool = p.GetNumberNullable<double>("EffectivePrizePool"),
        AutoBuilderProgress = p.GetDto<AutoBuilderProgressDto>("AutoBuilderProgress"),
    });

    public JsonSerializer ToJsonSerializer()
    {
        // result is reassigned from every Add call, so each field is carried forward by the
        // serializer that Add returns. Calling Add without keeping its result would drop whatever
        // that returned serializer holds.
        var result = new JsonSerializer();
        result = result.Add(Id, "Id");
        result = result.Add(ParentId, "ParentId");
        result = result.Add(SourceId, "SourceId");
        result = result.Add(ClientStatus, "ClientStatus");
        result = result.Add(HistoryStatus, "HistoryStatus");
        result = result.Add(RequestedMode, "RequestedMode");
        result = result.Add(ErrorCode, "ErrorCode");
        result = result.Add(Exception, "Exception");
        result = result.Add(Created, "Created");
        result = result.Add(Calculated, "Calculated");
        result = result.Add(Accessed, "Accessed");
        result = result.Add(Frozen, "Frozen");
        result = result.Add(Key, "Key");
        // RunningMs, MemoryRequired and FileSize are cast to double before Add and are written as
        // doubles. A double holds integers exactly only up to 9,007,199,254,740,992, so a larger
        // value is rounded. For example, a MemoryRequired of 9,007,199,254,740,993 is written as
        // 9,007,199,254,740,992. Time and TreeSize are int and are passed without a cast.
        result = result.Add(RunningMs.HasValue ? (double)RunningMs.Value : null, "RunningMs");
        result = result.Add(Revision, "Revision");
        result = result.Add(Exploitability, "Exploitability");
        result = result.Add(ExploitabilityRelative, "ExploitabilityRelative");
        result = result.Add(Time, "Time");
        result = result.Add(IpEv, "IpEv");
        result = result.Add(OopEv, "OopEv");
        result = result.Add(MemoryRequired.HasValue ? (double)MemoryRequired.Value : null, "MemoryRequired");
        result = result.Add(TreeSize, "TreeSize");
        result = result.Add(FileSize.HasValue ? (double)FileSize.Value : null, "FileSize");
        result = result.Add(Name, "Name");
        result = result.Add(IsFolder, "IsFolder");
        result = result.Add(EffectivePrizePool, "EffectivePrizePool");
        result = result.Add(AutoBuilderProgress, "AutoBuilderProgress");
        return result;
    }

    /// <summary>
    /// The type name and prefix go to MultilineHelper.Create, then each field is appended. In this
    /// listing Time comes before RunningMs, which differs from the JSON field order.
    /// </summary>
    public string ToStringMultiline(string prefix = "")
        => MultilineHelper.Create(nameof(HistoryRecordDto), prefix)
            .Add(Id, nameof(Id))
            .Add(ParentId, nameof(ParentId))
            .Add(SourceId, nameof(SourceId))
            .Add(ClientStatus, nameof(ClientStatus))
            .Add(HistoryStatus, nameof(HistoryStatus))
            .Add(RequestedMode, nameof(RequestedMode))
            .Add(ErrorCode, nameof(ErrorCode))
            .Add(Exception, nameof(Exception))
            .Add(Created, nameof(Created))
            .Add(Calculated, nameof(Calculated))
            .Add(Accessed, nameof(Accessed))
            .Add(Frozen, nameof(Frozen))
            .Add(Key, nameof(Key))
            .Add(Time, nameof(Time))
            .Add(RunningMs, nameof(RunningMs))
            .Add(Revision, nameof(Revision))
            .Add(Exploitability, nameof(Exploitability))
            .Add(ExploitabilityRelative, nameof(ExploitabilityRelative))
            .Add(IpEv, nameof(IpEv))
            .Add(OopEv, nameof(OopEv))
            .Add(MemoryRequired, nameof(MemoryRequired))
            .Add(TreeSize, nameof(TreeSize))
            .Add(FileSize, nameof(FileSize))
            .Add(Name, nameof(Name))
            .Add(IsFolder, nameof(IsFolder))
            .Add(EffectivePrizePool, nameof(EffectivePrizePool))
            .Add(AutoBuilderProgress, nameof(AutoBuilderProgress))
            .ToString();

    /// <summary>
    /// Overrides the record's generated member listing, so string interpolation and logging show
    /// the JSON text from ToJson instead.
    /// </summary>
    public override string ToString() => this.ToJson();
}
