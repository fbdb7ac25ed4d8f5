/*
 * Builds DataStatistics from raw samples or from (value, count) pairs, optionally trimming
 * outliers first. Integer and long inputs are converted to double and funnel into the two double
 * overloads. Durations and stopwatches are converted to nanosecond counts and wrapped in
 * DataStatisticsDuration. outliersPercentile is the total fraction removed, split equally between
 * the low and high ends.
 */
using Ralnonor.Licensing.Utilities.Stopwatch;

namespace Ralnonor.Licensing.Utilities.Statistics;

public static class DataStatisticsExtentions
{
    public static DataStatistics ToDataStatistics(this IEnumerable<(long value, int count)> source, double outliersPercentile = 0.0)
        => source.Select(a => ((double)a.value, a.count)).ToDataStatistics(outliersPercentile);

    public static DataStatistics ToDataStatistics(this IEnumerable<(int value, int count)> source, double outliersPercentile = 0.0)
        => source.Select(a => ((double)a.value, a.count)).ToDataStatistics(outliersPercentile);

    public static DataStatistics ToDataStatistics(this IEnumerable<(double value, int count)> source, double outliersPercentile = 0.0)
    {
        IEnumerable<(double value, int count)> src = source;

        // A zero percentile skips copying and sorting entirely.
        if (outliersPercentile != 0)
        {
            var array = source.ToArray();
            var count = array.Select(a => a.count).Sum();
            // Units to drop from each end, truncated: p = 0.1 over 25 units gives 1.25, so half =
            // 1. A half of 0 trims nothing.
            int half = (int)(outliersPercentile * count / 2);
            if (half != 0)
            {
                // Sorting by value makes the first and last units the smallest and largest
                // samples.
                Array.Sort(array, (t1, t2) => t1.value.CompareTo(t2.value));
                var list = new List<(double value, int count)>();
                var sum = 0;
                var lowerBound = half;
                // Units kept lie in the cumulative range (lowerBound, upperBound]; a pair straddling
                // either edge is split.
                var upperBound = count - half;
                // E.g. pairs (a,3), (b,4), (c,3) with half 1: bounds are 1 and 9, giving (a,2),
                // (b,4), (c,2), that is 8 of 10 units.
                foreach (var pair in array)
                {
                    var newSum = sum + pair.count;
                    // The pair that crosses the upper bound contributes only the units below it
                    // (and above the lower bound), and everything after is dropped.
                    if (newSum > upperBound)
                    {
                        // Math.Max covers a pair that straddles both edges: a single (v,10) with
                        // half 1 becomes (v,8).
                        list.Add((pair.value, upperBound - Math.Max(sum, lowerBound)));
                        break;
                    }

                    // A pair wholly above the lower bound is kept intact; one straddling it keeps
                    // only its units above the bound.
                    if (sum >= lowerBound)
                        list.Add(pair);
                    else
                    {
                        if (newSum > lowerBound)
                            list.Add((pair.value, newSum - lowerBound));
                    }
                    sum = newSum;
                }
                src = list;
            }
            else
                src = array;
        }

        var builder = DataStatistics.NewBuilder();
        foreach (var pair in src)
            builder.Insert(pair.value, pair.count);
        return builder.Build();
    }

    public static DataStatistics ToDataStatistics(this IEnumerable<double> source, double outliersPercentile = 0.0)
    {
        IEnumerable<double> src = source;
        if (outliersPercentile != 0)
        {
            var array = src.ToArray();
            // E.g. 20 samples with p = 0.1 give half = 1, so Skip and Take keep the middle 18
            // after sorting.
            int half = (int)(outliersPercentile * array.Length / 2);
            if (half != 0)
            {
                Array.Sort(array);
                src = array.Skip(half).Take(array.Length - half * 2);
            }
            else
                src = array;
        }
        var builder = DataStatistics.NewBuilder();
        foreach (var item in src)
            if (item != 0)
                builder.Insert(item);
        return builder.Build();
    }

    public static DataStatistics ToDataStatistics(this IEnumerable<int> source, double outliersPercentile = 0.0)
        => source.Select(a => (double)a).ToDataStatistics(outliersPercentile);
    public static DataStatistics ToDataStatistics(this IEnumerable<long> source, double outliersPercentile = 0.0)
        => source.Select(a => (double)a).ToDataStatistics(outliersPercentile);
    public static DataStatisticsDuration ToDataStatistics(this IEnumerable<Stopwatch.Stopwatch> source, double outliersPercentile = 0.0)
        => source.Select(a => a.Duration).ToDataStatistics(outliersPercentile);
    /// <summary>
    /// Each duration is converted to nanoseconds, so the resulting statistics are in nanoseconds,
    /// as DataStatisticsDuration assumes.
    /// </summary>
    public static DataStatisticsDuration ToDataStatistics(this IEnumerable<Duration> source, double outliersPercentile = 0.0)
        => DataStatisticsDuration.Create(source.Select(a => a.Convert(TimeUnit.Nanoseconds)).ToDataStatistics(outliersPercentile));
}
