/*
 * Holds a solver instance's static metadata as an immutable record that Parse reads from JSON and
 * ToJsonSerializer writes back under the same property names. The nested StarterDataDto groups
 * pocket indices under a named starter with a probability, and uses the same JSON pattern. Both
 * multiline text forms print a header, then share DoToStringMultiline for every field after Nodes.
 * The compact form prints only a node count, while ToStringMultiline prints each node. ToString
 * emits JSON, and an implicit conversion turns the record into its history record's Guid.
 */
using Domain.Dto;
using Domain.Json;
using Utilities.Strings;

namespace Domain.Api;

/// <summary>
/// Static solver metadata: nodes, pockets, starters, weights, EVs, shifts
/// and the effective prize pool of a solver instance.
/// </summary>
public record SolverStaticDto : IJsonDto<SolverStaticDto>
, IToStringableCompact, IMultilined
{
    /// <summary>
    /// Its Id labels the header of both multiline forms and is the value the Guid conversion
    /// returns.
    /// </summary>
    public HistoryRecordDto HistoryRecord { get; init; }
    /// <summary>
    /// Serialized and printed like HistoryRecord, but not used for the header or the Guid
    /// conversion.
    /// </summary>
    public HistoryRecordDto ParentHistoryRecord { get; init; }
    public SolverTreeDto.NodeDto[] Nodes { get; init; }
    public string[] IPPockets { get; init; }   // IP player pockets
    public string[] OOPPockets { get; init; }  // OOP player pockets
    public StarterDataDto[] IPStarters { get; init; }   // starters for IP pockets
    public StarterDataDto[] OOPStarters { get; init; }  // starters for OOP pockets
    public double[] IPWeights { get; init; }   // Pocket weights for IP
    public double[] OOPWeights { get; init; }  // Pocket weights for OOP
    public double? IPEvPre { get; init; }   // IP preflop expected value
    public double? OOPEvPre { get; init; }  // OOP preflop expected value
    public double? IPEvFlop { get; init; }  // IP flop expected value
    public double? OOPEvFlop { get; init; } // OOP flop expected value
    public double[] IPShifts { get; init; }   // IP pot shifts
    public double[] OOPShifts { get; init; }  // OOP pot shifts
    public double? EffectivePrizePool { get; init; }
    /// <summary>
    /// Lets a SolverStaticDto be passed wherever a Guid is expected, yielding HistoryRecord.Id.
    /// </summary>
    public static implicit operator Guid(SolverStaticDto solverStatic) => solverStatic.HistoryRecord.Id;

    /// <summary>
    /// Finds the first node whose nodeId equals the given one.
    /// </summary>
    public SolverTreeDto.NodeDto FindNodeById(string nodeId) => Nodes.FirstOrDefault(n => n.NodeId == nodeId);

    /// <summary>
    /// The EV fields and EffectivePrizePool are read as nullable numbers to match their double?
    /// types, while the arrays and DTOs use the array and DTO readers.
    /// </summary>
    public static SolverStaticDto Parse(JsonDeserializer deserializer) => deserializer.Parse<SolverStaticDto>(p => new()
    {
        HistoryRecord = p.GetDto<HistoryRecordDto>("HistoryRecord"),
        ParentHistoryRecord = p.GetDto<HistoryRecordDto>("ParentHistoryRecord"),
        Nodes = p.GetDtoArray<SolverTreeDto.NodeDto>("Nodes"),
        IPPockets = p.GetStringArray("IPPockets"),
        OOPPockets = p.GetStringArray("OOPPockets"),
        IPStarters = p.GetDtoArray<StarterDataDto>("IPStarters"),
        OOPStarters = p.GetDtoArray<StarterDataDto>("OOPStarters"),
        IPWeights = p.GetNumberArray<double>("IPWeights"),
        OOPWeights = p.GetNumberArray<double>("OOPWeights"),
        IPEvPre = p.GetNumberNullable<double>("IPEvPre"),
        OOPEvPre = p.GetNumberNullable<double>("OOPEvPre"),
        IPEvFlop = p.GetNumberNullable<double>("IPEvFlop"),
        OOPEvFlop = p.GetNumberNullable<double>("OOPEvFlop"),
        IPShifts = p.GetNumberArray<double>("IPShifts"),
        OOPShifts = p.GetNumberArray<double>("OOPShifts"),
        EffectivePrizePool = p.GetNumberNullable<double>("EffectivePrizePool"),
    });

    /// <summary>
    /// A named starter that carries integer pocket indices and a probability.
    /// </summary>
    public record StarterDataDto : IJsonDto<StarterDataDto>
    {
        public string Name { get; init; }
        public int[] PocketIndices { get; init; }
        public double Probability { get; init; }

        /// <summary>
        /// Probability is read with GetNumber as a plain double, unlike the nullable EV reads of
        /// the outer record.
        /// </summary>
        public static StarterDataDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new StarterDataDto
        {
            Name = p.GetString("Name"),
            PocketIndices = p.GetNumberArray<int>("PocketIndices"),
            Probability = p.GetNumber<double>("Probability"),
        });

        /// <summary>
        /// Writes the same three names that Parse reads, so a serialized starter uses the keys
        /// Parse expects.
        /// </summary>
        public JsonSerializer ToJsonSerializer() => new JsonSerializer()
            .Add(Name, "Name")
            .Add(PocketIndices, "PocketIndices")
            .Add(Probability, "Probability");

        /// <summary>
        /// Overrides the record's default member listing, so the text form of a starter is its
        /// JSON.
        /// </summary>
        public override string ToString() => this.ToJson();
    }

    /// <summary>
    /// Each key here must stay identical to the one in Parse for a written record to be read back.
    /// </summary>
    public JsonSerializer ToJsonSerializer() => new JsonSerializer()
        .Add(HistoryRecord, "HistoryRecord")
        .Add(ParentHistoryRecord, "ParentHistoryRecord")
        .Add(Nodes, "Nodes")
        .Add(IPPockets, "IPPockets")
        .Add(OOPPockets, "OOPPockets")
        .Add(IPStarters, "IPStarters")
        .Add(OOPStarters, "OOPStarters")
        .Add(IPWeights, "IPWeights")
        .Add(OOPWeights, "OOPWeights")
        .Add(IPEvPre, "IPEvPre")
        .Add(OOPEvPre, "OOPEvPre")
        .Add(IPEvFlop, "IPEvFlop")
        .Add(OOPEvFlop, "OOPEvFlop")
        .Add(IPShifts, "IPShifts")
        .Add(OOPShifts, "OOPShifts")
        .Add(EffectivePrizePool, "EffectivePrizePool");

    /// <summary>
    /// The header is the type name with the history record id in brackets. With 3 nodes the next
    /// line reads "3 nodes". When Nodes is null, Nodes?.Length interpolates as empty, so the line
    /// reads " nodes".
    /// </summary>
    public string ToStringMultilineCompact(string prefix = "")
    {
        var result = MultilineHelper.Create($"{nameof(SolverStaticDto)}[{HistoryRecord.Id}]", prefix);
        result.AddBase($"{Nodes?.Length} nodes");
        DoToStringMultiline(result);
        return result.ToString();
    }
    public string ToStringMultilineFull(string prefix = "") => null;
    /// <summary>
    /// Adds one base line per node and then the shared fields. When Nodes is null no node lines
    /// appear, whereas the compact form still prints its count line.
    /// </summary>
    public string ToStringMultiline(string prefix = "")
    {
        var result = MultilineHelper.Create($"{nameof(SolverStaticDto)}[{HistoryRecord.Id}]", prefix);
        if (Nodes != null)
        {
            foreach (var node in Nodes)
                result.AddBase(node);
        }
        DoToStringMultiline(result);
        return result.ToString();
    }

    /// <summary>
    /// Appends the fields after Nodes in a fixed order for both multiline forms. Arrays go through
    /// AddBase with an explicit label, while DTOs and nullable numbers go through Add without one.
    /// </summary>
    void DoToStringMultiline(MultilineHelper result) => result
        .Add(HistoryRecord)
        .Add(ParentHistoryRecord)
        .AddBase(IPPockets, "IPPockets")
        .AddBase(OOPPockets, "OOPPockets")
        .Add(IPStarters)
        .Add(OOPStarters)
        .AddBase(IPWeights, "IPWeights")
        .AddBase(OOPWeights, "OOPWeights")
        .Add(IPEvPre)
        .Add(OOPEvPre)
        .Add(IPEvFlop)
        .Add(OOPEvFlop)
        .AddBase(IPShifts, "IPShifts")
        .AddBase(OOPShifts, "OOPShifts")
        .Add(EffectivePrizePool);

    /// <summary>
    /// Like the nested record, the text form is the serialized JSON rather than the record's
    /// default member listing.
    /// </summary>
    public override string ToString() => this.ToJson();
}
