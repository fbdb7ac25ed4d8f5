/*
 * Holds the result of a poll: a solver history, groups of recent history ids, the requested mode,
 * solver counts, memory figures, server and engine ids and an optional update time. Parse and
 * ToJsonSerializer read and write the same field names, so a result can round-trip through JSON.
 * The two memory figures are stored as ulong but are written as double and shown as float. Text
 * output comes in three forms: JSON from ToString, a multiline dump, and a compact list of history
 * ids with their statuses.
 */
using Domain.Dto;
using Domain.Json;
using Utilities.Strings;

namespace Domain.Api;

public static class PollApi
{
    #region Result

    public record Result : IJsonDto<Result>, IMultilined {
        public HistoryRecordDto[] History { get; init; }
        public RecentGroupDto[] RecentGroupped { get; init; }
        public string RequestedMode { get; init; }
        public int ActiveSolvers { get; init; }
        public int Solvers { get; init; }
        public ulong AvailableMemory { get; init; }
        public ulong TotalMemory { get; init; }
        public required Guid ServerId { get; init; }
        public Guid EngineId { get; init; }
        public DateTime? Updated { get; init; }

        /// <summary>
        /// Returns the first history entry whose Id equals the given guid, or null when no entry
        /// matches.
        /// </summary>
        public HistoryRecordDto? GetHistoryRecord(Guid guid) =>
            History.FirstOrDefault(u => u.Id.Equals(guid));

        /// <summary>
        /// True only when every history status is exactly "Finished", "Abandoned" or "Failed". For
        /// example, statuses Finished and Running give false. An empty History gives true, because
        /// All over no elements is true.
        /// </summary>
        public bool IsFinished() =>
            History.All(h => h.HistoryStatus switch {
                "Finished" or
                        "Abandoned" or
                        "Failed" => true,
                _ => false,
            });

        public static Result Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(p => new Result {
                History = p.GetDtoArray<HistoryRecordDto>("History"),
                RecentGroupped = p.GetDtoArray<RecentGroupDto>("RecentGroupped"),
                RequestedMode = p.GetString("RequestedMode"),
                ActiveSolvers = p.GetNumber<int>("ActiveSolvers"),
                Solvers = p.GetNumber<int>("Solvers"),
                AvailableMemory = p.GetNumber<ulong>("AvailableMemory"),
                TotalMemory = p.GetNumber<ulong>("TotalMemory"),
                ServerId = p.GetGuid("ServerId"),
                EngineId = p.GetGuid("EngineId"),
                Updated = p.GetDateTimeNullable("Updated"),
            });

        /// <summary>
        /// The memory values go out as doubles, so values above 2^53 are rounded to the nearest
        /// double.
        /// </summary>
        public JsonSerializer ToJsonSerializer() =>
            new JsonSerializer()
                .Add(History, "History")
                .Add(RecentGroupped, "RecentGroupped")
                .Add(RequestedMode, "RequestedMode")
                .Add(ActiveSolvers, "ActiveSolvers")
                .Add(Solvers, "Solvers")
                .Add((double)AvailableMemory, "AvailableMemory")
                .Add((double)TotalMemory, "TotalMemory")
                .Add(ServerId, "ServerId")
                .Add(EngineId, "EngineId")
                .Add(Updated, "Updated");

        /// <summary>
        /// Scalar fields go on one header line, and the two arrays are added beneath it through
        /// MultilineHelper under the given prefix.
        /// </summary>
        public string ToStringMultiline(string prefix = "") {
            var header = ToStringHelper.Create("PollApi.Result")
                .AddValue(RequestedMode)
                .Add(ActiveSolvers, "ActiveSolvers")
                .Add(Solvers, "Solvers")
                .Add((float)AvailableMemory, "AvailableMemory")
                .Add((float)TotalMemory, "TotalMemory")
                .Add(ServerId, "ServerId")
                .Add(EngineId, "EngineId")
                .Add(Updated, "Updated")
                .ToString();
            return MultilineHelper.Create(header, prefix)
                .Add(History, "History")
                .Add(RecentGroupped, "RecentGroupped")
                .ToString();
        }

        /// <summary>
        /// Each history entry becomes "id:status", and the entries are joined with ", ". For
        /// example, two entries give "a:Running, b:Finished".
        /// </summary>
        public string ToStringCompact() =>
            ToStringHelper.Create("")
                .AddValue(StringUtil.ToStringJoin(History.Select(h => $"{h.Id}:{h.HistoryStatus}"), ", "))
                .ToString();

        public override string ToString() => this.ToJson(false);

        /// <summary>
        /// One group of history ids, held in the single JSON field "HistoryIds".
        /// </summary>
        public record RecentGroupDto : IJsonDto<RecentGroupDto> {
            public Guid[] HistoryIds { get; init; }

            public static RecentGroupDto Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new RecentGroupDto {
                    HistoryIds = p.GetGuidArray("HistoryIds"),
                });

            public JsonSerializer ToJsonSerializer() =>
                new JsonSerializer().Add(HistoryIds, "HistoryIds");

            public override string ToString() => this.ToJson(false);
        }
    }

    #endregion
}
