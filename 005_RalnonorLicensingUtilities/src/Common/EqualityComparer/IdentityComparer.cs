/*
 * Compares class instances by reference and hashes with RuntimeHelpers.GetHashCode, so any Equals
 * or GetHashCode override on T is ignored.
 */
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public sealed class IdentityComparer<T> : IEqualityComparer<T>
    where T : class
{
    public static readonly IdentityComparer<T> Instance = new();
    
    public bool Equals(T left, T right)
    {
        return ReferenceEquals(left, right);
    }

    public int GetHashCode(T value)
    {
        return RuntimeHelpers.GetHashCode(value);
    }
}
