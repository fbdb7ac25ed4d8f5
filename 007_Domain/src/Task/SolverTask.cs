/*
 * Holds every input of one solver task as an immutable record: stacks, flop, raise rules, all-in
 * thresholds, ranges, tree lines and modifications, and optional payouts, rake, roots, control and
 * prize pool. Instances come from a private constructor that assigns values without checking them,
 * so callers run Validate to enforce the invariants against the given settings. ToBuilder copies
 * the values out for editing, and Parse decodes an encoded string through SolverTaskDto. Equality
 * and hashing are written by hand so that collection members compare by their elements, and three
 * text forms render the task for logs and debugging.
 */
using System.Collections.Immutable;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using Domain.Dto;
using Domain.Settings;
using Utilities.Comparator.Equality;
using Utilities.Common;
using Utilities.Precondition;
using Utilities.Strings;

namespace Domain.Task;

public partial record SolverTask : IMultilined, IEquatable<SolverTask>
{
    /// <summary>
    /// Hidden from debugger variable views, as is every property below. Validate requires both IP
    /// and OOP stacks to be positive and each to be at least PreflopBet.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Pair<double> Stacks { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public string Flop { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ImmutableArray<RaiseRule> Rules { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Pair<double> ExtraAllinPotForBetThreshold { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool NoDonkAfterCall { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ImmutableArray<string> Lines { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ImmutableArray<TreeModification> Modifications { get; init; }

    /// <summary>
    /// Optional; when present Validate requires it to be positive, and null skips that check.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int? PushFoldLimit { get; init; }

    /// <summary>
    /// Validate keeps this between 0.4 and 1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public double AllinThreshold { get; init; }

    /// <summary>
    /// When set, Validate bounds each side separately to 0.4..1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Pair<double> RaiseAllinThreshold { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Pair<double> BetAllinThreshold { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool BetsRounding { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public double PreflopBet { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public double DeadPot { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public string IPRange { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public string OOPRange { get; init; }

    /// <summary>
    /// Validate rejects a task that sets both Payouts and Rake, so at most one of them is present
    /// on a valid task.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Payouts? Payouts { get; init; }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Rake? Rake { get; init; }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Roots? Roots { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public SolverControl? Control { get; init; }

    /// <summary>
    /// Only checked when Payouts is also set, against the prize pool that Payouts estimates.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public double? EffectivePrizePool { get; init; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Version { get; init; }

    /// <summary>
    /// Assigns each argument to its property one to one, with no checks. Invariants hold only after
    /// Validate has passed.
    /// </summary>
    private SolverTask(Pair<double> stacks, string flop, ImmutableArray<RaiseRule> rules, Pair<double> extraAllinPotForBetThreshold, bool noDonkAfterCall, ImmutableArray<string> lines, ImmutableArray<TreeModification> modifications, int? pushFoldLimit, double allinThreshold, Pair<double> raiseAllinThreshold, Pair<double> betAllinThreshold, bool betsRounding, double preflopBet, double deadPot, string ipRange, string oopRange, Payouts? payouts, Rake? rake, Roots? roots, SolverControl? control, double? effectivePrizePool, int version)
    {
        Modifications = modifications;
        Stacks = stacks;
        Flop = flop;
        Rules = rules;
        ExtraAllinPotForBetThreshold = extraAllinPotForBetThreshold;
        NoDonkAfterCall = noDonkAfterCall;
        Lines = lines;
        PushFoldLimit = pushFoldLimit;
        AllinThreshold = allinThreshold;
        RaiseAllinThreshold = raiseAllinThreshold;
        BetAllinThreshold = betAllinThreshold;
        BetsRounding = betsRounding;
        PreflopBet = preflopBet;
        DeadPot = deadPot;
        IPRange = ipRange;
        OOPRange = oopRange;
        Payouts = payouts;
        Rake = rake;
        Roots = roots;
        Control = control;
        EffectivePrizePool = effectivePrizePool;
        Version = version;
    }

