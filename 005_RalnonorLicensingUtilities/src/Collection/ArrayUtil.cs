/*
 * Extension helpers for plain and jagged arrays, immutable arrays and immutable dictionaries.
 * Create1 to Create3 build jagged arrays by having each level fill itself with the builder of the
 * level below, and DeepCopy and DeepCopyTo recurse the same way, level by level, down to a flat
 * Array.Copy. The Slurp and Clear overloads work like the ArraySegmentUtil ones but always start
 * at index 0. The helpers at the end turn null or default inputs into empty collections, so
 * callers can enumerate the result without checks.
 */
using System.Runtime.CompilerServices;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using Ralnonor.Licensing.Utilities.Precondition;

// ReSharper disable UseNullPropagation

namespace Ralnonor.Licensing.Utilities.Collection;

public static class ArrayUtil
{
    public static T Create0<T>(Func<T> lambda = null)
    {
        return lambda != null ? lambda() : default;
    }

    /// <summary>
    /// Without a lambda every element stays default(T); with one, the factory is passed to Fill.
    /// </summary>
    public static T[] Create1<T>(int size1, Func<T> lambda = null)
    {
        T[] array = new T[size1];
        if (lambda != null)
        {
            array.Fill(lambda);
        }

        return array;
    }

    public static T[][] Create2<T>(int size1, int size2, Func<T> lambda = null)
    {
        T[][] array = new T[size1][];

        // Each call of this factory builds a separate row of length size2 and passes lambda down
        // to it.
        array.Fill(() => Create1(size2, lambda));
        
        return array;
    }
    
    public static T[][][] Create3<T>(int size1, int size2, int size3, Func<T> lambda = null)
    {
        T[][][] array = new T[size1][][];

        array.Fill(() => Create2(size2, size3, lambda));
        
        return array;
    }

    /// <summary>
    /// Plain running total, so a single NaN element makes the whole result NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Sum(this double[] array) 
    {
        double sum = 0;
        
        foreach (double current in array)
        {
            sum += current;
        }

        return sum;
    }
    
