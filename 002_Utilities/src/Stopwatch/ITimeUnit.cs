/*
 * Time unit contract: an Id, a Code, and conversions of a count d in this unit into each standard
 * unit or another ITimeUnit.
 */
namespace Utilities.Stopwatch;

public interface ITimeUnit
{
    int Id { get; }
    string Code { get; }

    long ToNanos(long d);
    long ToMicros(long d);
    long ToMillis(long d);
    long ToSeconds(long d);
    long ToMinutes(long d);
    long ToHours(long d);
    long ToDays(long d);
    long Convert(long d, ITimeUnit u);
}
