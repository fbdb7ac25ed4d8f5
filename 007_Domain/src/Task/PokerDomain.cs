/*
 * Poker vocabulary enums. Phase has the same order as PhaseDto. Tag mixes action kinds, phases,
 * Any and the positions Ip and Oop in one set, while Type holds only the five basic actions.
 * CountingTag names the things that can be counted.
 */
namespace Domain.Task;

public static class PokerDomain {
    public enum CountingTag
    {
        Reraise,
        Active,
        Allin,
        Fold,
        Index,
        PhaseIndex
    }
    public enum Phase
    {
        Preflop,
        Flop,
        Turn,
        River,
        Finished
    }
    public enum Tag
    {
        AllinPush,
        AllinCall,
        AllinOvercall,
        Allin,
        Limp,
        ReRaise,
        PureRaise,
        Check,
        Call,
        Raise,
        Fold,
        Bet,
        Active,
        Preflop,
        Flop,
        Turn,
        River,
        Finished,
        Any,
        Ip,
        Oop
    }
    public enum Type
    {
        Check,
        Call,
        Raise,
        Fold,
        Bet
    }
}
