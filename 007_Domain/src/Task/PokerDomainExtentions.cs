/*
 * Converts the poker phase enum to and from its other forms (string codes, tags, board card
 * counts, compact ids and letters), and maps counting tags and action types to tags. Unknown
 * inputs to the full conversions throw ArgumentOutOfRangeException. The id, inception and letter
 * mappings and NextPhase cover only flop, turn and river, so any other value makes their switch
 * expression throw SwitchExpressionException.
 */
using static Domain.Task.PokerDomain;
using Utilities.Common;

namespace Domain.Task;

public static class PokerDomainExtentions
{
    public static EnumMeta<Phase> PhasesMeta { get; } = new (new (Phase enumeration, string code)[]
    {
        (Phase.Preflop, "Preflop"),
        (Phase.Flop, "Flop"),
        (Phase.Turn, "Turn"),
        (Phase.River, "River"),
        (Phase.Finished, "Finished"),
    });
        
    public static string Code(this Phase phase) => PhasesMeta.Code(phase);

    /// <summary>
    /// Index and PhaseIndex have no tag of their own and map to Tag.Any, while Reraise maps to the
    /// plain Raise tag.
    /// </summary>
    public static Tag ToTag(this CountingTag countingTag) => countingTag switch
    {
        CountingTag.Reraise => Tag.Raise,
        CountingTag.Active => Tag.Active,
        CountingTag.Allin => Tag.Allin,
        CountingTag.Fold => Tag.Fold,
        CountingTag.Index => Tag.Any,
        CountingTag.PhaseIndex => Tag.Any,
        _ => throw new ArgumentOutOfRangeException(nameof(countingTag), countingTag, null),
    };

    public static Tag ToTag(this PokerDomain.Type type) => type switch
    {
        PokerDomain.Type.Check => Tag.Check,
        PokerDomain.Type.Call => Tag.Call,
        PokerDomain.Type.Raise => Tag.Raise,
        PokerDomain.Type.Fold => Tag.Fold,
        PokerDomain.Type.Bet => Tag.Bet,
        _ => throw new ArgumentOutOfRangeException(nameof(type), type, null),
    };
    
    

    public static Tag ToTag(this Phase phase) => phase switch
    {
        Phase.Preflop => Tag.Preflop,
        Phase.Flop => Tag.Flop,
        Phase.Turn => Tag.Turn,
        Phase.River => Tag.River,
        Phase.Finished => Tag.Finished,
        _ => throw new ArgumentOutOfRangeException(nameof(phase), phase, null),
    };

    #region PhaseOld
    /// <summary>
    /// Board cards visible in each phase; Finished shows the full five-card board, the same as
    /// River.
    /// </summary>
    public static int ToCardsCount(this Phase phase) => phase switch
    {
        Phase.Preflop => 0,
        Phase.Flop => 3,
        Phase.Turn => 4,
        Phase.River => 5,
        Phase.Finished => 5,
        _ => throw new ArgumentOutOfRangeException(nameof(phase), phase, null),
    };

    /// <summary>
    /// Inverse of ToCardsCount, except that 5 always gives River and never Finished; counts of 1, 2
    /// or above 5 throw.
    /// </summary>
    public static Phase FromCardsCount(int cardsCount) => cardsCount switch
    {
        0 => Phase.Preflop,
        3 => Phase.Flop,
        4 => Phase.Turn,
        5 => Phase.River,
        _ => throw new ArgumentOutOfRangeException(nameof(cardsCount), cardsCount, null),
    };

    public static Phase FromId(byte phaseId) => phaseId switch
    {
        0 => Phase.Flop,
        1 => Phase.Turn,
        2 => Phase.River,
    };

    /// <summary>
    /// Zero-based postflop id running from flop 0 to river 2; ToInception uses the same order
    /// shifted up by one.
    /// </summary>
    public static byte ToId(this Phase phase) => phase switch
    {
        Phase.Flop => 0,
        Phase.Turn => 1,
        Phase.River => 2,
    };

    public static byte ToInception(this Phase phase) => phase switch
    {
        Phase.Flop => 1,
        Phase.Turn => 2,
        Phase.River => 3,
    };

    public static Phase FromInception(int inception) => inception switch
    {
        1 => Phase.Flop,
        2 => Phase.Turn,
        3 => Phase.River,
    };

    public static string CodeCompact(this Phase phase) => phase switch
    {
        Phase.Flop => "F",
        Phase.Turn => "T",
        Phase.River => "R",
    };
    #endregion

    #region NewPhases
    /// <summary>
    /// River has no next phase and yields null; Preflop and Finished have no case in this switch.
    /// </summary>
    public static Phase? NextPhase(this Phase phase) => phase switch
    {
        Phase.Flop => Phase.Turn,
        Phase.Turn => Phase.River,
        Phase.River => null,
    };
    #endregion
}
