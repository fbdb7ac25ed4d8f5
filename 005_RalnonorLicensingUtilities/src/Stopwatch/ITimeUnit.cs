using System;

namespace Ralnonor.Licensing.Utilities.Stopwatch;

/// <seealso cref="Ralnonor.Licensing.Utilities.Stopwatch.TimeUnit"/>
public interface ITimeUnit
{
    int Id { get; }

    string Code { get; }

    // To Nanos
    long ToNanos(long d);

    long ToMicros(long d);

    long ToMillis(long d);

    long ToSeconds(long d);

    long ToMinutes(long d);

    long ToHours(long d);

    long ToDays(long d);

    /// <summary>
    /// Converts a time given in another unit into this unit.
    /// </summary>
    /// <param name="d">The time in unit u.</param>
    /// <param name="u">The source unit.</param>
    /// <returns>The time in this unit.</returns>
    long Convert(long d, ITimeUnit u);
}
