/*
 * Array helpers that build nested arrays filled by a factory, copy them level by level, fill,
 * clear and slurp them, convert between float and double, transpose matrices, and turn null or
 * default ImmutableArray and enumerables into empty results. Create2 and Create3 build each level
 * by calling the level below inside a Fill lambda. DeepCopy and DeepCopyTo recurse one nesting
 * level at a time until they reach the single-array overload.
 */
using Utilities.Binary;
using Utilities.Precondition;
using System.Collections.Immutable;

namespace Utilities.Collection;

public static class ArrayUtil
{
    /// <summary>
    /// Returns default(T) when no factory is given.
    /// </summary>
    public static T Create0<T>(Func<T>? lambda = null) => lambda != null ? lambda() : default;

    public static T[] Create1<T>(int size1, Func<T>? lambda = null)
    {
        var result = new T[size1];
        // Without a factory, slots keep default(T).
        if (lambda != null) result.Fill(lambda);
        return result;
    }

    public static T[][] Create2<T>(int size1, int size2, Func<T>? lambda = null)
    {
        var result = new T[size1][];
        // Fill runs the lambda once per slot, so every row is a separate array; Create2(2, 3)
        // gives two distinct arrays of length 3, not one shared row.
        result.Fill(() => Create1(size2, lambda));
        return result;
    }

    public static T[][][] Create3<T>(int size1, int size2, int size3, Func<T>? lambda = null)
    {
        var result = new T[size1][][];
        result.Fill(() => Create2(size2, size3, lambda));
        return result;
    }

    /// <summary>
    /// Shallow copy: element references are shared, and a null input gives null rather than
    /// throwing.
    /// </summary>
    public static T[]? Copy<T>(this T[]? array)
    {
        if (array == null) return null;
        var result = new T[array.Length];
        Array.Copy(array, result, array.Length);
        return result;
    }

    /// <summary>
    /// The innermost level is a plain Copy, so for reference-type elements the objects themselves
    /// are shared; the copying only reaches down to the array levels.
    /// </summary>
    public static T[]? DeepCopy<T>(this T[]? array) => Copy(array);

    public static T[][]? DeepCopy<T>(this T[][]? array)
    {
        if (array == null) return null;
        var result = new T[array.Length][];
        for (var i = 0; i < result.Length; i++)
        {
            // Each row is copied through the next-lower overload, so a jagged array whose rows
            // differ in length keeps those lengths.
            result[i] = array[i].DeepCopy()!;
        }
        return result;
    }

    public static T[][][]? DeepCopy<T>(this T[][][]? array)
    {
        if (array == null) return null;
        var result = new T[array.Length][][];
        for (var i = 0; i < result.Length; i++)
        {
            result[i] = array[i].DeepCopy()!;
        }
        return result;
    }

    public static T[][][][]? DeepCopy<T>(this T[][][][]? array)
    {
        if (array == null) return null;
        var result = new T[array.Length][][][];
        for (var i = 0; i < result.Length; i++)
        {
            result[i] = array[i].DeepCopy()!;
        }
        return result;
    }

    public static void DeepCopyTo<T>(this T[]? source, T[]? target)
    {
        if (source == null && target == null) return;
        // Copies into an existing target, which must be at least source.Length long; nothing is
        // allocated.
        System.Array.Copy(source, 0, target, 0, source.Length);
    }

    public static void DeepCopyTo<T>(this T[][]? source, T[][]? target)
    {
        if (source == null && target == null) return;
        for (var i = 0; i < source.Length; i++)
        {
            // Rows are written through CollectionUtil.CopyTo into the existing target row; an
            // empty target row is left untouched.
            CollectionUtil.CopyTo(source[i], target[i]);
        }
    }

    public static void DeepCopyTo<T>(this T[][][]? source, T[][][]? target)
    {
        if (source == null && target == null) return;
        for (var i = 0; i < source.Length; i++)
        {
            source[i].DeepCopyTo(target[i]);
        }
    }

    public static void DeepCopyTo<T>(this T[][][][]? source, T[][][][]? target)
    {
        if (source == null && target == null) return;
        for (var i = 0; i < source.Length; i++)
        {
            source[i].DeepCopyTo(target[i]);
        }
    }

    public static double[] ToDoubleArray(this float[] array)
    {
        var result = new double[array.Length];
        for (var index = 0; index < result.Length; index++)
        {
            // Widening float to double is exact, so no value changes.
            result[index] = array[index];
        }

        return result;
    }

    public static float[] ToFloatArray(this double[] array)
    {
        var result = new float[array.Length];
        for (var index = 0; index < result.Length; index++)
        {
            // The cast rounds to the nearest float; magnitudes beyond float range become infinity.
            result[index] = (float)array[index];
        }

        return result;
    }

    /// <summary>
    /// Every slot gets the same value; for reference types, all slots point to one object.
    /// </summary>
    public static T[] Propagate<T>(this T value, int size)
    {
        var result = new T[size];
        result.Fill(value);
        return result;
    }

    public static void Slurp<T>(this T[]? target, T[]? source)
    {
        if (target == null && source == null) return;
        // Copies the whole source from index 0, with the length taken from EqualFast on both
        // lengths.
        System.Array.Copy(source, 0, target, 0, target.Length.EqualFast(source.Length, "Slurp failed, length not match"));
    }
    public static void Slurp<T>(this T[]? target, T[]? source, int length)
    {
        if (target == null && source == null) return;
        System.Array.Copy(source, 0, target, 0, length);
    }
    public static void Slurp<T>(this T[]? target, IEnumerable<T>? source)
    {
        if (target == null && source == null) return;
        var i = 0;
        foreach (var e in source)
        {
            // Items are written from index 0 in enumeration order; more items than target.Length
            // throws.
            target[i++] = e;
        }
    }