    /// <summary>
    /// NaN elements are skipped, so [1, NaN, 2] sums to 3; an empty or all-NaN array gives 0, while
    /// infinities still count.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double SumIgnoreNaNs(this double[] array) 
    {
        double sum = 0;
        
        foreach (double current in array)
        {
            if (!double.IsNaN(current))
            {
                sum += current;
            }
        }

        return sum;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float SumIgnoreNaNs(this float[] array)
    {
        float sum = 0;
        
        foreach (float current in array)
        {
            if (!float.IsNaN(current))
            {
                sum += current;
            }
        }

        return sum;
    }

    /// <summary>
    /// Shallow copy of a single array: null in gives null out, and reference-type elements are
    /// shared with the source.
    /// </summary>
    public static T[] Copy<T>(this T[] array)
    {
        if (array == null)
        {
            return null;
        }

        T[] copy = new T[array.Length];
        System.Array.Copy(array, copy, array.Length);
        
        return copy;
    }
    
    /// <summary>
    /// Delegates to Copy, so at the innermost level only the array is duplicated, not the elements
    /// it holds.
    /// </summary>
    public static T[] DeepCopy<T>(this T[] array)
    {
        return array.Copy();
    }

    /// <summary>
    /// Recurses through the DeepCopy overload one level down for each row; a null row comes back as
    /// null.
    /// </summary>
    public static T[][] DeepCopy<T>(this T[][] array)
    {
        if (array == null)
        {
            return null;
        }

        T[][] copy = new T[array.Length][];
        for (var i = 0; i < copy.Length; i++)
        {
            copy[i] = array[i].DeepCopy();
        }
        
        return copy;
    }

    public static T[][][] DeepCopy<T>(this T[][][] array)
    {
        if (array == null)
        {
            return null;
        }

        T[][][] copy = new T[array.Length][][];
        for (var i = 0; i < copy.Length; i++)
        {
            copy[i] = array[i].DeepCopy();
        }
        
        return copy;
    }
    
    public static T[][][][] DeepCopy<T>(this T[][][][] array)
    {
        if (array == null)
        {
            return null;
        }

        T[][][][] copy = new T[array.Length][][][];
        for (var i = 0; i < copy.Length; i++)
        {
            copy[i] = array[i].DeepCopy();
        }
        
        return copy;
    }

    /// <summary>
    /// Copies into an existing target of at least source.Length. The early return covers only the
    /// case where both are null; a null on just one side throws.
    /// </summary>
    public static void DeepCopyTo<T>(this T[] source, T[] target)
    {
        if (source == null && target == null)
        {
            return;
        }

        System.Array.Copy(source, 0, target, 0, source.Length);
    }

    public static void DeepCopyTo<T>(this T[][] source, T[][] target)
    {
        if (source == null && target == null)
        {
            return;
        }

        for (var i = 0; i < source.Length; i++)
        {
            source[i].CopyTo(target[i]);
        }
    }

    public static void DeepCopyTo<T>(this T[][][] source, T[][][] target)
    {
        if (source == null && target == null)
        {
            return;
        }

        for (var i = 0; i < source.Length; i++)
        {
            // Recurses into DeepCopyTo one level down, so target must already have the same shape
            // as source all the way to its innermost rows.
            source[i].DeepCopyTo(target[i]);
        }
    }

    public static void DeepCopyTo<T>(this T[][][][] source, T[][][][] target)
    {
        if (source == null && target == null)
        {
            return;
        }

        for (var i = 0; i < source.Length; i++)
        {
            source[i].DeepCopyTo(target[i]);
        }
    }
    
    public static double[] ToDoubleArray(this float[] array)
    {
        var result = new double[array.Length];
        for (var i = 0; i < result.Length; i++)
        {
            result[i] = array[i];
        }

        return result;
    }
    
    /// <summary>
    /// Casting double to float rounds to the nearest float, and values outside the float range
    /// become infinity.
    /// </summary>
    public static float[] ToFloatArray(this double[] array)
    {
        var result = new float[array.Length];
        for (var i = 0; i < result.Length; i++)
        {
            result[i] = (float)array[i];
        }

        return result;
    }

    /// <summary>
    /// Builds an array of length size and hands value to Fill for every slot.
    /// </summary>
    public static T[] Propagate<T>(this T value, int size)
    {
        T[] array = new T[size];

        array.Fill(value);

        return array;
    }
    
    public static void Slurp<T>(this T[] target, T[] source)
    {
        if (target == null && source == null)
        {
            return;
        }

        // Lengths must agree: EqualFast receives both lengths and the mismatch message, and its
        // result is the number of elements copied.
        System.Array.Copy(source, 0, target, 0, target.Length.EqualFast(source.Length, "Slurp failed, length not match"));
    }
    
    public static void Slurp<T>(this T[] target, T[] source, int length)
    {
        if (target == null && source == null)
        {
            return;
        }

        System.Array.Copy(source, 0, target, 0, length);
    }

    /// <summary>
    /// Writes from index 0. A longer source overruns target and throws IndexOutOfRangeException; a
    /// shorter one leaves the rest of target as it was.
    /// </summary>
    public static void Slurp<T>(this T[] target, IEnumerable<T> source)
    {
        if (target == null && source == null)
        {
            return;
        }

        var idx = 0;
        foreach (T i in source)
        {
            target[idx++] = i;
        }
    }
    
    public static void Clear<T>(this T[] array)
    {
        System.Array.Clear(array);
    }
    
    /// <summary>
    /// Zeroes only the first length elements, starting at index 0.
    /// </summary>
    public static void Clear<T>(this T[] array, int length)
    {
        System.Array.Clear(array, 0, length);
    }

    public static ulong Sum(this IEnumerable<ulong> array) 
    {
        ulong sum = 0UL;

        foreach (ulong current in array)
        {
            sum += current;
        }

        return sum;
    }
    
    /// <summary>
    /// Views a two-dimensional array as one flat span in its row-major storage order. For int[2,3]
    /// the span has 6 elements, and [1,0] sits at index 3; writes through the span change the
    /// array.
    /// </summary>
    public static Span<T> ToSpan<T>(this T[,] array)
    {
        return ToSpanUnsafe<T>(array);
    }

#pragma warning disable IL2026 // RedundantSuppressNoteInspection
    /// <summary>
    /// Reinterprets the array's raw data reference as T with no type test, so T must be the array's
    /// element type. The span length is the total element count across all dimensions.
    /// </summary>
    public static Span<T> ToSpanUnsafe<T>(this Array array)
    {
        return MemoryMarshal.CreateSpan(
            ref Unsafe.As<byte, T>(ref MemoryMarshal.GetArrayDataReference(array)),
            array.Length);
    }
#pragma warning restore IL2026 // RedundantSuppressNoteInspection
    
    /// <summary>
    /// The builder is prefilled with size default values, so Count equals size and slots can be
    /// assigned by index. MoveToImmutable can later return the array without copying.
    /// </summary>
    public static ImmutableArray<T>.Builder CreateBuilder<T>(int size)
    {
        ImmutableArray<T>.Builder builder = ImmutableArray.CreateBuilder<T>(size);
        
        for (var i = 0; i < size; i++)
        {
            builder.Add(default);
        }

        return builder;
    }
    
    /// <summary>
    /// A default ImmutableArray throws on most members; these helpers substitute an empty array so
    /// that Length and enumeration work.
    /// </summary>
    public static ImmutableArray<T> EmptyIfDefault<T>(this ImmutableArray<T> array) 
    {
        return !array.IsDefault ? array : ImmutableArray<T>.Empty;
    }
    
    public static T[] ToArraySafe<T>(this ImmutableArray<T> array)
    {
        return array.IsDefault ? Array.Empty<T>() : array.ToArray();
    }

    
    public static ImmutableArray<T> ToImmutableArraySafe<T>(this IEnumerable<T> array)
    {
        return array == null ? ImmutableArray<T>.Empty : array.ToImmutableArray();
    }

    public static ImmutableDictionary<TKey, TValue> ToImmutableDictionarySafe<TKey, TValue>(
        this IEnumerable<KeyValuePair<TKey, TValue>> source)
    {
        // Null input yields the shared empty dictionary instead of throwing.
        if (source == null)
        {
            return ImmutableDictionary<TKey, TValue>.Empty;
        }

        return ImmutableDictionary.ToImmutableDictionary(source);
    }

    public static ImmutableDictionary<TKey, TValue> ToImmutableDictionarySafe<TSource, TKey, TValue>(
        this IEnumerable<TSource> source,
        Func<TSource, TKey> keySelector,
        Func<TSource, TValue> elementSelector)
    {
        if (source == null)
        {
            return ImmutableDictionary<TKey, TValue>.Empty;
        }

        return ImmutableDictionary.ToImmutableDictionary(source, keySelector, elementSelector);
    }
}
