/*
 * Holds two values of one type, labelled IP and OOP, and lets callers select, swap and transform
 * them by Owner. Equality, hashing and ordering combine both parts with IP first, through
 * EqualsHelper and IComparable. The pair also enumerates its two values in IP-then-OOP order and
 * renders them as text. A nested Dto carries the two values for protobuf serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Ralnonor.Licensing.Utilities.Precondition;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public class Pair<T> : IEnumerable<T>, IEnumerable, IComparable<Pair<T>>, IComparable, IMultilined
{
    /// <summary>
    /// Mutable, nullable-typed transfer shape. Protobuf identifies fields by number, so the numbers
    /// 1 and 2 fix the wire layout for data already stored or sent.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class Dto
    {
        [ProtoBuf.ProtoMember(1)]
        public T? Ip { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public T? Oop { get; set; }
    }

    public readonly T IP;

    public readonly T OOP;

    public Pair(Pair<T> pair)
        : this(pair.IP, pair.OOP)
    {
    }

    public Pair(T ip, T oop)
    {
        IP = ip;
        OOP = oop;
    }

    public T this[Owner owner] => owner switch
    {
        Owner.IP => IP,
        Owner.OOP => OOP,
        _ => throw new ArgumentOutOfRangeException(),
    };

    /// <summary>
    /// Views the pair from the given owner's side. IP returns this same instance, and OOP returns a
    /// new swapped pair.
    /// </summary>
    public Pair<T> Inverse(Owner owner)
    {
        return owner switch
        {
            Owner.IP => this,
            Owner.OOP => Inverse(),
            _ => throw new ArgumentOutOfRangeException(),
        };
    }

    public Pair<T> Inverse()
    {
        return new Pair<T>(OOP, IP);
    }

    public Pair<T2> Map<T2>(Func<T, T2> lambda)
    {
        return new Pair<T2>(lambda(IP), lambda(OOP));
    }

    /// <summary>
    /// Applies lambda to both parts and passes the two results, with this pair, to
    /// Preconditions.Equal, returning its result.
    /// </summary>
    public T2 GroupBy<T2>(Func<T, T2> lambda)
    {
        return Preconditions.Equal(lambda(IP), lambda(OOP), this);
    }

    public Pair<T3> Zip<T2, T3>(Pair<T2> pair, Func<T, T2, T3> lambda)
    {
        return new Pair<T3>(lambda(IP, pair.IP), lambda(OOP, pair.OOP));
    }

    /// <summary>
    /// Orders by IP, then by OOP. Both parts are cast to non-generic IComparable, so T must
    /// implement it.
    /// </summary>
    public int CompareTo(Pair<T>? other)
    {
        int comparison = ((IComparable)IP!).CompareTo(other!.IP);
        if (comparison != 0)
        {
            return comparison;
        }
        comparison = ((IComparable)OOP!).CompareTo(other!.OOP);
        if (comparison != 0)
        {
            return comparison;
        }
        return 0;
    }

    public int CompareTo(object? obj)
    {
        return CompareTo((Pair<T>?)obj);
    }

    protected bool Equals(Pair<T>? other)
    {
        // The OOP pair is checked only while the IP pair still matches.
        if (EqualsHelper.Create().Compare(IP, other!.IP).Compare(OOP, other!.OOP)
            .Result)
        {
            return true;
        }
        return false;
    }

    public IEnumerator<T> GetEnumerator()
    {
        yield return IP;
        yield return OOP;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        // Requires an exact type match, so a derived Pair<T> never equals a base instance holding
        // the same values.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return Equals((Pair<T>)obj);
    }

    /// <summary>
    /// IP and OOP are boxed into a params object array and hashed by the dynamic comparer.
    /// </summary>
    public override int GetHashCode()
    {
        return EqualsHelper.GetHashCode(IP, OOP);
    }

    /// <summary>
    /// Null parts are skipped, and each non-null part is appended one prefix level deeper.
    /// </summary>
    public string ToStringMultiline(string prefix = "")
    {
        StringBuilder stringBuilder = new StringBuilder(prefix + "Pair").AppendLine();
        stringBuilder.Append((IP != null) ? IP.ToStringMultilinePretty(prefix.NextPrefix()) : null);
        stringBuilder.Append((OOP != null) ? OOP.ToStringMultilinePretty(prefix.NextPrefix()) : null);
        return stringBuilder.ToString();
    }

    public override string? ToString()
    {
        return ToStringHelper.Create().Add(IP, "IP").Add(OOP, "OOP")
            .ToString();
    }
}
