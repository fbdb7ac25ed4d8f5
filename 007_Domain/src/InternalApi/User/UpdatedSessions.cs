/*
 * Holds a set of session ids that share one time value. It converts them to and from JSON under
 * the keys "SessionIds" and "Time", and prints both fields through ToStringHelper instead of the
 * record's default text.
 */
using System;
using Domain.Json;
using Utilities.Strings;

namespace Domain.InternalApi.User;

public record UpdatedSessions : IJsonDto<UpdatedSessions>
{
    public Guid[] SessionIds { get; init; }
    public DateTime Time { get; init; }

    public static UpdatedSessions Parse(JsonDeserializer deserializer) =>
        deserializer.Parse<UpdatedSessions>(parse => new UpdatedSessions
        {
            SessionIds = parse.GetGuidArray("SessionIds"),
            Time = parse.GetDateTime("Time")
        });

    public JsonSerializer ToJsonSerializer() =>
        new JsonSerializer()
            .Add(SessionIds, "SessionIds")
            .Add(Time, "Time");

    public override string ToString() =>
        ToStringHelper.Create(this)
            .Add(SessionIds, "SessionIds")
            .Add(Time, "Time")
            .ToString();
}
