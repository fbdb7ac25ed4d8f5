/*
 * Unit tests that pin the messages of failed preconditions, how Duration parses, converts and
 * formats, and how durations are read from a configuration section.
 */
using Microsoft.Extensions.Configuration;
using Utilities.Precondition;
using Utilities.Stopwatch;
using UtilitiesNative.Common;
using Xunit;

namespace Utilities.Tests;

public class UtilitiesTests
{
    [Fact]
    public void FailedCheckThrowsWithMessage()
    {
        // Messages put the failed comparison first and the parameter name after a colon.
        Assert.Equal("-1 <= 0: count", Assert.Throws<PreconditionException>(() => Preconditions.Positive(-1, "count")).Message);
        Assert.Equal("5 > 4: index", Assert.Throws<PreconditionException>(() => Preconditions.Bounds(5, 0, 4, "index")).Message);
        string? name = null;
        Assert.Equal("value is null: name", Assert.Throws<PreconditionException>(() => name.NotNull()).Message);
    }

    [Fact]
    public void DurationParseAndCreateAgreeAndConvert()
    {
        var duration = Duration.Parse("1.5m");
        Assert.Equal(Duration.Create(90, TimeUnit.Seconds), duration);
        // 90 seconds converted to minutes gives 1, so the fraction is dropped.
        Assert.Equal(1, duration.Convert(TimeUnit.Minutes));
        Assert.Equal(90_000, duration.Convert(TimeUnit.Milliseconds));
        // With no unit given, the parsed text "1.5m" comes back as it was written. A given unit
        // prints the value in that unit instead.
        Assert.Equal("1.5m", duration.ToString());
        Assert.Equal("90s", duration.ToString(TimeUnit.Seconds));
        Assert.Throws<FormatException>(() => Duration.Parse("3 weeks"));
    }

    [Fact]
    public void GetDurationReadsPresentKeyOnly()
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Ralnonor:Period"] = "2h" })
            .Build();
        // Keys are looked up under the "Ralnonor" section, so "Period" reads "2h", which equals
        // 120 minutes.
        var access = new ConfigurationAccess(configuration, "Ralnonor");
        Assert.Equal(Duration.Create(120, TimeUnit.Minutes), access.GetDuration("Period").Value);
        // A key that is not there gives an empty result instead of throwing.
        Assert.False(access.GetDuration("Missing").HasValue);
    }
}
