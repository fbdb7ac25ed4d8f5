/*
 * Holds a solver task key that bundles the task with optional locks, metadata, history,
 * tournament, blind, batch and tuning values, and reads and writes it as JSON through the
 * project's serializer types. Enhance fills this key's missing values from another key, with this
 * key's values winning, and clears tournament-related fields when the task has no payouts.
 * GetStartingBounty supplies the bounty that Enhance passes into the task merge. Parse,
 * ToJsonSerializer and ToStringMultiline address each property by its nameof name, so renaming a
 * property changes its key.
 */
using Domain.InternalApi.User;
using Domain.Json;
using Utilities.Strings;
namespace Domain.Dto;

public record CompoundTaskKeyDto : IJsonDto<CompoundTaskKeyDto>, IMultilined
{
    public SolverTaskDto Task { get; init; }
    public LockEntryDto[] Locks { get; init; }
    public SolverMetaDto Meta { get; init; }
    public GameHistoryDto GameHistory { get; init; }
    public TournamentDto Tournament { get; init; }
    public BlindStructureDto BlindStructure { get; init; }
    public MttSettingsDto MttSettings { get; init; }
    public BatchMetaDto BatchMeta { get; init; }
    public bool? HasSmallBlind { get; init; }
    public int? Sizing { get; init; }
    public string TargetExploitability { get; init; }
    public bool? TreeEnhancer { get; init; }
    public bool? Pure { get; init; }

    /// <summary>
    /// Returns a copy in which missing values come from compoundTaskKey, and a null argument
    /// returns this instance unchanged. Locks, TreeEnhancer and Pure are absent from the
    /// with-expression, so they always keep this key's values, while BatchMeta is always taken from
    /// the argument, even when that is null.
    /// </summary>
    public CompoundTaskKeyDto Enhance(CompoundTaskKeyDto compoundTaskKey)
    {
        if (compoundTaskKey == null) return this;
        // True when Task is null or its Payouts are null, and then Tournament, BlindStructure,
        // MttSettings, HasSmallBlind and Sizing are set to null instead of being filled from the
        // other key.
        var payoutsRemoved = Task?.Payouts == null;
        // The task merge receives the starting bounty computed from the other key's Tournament, or
        // 1 when that tournament is null or yields no positive bounty.
        return this with
        {
            Task = Task.Merge(compoundTaskKey.Task, (t, e) => t.Enhance(e, GetStartingBounty(compoundTaskKey.Tournament) ?? 1)),
            TargetExploitability = TargetExploitability ?? compoundTaskKey.TargetExploitability,
            Meta = Meta ?? compoundTaskKey.Meta,
            GameHistory = GameHistory ?? compoundTaskKey.GameHistory,
            Tournament = payoutsRemoved ? null : Tournament ?? compoundTaskKey.Tournament,
            BlindStructure = payoutsRemoved ? null : BlindStructure ?? compoundTaskKey.BlindStructure,
            MttSettings = payoutsRemoved ? null : MttSettings ?? compoundTaskKey.MttSettings,
            BatchMeta = compoundTaskKey.BatchMeta,
            HasSmallBlind = payoutsRemoved ? null : HasSmallBlind ?? compoundTaskKey.HasSmallBlind,
            Sizing = payoutsRemoved ? null : Sizing ?? compoundTaskKey.Sizing,
        };
    }

    /// <summary>
    /// Splits the bounty pool, which is the prize pool times the knockout coefficient, evenly over
    /// SngPlayerCount. For example, a prize pool of 600 with coefficient 1 and 6 players gives 100.
    /// The method returns null for a null tournament or when the pool or player count is not
    /// positive, and Enhance then uses 1.
    /// </summary>
    private static double? GetStartingBounty(TournamentDto tournament)
    {
        if (tournament == null) return null;
        var bountyPool = tournament.PrizePool * tournament.KnockoutCoefficient;
        var sngPlayerCount = tournament.SngPlayerCount;
        return bountyPool > 0 && sngPlayerCount > 0 ? bountyPool / sngPlayerCount : null;
    }

    /// <summary>
    /// Only Task is validated, and a null Task passes without any check.
    /// </summary>
    public void Validate()
    {
        Task?.Validate();
    }

    public static CompoundTaskKeyDto Parse(string encoded) => Parse(new JsonDeserializer(encoded));
    public static CompoundTaskKeyDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new CompoundTaskKeyDto
    {
        Task = p.GetDto<SolverTaskDto>(nameof(Task)),
        Locks = p.GetDtoArray<LockEntryDto>(nameof(Locks)),
        Meta = p.GetDto<SolverMetaDto>(nameof(Meta)),
        GameHistory = p.GetDto<GameHistoryDto>(nameof(GameHistory)),
        Tournament = p.GetDto<TournamentDto>(nameof(Tournament)),
        BlindStructure = p.GetDto<BlindStructureDto>(nameof(BlindStructure)),
        MttSettings = p.GetDto<MttSettingsDto>(nameof(MttSettings)),
        BatchMeta = p.GetDto<BatchMetaDto>(nameof(BatchMeta)),
        HasSmallBlind = p.GetBoolNullable(nameof(HasSmallBlind)),
        Sizing = p.GetNumberNullable<int>(nameof(Sizing)),
        TargetExploitability = p.GetString(nameof(TargetExploitability)),
        TreeEnhancer = p.GetBoolNullable(nameof(TreeEnhancer)),
        Pure = p.GetBoolNullable(nameof(Pure)),
    });
    /// <summary>
    /// Each Add result replaces serializer before the next call, so the calls build one result in
    /// this order.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
        var serializer = new JsonSerializer();
        serializer = serializer.Add(Task, nameof(Task));
        serializer = serializer.Add(Locks, nameof(Locks));
        serializer = serializer.Add(Meta, nameof(Meta));
        serializer = serializer.Add(GameHistory, nameof(GameHistory));
        serializer = serializer.Add(Tournament, nameof(Tournament));
        serializer = serializer.Add(BlindStructure, nameof(BlindStructure));
        serializer = serializer.Add(MttSettings, nameof(MttSettings));
        serializer = serializer.Add(BatchMeta, nameof(BatchMeta));
        serializer = serializer.Add(Sizing, nameof(Sizing));
        serializer = serializer.Add(HasSmallBlind, nameof(HasSmallBlind));
        serializer = serializer.Add(TargetExploitability, nameof(TargetExploitability));
        serializer = serializer.Add(TreeEnhancer, nameof(TreeEnhancer));
        serializer = serializer.Add(Pure, nameof(Pure));
        return serializer;
    }
	/// <summary>
	/// The prefix goes to MultilineHelper.Create, and the fields follow the same order as
	/// ToJsonSerializer.
	/// </summary>
	public string ToStringMultiline(string prefix = "") => MultilineHelper.Create(nameof(CompoundTaskKeyDto), prefix)
        .Add(Task, nameof(Task))
        .Add(Locks, nameof(Locks))
        .Add(Meta, nameof(Meta))
        .Add(GameHistory, nameof(GameHistory))
        .Add(Tournament, nameof(Tournament))
        .Add(BlindStructure, nameof(BlindStructure))
        .Add(MttSettings, nameof(MttSettings))
        .Add(BatchMeta, nameof(BatchMeta))
        .Add(Sizing, nameof(Sizing))
        .Add(HasSmallBlind, nameof(HasSmallBlind))
        .Add(TargetExploitability, nameof(TargetExploitability))
        .Add(TreeEnhancer, nameof(TreeEnhancer))
        .Add(Pure, nameof(Pure))
        .ToString();
	public override string ToString() => this.ToJson();
}
