namespace Ralnonor.Licensing.Utilities.Stopwatch;

/// <summary>
/// Time units from nanoseconds to days; a conversion to a larger unit truncates, and one to a
/// smaller unit saturates at long.MinValue/long.MaxValue instead of overflowing.
/// </summary>
public sealed class TimeUnit : ITimeUnit
{
    public static readonly TimeUnit Nanoseconds = new(0, "ns", 1L);
    public static readonly TimeUnit Microseconds = new(1, "us", 1_000L);
    public static readonly TimeUnit Milliseconds = new(2, "ms", 1_000_000L);
    public static readonly TimeUnit Seconds = new(3, "s", 1_000_000_000L);
    public static readonly TimeUnit Minutes = new(4, "m", 60 * Seconds.Nanos);
    public static readonly TimeUnit Hours = new(5, "h", 60 * Minutes.Nanos);
    public static readonly TimeUnit Days = new(6, "d", 24 * Hours.Nanos);

    /// <summary>
    /// Ordered by Id, from the smallest unit to the largest.
    /// </summary>
    internal static readonly TimeUnit[] Values = [Nanoseconds, Microseconds, Milliseconds, Seconds, Minutes, Hours, Days];

    public int Id { get; }
    public string Code { get; }
    /// <summary>
    /// Nanoseconds in one of this unit.
    /// </summary>
    internal long Nanos { get; }

    private TimeUnit(int id, string code, long nanos)
    {
        Id = id;
        Code = code;
        Nanos = nanos;
    }

    public long ToNanos(long d) => Convert(d, this, Nanoseconds);
    public long ToMicros(long d) => Convert(d, this, Microseconds);
    public long ToMillis(long d) => Convert(d, this, Milliseconds);
    public long ToSeconds(long d) => Convert(d, this, Seconds);
    public long ToMinutes(long d) => Convert(d, this, Minutes);
    public long ToHours(long d) => Convert(d, this, Hours);
    public long ToDays(long d) => Convert(d, this, Days);

    /// <summary>
    /// Turns d, given in unit u, into this unit: Minutes.Convert(120, Seconds) is 2.
    /// </summary>
    public long Convert(long d, ITimeUnit u) => Convert(d, Values[u.Id], this);

    private static long Convert(long d, TimeUnit from, TimeUnit to)
    {
        if (from.Nanos < to.Nanos) return d / (to.Nanos / from.Nanos);
        var ratio = from.Nanos / to.Nanos;
        if (d > long.MaxValue / ratio) return long.MaxValue;
        if (d < long.MinValue / ratio) return long.MinValue;
        return d * ratio;
    }

    public override string ToString() => Code;
}
