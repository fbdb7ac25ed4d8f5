/*
 * Collects the settings of a SolverTask in mutable properties, which are set directly or through
 * the chainable With methods, then turns them into the record. Build needs Stacks and PreflopBet
 * set and otherwise defaults only AllinThreshold to 1 and BetsRounding to true. SmartBuild fills
 * every missing value with a sample spot. WithPayouts reads Stacks and PreflopBet, so set those
 * before calling it.
 */
using System.Collections.Immutable;
using Domain.Dto;
using Domain.Json;
using Domain.Settings;
using static Domain.Task.PokerDomain;
using Utilities.Collection;
using Utilities.Comparator.Equality;
using Utilities.Common;
using Utilities.Precondition;
using Utilities.Strings;

namespace Domain.Task;

public partial record SolverTask
{
    public class Builder
    {
        /// <summary>
        /// WithPayouts treats index 0 as the IP stack and index 1 as the OOP stack.
        /// </summary>
        public double[] Stacks { get; set; }

        public string Flop { get; set; }

        public List<RaiseRule> Rules { get; set; } = new();

        public Pair<double> ExtraAllinPotForBetThreshold { get; set; }

        public bool NoDonkAfterCall { get; set; }

        public List<string> Lines { get; set; } = new();

        public List<TreeModification> Modifications { get; set; } = new();

        /// <summary>
        /// Defaults to 10; both build methods pass a null limit through unchanged.
        /// </summary>
        public int? PushFoldLimit { get; set; } = 10;

        public double? AllinThreshold { get; set; }

        public Pair<double> RaiseAllinThreshold { get; set; }

        public Pair<double> BetAllinThreshold { get; set; }

        public bool? BetsRounding { get; set; }

        /// <summary>
        /// Build reads PreflopBet.Value, so a null value makes Build throw an
        /// InvalidOperationException; SmartBuild uses 100 instead.
        /// </summary>
        public double? PreflopBet { get; set; }

        public double DeadPot { get; set; }

        public string IPRange { get; set; }

        public string OOPRange { get; set; }

        public Payouts? Payouts { get; set; }
        
        public Rake? Rake { get; set; }
        
        public Roots? Roots { get; set; }

        public SolverControl? Control { get; set; }

        /// <summary>
        /// Init-only, so it can be set only in an object initializer and not by the chainable
        /// methods.
        /// </summary>
        public double? EffectivePrizePool { get; init; }
        
        public int Version { get; set; }

        /// <summary>
        /// Fails through Preconditions.NotNull when Stacks is null and throws on a null PreflopBet.
        /// Flop, ranges, payouts, rake, roots and control pass through as they are, even when null.
        /// </summary>
        public SolverTask Build() =>
            new
            (
                stacks: Pair.Create<double>(Preconditions.NotNull(Stacks, nameof(Stacks))),
                flop: Flop,
                rules: Rules.ToImmutableArraySafe(),
                extraAllinPotForBetThreshold: ExtraAllinPotForBetThreshold,
                noDonkAfterCall: NoDonkAfterCall,
                lines: Lines.ToImmutableArraySafe(),
                modifications: Modifications.ToImmutableArraySafe(),
                pushFoldLimit: PushFoldLimit,
                allinThreshold: AllinThreshold ?? 1,
                raiseAllinThreshold: RaiseAllinThreshold,
                betAllinThreshold: BetAllinThreshold,
                betsRounding: BetsRounding ?? true,
                preflopBet: PreflopBet!.Value,
                deadPot: DeadPot,
                ipRange: IPRange,
                oopRange: OOPRange, 
                payouts: Payouts, 
                rake: Rake,
                roots: Roots,
                control: Control,
                effectivePrizePool: EffectivePrizePool,
                version: Version
            );

