using System.Globalization;

namespace Ralnonor.Licensing.Utilities.Stopwatch;

/// <summary>
/// A span of time held in whole nanoseconds, so equal spans given in different units are equal.
/// Its text form is a number and a unit code, such as "90s", "1.5m" or "250ms".
/// </summary>
public readonly record struct Duration : IComparable<Duration>
{
    private readonly long nanos;

    private Duration(long nanos) => this.nanos = nanos;

    public static Duration Create(long value, TimeUnit unit) => new(unit.ToNanos(value));

    /// <summary>
    /// The duration in the given unit, truncated toward zero.
    /// </summary>
    public long Convert(TimeUnit unit) => unit.Convert(nanos, TimeUnit.Nanoseconds);

    /// <summary>
    /// The largest unit that holds at least one whole unit of this duration; nanoseconds for zero.
    /// </summary>
    public TimeUnit ChooseUnit()
    {
        var abs = nanos == long.MinValue ? long.MaxValue : Math.Abs(nanos);
        return TimeUnit.Values.Last(u => u == TimeUnit.Nanoseconds || abs >= u.Nanos);
    }

    public int CompareTo(Duration other) => nanos.CompareTo(other.nanos);

    /// <summary>
    /// The value in the given unit with up to three decimals, then the unit code: "1.5m".
    /// </summary>
    public string ToString(TimeUnit unit) =>
        ((double)nanos / unit.Nanos).ToString("0.###", CultureInfo.InvariantCulture) + unit.Code;

    public override string ToString() => ToString(ChooseUnit());

    /// <summary>
    /// Reads a number (invariant culture, decimals allowed) followed by a unit code of TimeUnit
    /// (ns, us, ms, s, m, h, d), with optional spaces between: "2m", "1.5 h". The result is
    /// rounded to whole nanoseconds.
    /// </summary>
    /// <exception cref="FormatException">The number or the unit is missing or unknown.</exception>
    public static Duration Parse(string text)
    {
        var trimmed = text.Trim();
        var split = trimmed.Length;
        while (split > 0 && char.IsLetter(trimmed[split - 1])) split--;
        var code = trimmed[split..];
        var unit = TimeUnit.Values.FirstOrDefault(u => u.Code == code)
                   ?? throw new FormatException($"Unknown time unit in duration '{text}'");
        var value = double.Parse(trimmed[..split], NumberStyles.Float, CultureInfo.InvariantCulture);
        return new((long)Math.Round(value * unit.Nanos));
    }
}
