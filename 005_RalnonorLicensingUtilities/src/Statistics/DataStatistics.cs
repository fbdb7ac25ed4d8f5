namespace Ralnonor.Licensing.Utilities.Statistics;

/// <summary>
/// Count, sum, average and spread of values that each occur a number of times, with their
/// log-scale Distribution. Values must be positive, as Distribution requires.
/// </summary>
public class DataStatistics
{
    private readonly (double value, int count)[] data;

    public int Count { get; }
    public double Sum { get; }
    /// <summary>
    /// 0 when there are no values.
    /// </summary>
    public double Average { get; }
    /// <summary>
    /// Population variance: the mean squared distance from Average.
    /// </summary>
    public double Variance { get; }
    public double StandartDeviation => Math.Sqrt(Variance);
    internal Distribution Distribution { get; }

    private DataStatistics((double value, int count)[] data, Distribution distribution)
    {
        this.data = data;
        Distribution = distribution;
        Count = data.Sum(a => a.count);
        Sum = data.Sum(a => a.value * a.count);
        Average = Count == 0 ? 0 : Sum / Count;
        Variance = Count == 0 ? 0 : data.Sum(a => (a.value - Average) * (a.value - Average) * a.count) / Count;
    }

    public static DataStatistics Create(double[] values)
    {
        var builder = NewBuilder();
        foreach (var value in values)
            builder.Insert(value);
        return builder.Build();
    }

    public static Builder NewBuilder() => new();

    /// <summary>
    /// Drops the given fraction of all values, half of it from the smallest and half from the
    /// largest, as ToDataStatistics does.
    /// </summary>
    public DataStatistics CutPercentile(double percentile) => data.ToDataStatistics(percentile);

    public class Builder
    {
        private readonly List<(double value, int count)> data = [];
        private readonly Distribution distribution = Distribution.Create();

        internal Builder() { }

        public void Insert(double value, int count = 1)
        {
            distribution.Insert(value, count);
            data.Add((value, count));
        }

        public DataStatistics Build() => new(data.ToArray(), distribution.Copy());
    }
}
