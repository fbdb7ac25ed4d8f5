using System.Numerics;

namespace Utilities.Common.Weight;

public readonly partial struct Weighted<T>
{
    /// <summary>
    /// A zero weight gives a zero average instead of NaN.
    /// </summary>
    public static T ToAvg(T sum, T weight) => weight == T.Zero ? T.Zero : sum / weight;

    public static Weighted<T> FromAvg(T avg, T weight) => new(avg * weight, weight);

    public static string ToString(string avg, T weight) => $"{avg}({weight})";
}

/// <summary>
/// Keeps the plain sum and count beside the weighted ones, so the average falls back to the plain
/// mean when every weight is zero.
/// </summary>
public readonly partial struct WeightedProtected<T>
{
    public T Avg => Weight != T.Zero ? SumWeighted / Weight : Count != 0 ? Sum / T.CreateChecked(Count) : T.Zero;

    public static WeightedProtected<T> FromAvg(T avg, T weight) => new(avg, 1, avg * weight, weight);

    public static WeightedProtected<T> operator +(WeightedProtected<T> w1, WeightedProtected<T> w2) =>
        new(w1.Sum + w2.Sum, w1.Count + w2.Count, w1.SumWeighted + w2.SumWeighted, w1.Weight + w2.Weight);

    public static string ToString(string avg, T weight) => Weighted<T>.ToString(avg, weight);
}
