/*
 * Weighted averages over IEEE binary floating-point types. Weighted<T> stores a sum and a weight
 * and derives its average with ToAvg. WeightedProtected<T> also tracks a count and a weighted sum,
 * and WeightedProtectedArray<T> accumulates one WeightedProtected<T> per position across Consume
 * calls. Both structs convert implicitly to their average.
 */
using System.Numerics;
using Utilities.Strings;

namespace Utilities.Common.Weight;

public readonly partial struct Weighted<T> : IComparable<Weighted<T>>, IComparable
    where T : IBinaryFloatingPointIeee754<T>
{
    public T Sum { get; }
    public T Weight { get; }

    private Weighted(T sum, T weight)
    {
        Sum = sum;
        Weight = weight;
    }

    public void Deconstruct(out T avg, out T weight)
    {
        avg = Avg;
        weight = Weight;
    }

    public static implicit operator T(Weighted<T> weighted) => weighted.Avg;

    public T Avg => ToAvg(Sum, Weight);

    /// <summary>
    /// Orders by average, then by weight, so avg 2 with weight 1 sorts before avg 2 with weight 3.
    /// </summary>
    public int CompareTo(Weighted<T> other) =>
        OrderingHelper.Create()
                      .Compare(Avg, other.Avg)
                      .Compare(Weight, other.Weight)
                      .Result;

    public int CompareTo(object? obj) => CompareTo((Weighted<T>) obj);

    public override string ToString() => ToString($"{Avg}", Weight);
}

public readonly partial struct WeightedProtected<T>
where T : IBinaryFloatingPointIeee754<T>
{
    public T Sum { get; }

    public int Count { get; }

    public T SumWeighted { get; }

    public T Weight { get; }

    /// <summary>
    /// A default instance has Count 0 and so is empty, while this constructor starts Count at 1.
    /// </summary>
    private WeightedProtected(T sum, int count = 1, T sumWeighted = default, T weight = default)
    {
        Sum = sum;
        SumWeighted = sumWeighted;
        Weight = weight;
        Count = count;
    }

    public static implicit operator T(WeightedProtected<T> weighted) => weighted.Avg;

    public Weighted<T> ToWeighted() => Weighted<T>.FromAvg(Avg, Weight);

    public bool IsEmpty => Count == 0;

    public override string ToString() => ToString($"{Avg}", Weight);
}

public static class WeightedProtectedExtentions
{
    public static T[] ToArray<T>(this IList<WeightedProtected<T>> list) where T : IBinaryFloatingPointIeee754<T>
    {
        T[] result = new T[list.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = list[i];
        }

        return result;
    }
}

public struct WeightedProtectedArray<T>
where T : IBinaryFloatingPointIeee754<T>
{
    public WeightedProtected<T>[]? Content { get; private set; }

    /// <summary>
    /// Null content is ignored. The first non-null call sizes Content; later arrays must be at
    /// least that long, and their extra items are ignored. Because this is a mutable struct, a call
    /// on a copy leaves the original unchanged.
    /// </summary>
    public void Consume(T[]? content, T weight)
    {
        if (content == null) return;

        if (Content == null)
        {
            Content = new WeightedProtected<T>[content.Length];
        }

        for (int i = 0; i < Content.Length; i++)
        {
            Content[i] += WeightedProtected<T>.FromAvg(content[i], weight);
        }
    }

    public T[]? ToArray() => Content?.ToArray();

    public override string ToString() => ToStringHelper.Create(this).AddValue(Content).ToString();
}
