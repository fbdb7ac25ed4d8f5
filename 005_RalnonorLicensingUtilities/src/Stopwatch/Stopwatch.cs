namespace Ralnonor.Licensing.Utilities.Stopwatch;

/// <summary>
/// Measures the time since it was created.
/// </summary>
public sealed class Stopwatch
{
    private readonly long started = System.Diagnostics.Stopwatch.GetTimestamp();

    public Duration Duration =>
        Duration.Create((long)System.Diagnostics.Stopwatch.GetElapsedTime(started).TotalNanoseconds, TimeUnit.Nanoseconds);
}
