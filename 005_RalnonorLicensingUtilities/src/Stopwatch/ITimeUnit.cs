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
    /// Convert a time unit to another.
    /// </summary>
    /// <param name="d">The time in source unit.</param>
    /// <param name="u">The destination unit.</param>
    /// <returns>The time in u.</returns>
    long Convert(long d, ITimeUnit u);
}
