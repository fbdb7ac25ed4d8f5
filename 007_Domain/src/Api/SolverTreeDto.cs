/*
 * Describes a solver tree as a flat array of nodes, each holding its own actions and a parent
 * index, plus optional size, memory and error fields. Parse and ToJsonSerializer map every
 * property to a JSON field of the same name, and they handle nested NodeDto and ActionDto values
 * through those types' own Parse and serializer methods. There are three text forms. ToString
 * gives JSON, ToStringMultiline lists every node, and ToStringMultilineCompact prints only the
 * node count. ToStringMultilineFull returns null.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Domain.Json;
using Utilities.Strings;

namespace Domain.Api;

public record SolverTreeDto : IJsonDto<SolverTreeDto>, IToStringableCompact
{
    public required NodeDto[] Nodes { get; init; }
    public required int? TreeSize { get; init; }
    public required ulong? MemoryRequired { get; init; }
    /// <summary>
    /// ErrorCode is the only top-level member not marked required, so it can be left unset when the
    /// tree is built in code.
    /// </summary>
    public string? ErrorCode { get; init; }

    public static SolverTreeDto Parse(JsonDeserializer deserializer)
    {
        return deserializer.Parse(static p => new SolverTreeDto
        {
            Nodes = p.GetDtoArray<NodeDto>("Nodes"),
            TreeSize = p.GetNumberNullable<int>("TreeSize"),
            MemoryRequired = p.GetNumberNullable<ulong>("MemoryRequired"),
            ErrorCode = p.GetString("ErrorCode"),
        });
    }

    public JsonSerializer ToJsonSerializer()
    {
        var js = new JsonSerializer();
        js = js.Add(Nodes, "Nodes");
        js = js.Add(TreeSize, "TreeSize");
        // The ulong is widened to double? before writing, and null stays null. Integers up to 2^53
        // convert exactly, for example 4096 is written as 4096.
        js = js.Add(MemoryRequired is { } m ? (double?) m : null, "MemoryRequired");
        js = js.Add(ErrorCode, "ErrorCode");
        return js;
    }

    public string ToStringMultilineCompact(string prefix = "")
    {
        // The header line matches the one in ToStringMultiline, so the two forms differ only in
        // how they show the nodes.
        var sb = new StringBuilder($"{prefix}{nameof(SolverTreeDto)}: " +
            $"{MemoryRequired.Named()}; " +
            $"{TreeSize.Named()}; " +
            $"{ErrorCode.Named()}").AppendLine();
        // Only the count is printed here, for example prefix "> " with 12 nodes gives ">   12
        // nodes".
        sb.AppendLine($"{prefix}  {Nodes.Length} nodes");
        return sb.ToString();
    }

    public string? ToStringMultilineFull(string prefix = "") => null;
    public string ToStringMultiline(string prefix = "")
    {
        var sb = new StringBuilder($"{prefix}{nameof(SolverTreeDto)}: " +
                                   $"{MemoryRequired.Named()}; " +
                                   $"{TreeSize.Named()}; " +
                                   $"{ErrorCode.Named()}").AppendLine();
        // Each node goes through its ToString, so every line holds that node's full JSON, indented
        // two spaces past the prefix.
        foreach (var node in Nodes)
        {
            sb.AppendLine($"{prefix}  {node}");
        }
        return sb.ToString();
    }

    public override string ToString() => this.ToJson();

    public record NodeDto : IJsonDto<NodeDto>
    {
        public int Index { get; init; }
        public double Pot { get; init; }
        public double PotAligned { get; init; }
        /// <summary>
        /// TemplateRaise is the only nullable number on a node and is read with GetNumberNullable,
        /// while the other numbers use GetNumber.
        /// </summary>
        public double? TemplateRaise { get; init; }
        public double AllinBet { get; init; }
        public string NodeId { get; init; }
        public string ActionId { get; init; }
        public string CreatedBy { get; init; }
        public ActionDto[] Actions { get; init; }
        /// <summary>
        /// Parent is -1 on a root node, as IsRoot checks.
        /// </summary>
        public int Parent { get; init; }

        public static NodeDto Parse(JsonDeserializer deserializer)
        {
            return deserializer.Parse(static p => new NodeDto
                                                    {
                                                        Index = p.GetNumber<int>("Index"),
                                                        Pot = p.GetNumber<double>("Pot"),
                                                        PotAligned = p.GetNumber<double>("PotAligned"),
                                                        TemplateRaise = p.GetNumberNullable<double>("TemplateRaise"),
                                                        AllinBet = p.GetNumber<double>("AllinBet"),
                                                        NodeId = p.GetString("NodeId"),
                                                        ActionId = p.GetString("ActionId"),
                                                        CreatedBy = p.GetString("CreatedBy"),
                                                        Actions = p.GetDtoArray<ActionDto>("Actions"),
                                                        Parent = p.GetNumber<int>("Parent"),
                                                    });
        }

        public JsonSerializer ToJsonSerializer()
        {
            var js = new JsonSerializer();
            js = js.Add(Index, "Index");
            js = js.Add(Pot, "Pot");
            js = js.Add(PotAligned, "PotAligned");
            js = js.Add(TemplateRaise, "TemplateRaise");
            js = js.Add(AllinBet, "AllinBet");
            js = js.Add(NodeId, "NodeId");
            js = js.Add(ActionId, "ActionId");
            js = js.Add(CreatedBy, "CreatedBy");
            js = js.Add(Actions, "Actions");
            js = js.Add(Parent, "Parent");
            return js;
        }

        /// <summary>
        /// Yields the node id and then the index as invariant-culture text, so the digits are the
        /// same under any locale. A root node yields two more entries, "#" and an empty string. For
        /// example, NodeId "r" with Index 5 and Parent -1 yields "r", "5", "#", "". With Parent 3
        /// it yields only "r" and "5".
        /// </summary>
        public IEnumerable<string> BuildCodes()
        {
            yield return NodeId;
            yield return Index.ToString(CultureInfo.InvariantCulture);
            if (IsRoot)
            {
                yield return "#";
                yield return "";
            }
        }

        /// <summary>
        /// A root is recognised only by the -1 sentinel in Parent. Any other value, including an
        /// out-of-range index, counts as non-root.
        /// </summary>
        public bool IsRoot => Parent == -1;

        public override string ToString() => this.ToJson();
    }

    public record ActionDto : IJsonDto<ActionDto>
    {
        public string Player { get; init; }
        public double Bet { get; init; }
        public bool IsAllin { get; init; }
        public string Type { get; init; }

        /// <summary>
        /// IsAllin is read with GetBool, and the other members use the string and number readers,
        /// under the same names that ToJsonSerializer writes.
        /// </summary>
        public static ActionDto Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(static p => new ActionDto
                                           {
                                               Player = p.GetString("Player"),
                                               Bet = p.GetNumber<double>("Bet"),
                                               IsAllin = p.GetBool("IsAllin"),
                                               Type = p.GetString("Type"),
                                           });

        public JsonSerializer ToJsonSerializer()
        {
            var js = new JsonSerializer();
            js = js.Add(Player, "Player");
            js = js.Add(Bet, "Bet");
            js = js.Add(IsAllin, "IsAllin");
            js = js.Add(Type, "Type");
            return js;
        }

        public override string ToString() => this.ToJson();
    }
}
