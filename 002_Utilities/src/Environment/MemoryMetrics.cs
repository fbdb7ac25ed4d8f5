/*
 * Produces a MemoryMetrics snapshot in bytes. GetMetrics picks a platform reader: on Linux it
 * parses the output of free -m run through bash. On Windows it either parses wmic output or reads
 * performance counters, depending on whether dynamic code is supported. An exception from any
 * reader, or any other platform, falls back to GetIndependentMetrics, which uses only GC data and
 * the working set. Every reader fills CurrentProcessUsed from Environment.WorkingSet and Reserve
 * from GetReserveSize, and passes each value through Convert.
 */
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Utilities.Strings;

namespace Utilities.Environment;

public static class MemoryMetricsService
{
    /// <summary>
    /// Get memory usage. Detects platform automatically. Not throws exception.
    /// </summary>
    public static MemoryMetrics GetMetrics()
    {
        // Failures in process launch, output parsing or counter reads land in the empty catch and
        // reach the fallback below.
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                return GetUnixMetrics();
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return RuntimeFeature.IsDynamicCodeSupported
                    ? GetWindowsMetrics()
                    : GetWindowsMetricsNative();
            }
        }
        catch
        {
            // ignored
        }

        return GetIndependentMetrics();
    }

    public static MemoryMetrics GetIndependentMetrics()
    {
        GCMemoryInfo memoryInfo = GC.GetGCMemoryInfo();
        long total = memoryInfo.TotalAvailableMemoryBytes;
        long currentProcessUsed = System.Environment.WorkingSet;
        // Free is 95% of Total minus the working set, e.g. Total 1000 and working set 200 give
        // 750; a working set above 950 gives a negative value, which Convert turns into 0.
        return new()
        {
            Total = Convert(total),
            CurrentProcessUsed = Convert(currentProcessUsed),
            OtherUsed = 0, // * Not well defined
            Free = Convert(total * 0.95 - currentProcessUsed),
            Reserve = Convert(GetReserveSize(memoryInfo)),
        };
    }
    
    public static MemoryMetrics GetWindowsMetricsNative()
    {
        GCMemoryInfo memoryInfo = GC.GetGCMemoryInfo();
        // Both counters come from the Windows Memory category; OtherUsed is committed bytes minus
        // this process's working set, and Free is the available-bytes counter.
        using var committedCounter = new PerformanceCounter("Memory", "Committed Bytes");
        using var availableCounter = new PerformanceCounter("Memory", "Available Bytes");
        float committedBytes = committedCounter.NextValue();
        long currentProcessUsed = System.Environment.WorkingSet;
        return new()
        {
            Total = Convert(memoryInfo.TotalAvailableMemoryBytes),
            CurrentProcessUsed = Convert(currentProcessUsed),
            OtherUsed = Convert(committedBytes - currentProcessUsed),
            Free = Convert(availableCounter.NextValue()),
            Reserve = Convert(GetReserveSize(memoryInfo)),
        };
    }

    public static MemoryMetrics GetWindowsMetrics()
    {
        // With /Value, wmic prints Name=value lines in kilobytes; the parsing below takes the
        // first line as free memory and the second as total.
        var startInfo = new ProcessStartInfo
        {
            FileName = "wmic",
            Arguments = "OS get FreePhysicalMemory,TotalVisibleMemorySize /Value",
            RedirectStandardOutput = true,
        };
        string output;
        using (Process? process = Process.Start(startInfo))
            output = process!.StandardOutput.ReadToEnd();

        // Trim removes surrounding blank lines before the split, and each line's number is taken
        // from index 1 after splitting on '=', e.g. 'FreePhysicalMemory=2048' gives 2048 KB, or
        // 2097152 bytes.
        string[] lines = output.Trim().Split("\n");
        var freeMemoryParts = lines[0].Split("=", StringSplitOptions.RemoveEmptyEntries);
        var totalMemoryParts = lines[1].Split("=", StringSplitOptions.RemoveEmptyEntries);
        double total = double.Parse(totalMemoryParts[1], CultureInfo.InvariantCulture) * 1024d; // KB -> bytes
        double free = double.Parse(freeMemoryParts[1], CultureInfo.InvariantCulture) * 1024d; // KB -> bytes
        long currentProcessUsed = System.Environment.WorkingSet;
        // OtherUsed is whatever is neither free nor this process, e.g. 8 GiB total, 3 GiB free and
        // a 1 GiB working set leave 4 GiB.
        return new ()
        {
            Total = Convert(total),
            CurrentProcessUsed = Convert(currentProcessUsed),
            OtherUsed = Convert(total - free - currentProcessUsed),
            Free = Convert(free),
            Reserve = Convert(GetReserveSize()),
        };
    }

    public static MemoryMetrics GetUnixMetrics()
    {
        // FileName overrides the constructor's file name, so bash starts and runs free -m through
        // -c.
        var info = new ProcessStartInfo("free -m")
        {
            FileName = "/bin/bash",
            Arguments = "-c \"free -m\"",
            RedirectStandardOutput = true,
        };
        string output;
        using (Process? process = Process.Start(info))
            output = process!.StandardOutput.ReadToEnd();

        string[] lines = output.Split("\n");
        // Row 1 is the 'Mem:' row; after splitting on spaces, index 0 is the label and 1, 2 and 3
        // are total, used and free in MiB, each multiplied by 1024 twice to get bytes.
        var memory = lines[1].Split(" ", StringSplitOptions.RemoveEmptyEntries);
        long currentProcessUsed = System.Environment.WorkingSet;
        return new ()
        {
            Total = Convert(double.Parse(memory[1], CultureInfo.InvariantCulture) * 1024d * 1024d),
            CurrentProcessUsed = Convert(currentProcessUsed),
            OtherUsed = Convert((double.Parse(memory[2], CultureInfo.InvariantCulture)  * 1024d * 1024d) - currentProcessUsed),
            Free = Convert(double.Parse(memory[3], CultureInfo.InvariantCulture) * 1024d * 1024d),
            Reserve = Convert(GetReserveSize()),
        };
    }

    /// <summary>
    /// Bytes the GC has committed but not handed to live managed objects: TotalCommittedBytes minus
    /// GC.GetTotalMemory without forcing a collection. A negative difference becomes 0 in Convert,
    /// and callers that already fetched GCMemoryInfo pass it in.
    /// </summary>
    private static double GetReserveSize(GCMemoryInfo? memoryInfo = null)
    {
        long committed = (memoryInfo ?? GC.GetGCMemoryInfo()).TotalCommittedBytes;
        long allocated = GC.GetTotalMemory(forceFullCollection: false);
        return committed - allocated;
    }

    /// <summary>
    /// Clamps into the ulong range and truncates fractions: -5 gives 0, 3.7 gives 3, and anything
    /// at or above ulong.MaxValue gives ulong.MaxValue.
    /// </summary>
    private static ulong Convert(double value) => value switch
    {
        <= 0d => 0UL,
        >= ulong.MaxValue => ulong.MaxValue,
        _ => (ulong)value,
    };
}
 
/// <summary>
/// Every property is in bytes and required, so each reader must set all five.
/// </summary>
public record MemoryMetrics
{
    /// <summary>
    /// Total available memory
    /// </summary>
    public required ulong Total { get; init; }
    /// <summary>
    /// Memory allocated by current process
    /// </summary>
    public required ulong CurrentProcessUsed { get; init; }
    /// <summary>
    /// Memory allocated by other processes
    /// </summary>
    public required ulong OtherUsed { get; init; }
    /// <summary>
    /// Free memory available for allocation
    /// </summary>
    public required ulong Free { get; init; }
    /// <summary>
    /// Reserved memory by runtime and OS
    /// </summary>
    public required ulong Reserve { get; init; }
    
    public override string ToString()
        => ToStringHelper.Create(nameof(MemoryMetrics))
            .Add(Total.FormatBytes(), nameof(Total))
            .Add(CurrentProcessUsed.FormatBytes(), nameof(CurrentProcessUsed))
            .Add(OtherUsed.FormatBytes(), nameof(OtherUsed))
            .Add(Free.FormatBytes(), nameof(Free))
            .Add(Reserve.FormatBytes(), nameof(Reserve))
        .ToString();
}
