/*
 * Defines a solver task's settings as an immutable record, plus a small record for tree
 * modifications, both readable from and writable to JSON under their property names. Enhance
 * builds a copy that fills unset settings from a second task. It applies prize-payout rules:
 * payouts force bet rounding on, and they decide whether rake or the effective prize pool is kept.
 * Validate checks the invariants that those rules produce. Parse and ToJsonSerializer use the same
 * keys, so a task round-trips through JSON, while ToStringMultiline gives a labelled text dump.
 */
using Domain.Json;
using Utilities.Precondition;
using Utilities.Collection;
using Utilities.Strings;

namespace Domain.Dto;

public record SolverTaskDto : IJsonDto<SolverTaskDto>, IMultilined
{
    /// <summary>
    /// Enhance never fills this or StacksArray from the other task; they keep whatever this
    /// instance holds.
    /// </summary>
    public double? Stacks { get; init; }
    public double[] StacksArray { get; init; }
    public string Flop { get; init; }
    public RaiseRuleDto[] Rules { get; init; }
    public PairDoubleDto ExtraAllinPotForBetThreshold { get; init; }
    public bool? NoDonkAfterCall { get; init; }
    public string[] Lines { get; init; }
    public TreeModificationDto[] Modifications { get; init; }
    public int? PushFoldLimit { get; init; }
    public double? AllinThreshold { get; init; }
    public PairDoubleDto RaiseAllinThreshold { get; init; }
    public PairDoubleDto BetAllinThreshold { get; init; }
    /// <summary>
    /// Validate requires this to be true whenever Payouts is set, and Enhance forces it to true in
    /// that case.
    /// </summary>
    public bool? BetsRounding { get; init; }
    public double? PreflopBet { get; init; }
    public double? DeadPot { get; init; }
    public string IPRange { get; init; }
    public string OOPRange { get; init; }
    public PayoutsDto Payouts { get; init; }
    /// <summary>
    /// Enhance drops this whenever Payouts is set, so rake and payouts never both survive a merge.
    /// </summary>
    public RakeDto Rake { get; init; }
    public RootsDto Roots { get; init; }
    public SolverControlDto Control { get; init; }
    /// <summary>
    /// Enhance keeps this only when Payouts is set and nulls it otherwise.
    /// </summary>
    public double? EffectivePrizePool { get; init; }
    public int? Version { get; init; }

    /// <summary>
    /// Own non-null values win, and null ones take the other task's value. Fields left out of the
    /// with-expression (stacks, flop, lines, modifications, preflop bet, dead pot, roots, control)
    /// are copied from this unchanged.
    /// </summary>
    public SolverTaskDto Enhance(SolverTaskDto task, double? bounty = null)
    {
        // With no other task to draw on, the instance is returned as is rather than copied.
        if (task is null) return this;

        // Only this instance's Payouts counts here, so the other task's payouts never switch on
        // the prize rules.
        var payoutsPrized = Payouts is not null;

        // Example: this.Payouts is null, this.Rake is null and task.Rake is R, so Rake becomes R
        // and EffectivePrizePool becomes null. If this.Payouts is set, Rake is null even when
        // this.Rake was set, and BetsRounding is true.
        return this with
        {
            IPRange = IPRange ?? task.IPRange,
            OOPRange = OOPRange ?? task.OOPRange,
            Rules = Rules.IsNullOrEmpty() ? task.Rules : Rules,
            ExtraAllinPotForBetThreshold = ExtraAllinPotForBetThreshold ?? task.ExtraAllinPotForBetThreshold,
            NoDonkAfterCall = NoDonkAfterCall ?? task.NoDonkAfterCall,
            PushFoldLimit = PushFoldLimit ?? task.PushFoldLimit,
            AllinThreshold = AllinThreshold ?? task.AllinThreshold,
            RaiseAllinThreshold = RaiseAllinThreshold ?? task.RaiseAllinThreshold,
            BetAllinThreshold = BetAllinThreshold ?? task.BetAllinThreshold,
            BetsRounding = payoutsPrized ? true : BetsRounding ?? task.BetsRounding,
            Payouts = Payouts?.Merge(task.Payouts, (p, e) => p.Enhance(e, bounty), p => p.IsEmpty()),
            Rake = payoutsPrized ? null : Rake ?? task.Rake,
            EffectivePrizePool = payoutsPrized ? EffectivePrizePool ?? task.EffectivePrizePool : null,
            Version = Version ?? task.Version
        };
    }
    
    /// <summary>
    /// Each condition is checked through Preconditions.True, with the condition's own text as the
    /// message.
    /// </summary>
    public void Validate()
    {
        Preconditions.True(Payouts is null || BetsRounding is true, "Payouts is null || BetsRounding is true");

        var inputId = Roots?.InputId;
        // The input/output check runs only when both ids are present; a missing one skips it.
        if (inputId is not null && Roots?.OutputId is {} outputId)
        {
            Preconditions.True(outputId.Contains(inputId), "outputId.Contains(inputId)");
        }
        
        Payouts?.Validate();
    }
    