    /// <summary>
    /// Resets every element to default(T).
    /// </summary>
    public static void Clear<T>(this T[]? array) => Array.Clear(array);
    public static void Clear<T>(this T[]? array, int length) => Array.Clear(array, 0, length);

    public static ulong Sum(this IEnumerable<ulong> array)
    {
        var sum = 0UL;
        foreach (var e in array)
        {
            sum += e;
        }
        return sum;
    }
    
    /// <summary>
    /// Element [r, c] moves to [c, r], so a 2×3 matrix becomes 3×2.
    /// </summary>
    public static T[,] Transpose<T>(this T[,] array)
    {
        var rows = array.GetLength(0);
        var columns = array.GetLength(1);
        var transposedMatrix = new T[columns, rows];

        for (var row = 0; row < rows; row++)
        {
            for (var column = 0; column < columns; column++)
            {
                transposedMatrix[column, row] = array[row, column];
            }
        }

        return transposedMatrix;
    }
    /// <summary>
    /// Capacity and Count both equal size because size default entries are added, so any index can
    /// be assigned at once and MoveToImmutable succeeds; CreateBuilder&lt;int&gt;(3) starts as [0,
    /// 0, 0].
    /// </summary>
    public static ImmutableArray<T>.Builder CreateBuilder<T>(int size)
    {
        var builder = ImmutableArray.CreateBuilder<T>(size);
        for (var i = 0; i < size; i++)
        {
            builder.Add(default!);
        }
        return builder;
    }

    /// <summary>
    /// A default ImmutableArray throws on most members, so it is swapped for Empty.
    /// </summary>
    public static ImmutableArray<T> EmptyIfDefault<T>(this ImmutableArray<T> array) => array.IsDefault ? ImmutableArray<T>.Empty : array;
    public static T[] ToArraySafe<T>(this ImmutableArray<T> array)
    {
        // Default becomes an empty array instead of throwing during enumeration.
        if (array.IsDefault) return [];
        return [.. array];
    }
    public static T[] ToArraySafe<T>(this IEnumerable<T>? array) => array == null ? [] : [.. array];
    public static ImmutableArray<T> ToImmutableArraySafe<T>(this IEnumerable<T>? array) => array == null ? ImmutableArray<T>.Empty : [.. array];
    public static ImmutableDictionary<TKey, TValue> ToImmutableDictionarySafe<TKey, TValue>(
        this IEnumerable<KeyValuePair<TKey, TValue>>? source) where TKey : notnull
        => source == null ? ImmutableDictionary<TKey, TValue>.Empty : source.ToImmutableDictionary();
    public static ImmutableDictionary<TKey, TValue> ToImmutableDictionarySafe<TSource, TKey, TValue>(
        this IEnumerable<TSource>? source,
        Func<TSource, TKey> keySelector,
        Func<TSource, TValue> elementSelector) where TKey : notnull
        => source == null ? ImmutableDictionary<TKey, TValue>.Empty : source.ToImmutableDictionary(keySelector, elementSelector);

    /// <summary>
    /// Does not force creation: it returns default until Value has been produced elsewhere.
    /// </summary>
    public static T? ResultOrDefault<T>(this Lazy<T> lazy) => !lazy.IsValueCreated ? default : lazy.Value;

    /// <summary>
    /// True for null or for a boxed default ImmutableArray of any element type, found by reading
    /// its IsDefault property through reflection; every other object gives false.
    /// </summary>
    public static bool IsDefaultDynamic(this object? obj)
    {
        if (obj == null) return true;
        var type = obj.GetType();
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ImmutableArray<>) &&
            type.GetProperty(nameof(ImmutableArray<int>.IsDefault))!.GetValue(obj) is bool @bool && @bool;
    }
    public static T[]? ToArrayOrNull<T>(this ImmutableArray<T> immutableArray)
        => immutableArray.IsDefault || immutableArray.IsEmpty ? null : immutableArray.ToArray();
    public static T[]? ToArrayOrNull<T>(this IEnumerable<T>? enumerable)
    {
        var array = enumerable?.ToArray();
        return array.IsNullOrEmpty() ? null : array;
    }
    public static T? ToSingleOrDefault<T>(this IEnumerable<T>? enumerable, Func<T, bool>? filter = null) => filter != null ? enumerable.SingleOrDefault(filter.Invoke) : enumerable.SingleOrDefault();
    public static T? ToFirstOrDefault<T>(this IEnumerable<T>? enumerable, Func<T, bool>? filter = null) => filter != null ? enumerable.FirstOrDefault(filter.Invoke) : enumerable.FirstOrDefault();
    /// <summary>
    /// Returns the position of the first match, or 0 for a non-empty sequence with no predicate; an
    /// empty sequence or no match gives -1.
    /// </summary>
    public static int FirstIndexOf<T>(this IEnumerable<T> enumerable, Func<T, bool>? predicate = null)
    {
        var index = 0;
        foreach (var e in enumerable)
        {
            if (predicate == null || predicate(e))
                return index;
            index++;
        }
        return -1;
    }
    /// <summary>
    /// Because this is an iterator, the Reset and the reading both run only when enumeration
    /// starts, and items already consumed from the enumerator are not replayed.
    /// </summary>
    public static IEnumerable<T> ToEnumerable<T>(this IEnumerator<T> enumerator, bool reset = false)
    {
        if (reset) enumerator.Reset();
        while (enumerator.MoveNext())
            yield return enumerator.Current;
    }

}
