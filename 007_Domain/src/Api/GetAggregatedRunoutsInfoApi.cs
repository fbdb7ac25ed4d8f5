/*
 * Defines the JSON request and response shapes for an aggregated runouts query: the request names
 * a node and runouts, and the response carries one frame per owner (IP and OOP). Each frame holds
 * a prize pool value and per-card player data. Every record parses and serializes itself under the
 * same JSON keys, so a value written by ToJsonSerializer can be read back by Parse. ToString
 * returns the JSON form.
 */
using Domain.Json;
using System;
using System.Text;
using System.Text.Json.Nodes;
using Utilities.Strings;

namespace Domain.Api
{
    public static class GetAggregatedRunoutsInfoApi
    {
        /// <summary>
        /// The request. NodeId is marked required, so any object initializer has to set it. Runouts
        /// starts as null until it is assigned.
        /// </summary>
        public record Input : IJsonDto<Input>
        {
            public Guid Guid { get; init; }
            public required string NodeId { get; init; }
            public string Runouts { get; init; } = default!;

            /// <summary>
            /// Reads the Guid, NodeId and Runouts keys. ToJsonSerializer writes these same three
            /// keys.
            /// </summary>
            public static Input Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Input
                {
                    Guid = p.GetGuid("Guid"),
                    NodeId = p.GetString("NodeId"),
                    Runouts = p.GetString("Runouts"),
                });

            public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                .Add(Guid, "Guid")
                .Add(NodeId, "NodeId")
                .Add(Runouts, "Runouts");

            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }

        /// <summary>
        /// The response, with one Frame for each side. Both frames start as null and are filled by
        /// Parse.
        /// </summary>
        public record Result : IJsonDto<Result>, IMultilined
        {
            public Frame IP { get; init; } = default!;
            public Frame OOP { get; init; } = default!;

            /// <summary>
            /// Returns IP for Owner.IP and OOP for Owner.OOP. Any other enum value throws
            /// SwitchExpressionException rather than returning null.
            /// </summary>
            public Frame GetFrame(Utilities.Common.Owner owner) => owner switch
            {
                Utilities.Common.Owner.IP => IP,
                Utilities.Common.Owner.OOP => OOP,
                _ => throw new System.Runtime.CompilerServices.SwitchExpressionException(owner),
            };

            public static Result Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Result
                {
                    IP = p.GetDto<Frame>("IP"),
                    OOP = p.GetDto<Frame>("OOP"),
                });

            public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                .Add(IP, "IP")
                .Add(OOP, "OOP");

            public string ToStringMultiline(string prefix = "") =>
                MultilineHelper.Create(this, "GetAggregatedRunoutsInfoApi.Result", prefix)
                    .Add(IP, "IP")
                    .Add(OOP, "OOP")
                    .ToString();

            public override string ToString() => JsonDtoExtentions.ToJson(this, false);


            /// <summary>
            /// One side's results: a player entry for each card, plus the effective prize pool for
            /// that side.
            /// </summary>
            public record Frame : IJsonDto<Frame>, IMultilined
            {
                public PlayerData[] Content { get; init; } = default!;
                public double EffectivePrizePool { get; init; }

                public static Frame Parse(JsonDeserializer deserializer) =>
                    deserializer.Parse(p => new Frame
                    {
                        Content = p.GetDtoArray<PlayerData>("Content"),
                        EffectivePrizePool = p.GetNumber<double>("EffectivePrizePool"),
                    });

                public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                    .Add(Content, "Content")
                    .Add(EffectivePrizePool, "EffectivePrizePool");

                /// <summary>
                /// Writes a header line made of the prefix, "Frame: " and the named prize pool. It
                /// then writes one line per player, indented by the prefix plus two spaces, with
                /// each player shown as its JSON ToString. When Content is null, only the header is
                /// written; an empty array gives the same output.
                /// </summary>
                public string ToStringMultiline(string prefix = "")
                {
                    var builder = new StringBuilder(prefix + "Frame: " + StringUtil.Named(EffectivePrizePool, null, "EffectivePrizePool")).AppendLine();
                    if (Content != null)
                    {
                        foreach (var item in Content)
                            builder.AppendLine($"{prefix}  {item}");
                    }
                    return builder.ToString();
                }

                public override string ToString() => JsonDtoExtentions.ToJson(this, false);


                public record PlayerData : IJsonDto<PlayerData>
                {
                    public string Card { get; init; } = default!;
                    public double Ev { get; init; }
                    public double Equity { get; init; }
                    public double[] Probabilities { get; init; } = default!;

                    /// <summary>
                    /// Card must match exactly, and a null Card only matches another null. Ev,
                    /// Equity and each Probabilities value only need to lie within epsilon of the
                    /// other's. The first mismatch returns false. The other value must not be null.
                    /// </summary>
                    public bool CloseTo(PlayerData other, double epsilon)
                    {
                        if (!object.Equals(Card, other.Card)) return false;
                        if (!Utilities.Common.NumberUtil.CloseTo(Ev, other.Ev, epsilon)) return false;
                        if (!Utilities.Common.NumberUtil.CloseTo(Equity, other.Equity, epsilon)) return false;
                        if (!Utilities.Common.NumberUtil.CloseTo(Probabilities, other.Probabilities, epsilon)) return false;
                        return true;
                    }


                    /// <summary>
                    /// Probabilities is read as a JSON number array under the same key that
                    /// ToJsonSerializer writes.
                    /// </summary>
                    public static PlayerData Parse(JsonDeserializer deserializer) =>
                        deserializer.Parse(p => new PlayerData
                        {
                            Card = p.GetString("Card"),
                            Ev = p.GetNumber<double>("Ev"),
                            Equity = p.GetNumber<double>("Equity"),
                            Probabilities = p.GetNumberArray<double>("Probabilities"),
                        });

                    public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                        .Add(Card, "Card")
                        .Add(Ev, "Ev")
                        .Add(Equity, "Equity")
                        .Add(Probabilities, "Probabilities");

                    public override string ToString() => JsonDtoExtentions.ToJson(this, false);
                }
            }
        }
    }
}
