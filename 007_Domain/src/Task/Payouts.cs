/*
 * Describes a tournament payout situation around two players: the stacks and bets at their table,
 * stacks at other tables, place prizes and knockout bounties, and which knockout models apply.
 * Validate checks that the record agrees with a SolverTask and with the solver settings.
 * EstimatePrizePool adds up every prize kind that is present, and the With/Is predicates it shares
 * with Validate decide which kinds count. Arrays start empty rather than default, and Validate
 * rejects default arrays.
 */
using System.Collections.Immutable;
using Utilities.Collection;
using Utilities.Common;
using Utilities.Precondition;
using Utilities.Strings;

namespace Domain.Task;

public partial record Payouts : IMultilined
{
    /// <summary>
    /// Seat indices into StacksOnTheTable and BetsOnTheTable for the in-position and
    /// out-of-position player; Validate requires the two to differ.
    /// </summary>
    public Pair<int> Positions { get; init; }

    public ImmutableArrayKey<double> StacksOnTheTable { get; init; } = ImmutableArrayKey<double>.Empty();

    /// <summary>
    /// Empty means the preflop bets are already taken out of StacksOnTheTable. Otherwise it has one
    /// entry per seat, and Validate then expects the stacks from before betting.
    /// </summary>
    public ImmutableArrayKey<double> BetsOnTheTable { get; init; } = ImmutableArrayKey<double>.Empty();

    /// <summary>
    /// Non-empty marks a multi-table tournament (see IsMtt) and adds to the player count used for
    /// flat bounties.
    /// </summary>
    public ImmutableArrayKey<double> StacksOnOtherTables { get; init; } = ImmutableArrayKey<double>.Empty();

    /// <summary>
    /// X players payouts (except eliminated tables).
    /// </summary>
    public ImmutableArrayKey<double> Places { get; init; } = ImmutableArrayKey<double>.Empty();

    /// <summary>
    /// All table knockouts, bounties.
    /// </summary>
    public double? Knockout { get; init; }

    /// <summary>
    /// Per-player bounties; when present, Validate requires one entry for every player on this
    /// table and on other tables.
    /// </summary>
    public ImmutableArrayKey<double> ProgressiveKnockouts { get; init; } = ImmutableArrayKey<double>.Empty();
    public (int first, int last)? KnockoutsPlacesRange { get; init; }

    public KnockoutsModel KnockoutsModel { get; init; }

    public ProgressiveKnockoutsModel ProgressiveKnockoutsModel { get; init; }