    /// <summary>
    /// ToList and ToArray give the builder new mutable collections, so edits made through it never
    /// reach this instance. Reference members such as Payouts, Rake, Roots and Control are handed
    /// over as the same objects.
    /// </summary>
    public Builder ToBuilder() => new Builder
    {
        Stacks = Stacks.ToArray(),
        Flop = Flop,
        Rules = Rules.ToList(),
        ExtraAllinPotForBetThreshold = ExtraAllinPotForBetThreshold,
        NoDonkAfterCall = NoDonkAfterCall,
        Lines = Lines.ToList(),
        Modifications = Modifications.ToList(),
        PushFoldLimit = PushFoldLimit,
        AllinThreshold = AllinThreshold,
        RaiseAllinThreshold = RaiseAllinThreshold,
        BetAllinThreshold = BetAllinThreshold,
        BetsRounding = BetsRounding,
        PreflopBet = PreflopBet,
        DeadPot = DeadPot,
        IPRange = IPRange,
        OOPRange = OOPRange,
        Payouts = Payouts,
        Rake = Rake,
        Roots = Roots,
        Control = Control,
        EffectivePrizePool = EffectivePrizePool,
        Version = Version
    };
    
    /// <summary>
    /// Two stages: the string is decoded into a DTO, then converted with strict mode on. A failure
    /// in either stage propagates to the caller.
    /// </summary>
    public static SolverTask Parse(string encoded) => SolverTaskDto.Parse(encoded).FromDto(strict: true);
    
    /// <summary>
    /// Runs the checks in a fixed order through Preconditions and returns nothing. A task that
    /// passes keeps the invariants noted on the properties.
    /// </summary>
    public void Validate(RalnonorSettings ralnonorSettings)
    {
        Preconditions.NotNull(Flop, nameof(Flop));
        Preconditions.NotNull(Stacks, nameof(Stacks));
        Preconditions.Positive(Stacks.IP, "Stacks.IP");
        Preconditions.Positive(Stacks.OOP, "Stacks.OOP");

        if (PushFoldLimit is { } pushFoldLimit)
            Preconditions.Positive(pushFoldLimit, nameof(pushFoldLimit));
        
        Preconditions.Bounds(AllinThreshold, 0.4, 1d, nameof(AllinThreshold));
        Preconditions.Positive(PreflopBet, nameof(PreflopBet));
        Preconditions.NotNegative(DeadPot, nameof(DeadPot));
        Preconditions.NotNull(IPRange, nameof(IPRange));
        Preconditions.NotNull(OOPRange, nameof(OOPRange));
        // A default ImmutableArray has no backing array, and enumerating it fails. These checks
        // catch that before ToBuilder, Equals or the text methods enumerate the arrays.
        Preconditions.False(Modifications.IsDefault, "Modifications.IsDefault");
        Preconditions.NotNull(Stacks, nameof(Stacks));
        Preconditions.False(Rules.IsDefault, "Rules.IsDefault");
        Preconditions.False(Lines.IsDefault, "Lines.IsDefault");
        // Compares each stack with PreflopBet. For example, PreflopBet 2.5 with stacks IP 100 and
        // OOP 2 fails on the OOP side.
        Preconditions.All(
            Stacks, 
            s => s >= this.PreflopBet, 
            nameof(Stacks));

        if (RaiseAllinThreshold != null)
        {
            Preconditions.Bounds(RaiseAllinThreshold.IP, 0.4, 1, "RaiseAllinThreshold.IP");
            Preconditions.Bounds(RaiseAllinThreshold.OOP, 0.4, 1, "RaiseAllinThreshold.OOP");
        }
        
        // Fails only when both are non-null, so a task may carry payouts, rake or neither.
        Preconditions.False(
            this.Payouts != null && this.Rake != null,
            nameof(this.Payouts) + " is not null && " + nameof(this.Rake) + " is not null"
        );
        
        // Payouts checks itself against this whole task and the settings, before the prize pool
        // comparison below uses it.
        Payouts?.Validate(this, ralnonorSettings);
        if (this.EffectivePrizePool is { } effectivePrizePool &&
            this.Payouts is { } payouts)
        {
            // Allows the effective pool to sit below the estimate by 1% of the pool, or 1e-5 when
            // that is larger. Pool 1000 with estimate 1008 gives a minimum of 998 and passes.
            // Estimate 1011 gives a minimum of 1001 and fails.
            Preconditions.NotLower(
                effectivePrizePool, 
                payouts.EstimatePrizePool() - Math.Max(1e-5, effectivePrizePool*0.01),
                nameof(effectivePrizePool)
            );
        }
    }

