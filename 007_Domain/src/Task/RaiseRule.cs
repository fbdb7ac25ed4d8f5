/*
 * Holds raise-size rules whose player, state and phase filters match any value when null, and
 * keeps ordered lists of such rules. Patch puts a new or merged rule in front of each existing
 * rule it overlaps, then Compress drops every rule whose situations are all handled by earlier
 * rules. Coverage is checked by expanding a rule into fully specified elementary rules. Only the
 * filters count there; limits and Raise lists count for equality alone.
 */
using System.Linq;

namespace Domain.Task;

using System.Collections.Immutable;
using Utilities.Collection;
using Utilities.Common;
using Utilities;
using Utilities.Strings;
using Utilities.Comparator.Equality;
using System.Collections.Generic;


public record RaiseRule(RaiseRule.PlayerFilter? Player,
                        RaiseRule.StateFilter? State,
                        PokerDomain.Phase? Phase,
                        Int32? RaiseNestingLimit,
                        Int32? RaiseGlobalNestingLimit,
                        ImmutableArray<String> Raise) {
  public enum PlayerFilter {
    IP,
    OOP
  }

  public enum StateFilter {
    Bet,
    Raise
  }

  public const String Allin  = "allin";
  public const String Passive = "passive";
  public const String Accept = "accept";
  public const String Check = "check";
  public const String Call = "call";
  public const String Fold = "fold";

  /// <summary>
  /// ToImmutableArray copies the caller's list, so later changes to that list do not alter the
  /// rule.
  /// </summary>
  public static RaiseRule Create(IReadOnlyList<String> raise,
                                 PlayerFilter?         player = null,
                                 StateFilter?          state  = null,
                                 PokerDomain.Phase?    phase  = null,
                                 Int32?                raiseNestingLimit = null,
                                 Int32?                raiseGlobalNestingLimit = null)
    => new(player, state, phase, raiseNestingLimit, raiseGlobalNestingLimit, raise.ToImmutableArray());

  /// <summary>
  /// Example: [A{IP}, B{OOP}] patched with N{Player null} becomes [N, A, N, B], then compresses to
  /// [N], since N covers both players and the second N is covered by the first.
  /// </summary>
  public static IEnumerable<RaiseRule> Patch(IReadOnlyList<RaiseRule>                 rules,
                                             RaiseRule                                rule,
                                             Func<RaiseRule, RaiseRule, RaiseRule>? merge = null)
    => Compress(rules.SelectMany(r => r.Matches(rule) ? new[] { merge is null ? rule : merge.Invoke(rule, r), r } : r.ToSingleEnumerable())
                     .ToArray());

  /// <summary>
  /// Each rule is tested against the first index rules only, so order decides priority and kept
  /// rules stay in place; an earlier rule with the same filters hides a later one even when their
  /// raises differ.
  /// </summary>
  public static IEnumerable<RaiseRule> Compress(IReadOnlyList<RaiseRule> rules) {
    var index = 0;

    foreach (var rule in rules) {
      if (!rule.IsCoveredBy(new ReadOnlyListSegment<RaiseRule>(rules, 0, index))) {
        yield return rule;
      }

      index++;
    }
  }


  /// <summary>
  /// Yields the cartesian product of the filters, with each null filter replaced by every value in
  /// its meta table. For example, a null Player with State and Phase set gives one IP rule and one
  /// OOP rule.
  /// </summary>
  public IEnumerable<RaiseRule> ToElementary() {
    foreach (var playerFilter in Player is { } player ? [player] : RaiseRuleExtentions.PlayerMeta.Values) {
      foreach (var stateFilter in State is { } state ? [state] : RaiseRuleExtentions.StateMeta.Values) {
        foreach (var phaseFilter in Phase is { } phase ? [phase] : PokerDomainExtentions.PhasesMeta.Values) {
          yield return this with { Player = playerFilter, State = stateFilter, Phase = phaseFilter };
        }
      }
    }
  }

  /// <summary>
  /// Expansion is needed because Covers lets only a null filter cover a null filter. Once split
  /// into elementary rules, separate IP and OOP rules together cover a rule with a null Player.
  /// </summary>
  public Boolean IsCoveredBy(IReadOnlyList<RaiseRule> other) 
    => ToElementary()
      .All(e => other.Any(r => r.Covers(e)));


  /// <summary>
  /// Null here is a wildcard; a null on other is covered only by a null here.
  /// </summary>
  public Boolean Covers(RaiseRule other) 
    => (Player == other.Player || Player is null)
    && (State  == other.State  || State  is null)
    && (Phase  == other.Phase  || Phase  is null);


  /// <summary>
  /// Symmetric: a null on either side matches, so true means both rules apply to at least one
  /// common situation.
  /// </summary>
  public Boolean Matches(RaiseRule other) 
    => (Player == other.Player || Player is null || other.Player is null)
    && (State  == other.State  || State  is null || other.State  is null)
    && (Phase  == other.Phase  || Phase  is null || other.Phase  is null);

  /// <summary>
  /// Compares Raise element by element instead of by the ImmutableArray's underlying array
  /// reference.
  /// </summary>
  public virtual Boolean Equals(RaiseRule? other)
    => other is not null
    && (ReferenceEquals(this, other)
        || Player                  == other.Player
        && State                   == other.State
        && Phase                   == other.Phase
        && RaiseNestingLimit       == other.RaiseNestingLimit
        && RaiseGlobalNestingLimit == other.RaiseGlobalNestingLimit
        && EqualsHelper.EqualList(Raise, other.Raise));

  /// <summary>
  /// Hashes Raise by content to stay consistent with Equals.
  /// </summary>
  public override Int32 GetHashCode() {
    var hash = new HashCode();
    hash.Add(Player);
    hash.Add(State);
    hash.Add(Phase);
    hash.Add(RaiseNestingLimit);
    hash.Add(RaiseGlobalNestingLimit);
    hash.Add(EqualsHelper.GetHashCodeEnumerable(Raise));
    return hash.ToHashCode();
  }

  public override String ToString()
    => ToStringHelper.Create("RaiseRule")
                     .AddValueOptional(Player?.Code())
                     .AddValueOptional(State?.Code())
                     .AddValueOptional(Phase?.Code())
                     .AddValueOptional(RaiseNestingLimit)
                     .AddValueOptional(RaiseGlobalNestingLimit)
                     .AddValue(StringUtil.ToStringEnumerable(Raise))
                     .ToString();
}

public static class RaiseRuleExtentions {
  public static String Code(this RaiseRule.PlayerFilter playerFilter) => PlayerMeta.Code(playerFilter);
  public static String Code(this RaiseRule.StateFilter  stateFilter)  => StateMeta.Code(stateFilter);

  /// <summary>
  /// Any Owner value other than IP or OOP makes the switch expression throw.
  /// </summary>
  public static RaiseRule.PlayerFilter ToPlayerFilter(this Owner owner) => 
    owner switch {
      Owner.IP  => RaiseRule.PlayerFilter.IP,
      Owner.OOP => RaiseRule.PlayerFilter.OOP
    };

  public static EnumMeta<RaiseRule.PlayerFilter> PlayerMeta { get; } =
    new ((RaiseRule.PlayerFilter.IP, "IP"),
         (RaiseRule.PlayerFilter.OOP, "OOP"));

  public static EnumMeta<RaiseRule.StateFilter> StateMeta { get; } =
    new ((RaiseRule.StateFilter.Bet, "Bet"),
         (RaiseRule.StateFilter.Raise, "Raise"));
}