        public SolverTask SmartBuild()
        {
            // When Rules is empty, the default 60% rule is added to the builder's own list, so it
            // stays in Rules after the call.
            var rules = Rules ?? new List<RaiseRule>();
            if (rules.Count == 0)
                rules.Add(RaiseRule.Create(raise: new[] { "60%" }));

            // Sample defaults: a 1000/1000 stack on AcKs9d, IP range QQ+ against OOP range JJ+,
            // and a preflop bet of 100.
            return new
            (
                stacks: Pair.Create<double>(Stacks ?? new[] { 1000.0, 1000 }),
                flop: Flop ?? "AcKs9d",
                rules: rules.ToImmutableArray(),
                extraAllinPotForBetThreshold: ExtraAllinPotForBetThreshold,
                noDonkAfterCall: NoDonkAfterCall,
                lines: Lines?.ToImmutableArray() ?? ImmutableArray<string>.Empty,
                modifications: Modifications?.ToImmutableArray() ?? ImmutableArray<TreeModification>.Empty,
                pushFoldLimit: PushFoldLimit,
                allinThreshold: AllinThreshold ?? 1,
                raiseAllinThreshold: RaiseAllinThreshold,
                betAllinThreshold: BetAllinThreshold,
                betsRounding: BetsRounding ?? true,
                preflopBet: PreflopBet ?? 100,
                deadPot: DeadPot,
                ipRange: IPRange ?? "QQ+",
                oopRange: OOPRange ?? "JJ+",
                payouts: Payouts, 
                rake: Rake, 
                roots: Roots,
                control: Control,
                effectivePrizePool: EffectivePrizePool,
                version: Version
            );
        }

        #region DSL

        /// <summary>
        /// Each method below changes the builder and returns it, so calls can be chained before a
        /// build.
        /// </summary>
        public Builder WithFlop(string flop)
        {
            Flop = flop;
            return this;
        }

        /// <summary>
        /// Gives both players the same stack.
        /// </summary>
        public Builder WithStacks(double stacks)
        {
            Stacks = new[] { stacks, stacks };
            return this;
        }

        /// <summary>
        /// Ranges equal on flop 20-13bb Spin and Go
        /// </summary>
        public Builder WithRanges20_13()
        {
            IPRange = "33+,A4+,A3s,A2s,KQ,KJs,KTs";
            OOPRange = "44+,A9+,A8s,A7s,A5s,KJs+";
            return this;
        }

        /// <summary>
        /// Ranges equal on flop 50-40bb Spin and Go
        /// </summary>
        public Builder WithRanges50_40()
        {
            IPRange =
                "22+,A2+,K2+,Q5+,Q4s-Q2s,J8+,J7s-J5s,T9,T8s,T7s,98s";
            OOPRange =
                "22+,A2+,K3+,K2s,Q9+,Q8s-Q5s,JT,J9s,J8s,T9s";
            return this;
        }
        
        /// <summary>
        /// Ranges equal on flop 100-90bb Spin and Go
        /// </summary>
        public Builder WithRanges100_90()
        {
            IPRange =
                "22+,A2+,K2+,Q2+,J2+,T2+,92+,82+,72+,62+,52+,42+,32";
            OOPRange =
                "22+,A2+,K2+,Q2+,J2+,T2+,92+,84+,83s,82s,74+,73s,72s,64+,63s,62s,54,53s,52s,43s";
            return this;
        }

        /// <summary>
        /// Support donks in oop on flop
        /// </summary>
        public Builder WithWideDonk()
        {
            // Both rules are inserted at index 0, so the later OOP flop bet rule ends up first.
            // Rules then starts [OOP sizes, 60%, earlier rules…].
            Rules.Insert(0, RaiseRule.Create(raise: new[] { "60%" }));
            Rules.Insert(0, RaiseRule.Create(
                raise: new[] { "33%", "50%", "66%", "100%", "125%" },
                player: RaiseRule.PlayerFilter.OOP,
                state: RaiseRule.StateFilter.Bet,
                phase: Phase.Flop
            ));
            return this;
        }

        public Builder WithRulesMapper(Func<RaiseRule, RaiseRule> mapper)
        {
            // Replaces Rules with a new list of mapped rules; the old list object is not changed.
            Rules = Rules.Select(mapper).ToList();
            return this;
        }