    /// <summary>
    /// Replaces the record's generated equality. Rules, Lines and Modifications are compared
    /// element by element through EqualsHelper rather than by array identity. Doubles use ==, so a
    /// NaN field makes two otherwise equal tasks unequal. A new property must be added here, in
    /// GetHashCode, ToBuilder and the constructor to keep them consistent.
    /// </summary>
    public virtual bool Equals(SolverTask? other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        return Equals(Stacks, other.Stacks) && Flop == other.Flop &&
            EqualsHelper.EqualList(Rules, other.Rules) &&
            Equals(ExtraAllinPotForBetThreshold, other.ExtraAllinPotForBetThreshold) &&
            NoDonkAfterCall == other.NoDonkAfterCall && EqualsHelper.EqualList(Lines, other.Lines) &&
            EqualsHelper.EqualList(Modifications, other.Modifications) && PushFoldLimit == other.PushFoldLimit &&
            AllinThreshold == other.AllinThreshold && Equals(RaiseAllinThreshold, other.RaiseAllinThreshold) &&
            Equals(BetAllinThreshold, other.BetAllinThreshold) && BetsRounding == other.BetsRounding &&
            PreflopBet == other.PreflopBet && DeadPot == other.DeadPot && IPRange == other.IPRange &&
            OOPRange == other.OOPRange && Equals(Payouts, other.Payouts) && Equals(Rake, other.Rake) && Equals(Roots, other.Roots) &&
            Equals(Control, other.Control) && Equals(EffectivePrizePool, other.EffectivePrizePool) &&
            Equals(Version, other.Version);
    }

    /// <summary>
    /// Must agree with Equals: the collection members are hashed over their elements, so two tasks
    /// with equal contents in separate arrays get the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(EqualsHelper.GetHashCodeEnumerable(Stacks));
        hashCode.Add(Flop);
        hashCode.Add(EqualsHelper.GetHashCodeEnumerable(Rules));
        hashCode.Add(ExtraAllinPotForBetThreshold);
        hashCode.Add(NoDonkAfterCall);
        hashCode.Add(EqualsHelper.GetHashCodeEnumerable(Lines));
        hashCode.Add(EqualsHelper.GetHashCodeEnumerable(Modifications));
        hashCode.Add(PushFoldLimit);
        hashCode.Add(AllinThreshold);
        hashCode.Add(RaiseAllinThreshold);
        hashCode.Add(BetAllinThreshold);
        hashCode.Add(BetsRounding);
        hashCode.Add(PreflopBet);
        hashCode.Add(DeadPot);
        hashCode.Add(IPRange);
        hashCode.Add(OOPRange);
        hashCode.Add(Payouts);
        hashCode.Add(Rake);
        hashCode.Add(Roots);
        hashCode.Add(Control);
        hashCode.Add(EffectivePrizePool);
        hashCode.Add(Version);
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// Writes one member per line after the given prefix. The order is not the declaration order.
    /// Stacks is rendered in compact enumerable form through the supplied formatter.
    /// </summary>
    public string ToStringMultiline(string prefix = "") => MultilineHelper.Create(nameof(SolverTask), prefix)
        .AddBase(this.Stacks, nameof(Stacks), null,
            s => s.ToStringEnumerableCompact()
        )
        .Add(Flop, nameof(Flop))
        .Add(PushFoldLimit, nameof(PushFoldLimit))
        .Add(AllinThreshold, nameof(AllinThreshold))
        .AddBase(RaiseAllinThreshold, nameof(RaiseAllinThreshold))
        .AddBase(BetAllinThreshold, nameof(BetAllinThreshold))
        .Add(BetsRounding, nameof(BetsRounding))
        .Add(PreflopBet, nameof(PreflopBet))
        .Add(DeadPot, nameof(DeadPot))
        .Add(IPRange, nameof(IPRange))
        .Add(OOPRange, nameof(OOPRange))
        .Add(Rules.ToStringEnumerable(), nameof(Rules))
        .AddBase(ExtraAllinPotForBetThreshold, nameof(ExtraAllinPotForBetThreshold))
        .AddBase(NoDonkAfterCall, nameof(NoDonkAfterCall))
        .Add(Lines, nameof(Lines))
        .Add(Modifications, nameof(Modifications))
        .Add(Payouts, nameof(Payouts))
        .Add(Rake, nameof(Rake))
        .Add(Roots, nameof(Roots))
        .Add(Control, nameof(Control))
        .Add(EffectivePrizePool, nameof(EffectivePrizePool))
        .Add(Version, nameof(Version))
        .ToString();

