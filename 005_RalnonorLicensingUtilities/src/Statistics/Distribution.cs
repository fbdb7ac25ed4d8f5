/*
 * Coarse log-scale histogram. Each value is placed in a bucket by decimal exponent and a rounded
 * mantissa of 1 to 5, and counts accumulate per bucket. Percentile, average and text output all
 * read back each bucket's representative value. Outlier cutting removes counts in place from the
 * lowest and highest buckets.
 */
using Ralnonor.Licensing.Utilities.Precondition;

namespace Ralnonor.Licensing.Utilities.Statistics;

internal class Distribution
{
    public int Count { get; private set; }
    /// <summary>
    /// Five slots per exponent from -100 to 100, plus one extra slot for values at the top exponent
    /// that round up to the next power of ten.
    /// </summary>
    public int[] Data { get; } = new int[(MaxExponent - MinExponent + 1) * 5 + 1];
    static readonly double[] mantissas = [1, 2, 3, 4, 5];
    const int MinExponent = -100, MaxExponent = 100;

    private Distribution() { }

    public static Distribution Create() => new();
    public static Distribution Create(params double[] data)
    {
        var distribution = new Distribution();
        foreach (var item in data) distribution.Insert(item);
        return distribution;
    }

    public Distribution Copy()
    {
        // Data is allocated per instance and getter-only, so the counts are copied into the new
        // array.
        var copy = new Distribution() { Count = Count };
        Array.Copy(Data, 0, copy.Data, 0, Data.Length);
        return copy;
    }

    public void Insert(double item, int count = 1)
    {
        Preconditions.Positive(item);

        // A zero count is a no-op.
        if (count == 0) return;
        Preconditions.Positive(count);

        var index = ItemToIndex(item);
        Data[index] += count;
        Count += count;
    }

    public double Percentile(double percentile)
    {
        // percentile is a fraction from 0 to 1. The first bucket whose cumulative count reaches
        // Count × percentile is returned; 0 is returned only if that count is never reached.
        var count = Count * percentile;
        var sum = 0;
        for (var i = 0; i < Data.Length; i++)
        {
            sum += Data[i];
            if (sum >= count) return IndexToItem(i);
        }
        return 0;
    }

    public double Average()
    {
        double sum = 0;
        for (var i = 0; i < Data.Length; i++)
            sum += Data[i] * IndexToItem(i);
        // This is the bucket-weighted approximation, not the exact mean; an empty distribution
        // gives 0/0, that is NaN.
        return sum / Count;
    }

    public void CutOutliers(int countHalf)
    {
        CutOutliersLeft(countHalf);
        CutOutliersRight(countHalf);
    }

    private void CutOutliersLeft(int count)
    {
        // Count drops by the full amount before the loop. Lower buckets are emptied until the
        // remainder fits in one bucket, which is reduced.
        Count -= count;
        for (var i = 0; i < Data.Length; i++)
        {
            if (Data[i] < count)
            {
                count -= Data[i];
                Data[i] = 0;
            }
            else
            {
                Data[i] -= count;
                return;
            }
        }
    }

    private void CutOutliersRight(int count)
    {
        Count -= count;
        for (var i = Data.Length - 1; i >= 0; i--)
        {
            if (Data[i] < count)
            {
                count -= Data[i];
                Data[i] = 0;
            }
            else
            {
                Data[i] -= count;
                return;
            }
        }
    }

    private int ItemToIndex(double item)
    {
        var (mantissa, exponent) = Split10(item);
        var shift = Shift(mantissa);
        // Exponents are clamped, so values beyond 1e±100 land in the end buckets. E.g. 0.0037:
        // exponent -3, mantissa 3.7, shift 3, index 97 × 5 + 3 = 488.
        return (Math.Min(Math.Max(exponent, MinExponent), MaxExponent) - MinExponent) * 5 + shift;
    }

    public double IndexToItem(int index)
    {
        // Index 488 maps back to 10^-3 × 4 = 0.004, the bucket's representative value.
        var exponent = index / 5 + MinExponent;
        var shift = index % 5;
        return Math.Pow(10, exponent) * mantissas[shift];
    }

    private static int Shift(double mantissa)
    {
        if (mantissa < 1.5) return 0;
        if (mantissa < 2.5) return 1;
        if (mantissa < 3.5) return 2;
        if (mantissa < 4.5) return 3;
        // Mantissas from 4.5 up to 7.5 round to 5; larger ones return 5, which is index 0 of the
        // next exponent. E.g. 8 is stored as 10.
        if (mantissa < 7.5) return 4;
        return 5;
    }

    public (double mantissa, int exponent) Split10(double item)
    {
        // Floor of log10 gives a mantissa in [1, 10) for positive input.
        var exponent = (int)Math.Floor(Math.Log10(item));
        return (item / Math.Pow(10, exponent), exponent);
    }

    public bool IsEmpty => Count == 0;

    public override string ToString()
    {
        if (IsEmpty) return "empty";
        var first = Enumerable.Range(0, Data.Length).First(a => Data[a] != 0);
        var last = Enumerable.Range(0, Data.Length).Last(a => Data[a] != 0);
        // Lists only non-empty buckets as value*count, joined by semicolons, after the
        // lowest-to-highest range.
        var list = string.Join(";", Enumerable.Range(first, last - first + 1).Where(a => Data[a] != 0)
            .Select(a => $"{IndexToItem(a)}*{Data[a]}"));
        return $"[{IndexToItem(first)}-{IndexToItem(last)}] {list}";
    }
}
