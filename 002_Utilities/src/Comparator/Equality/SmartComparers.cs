using System.Linq;
using System.Runtime.CompilerServices;

namespace Utilities.Comparator.Equality;

/// <summary>
/// Checks which comparer can be optionally substituted for <see cref="EqualityComparer{T}"/> and <see cref="Comparer{T}"/>.
/// Those comparers should cover most of use-cases apart from collection-based types.
/// </summary>
public static class SmartComparers
{
    /// <summary>
    /// Primitive types whose default equality and ordering already compare by value.
    /// </summary>
    private static readonly HashSet<Type> baseTypes = new()
                                                      {
                                                              typeof(string),
                                                              typeof(double),
                                                              typeof(float),
                                                              typeof(int),
                                                              typeof(uint),
                                                              typeof(long),
                                                              typeof(ulong),
                                                              typeof(short),
                                                              typeof(ushort),
                                                      };
    
    /// <param name="type">The type</param>
    /// <returns>Whether <see cref="EqualityComparer{T}"/> and <see cref="Comparer{T}"/> can be substituted.</returns>
    public static bool DefaultLogicIsEnough(Type type)
    {
        // Arrays
        if (type.IsArray)
            return false;

        // Special cases
        if (baseTypes.Contains(type))
            return true;

        // User defined types
        if (!type.FullName!.StartsWith("System") && !type.FullName.StartsWith("Microsoft"))
            return true;

        // ValueTuple
        if (typeof(ITuple).IsAssignableFrom(type))
            if (type.GetGenericArguments().All(DefaultLogicIsEnough))
                return true;

        // Remaining framework types, such as collections, need content-aware comparison.
        return false;
    }
}
