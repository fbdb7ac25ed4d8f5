/*
 * Defines the JSON request and response shapes for a buckets query. The request names a node, a
 * player and runouts, and the response is a flat array of integers. Each record reads and writes
 * the same keys, so its JSON round-trips.
 */
using Domain.Json;
using System;
using System.Text.Json.Nodes;

namespace Domain.Api
{
    public static class GetBucketsApi
    {
        public record Input : IJsonDto<Input>
        {
            public Guid Guid { get; init; }
            public string NodeId { get; init; } = default!;
            public string Player { get; init; } = default!;
            public string Runouts { get; init; } = default!;

            /// <summary>
            /// Reads the four keys by name. The string fields stay null until this runs or they are
            /// set directly.
            /// </summary>
            public static Input Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Input
                {
                    Guid = p.GetGuid("Guid"),
                    NodeId = p.GetString("NodeId"),
                    Player = p.GetString("Player"),
                    Runouts = p.GetString("Runouts"),
                });

            public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                .Add(Guid, "Guid")
                .Add(NodeId, "NodeId")
                .Add(Player, "Player")
                .Add(Runouts, "Runouts");

            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }

        public record Result : IJsonDto<Result>
        {
            /// <summary>
            /// Bucket values come straight from the Buckets JSON number array, each one read as an
            /// int.
            /// </summary>
            public int[] Buckets { get; init; } = default!;

            public static Result Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Result
                {
                    Buckets = p.GetNumberArray<int>("Buckets"),
                });

            public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                .Add(Buckets, "Buckets");

            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }
    }
}