    /// <summary>
    /// Single-line form. Flop, Stacks, Rules, Lines and Modifications are written as bare values
    /// without labels, and the four optional objects go through AddValueOptional.
    /// </summary>
    public override string ToString() => ToStringHelper.Create(nameof(SolverTask))
        .Add(IPRange, nameof(IPRange))
        .Add(OOPRange, nameof(OOPRange))
        .AddValue(Flop)
        .AddValue(Stacks.ToStringEnumerable())
        .Add(PushFoldLimit, nameof(PushFoldLimit))
        .Add(AllinThreshold, nameof(AllinThreshold))
        .Add(RaiseAllinThreshold, nameof(RaiseAllinThreshold))
        .Add(BetAllinThreshold, nameof(BetAllinThreshold))
        .Add(BetsRounding, nameof(BetsRounding))
        .Add(PreflopBet, nameof(PreflopBet))
        .Add(DeadPot, nameof(DeadPot))
        .AddValue(Rules.ToStringEnumerable())
        .Add(ExtraAllinPotForBetThreshold, nameof(ExtraAllinPotForBetThreshold))
        .Add(NoDonkAfterCall, nameof(NoDonkAfterCall))
        .AddValue(Lines.ToStringEnumerable())
        .AddValue(Modifications.ToStringEnumerable())
        .AddValueOptional(Payouts)
        .AddValueOptional(Rake)
        .AddValueOptional(Roots)
        .AddValueOptional(Control)
        .Add(EffectivePrizePool, nameof(EffectivePrizePool))
        .Add(Version, nameof(Version))
        .ToString();

    /// <summary>
    /// Writes every member as "Name = value", separated by commas, in declaration order.
    /// EnsureSufficientExecutionStack throws InsufficientExecutionStackException instead of
    /// overflowing the stack when printing nested objects recurses too deep. Returning true tells
    /// the record printing machinery that members were written.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Stacks = ");
        builder.Append(Stacks);
        builder.Append(", Flop = ");
        builder.Append(Flop);
        builder.Append(", Rules = ");
        builder.Append(Rules.ToString());
        builder.Append(", ExtraAllinPotForBetThreshold = ");
        builder.Append(ExtraAllinPotForBetThreshold);
        builder.Append(", NoDonkAfterCall = ");
        builder.Append(NoDonkAfterCall.ToString());
        builder.Append(", Lines = ");
        builder.Append(Lines.ToString());
        builder.Append(", Modifications = ");
        builder.Append(Modifications.ToString());
        builder.Append(", PushFoldLimit = ");
        builder.Append(PushFoldLimit.ToString());
        builder.Append(", AllinThreshold = ");
        builder.Append(AllinThreshold.ToString());
        builder.Append(", RaiseAllinThreshold = ");
        builder.Append(RaiseAllinThreshold);
        builder.Append(", BetAllinThreshold = ");
        builder.Append(BetAllinThreshold);
        builder.Append(", BetsRounding = ");
        builder.Append(BetsRounding.ToString());
        builder.Append(", PreflopBet = ");
        builder.Append(PreflopBet.ToString());
        builder.Append(", DeadPot = ");
        builder.Append(DeadPot.ToString());
        builder.Append(", IPRange = ");
        builder.Append(IPRange);
        builder.Append(", OOPRange = ");
        builder.Append(OOPRange);
        builder.Append(", Payouts = ");
        builder.Append(Payouts);
        builder.Append(", Rake = ");
        builder.Append(Rake);
        builder.Append(", Roots = ");
        builder.Append(Roots);
        builder.Append(", Control = ");
        builder.Append(Control);
        builder.Append(", EffectivePrizePool = ");
        builder.Append(EffectivePrizePool.ToString());
        builder.Append(", Version = ");
        builder.Append(Version.ToString());
        return true;
    }
}
