/*
 * Applies the same bulk bit-set operations as LightBitSet to raw Span<ulong> buffers, with the
 * capacity passed on each call. Each method touches only the first Length(capacity) words of its
 * spans, so longer spans are allowed and shorter ones fail on indexing. Unlike LightBitSet,
 * nothing here clears bits above capacity in the last word, so IsEmpty and Count include any such
 * bits.
 */
using Utilities.Precondition;

namespace Utilities.Binary;

/// <summary>This class is not thread-safe.</summary>
public static class LightBitSetHelper
{
    public const int ItemSize = 64;

    public static void AddRange(
        Span<ulong> bitSet,
        Span<ulong> set,
        int capacity) =>
        Or(bitSet, set, capacity);

    public static void RemoveRange(
        Span<ulong> bitSet,
        Span<ulong> set,
        int capacity)
    {
        int length = Length(capacity);
        for (int index = 0; index < length; index++)
            bitSet[index] &= ~set[index];
    }

    public static void And(
        Span<ulong> bitSet,
        Span<ulong> set,
        int capacity)
    {
        int length = Length(capacity);
        for (int index = 0; index < length; index++)
            bitSet[index] &= set[index];
    }

    public static void Or(
        Span<ulong> bitSet,
        Span<ulong> set,
        int capacity)
    {
        int length = Length(capacity);
        for (int index = 0; index < length; index++)
            bitSet[index] |= set[index];
    }

    public static bool IsEmpty(
        Span<ulong> bitSet,
        int capacity)
    {
        int length = Length(capacity);
        for (int index = 0; index < length; index++)
            if (bitSet[index] != 0L)
                return false;
        return true;
    }

    public static int Count(
        Span<ulong> bitSet,
        int capacity)
    {
        int length = Length(capacity);
        int count = 0;
        for (int index = 0; index < length; index++)
            count += bitSet[index].BitsCount();
        return count;
    }

    /// <summary>
    /// Words for capacity bits, rounded up: 64 gives 1, 65 gives 2.
    /// </summary>
    public static int Length(int capacity) => (capacity + ItemSize - 1) / ItemSize;
}
