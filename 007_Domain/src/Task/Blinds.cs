/*
 * Holds a tournament's forced bets (big blind, small blind, ante and a flag that drops the small
 * blind) and turns them into per-seat amounts. Instances come from Create, from Parse of an
 * "sb/bb" or "sb/bb-ante" string, from a DTO, or by implicit conversion from a string, a
 * ToStringable or an int. Every route ends in the private constructor, which checks the values.
 * ForceBet gives seat 0 the big blind and seat 1 the small blind, each plus the ante, and the
 * ToArray overloads spread those amounts over a table, capped by stacks.
 */
using System.Globalization;
using Domain.Dto;
using Utilities.Comparator.Equality;
using Utilities.Precondition;
using Utilities.Strings;

namespace Domain.Task;

public class Blinds
{
    public readonly double BigBlind;
    public readonly double SmallBlind;
    public readonly double Ante;

    public readonly bool NoSmallBlind;

    private Blinds(double bigBlind, double smallBlind, double ante, bool noSmallBlind)
    {
        // The small blind is checked against the big blind first, then each of the three amounts
        // must be non-negative.
        Preconditions.NotHigher(smallBlind, bigBlind, nameof(smallBlind));

        Preconditions.NotNegative(bigBlind, nameof(bigBlind));
        Preconditions.NotNegative(smallBlind, nameof(smallBlind));
        Preconditions.NotNegative(ante, nameof(ante));

        BigBlind = bigBlind;
        SmallBlind = smallBlind;
        Ante = ante;
        NoSmallBlind = noSmallBlind;
    }

    public static Blinds Create(double bigBlind, double smallBlind, double ante = 0, bool noSmallBlind = false)
        => new Blinds(bigBlind, smallBlind, ante, noSmallBlind);

    /// <summary>
    /// Reads the small blind before '/', then the big blind up to '-' or to the end, then the ante
    /// after '-'; "5/10-1" gives small blind 5, big blind 10 and ante 1. Each part goes through
    /// int.Parse with the invariant culture, so only whole numbers are read, and NoSmallBlind is
    /// never set by this path.
    /// </summary>
    public static Blinds Parse(string blindsString)
    {
        var splitter1 = blindsString.IndexOf('/');
        // A string without '/' stops here, since IndexOf then returns -1.
        Preconditions.NotNegative(splitter1, nameof(splitter1));
        var splitter2 = blindsString.IndexOf('-');

        var sbString = blindsString.Substring(0, splitter1);
        if (splitter2 == -1)
        {
            var bbString = blindsString.Substring(splitter1 + 1);
            return Create(int.Parse(bbString, CultureInfo.InvariantCulture), int.Parse(sbString, CultureInfo.InvariantCulture));
        }

        var bbString1 = blindsString.Substring(splitter1 + 1, splitter2 - splitter1 - 1);
        var anteString = blindsString.Substring(splitter2 + 1);
        return Create(
            int.Parse(bbString1, CultureInfo.InvariantCulture),
            int.Parse(sbString, CultureInfo.InvariantCulture),
            int.Parse(anteString, CultureInfo.InvariantCulture));
    }

    public double this[int index] => ForceBet(index);

    /// <summary>
    /// Seat 0 pays big blind plus ante, seat 1 pays small blind (or nothing when NoSmallBlind) plus
    /// ante, and every other seat pays only the ante; with 5/10 and ante 1 that gives 11, 6, 1, 1
    /// and so on.
    /// </summary>
    public double ForceBet(int playerId) => playerId switch
    {
        0 => BigBlind + Ante,
        1 => (NoSmallBlind ? 0 : SmallBlind) + Ante,
        _ => Ante,
    };

    public static Blinds FromDto(BlindsDto encoded) => Create(encoded.BigBlind, encoded.SmallBlind, encoded.Ante ?? 0, encoded.NoSmallBlind ?? false);

    public static implicit operator Blinds(string blindsString) => Parse(blindsString);

    public static implicit operator Blinds(ToStringable blindsString) => blindsString.ToString();

    /// <summary>
    /// An int is taken as the big blind, with half of it as the small blind, so 5 becomes 2.5/5.
    /// </summary>
    public static implicit operator Blinds(int bigBlind) => Create(bigBlind, bigBlind / 2d);

    public double[] ToArray(int playersCount) => Enumerable.Range(0, playersCount).Select(b => this[b]).ToArray();


    /// <summary>
    /// Each seat's forced bet is capped by its stack, so a seat with stack 3 facing big blind 10
    /// plus ante 1 posts 3.
    /// </summary>
    public double[] ToArray(IEnumerable<double> stacks) => stacks.Select((s, i) => Math.Min(s, this[i])).ToArray();

    /// <summary>
    /// Keeps the larger of the seat's existing bet and its forced bet, then caps that by the stack;
    /// bets needs at least as many entries as stacks.
    /// </summary>
    public double[] ToArray(double[] stacks, double[] bets) => stacks.Select((s, i) => Math.Min(s, Math.Max(bets[i], this[i]))).ToArray();

    public double StartingBet => BigBlind + Ante;
    protected bool Equals(Blinds other)
    {
        // Compares the doubles exactly, over the same four fields that GetHashCode combines.
        return BigBlind == other.BigBlind && SmallBlind == other.SmallBlind && Ante == other.Ante && NoSmallBlind == other.NoSmallBlind;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return Equals((Blinds)obj);
    }

    public override int GetHashCode()
    {
        return EqualsHelper.GetHashCode(BigBlind, SmallBlind, Ante, NoSmallBlind);
    }

    /// <summary>
    /// Writes "sb/bb", puts [noSb] after the small blind when it is dropped, and appends "-ante"
    /// only for a non-zero ante.
    /// </summary>
    public override string ToString()
    {
        var result = new System.Text.StringBuilder();
        if (NoSmallBlind)
        {
            result.Append($"{SmallBlind}[noSb]/{BigBlind}");
        }
        else
        {
            result.Append($"{SmallBlind}/{BigBlind}");
        }

        if (Ante != 0)
        {
            result.Append($"-{Ante}");
        }

        return result.ToString();
    }
}
