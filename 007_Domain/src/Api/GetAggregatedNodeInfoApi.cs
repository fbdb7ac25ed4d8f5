/*
 * Defines the request and response shapes for an aggregated node-info call as records, each read
 * from a JsonDeserializer by a static Parse and written back by ToJsonSerializer under the same
 * nameof-derived keys. Input carries a Guid, a NodeId and an optional Runouts string. Result holds
 * an array of Frame records plus FrameDescriptors, whose TabInfo entries point into that array
 * through FrameMeta.FrameIndex; GetFrame follows such a pointer. Frames nest BasicInfo, Category,
 * EquityChart and related records, and Validate walks the frames checking each aggregated Ev.
 * Result, Frame and FrameDescriptors also render indented multi-line text, and every record but
 * Subcategory prints itself as JSON.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Domain.Json;
using Utilities.Comparator.Equality;
using Utilities.Common;
using Utilities.Precondition;
using Utilities.Strings;


namespace Domain.Api;


/// <summary>
/// Static container that only groups the nested request and response records under one name; it has
/// no members of its own.
/// </summary>
public static class GetAggregatedNodeInfoApi
{
    /// <summary>
    /// Request record. NodeId is required, so any object initializer outside Parse must set it or
    /// compilation fails, while Guid and Runouts may be left out and keep their defaults.
    /// </summary>
    public record Input: IJsonDto<Input>
    {
        public Guid Guid { get; init; }
        public required string NodeId { get; init; }
        public string? Runouts { get; init; }


        /// <summary>
        /// Reads the three fields by the same nameof keys that ToJsonSerializer writes, keeping the
        /// two symmetric; renaming a property changes its JSON key on both sides at once, which
        /// breaks exchange with any peer still using the old key.
        /// </summary>
        public static Input Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(p => new Input
            {
                Guid = p.GetGuid(nameof(Guid)),
                NodeId = p.GetString(nameof(NodeId)),
                Runouts = p.GetString(nameof(Runouts))
            });


        /// <summary>
        /// Each Add result is reassigned to serializer and the last one returned, so the caller
        /// receives the outcome of the whole chain; the order of the calls sets the order in which
        /// fields are added.
        /// </summary>
        public JsonSerializer ToJsonSerializer()
        {
            JsonSerializer serializer = new();
            serializer = serializer.Add(Guid, nameof(Guid));
            serializer = serializer.Add(NodeId, nameof(NodeId));
            serializer = serializer.Add(Runouts, nameof(Runouts));
            return serializer;
        }


        /// <summary>
        /// Replaces the compiler-synthesized record ToString with the text produced by
        /// JsonDtoExtentions.ToJson; every record in this class except Subcategory does the same.
        /// </summary>
        public override string ToString() => JsonDtoExtentions.ToJson(this, false);
    }

    
    /// <summary>
    /// Response record. Descriptors refers to frames by their position in Content rather than
    /// holding copies, so reordering Content without updating each FrameMeta.FrameIndex makes
    /// GetFrame return the wrong frame.
    /// </summary>
    public record Result: IJsonDto<Result>, IToStringableCompact, IMultilined
    {
        public FrameDescriptors Descriptors { get; init; }
        public Frame[] Content { get; init; }


        /// <summary>
        /// Calls Validate on each frame in array order. An empty Content passes with no checks, and
        /// a null Content throws NullReferenceException from the foreach.
        /// </summary>
        public void Validate()
        {
            foreach (Frame frame in Content)
                frame.Validate();
        }


        /// <summary>
        /// The caller's lambda picks one FrameMeta out of Descriptors, e.g. d =&gt;
        /// d.PocketHand.IP, and must itself guard a null TabInfo. A null choice yields null;
        /// otherwise FrameIndex indexes Content directly, so FrameIndex 2 with three frames returns
        /// the third frame, while FrameIndex 3 throws IndexOutOfRangeException.
        /// </summary>
        public Frame? GetFrame(Func<FrameDescriptors, FrameMeta?> lambda)
        {
            FrameMeta? meta = lambda(Descriptors);
            return meta == null ? null : Content[meta.FrameIndex];
        }


        /// <summary>
        /// Descriptors and Content are parsed independently, and nothing here checks that each
        /// FrameIndex falls inside Content, so a mismatch only shows up later in GetFrame.
        /// </summary>
        public static Result Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(p => new Result
            {
                Descriptors = p.GetDto<FrameDescriptors>(nameof(Descriptors)),
                Content = p.GetDtoArray<Frame>(nameof(Content))
            });


        public JsonSerializer ToJsonSerializer()
        {
            JsonSerializer serializer = new();
            serializer = serializer.Add(Descriptors, nameof(Descriptors));
            serializer = serializer.Add(Content, nameof(Content));
            return serializer;
        }


        /// <summary>
        /// One-line summary of the frame count and the descriptors. With Content null the ?. yields
        /// a null int?, which interpolates as empty text and gives " frames"; with three frames it
        /// gives "3 frames".
        /// </summary>
        public string ToStringMultilineCompact(string prefix)
        {
            return prefix + ToStringHelper
                .Create($"{nameof(GetAggregatedNodeInfoApi)}.{nameof(Result)}")
                .AddValue($"{Content?.Length} frames")
                .AddValue(Descriptors);
        }


        /// <summary>
        /// Writes a header line, then the descriptors one prefix level deeper, then each frame
        /// after a zero-based "i/total." label at the caller's prefix plus two spaces, so three
        /// frames are labelled "0/3.", "1/3." and "2/3.".
        /// </summary>
        public string ToStringMultiline(string prefix = "")
        {
            StringBuilder builder = new StringBuilder(prefix + $"{nameof(GetAggregatedNodeInfoApi)}.{nameof(Result)}").AppendLine();
            // A null Descriptors makes the ?. produce null, and StringBuilder.Append of a null
            // string appends nothing, so the descriptor block is simply left out.
            builder.Append(Descriptors?.ToStringMultiline(StringUtil.NextPrefix(prefix)));
            // A null Content skips the frame list instead of throwing, unlike Validate, so a
            // partly filled Result can still be printed.
            if (Content != null)
            {
                for (int i = 0; i < Content.Length; i++)
                {
                    Frame frame = Content[i];
                    builder.AppendLine($"{prefix}  {i}/{Content.Length}.");
                    builder.Append(StringUtil.ToStringMultilinePretty(frame, StringUtil.NextPrefix(prefix)));
                }
            }
            return builder.ToString();
        }


        public override string ToString() => JsonDtoExtentions.ToJson(this, false);


        /// <summary>
        /// One frame of the response, found by its position in Result.Content. Its multi-line
        /// header puts Player in brackets so that frames can be told apart in the printed output.
        /// </summary>
        public record Frame: IJsonDto<Frame>, IMultilined
        {
            public string Player { get; init; }
            public string NodeId { get; init; }
            public string NodeIdEncoding { get; init; }
            public bool IsLocked { get; init; }
            public BasicInfo Aggregated { get; init; }
            public BasicInfo[] Pockets { get; init; }
            public BasicInfo[] Starters { get; init; }
            public EquityChart[] EquityChart { get; init; }
            public Category[] Categories { get; init; }
            public Subcategory[] MadeHand { get; init; }
            public string[] Draw { get; init; }
            public double EffectivePrizePool { get; init; }


            /// <summary>
            /// Only Aggregated.Ev is checked, by passing it to Preconditions.IsFinite with the
            /// label "Aggregated.Ev" built from nameof so it follows renames. A null Aggregated
            /// throws NullReferenceException before the check runs.
            /// </summary>
            public void Validate()
            {
                Preconditions.IsFinite(Aggregated.Ev, nameof(Aggregated) + "." + nameof(BasicInfo.Ev));
            }


            /// <summary>
            /// Reads every member by its nameof key, choosing GetDtoArray, GetStringArray or
            /// GetNumberArray by element type; the keys match the Add calls in ToJsonSerializer one
            /// for one, which a round trip needs to keep every field.
            /// </summary>
            public static Frame Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Frame
                {
                    Player = p.GetString(nameof(Player)),
                    NodeId = p.GetString(nameof(NodeId)),
                    NodeIdEncoding = p.GetString(nameof(NodeIdEncoding)),
                    IsLocked = p.GetBool(nameof(IsLocked)),
                    Aggregated = p.GetDto<BasicInfo>(nameof(Aggregated)),
                    Pockets = p.GetDtoArray<BasicInfo>(nameof(Pockets)),
                    Starters = p.GetDtoArray<BasicInfo>(nameof(Starters)),
                    EquityChart = p.GetDtoArray<EquityChart>(nameof(EquityChart)),
                    Categories = p.GetDtoArray<Category>(nameof(Categories)),
                    MadeHand = p.GetDtoArray<Subcategory>(nameof(MadeHand)),
                    Draw = p.GetStringArray(nameof(Draw)),
                    EffectivePrizePool = p.GetNumber<double>(nameof(EffectivePrizePool))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(Player, nameof(Player));
                serializer = serializer.Add(NodeId, nameof(NodeId));
                serializer = serializer.Add(NodeIdEncoding, nameof(NodeIdEncoding));
                serializer = serializer.Add(IsLocked, nameof(IsLocked));
                serializer = serializer.Add(Aggregated, nameof(Aggregated));
                serializer = serializer.Add(Pockets, nameof(Pockets));
                serializer = serializer.Add(Starters, nameof(Starters));
                serializer = serializer.Add(EquityChart, nameof(EquityChart));
                serializer = serializer.Add(Categories, nameof(Categories));
                serializer = serializer.Add(MadeHand, nameof(MadeHand));
                serializer = serializer.Add(Draw, nameof(Draw));
                serializer = serializer.Add(EffectivePrizePool, nameof(EffectivePrizePool));
                return serializer;
            }


            /// <summary>
            /// MadeHand and Draw are passed to AddBase while every other member goes through Add,
            /// so a change to how one array prints must first check which of the two helper methods
            /// handles it.
            /// </summary>
            public string ToStringMultiline(string prefix = "")
            {
                return MultilineHelper
                    .Create($"{nameof(GetAggregatedNodeInfoApi)}.{nameof(Frame)}[{Player}]", prefix)
                    .Add(NodeId)
                    .Add(NodeIdEncoding)
                    .Add(IsLocked)
                    .Add(Aggregated)
                    .Add(Pockets)
                    .Add(Starters)
                    .Add(EquityChart)
                    .Add(Categories)
                    .AddBase(MadeHand)
                    .AddBase(Draw)
                    .Add(EffectivePrizePool)
                    .ToString();
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// Groups two text labels and a string array with a BasicInfoWithGradient. Here MadeHand is
        /// a single string, whereas Frame.MadeHand is an array of Subcategory records.
        /// </summary>
        public record Category: IJsonDto<Category>
        {
            public string MadeHand { get; init; }
            public string Draw { get; init; }
            public string[] Pockets { get; init; }
            public BasicInfoWithGradient Aggregated { get; init; }


            public static Category Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Category
                {
                    MadeHand = p.GetString(nameof(MadeHand)),
                    Draw = p.GetString(nameof(Draw)),
                    Pockets = p.GetStringArray(nameof(Pockets)),
                    Aggregated = p.GetDto<BasicInfoWithGradient>(nameof(Aggregated))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(MadeHand, nameof(MadeHand));
                serializer = serializer.Add(Draw, nameof(Draw));
                serializer = serializer.Add(Pockets, nameof(Pockets));
                serializer = serializer.Add(Aggregated, nameof(Aggregated));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// Synthesized record equality compares array members by reference, so two BasicInfo values
        /// parsed from identical JSON are not equal under ==; CloseTo is the member-by-member
        /// comparison for that case.
        /// </summary>
        public record BasicInfo: IJsonDto<BasicInfo>
        {
            public string Name { get; init; }
            public double Ev { get; init; }
            public double Equity { get; init; }
            public double[] Probabilities { get; init; }
            public double[] Evs { get; init; }
            public double[] InternalWeights { get; init; }
            public double InternalWeight { get; init; }
            public double Combo { get; init; }
            public double Cumulative { get; init; }
            public double[] Equities { get; init; }
            public double[] Combos { get; init; }
            public double[] Cumulatives { get; init; }
            public bool Unreachable { get; init; }
            public bool[] Unreachables { get; init; }



            /// <summary>
            /// Compares Name with the static object.Equals, which treats two nulls as equal, then
            /// each number and number array with the CloseTo extension under the given epsilon,
            /// then the flags exactly. The first mismatch returns false at once, and a null other
            /// throws NullReferenceException on other.Name.
            /// </summary>
            public bool CloseTo(BasicInfo other, double epsilon)
            {
                if (!Equals(Name, other.Name))
                    return false;

                if (!Ev.CloseTo(other.Ev, epsilon)) return false;
                if (!Equity.CloseTo(other.Equity, epsilon)) return false;
                if (!Probabilities.CloseTo(other.Probabilities, epsilon)) return false;
                if (!Evs.CloseTo(other.Evs, epsilon)) return false;
                if (!InternalWeights.CloseTo(other.InternalWeights, epsilon)) return false;
                if (!InternalWeight.CloseTo(other.InternalWeight, epsilon)) return false;
                if (!Combo.CloseTo(other.Combo, epsilon)) return false;
                if (!Cumulative.CloseTo(other.Cumulative, epsilon)) return false;
                if (!Equities.CloseTo(other.Equities, epsilon)) return false;
                if (!Combos.CloseTo(other.Combos, epsilon)) return false;
                if (!Cumulatives.CloseTo(other.Cumulatives, epsilon)) return false;
                if (Unreachable != other.Unreachable) return false;
                // Booleans admit no tolerance, so the flag array goes through
                // EqualsHelper.EqualArray instead of CloseTo.
                if (!EqualsHelper.EqualArray(Unreachables, other.Unreachables)) return false;
                return true;
            }


            /// <summary>
            /// Scalars use GetNumber&lt;double&gt; and arrays GetNumberArray&lt;double&gt;; this
            /// key list must stay in step with ToJsonSerializer below, or a round trip loses the
            /// fields missing from either side.
            /// </summary>
            public static BasicInfo Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new BasicInfo
                {
                    Name = p.GetString(nameof(Name)),
                    Ev = p.GetNumber<double>(nameof(Ev)),
                    Equity = p.GetNumber<double>(nameof(Equity)),
                    Probabilities = p.GetNumberArray<double>(nameof(Probabilities)),
                    Evs = p.GetNumberArray<double>(nameof(Evs)),
                    InternalWeights = p.GetNumberArray<double>(nameof(InternalWeights)),
                    InternalWeight = p.GetNumber<double>(nameof(InternalWeight)),
                    Combo = p.GetNumber<double>(nameof(Combo)),
                    Cumulative = p.GetNumber<double>(nameof(Cumulative)),
                    Equities = p.GetNumberArray<double>(nameof(Equities)),
                    Combos = p.GetNumberArray<double>(nameof(Combos)),
                    Cumulatives = p.GetNumberArray<double>(nameof(Cumulatives)),
                    Unreachable = p.GetBool(nameof(Unreachable)),
                    Unreachables = p.GetBoolArray(nameof(Unreachables))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(Name, nameof(Name));
                serializer = serializer.Add(Ev, nameof(Ev));
                serializer = serializer.Add(Equity, nameof(Equity));
                serializer = serializer.Add(Probabilities, nameof(Probabilities));
                serializer = serializer.Add(Evs, nameof(Evs));
                serializer = serializer.Add(InternalWeights, nameof(InternalWeights));
                serializer = serializer.Add(InternalWeight, nameof(InternalWeight));
                serializer = serializer.Add(Combo, nameof(Combo));
                serializer = serializer.Add(Cumulative, nameof(Cumulative));
                serializer = serializer.Add(Equities, nameof(Equities));
                serializer = serializer.Add(Combos, nameof(Combos));
                serializer = serializer.Add(Cumulatives, nameof(Cumulatives));
                serializer = serializer.Add(Unreachable, nameof(Unreachable));
                serializer = serializer.Add(Unreachables, nameof(Unreachables));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// Bundles a BasicInfo with two arrays of value and weight pairs, one for Evs and one for
        /// Equities, each element a Weighted record.
        /// </summary>
        public record BasicInfoWithGradient: IJsonDto<BasicInfoWithGradient>
        {
            public BasicInfo HandInfo { get; init; }
            public Weighted[] EvsGradient { get; init; }
            public Weighted[] EquitiesGradient { get; init; }


            public static BasicInfoWithGradient Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new BasicInfoWithGradient
                {
                    HandInfo = p.GetDto<BasicInfo>(nameof(HandInfo)),
                    EvsGradient = p.GetDtoArray<Weighted>(nameof(EvsGradient)),
                    EquitiesGradient = p.GetDtoArray<Weighted>(nameof(EquitiesGradient))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(HandInfo, nameof(HandInfo));
                serializer = serializer.Add(EvsGradient, nameof(EvsGradient));
                serializer = serializer.Add(EquitiesGradient, nameof(EquitiesGradient));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// A name with an optional category; Frame.MadeHand holds an array of these.
        /// </summary>
        public record Subcategory: IJsonDto<Subcategory>
        {
            public string Name { get; init; }
            public string Category { get; init; }


            public static Subcategory Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Subcategory
                {
                    Name = p.GetString(nameof(Name)),
                    Category = p.GetString(nameof(Category))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(Name, nameof(Name));
                serializer = serializer.Add(Category, nameof(Category));
                return serializer;
            }


            /// <summary>
            /// A null Category gives Name alone; otherwise the two are joined with a bar, so Name
            /// "x" and Category "y" print as "x|y". This is the only record here whose ToString is
            /// not JSON.
            /// </summary>
            public override string ToString() =>
                Category == null ? Name : Name + "|" + Category;
        }


        /// <summary>
        /// Five named TabInfo entries, each holding three FrameMeta pointers into Result.Content;
        /// the lambda given to GetFrame navigates this tree to pick one pointer.
        /// </summary>
        public record FrameDescriptors: IJsonDto<FrameDescriptors>, IMultilined
        {
            public TabInfo PocketHand { get; init; }
            public TabInfo MadeHand { get; init; }
            public TabInfo StrategyRange { get; init; }
            public TabInfo RangeRange { get; init; }
            public TabInfo Tables { get; init; }


            public static FrameDescriptors Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new FrameDescriptors
                {
                    PocketHand = p.GetDto<TabInfo>(nameof(PocketHand)),
                    MadeHand = p.GetDto<TabInfo>(nameof(MadeHand)),
                    StrategyRange = p.GetDto<TabInfo>(nameof(StrategyRange)),
                    RangeRange = p.GetDto<TabInfo>(nameof(RangeRange)),
                    Tables = p.GetDto<TabInfo>(nameof(Tables))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(PocketHand, nameof(PocketHand));
                serializer = serializer.Add(MadeHand, nameof(MadeHand));
                serializer = serializer.Add(StrategyRange, nameof(StrategyRange));
                serializer = serializer.Add(RangeRange, nameof(RangeRange));
                serializer = serializer.Add(Tables, nameof(Tables));
                return serializer;
            }


            /// <summary>
            /// Prints each of the five tabs under a plain "FrameDescriptors" header at the given
            /// prefix; Result.ToStringMultiline passes a prefix one level deeper than its own.
            /// </summary>
            public string ToStringMultiline(string prefix = "")
            {
                return MultilineHelper
                    .Create($"FrameDescriptors", prefix)
                    .Add(PocketHand)
                    .Add(MadeHand)
                    .Add(StrategyRange)
                    .Add(RangeRange)
                    .Add(Tables)
                    .ToString();
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// IP, OOP and Next are three independent FrameMeta slots; when a slot is null, a GetFrame
        /// lambda that selects it yields null rather than a frame.
        /// </summary>
        public record TabInfo: IJsonDto<TabInfo>
        {
            public FrameMeta IP { get; init; }
            public FrameMeta OOP { get; init; }
            public FrameMeta Next { get; init; }


            public static TabInfo Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new TabInfo
                {
                    IP = p.GetDto<FrameMeta>(nameof(IP)),
                    OOP = p.GetDto<FrameMeta>(nameof(OOP)),
                    Next = p.GetDto<FrameMeta>(nameof(Next))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(IP, nameof(IP));
                serializer = serializer.Add(OOP, nameof(OOP));
                serializer = serializer.Add(Next, nameof(Next));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// GetFrame reads FrameIndex as a zero-based position in Result.Content, so it must be at
        /// least 0 and less than Content.Length there; Mode and NodeId travel with it.
        /// </summary>
        public record FrameMeta: IJsonDto<FrameMeta>
        {
            public int FrameIndex { get; init; }
            public string Mode { get; init; }
            public string NodeId { get; init; }


            /// <summary>
            /// FrameIndex is read with GetNumber&lt;int&gt;, so it comes back as a whole number
            /// ready to use as an array index.
            /// </summary>
            public static FrameMeta Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new FrameMeta
                {
                    FrameIndex = p.GetNumber<int>(nameof(FrameIndex)),
                    Mode = p.GetString(nameof(Mode)),
                    NodeId = p.GetString(nameof(NodeId))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(FrameIndex, nameof(FrameIndex));
                serializer = serializer.Add(Mode, nameof(Mode));
                serializer = serializer.Add(NodeId, nameof(NodeId));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// A value paired with its weight, used as one element of the gradient arrays in
        /// BasicInfoWithGradient.
        /// </summary>
        public record Weighted: IJsonDto<Weighted>
        {
            public double Value { get; init; }
            public double Weight { get; init; }


            public static Weighted Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new Weighted
                {
                    Value = p.GetNumber<double>(nameof(Value)),
                    Weight = p.GetNumber<double>(nameof(Weight))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(Value, nameof(Value));
                serializer = serializer.Add(Weight, nameof(Weight));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// A chart is a list of points. Its ToJsonSerializer chains the single Add directly, which
        /// matches the reassign-and-return form used by the other records.
        /// </summary>
        public record EquityChart: IJsonDto<EquityChart>
        {
            public EquityChartPoint[] Points { get; init; }


            public static EquityChart Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new EquityChart
                {
                    Points = p.GetDtoArray<EquityChartPoint>(nameof(Points))
                });


            public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                .Add(Points, nameof(Points));


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }


        /// <summary>
        /// One chart point, an Ev with its Weight; it has the same shape as Weighted but writes
        /// different JSON keys, so the two cannot be swapped on the wire.
        /// </summary>
        public record EquityChartPoint: IJsonDto<EquityChartPoint>
        {
            public double Ev { get; init; }
            public double Weight { get; init; }


            public static EquityChartPoint Parse(JsonDeserializer deserializer) =>
                deserializer.Parse(p => new EquityChartPoint
                {
                    Ev = p.GetNumber<double>(nameof(Ev)),
                    Weight = p.GetNumber<double>(nameof(Weight))
                });


            public JsonSerializer ToJsonSerializer()
            {
                JsonSerializer serializer = new();
                serializer = serializer.Add(Ev, nameof(Ev));
                serializer = serializer.Add(Weight, nameof(Weight));
                return serializer;
            }


            public override string ToString() => JsonDtoExtentions.ToJson(this, false);
        }
    }
}
