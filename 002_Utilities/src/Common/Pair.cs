/*
 * Holds one value for each of the two owners, IP and OOP, and converts between Owner values,
 * integer player ids and text codes. Pair<T> is immutable: Map, Zip and Inverse build new pairs,
 * and ordering checks IP before OOP. The static Pair class builds pairs from a per-owner lambda,
 * from values or from a two-element collection expression.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using Utilities.Comparator.Equality;
using Utilities.Precondition;
using Utilities.Strings;

namespace Utilities.Common;

/// <summary>
/// Lets a collection expression such as [a, b] build a pair through
/// Pair.Create(ReadOnlySpan&lt;T&gt;), which requires exactly two elements: the first becomes IP
/// and the second OOP.
/// </summary>
[CollectionBuilder(typeof(Pair), nameof(Pair.Create))]
public class Pair<T> : IEnumerable<T>, IComparable<Pair<T>>, IComparable, IMultilined
{
    public readonly T IP;

    public readonly T OOP;

    public Pair(Pair<T> pair) : this(pair.IP, pair.OOP)
    {
    }

    public Pair(T ip, T oop)
    {
        IP = ip;
        OOP = oop;
    }

    public T this[Owner owner] =>
        owner switch
        {
            Owner.IP  => IP,
            Owner.OOP => OOP,
            _         => throw new ArgumentOutOfRangeException()
        };

    /// <summary>
    /// For IP this same instance is returned. For OOP a new pair with swapped slots is returned, so
    /// the given owner's value ends up in IP.
    /// </summary>
    public Pair<T> Inverse(Owner owner) =>
        owner switch
        {
            Owner.IP  => this,
            Owner.OOP => Inverse(),
            _         => throw new ArgumentOutOfRangeException()
        };

    public Pair<T> Inverse() => new(OOP, IP);

    public Pair<T2> Map<T2>(Func<T, T2> lambda) => new(lambda(IP), lambda(OOP));
    /// <summary>
    /// Both sides are mapped and then passed, together with this pair, to Preconditions.Equal,
    /// whose result is returned.
    /// </summary>
    public T2 GroupBy<T2>(Func<T, T2> lambda) => Preconditions.Equal(lambda(IP), lambda(OOP), this);

    public Pair<T3> Zip<T2, T3>(Pair<T2> pair, Func<T, T2, T3> lambda) => new(lambda(IP, pair.IP), lambda(OOP, pair.OOP));

    /// <summary>
    /// IP decides first and OOP breaks ties. Both values of this pair must be non-null and
    /// implement the non-generic IComparable, or the cast or the call throws.
    /// </summary>
    public int CompareTo(Pair<T> other)
    {
        int comparison = ((IComparable) IP!).CompareTo(other.IP);
        if (comparison != 0)
        {
            return comparison;
        }

        comparison = ((IComparable) OOP!).CompareTo(other.OOP);
        if (comparison != 0)
        {
            return comparison;
        }

        return 0;
    }

    public int CompareTo(object obj) => CompareTo((Pair<T>) obj);

    protected bool Equals(Pair<T> other) => EqualsHelper.Create().Compare(IP, other.IP).Compare(OOP, other.OOP).Result;

    public IEnumerator<T> GetEnumerator()
    {
        yield return IP;
        yield return OOP;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Runtime types must match exactly, so a subclass instance never equals a plain Pair<T>
        // holding the same values.
        if (obj.GetType() != GetType()) return false;
        return Equals((Pair<T>) obj);
    }

    public override int GetHashCode() => EqualsHelper.GetHashCode(IP, OOP);

    public string ToStringMultiline(string prefix = "")
    {
        StringBuilder builder = new();
        builder.AppendLine($"{prefix}{nameof(IP)}");
        // A null value is skipped, leaving only the name line for that slot; a non-null value is
        // rendered with prefix.NextPrefix().
        builder.Append(IP?.ToStringMultilinePretty(prefix.NextPrefix()));
        builder.AppendLine($"{prefix}{nameof(OOP)}");
        builder.Append(OOP?.ToStringMultilinePretty(prefix.NextPrefix()));
        return builder.ToString();
    }

    public override string ToString()
    {
        return ToStringHelper.Create("")
                             .Add(IP,  nameof(IP))
                             .Add(OOP, nameof(OOP))
                             .ToString();
    }
}

public static class Pair
{
    /// <summary>
    /// Listed in IP, OOP order, the same order in which Create evaluates its lambda.
    /// </summary>
    public static readonly IReadOnlyList<Owner> Owners = new[]
                                                         {
                                                             Owner.IP,
                                                             Owner.OOP
                                                         };

    /// <summary>
    /// Player id 0 is OOP and 1 is IP; ToOwner, ToOwnerCode and ToPlayerId all rely on this
    /// mapping.
    /// </summary>
    public const int OOP = 0;

    public const int IP = 1;

    public static Pair<T> Create<T>(Func<Owner, T> lambda) => new(lambda(Owner.IP), lambda(Owner.OOP));
    /// <summary>
    /// Both tasks are started before either is awaited, so the two owners' work can overlap; the IP
    /// lambda is invoked first.
    /// </summary>
    public static async Task<Pair<T>> CreateAsync<T>(Func<Owner, Task<T>> lambda)
    {
        var taskIp  = lambda(Owner.IP);
        var taskOop = lambda(Owner.OOP);
        return new Pair<T>(await taskIp, await taskOop);
    }
    public static async Task CreateAsync(Func<Owner, Task> lambda)
    {
        var taskIp  = lambda(Owner.IP);
        var taskOop = lambda(Owner.OOP);

        await taskIp;
        await taskOop;
    }

    /// <summary>
    /// Constructs two separate instances. Create(T value), by contrast, puts the same reference in
    /// both slots when T is a reference type.
    /// </summary>
    public static Pair<T> Create<T>() where T : new() => new(new T(), new T());

    public static Pair<T> Create<T>(T ip, T oop) => new(ip, oop);
    public static Pair<T> Create<T>(T value) => new(value, value);
    public static Pair<T> Create<T>(ReadOnlySpan<T> values)
    {
        Preconditions.EqualFast(values.Length, 2, nameof(values.Length));
        return new(values[0],
                   values[1]);
    }

    public static Owner Opponent(this Owner owner)
    {
        return owner switch
               {
                   Owner.IP  => Owner.OOP,
                   Owner.OOP => Owner.IP,
                   _         => throw new SwitchExpressionException(owner)
               };
    }

    public static Owner ToOpponent(this Owner owner, bool opponent) => opponent ? owner.Opponent() : owner;

    public static Owner ToOwner(int playerId)
    {
        return playerId switch
               {
                   IP  => Owner.IP,
                   OOP => Owner.OOP,
                   _   => throw new SwitchExpressionException(playerId)
               };
    }

    /// <summary>
    /// An id of -1 yields null, and any id other than 0, 1 or -1 throws SwitchExpressionException.
    /// </summary>
    public static string? ToOwnerCode(int playerId)
    {
        return playerId switch
               {
                   IP  => "IP",
                   OOP => "OOP",
                   -1  => null,
                   _   => throw new SwitchExpressionException(playerId)
               };
    }

    public static string Code(this Owner owner)
    {
        return owner switch
               {
                   Owner.IP  => "IP",
                   Owner.OOP => "OOP",
                   _         => throw new SwitchExpressionException(owner)
               };
    }

    public static int ToPlayerId(this Owner owner)
    {
        return owner switch
               {
                   Owner.IP  => IP,
                   Owner.OOP => OOP,
                   _         => throw new SwitchExpressionException(owner)
               };
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so only "IP" and "OOP" parse; this is the inverse of
    /// Code.
    /// </summary>
    public static Owner ParseOwner(string line)
    {
        return line switch
               {
                   "IP"  => Owner.IP,
                   "OOP" => Owner.OOP,
                   _     => throw new SwitchExpressionException(line)
               };
    }
}
