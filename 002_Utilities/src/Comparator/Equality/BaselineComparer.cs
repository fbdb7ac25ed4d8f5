using System.Diagnostics.CodeAnalysis;

// ReSharper disable StaticMemberInGenericType
// ReSharper disable TypeParameterCanBeVariant

namespace Utilities.Comparator.Equality;

/// <summary>
/// Checks which comparer can be optionally substituted for <see cref="EqualityComparer{T}"/> and <see cref="Comparer{T}"/>.
/// Those comparers should cover most of use-cases apart from collection-based types.
/// </summary>
/// <typeparam name="T">The type</typeparam>
public static class BaselineComparer<T>
{
    /// <summary>
    /// <see cref="EqualityComparer{T}.Default"/> if the default logic is enough for <typeparamref name="T"/>, otherwise null.
    /// </summary>
    [AllowNull]
    public static readonly IEqualityComparer<T> EqualityComparer = SmartComparers.DefaultLogicIsEnough(typeof(T))
                                                                           ? EqualityComparer<T>.Default
                                                                           : null;

    /// <summary>
    /// <see cref="Comparer{T}.Default"/> if the default logic is enough for <typeparamref name="T"/>, otherwise null.
    /// </summary>
    [AllowNull]
    public static readonly IComparer<T> Comparer = SmartComparers.DefaultLogicIsEnough(typeof(T))
                                                           ? System.Collections.Generic.Comparer<T>.Default
                                                           : null;
}