    /// <summary>
    /// The JSON keys are the literal property names, the same strings that ToJsonSerializer writes
    /// through nameof, so serialized tasks parse back field for field.
    /// </summary>
    public static SolverTaskDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new SolverTaskDto
    {
        Stacks = p.GetNumberNullable<double>("Stacks"),
        StacksArray = p.GetNumberArray<double>("StacksArray"),
        Flop = p.GetString("Flop"),
        Rules = p.GetDtoArray<RaiseRuleDto>("Rules"),
        ExtraAllinPotForBetThreshold = p.GetDto<PairDoubleDto>("ExtraAllinPotForBetThreshold"),
        NoDonkAfterCall = p.GetBoolNullable("NoDonkAfterCall"),
        Lines = p.GetStringArray("Lines"),
        Modifications = p.GetDtoArray<TreeModificationDto>("Modifications"),
        PushFoldLimit = p.GetNumberNullable<int>("PushFoldLimit"),
        AllinThreshold = p.GetNumberNullable<double>("AllinThreshold"),
        RaiseAllinThreshold = p.GetDto<PairDoubleDto>("RaiseAllinThreshold"),
        BetAllinThreshold = p.GetDto<PairDoubleDto>("BetAllinThreshold"),
        BetsRounding = p.GetBoolNullable("BetsRounding"),
        PreflopBet = p.GetNumberNullable<double>("PreflopBet"),
        DeadPot = p.GetNumberNullable<double>("DeadPot"),
        IPRange = p.GetString("IPRange"),
        OOPRange = p.GetString("OOPRange"),
        Payouts = p.GetDto<PayoutsDto>("Payouts"),
        Rake = p.GetDto<RakeDto>("Rake"),
        Roots = p.GetDto<RootsDto>("Roots"),
        Control = p.GetDto<SolverControlDto>("Control"),
        EffectivePrizePool = p.GetNumberNullable<double>("EffectivePrizePool"),
        Version = p.GetNumberNullable<int>("Version")
    });

    /// <summary>
    /// Each Add result is reassigned to result, so every step builds on the previous one. The write
    /// order matches the property declarations.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
        var result = new JsonSerializer();

        result = result.Add(Stacks, nameof(Stacks));
        result = result.Add(StacksArray, nameof(StacksArray));
        result = result.Add(Flop, nameof(Flop));
        result = result.Add(Rules, nameof(Rules));
        result = result.Add(ExtraAllinPotForBetThreshold, nameof(ExtraAllinPotForBetThreshold));
        result = result.Add(NoDonkAfterCall, nameof(NoDonkAfterCall));
        result = result.Add(Lines, nameof(Lines));
        result = result.Add(Modifications, nameof(Modifications));
        result = result.Add(PushFoldLimit, nameof(PushFoldLimit));
        result = result.Add(AllinThreshold, nameof(AllinThreshold));
        result = result.Add(RaiseAllinThreshold, nameof(RaiseAllinThreshold));
        result = result.Add(BetAllinThreshold, nameof(BetAllinThreshold));
        result = result.Add(BetsRounding, nameof(BetsRounding));
        result = result.Add(PreflopBet, nameof(PreflopBet));
        result = result.Add(DeadPot, nameof(DeadPot));
        result = result.Add(IPRange, nameof(IPRange));
        result = result.Add(OOPRange, nameof(OOPRange));
        result = result.Add(Payouts, nameof(Payouts));
        result = result.Add(Rake, nameof(Rake));
        result = result.Add(Roots, nameof(Roots));
        result = result.Add(Control, nameof(Control));
        result = result.Add(EffectivePrizePool, nameof(EffectivePrizePool));
        result = result.Add(Version, nameof(Version));

        return result;
    }
    
    /// <summary>
    /// The field order here differs from the JSON order, for example Rules comes after the ranges.
    /// StacksArray goes through AddBase rather than Add.
    /// </summary>
    public string ToStringMultiline(string prefix = "") => MultilineHelper.Create(nameof(SolverTaskDto), prefix).
        Add(Stacks, nameof(Stacks)).
        AddBase(StacksArray, nameof(StacksArray)).
        Add(Flop, nameof(Flop)).
        Add(PushFoldLimit, nameof(PushFoldLimit)).
        Add(AllinThreshold, nameof(AllinThreshold)).
        Add(RaiseAllinThreshold, nameof(RaiseAllinThreshold)).
        Add(BetAllinThreshold, nameof(BetAllinThreshold)).
        Add(BetsRounding, nameof(BetsRounding)).
        Add(PreflopBet, nameof(PreflopBet)).
        Add(DeadPot, nameof(DeadPot)).
        Add(IPRange, nameof(IPRange)).
        Add(OOPRange, nameof(OOPRange)).
        Add(Rules, nameof(Rules)).
        Add(ExtraAllinPotForBetThreshold, nameof(ExtraAllinPotForBetThreshold)).
        Add(NoDonkAfterCall, nameof(NoDonkAfterCall)).
        Add(Lines, nameof(Lines)).
        Add(Modifications, nameof(Modifications)).
        Add(Payouts, nameof(Payouts)).
        Add(Rake, nameof(Rake)).
        Add(Roots, nameof(Roots)).
        Add(Control, nameof(Control)).
        Add(EffectivePrizePool, nameof(EffectivePrizePool)).
        Add(Version, nameof(Version)).
        ToString();
    
    /// <summary>
    /// ToString yields the JSON text, so logged tasks read the same as serialized ones.
    /// </summary>
    public override string ToString() => this.ToJson();
}

/// <summary>
/// Holds one tree modification as three strings (operation, node id, action), parsed and written
/// under those property names, with ToString giving JSON.
/// </summary>
public record TreeModificationDto : IJsonDto<TreeModificationDto>
{
    public string Operation { get; init; }
    public string NodeId { get; init; }
    public string Action { get; init; }

    public static TreeModificationDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new TreeModificationDto
    {
        Operation = p.GetString("Operation"),
        NodeId = p.GetString("NodeId"),
        Action = p.GetString("Action")
    });

    /// <summary>
    /// Same pattern as the task serializer: each Add result is reassigned so all three fields end
    /// up in the returned serializer.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
        var result = new JsonSerializer();

        result = result.Add(Operation, nameof(Operation));
        result = result.Add(NodeId, nameof(NodeId));
        result = result.Add(Action, nameof(Action));

        return result;
    }
    
    public override string ToString() => this.ToJson();
}