    /// <summary>
    /// The table must have between 2 and MaxPlayersOnTable seats and the whole field at most
    /// MaxPlayersOnTournament. A flat knockout must be positive when set, and at least one of
    /// places, a flat knockout or progressive knockouts must be present.
    /// </summary>
    public void Validate(SolverTask task, Settings.RalnonorSettings ralnonorSettings)
    {
        Preconditions.NotNull(Positions, nameof(Positions));
        Preconditions.NotEqual(Positions.IP, Positions.OOP, nameof(Positions) + "." + nameof(Positions.IP));
        Preconditions.False(StacksOnTheTable.IsDefaultOrEmpty, nameof(StacksOnTheTable) + "." + nameof(StacksOnTheTable.IsDefaultOrEmpty));
        Preconditions.False(BetsOnTheTable.IsDefault, nameof(BetsOnTheTable) + "." + nameof(BetsOnTheTable.IsDefault));
        Preconditions.False(StacksOnOtherTables.IsDefault, nameof(StacksOnOtherTables) + "." + nameof(StacksOnOtherTables.IsDefault));
        Preconditions.False(Places.IsDefault, nameof(Places) + "." + nameof(Places.IsDefault));
        Preconditions.False(ProgressiveKnockouts.IsDefault, nameof(ProgressiveKnockouts) + "." + nameof(ProgressiveKnockouts.IsDefault));
        var tableCount = Preconditions.Bounds(StacksOnTheTable.Length, 2, ralnonorSettings.MaxPlayersOnTable, nameof(StacksOnTheTable) + "." + nameof(StacksOnTheTable.Length));
        var totalCount = tableCount + StacksOnOtherTables.Length;
        Preconditions.Bounds(totalCount, 0, ralnonorSettings.MaxPlayersOnTournament, nameof(totalCount));

        if (Knockout.HasValue)
        {
            Preconditions.Positive(Knockout.Value, nameof(Knockout) + "." + nameof(Knockout.Value));
        }

        if (!ProgressiveKnockouts.IsEmpty)
        {
            Preconditions.Equal(ProgressiveKnockouts.Length, totalCount, nameof(ProgressiveKnockouts) + "." + nameof(ProgressiveKnockouts.Length));
        }

        Preconditions.True(WithPlaces() || IsKnockout() || IsProgressiveKnockouts(), nameof(WithPlaces) + "() || " + nameof(IsKnockout) + "() || " + nameof(IsProgressiveKnockouts) + "()");

        // Without bets, the table stacks must equal the task stacks minus the preflop bet within
        // 0.00001; task stacks of 100 with a preflop bet of 2.5 need 97.5.
        if (BetsOnTheTable.IsEmpty)
        {
            Preconditions.CloseTo(StacksOnTheTable[Positions.IP], task.Stacks.IP - task.PreflopBet, 0.00001, nameof(StacksOnTheTable) + "[" + nameof(Positions) + "." + nameof(Positions.IP) + "]");
            Preconditions.CloseTo(StacksOnTheTable[Positions.OOP], task.Stacks.OOP - task.PreflopBet, 0.00001, nameof(StacksOnTheTable) + "[" + nameof(Positions) + "." + nameof(Positions.OOP) + "]");
        }
        else
        {
            // With bets, the two stacks match the task stacks unchanged and both players' bets
            // equal the preflop bet. All bets together must equal two preflop bets plus the dead
            // pot, and every seat's bet must stay strictly below its stack.
            Preconditions.EqualFast(StacksOnTheTable.Length, BetsOnTheTable.Length, nameof(StacksOnTheTable) + "." + nameof(StacksOnTheTable.Length));
            Preconditions.CloseTo(StacksOnTheTable[Positions.IP], task.Stacks.IP, 0.00001, nameof(StacksOnTheTable) + "[" + nameof(Positions) + "." + nameof(Positions.IP) + "]");
            Preconditions.CloseTo(StacksOnTheTable[Positions.OOP], task.Stacks.OOP, 0.00001, nameof(StacksOnTheTable) + "[" + nameof(Positions) + "." + nameof(Positions.OOP) + "]");

            Preconditions.CloseTo(BetsOnTheTable[Positions.IP], task.PreflopBet, 0.00001, nameof(BetsOnTheTable) + "[" + nameof(Positions) + "." + nameof(Positions.IP) + "]");
            Preconditions.CloseTo(BetsOnTheTable[Positions.OOP], task.PreflopBet, 0.00001, nameof(BetsOnTheTable) + "[" + nameof(Positions) + "." + nameof(Positions.OOP) + "]");

            Preconditions.CloseTo(BetsOnTheTable.Sum(), task.PreflopBet * 2 + task.DeadPot, 0.00001, nameof(BetsOnTheTable) + ".Sum()");

            Preconditions.True(BetsOnTheTable.Zip(StacksOnTheTable, (b, s) => b < s).All(d => d),
                nameof(BetsOnTheTable) + ".Zip(" + nameof(StacksOnTheTable) + ", (b, s) => b < s).All(d => d)");
        }
    }

    /// <summary>
    /// Sums the place prizes, one flat bounty for each player across all tables, and the
    /// progressive bounties; places 50, 30 and 20 with six players and a knockout of 10 give 100 +
    /// 60 = 160.
    /// </summary>
    public double EstimatePrizePool()
    {
        var prizePool = 0d;
        if (WithPlaces())
        {
            prizePool += Places.Sum();
        }

        if (IsKnockout())
        {
            prizePool += (StacksOnTheTable.Length + StacksOnOtherTables.Length) * (double)Knockout!;
        }

        if (IsProgressiveKnockouts())
        {
            prizePool += ProgressiveKnockouts.Sum();
        }

        return prizePool;
    }

    /// <summary>
    /// Empty and default arrays both count as absent here, so these checks also work on records
    /// that never went through Validate.
    /// </summary>
    public bool WithPlaces() => !Places.IsDefaultOrEmpty;

    public bool IsKnockout() => Knockout.HasValue;

    public bool IsProgressiveKnockouts() => !ProgressiveKnockouts.IsDefaultOrEmpty;

    public bool IsMtt() => !StacksOnOtherTables.IsDefaultOrEmpty;

    public string ToStringMultiline(string prefix = "")
        => MultilineHelper.Create(this, nameof(Payouts), prefix)
            .AddBase(Positions, nameof(Positions))
            .AddBase(StacksOnTheTable, nameof(StacksOnTheTable))
            .AddBase(BetsOnTheTable, nameof(BetsOnTheTable))
            .AddBase(StacksOnOtherTables, nameof(StacksOnOtherTables))
            .AddBase(Places, nameof(Places))
            .Add(Knockout)
            .AddBase(ProgressiveKnockouts, nameof(ProgressiveKnockouts))
            .Add(KnockoutsPlacesRange)
            .Add(KnockoutsModel)
            .Add(ProgressiveKnockoutsModel)
            .ToString();
}