        /// <summary>
        /// Sets Raise to the mode's code on every flop Bet rule for the given owner; a null owner
        /// matches such rules for any player. When none match, a new rule is put first.
        /// </summary>
        public Builder WithRuleAuto(TreeEnhancerMode mode, Owner? owner = null)
        {
            // ToList inside WithRulesMapper runs the lambda before the check below, so updated is
            // already final when it is read.
            var updated = false;
            WithRulesMapper(r =>
            {
                if (r is
                    {
                        Phase: Phase.Flop, State: RaiseRule.StateFilter.Bet
                    } && owner switch
                    {
                        null => true,
                        Owner.IP => r.Player is RaiseRule.PlayerFilter.IP,
                        Owner.OOP => r.Player is RaiseRule.PlayerFilter.OOP
                    })
                {
                    updated = true;
                    return r with { Raise = ImmutableArray.Create(mode.Code()) };
                }

                return r;
            });

            if (!updated)
            {
                // A null owner gives a null player filter on the new rule.
                var newRule = RaiseRule.Create(
                    player: owner switch
                    {
                        Owner.IP => RaiseRule.PlayerFilter.IP,
                        Owner.OOP => RaiseRule.PlayerFilter.OOP,
                        _ => null
                    },
                    state: RaiseRule.StateFilter.Bet,
                    phase: Phase.Flop,
                    raiseNestingLimit: null,
                    raiseGlobalNestingLimit: null,
                    raise: ImmutableArray.Create(mode.Code())
                );
                Rules.Insert(0, newRule);
            }

            return this;
        }

        public Builder WithNestingLimit(
            int? raiseNestingLimit = 4,
            int? raiseGlobalNestingLimit = 4)
        {
            // Every rule except the last gets the new limits. With three rules, indices 0 and 1
            // change and index 2 stays as it was.
            Rules = Rules.Select((r, i) => i != Rules.Count - 1
                ? r with
                {
                    RaiseNestingLimit = raiseNestingLimit,
                    RaiseGlobalNestingLimit = raiseGlobalNestingLimit
                }
                : r).ToList();

            return this;
        }

        public Builder WithPayouts(Payouts payouts)
        {
            // At the IP and OOP seat indices of Positions, the table stack becomes the player's
            // stack minus the preflop bet, which must stay positive. For example, Stacks [1000,
            // 1000] with PreflopBet 100 gives 900 at both seats. Any other seat keeps its value.
            this.Payouts = payouts with
            {
                StacksOnTheTable = payouts.StacksOnTheTable.Select((s, i) =>
                {
                    if (payouts.Positions.IP == i)
                        return Preconditions.Positive(Stacks[0] - PreflopBet.Value, "Stacks[0] - PreflopBet.Value");
                    if (payouts.Positions.OOP == i)
                        return Preconditions.Positive(Stacks[1] - PreflopBet.Value, "Stacks[1] - PreflopBet.Value");

                    return s;
                }).ToImmutableArrayKey()
            };

            return this;
        }

        #endregion

        /// <summary>
        /// Stacks is passed as formatted text with an explicit label; the other entries take no
        /// label argument.
        /// </summary>
        public override string ToString() =>
            ToStringHelper.Create(nameof(Builder))
                .AddOptional(Stacks.ToStringEnumerable(), "Stacks.ToStringEnumerable()")
                .AddOptional(Flop)
                .AddOptional(Rules)
                .AddOptional(ExtraAllinPotForBetThreshold)
                .Add(NoDonkAfterCall)
                .AddOptional(Lines)
                .AddOptional(Modifications)
                .AddOptional(PushFoldLimit)
                .AddOptional(AllinThreshold)
                .AddOptional(RaiseAllinThreshold)
                .AddOptional(BetAllinThreshold)
                .AddOptional(BetsRounding)
                .AddOptional(PreflopBet)
                .AddOptional(DeadPot)
                .AddOptional(IPRange)
                .AddOptional(OOPRange)
                .AddValue(Payouts)
                .AddValue(Rake)
                .AddValue(Roots)
                .AddValue(Control)
                .Add(EffectivePrizePool)
                .Add(Version)
                .ToString();
    }
}
