/*
 * Wraps a DataStatistics whose samples are nanosecond counts and exposes its sum, average,
 * deviation and precision as Duration values. Each double is truncated to whole nanoseconds when
 * the wrapper is built. Precision is 2.5 standard deviations, and the text form prints the average
 * plus or minus that precision in the average's unit.
 */
using Ralnonor.Licensing.Utilities.Stopwatch;

namespace Ralnonor.Licensing.Utilities.Statistics;

public class DataStatisticsDuration
{
    /// <summary>
    /// Shared instance built over an empty dataset.
    /// </summary>
    public static readonly DataStatisticsDuration Zero = new(DataStatistics.Create([]));

    public DataStatistics DataStatistics { get; }
    public int Count => DataStatistics.Count;
    public Duration Sum { get; }
    public Duration Average { get; }
    /// <summary>
    /// Left as a raw double, so it is in squared nanoseconds rather than a Duration.
    /// </summary>
    public double Variance => DataStatistics.Variance;
    public Duration StandartDeviation { get; }
    public Duration Precision { get; }
    internal Distribution Distribution => DataStatistics.Distribution;

    private DataStatisticsDuration(DataStatistics dataStatistics)
    {
        DataStatistics = dataStatistics;
        // The cast truncates, so 1234.9 ns becomes 1234 ns.
        Sum = Duration.Create((long)dataStatistics.Sum, TimeUnit.Nanoseconds);
        Average = Duration.Create((long)dataStatistics.Average, TimeUnit.Nanoseconds);
        StandartDeviation = Duration.Create((long)dataStatistics.StandartDeviation, TimeUnit.Nanoseconds);
        // E.g. a standard deviation of 400 ns gives a precision of 1000 ns.
        Precision = Duration.Create((long)(dataStatistics.StandartDeviation * 2.5), TimeUnit.Nanoseconds);
    }

    public static DataStatisticsDuration Create(DataStatistics dataStatistics)
        => new(dataStatistics);
    public double Percentile(double percentile) => Distribution.Percentile(percentile);

    /// <summary>
    /// Returns a new wrapper over the trimmed statistics; this instance is unchanged.
    /// </summary>
    public DataStatisticsDuration CutPercentile(double percentile)
        => Create(DataStatistics.CutPercentile(percentile));

    public string ToStringDistribution() => Distribution.ToString();
    /// <summary>
    /// The precision is printed in the unit chosen for the average, so both sides of "±" share one
    /// unit.
    /// </summary>
    public override string ToString() => $"{Average}±{Precision.ToString(Average.ChooseUnit())}";
    public string ToStringFull() => $"{ToString()} {Count}pts {Distribution}";
}
