/*
 * Extension methods that turn poker-related values into short display strings: seat names,
 * expected values, probabilities, stack sizes, per-pocket content lists and byte sizes. Most list
 * formatters map each item to text and then join the items with ToStringPretty or
 * ToStringEnumerableSmart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Common.Weight;
using Ralnonor.Licensing.Utilities.Precondition;

namespace Ralnonor.Licensing.Utilities.Strings;

public static partial class CoreFormatUtil
{
    /// <summary>
    /// Returns null for any id other than the two Pair constants.
    /// </summary>
    public static string FormatPlayerHU(this int playerId)
        => playerId switch
        {
            Pair.OOP => "OOP",
            Pair.IP => "IP",
            _ => null
        };

    /// <summary>
    /// With playersCount 0 the table size is unknown, so only the raw id is printed, e.g. 3 gives
    /// "P3".
    /// </summary>
    public static string FormatPlayer(this int playerId, int playersCount = 0)
    {
        if(playersCount == 0)
            return $"P{playerId}";

        if(playerId < 0)
            return $"P({playerId})";

        Preconditions.Lower(playerId, playersCount, "format player");

        // Seats 0 to 3 are matched before the last-seat check, so in a four-player table seat 3 is
        // "CO", not "UTG".
        switch(playerId)
        {
            case 0:
                return "BB";
            case 1:
                return "SB";
            case 2:
                return "BTN";
            case 3:
                return "CO";
        }

        // The highest seat is always "UTG"; seats between 4 and it are split below.
        if(playerId == playersCount - 1)
            return "UTG";

        if(playerId == 4)
            return "HIJ";

        // Worked case with 9 players: middle seats are 5, 6 and 7, so middleSeatsCount is 4,
        // utgSeatsCount 2 and mpSeatsCount 2.
        int middleSeatsCount = playersCount - 5;

        int utgSeatsCount = middleSeatsCount / 2;

        int mpSeatsCount = middleSeatsCount - utgSeatsCount;

        // Rebases the id so the first middle seat is 0; in the 9-player case seat 5 becomes 0 and
        // gives "MP1", and seat 6 becomes 1 and gives "MP".
        playerId -= 5;

        if(playerId < mpSeatsCount)
        {
            int mpNumber = mpSeatsCount - playerId - 1;

            return mpNumber == 0 ? "MP"
                       : $"MP{mpNumber}";
        }
        // Seats past the MP range count down toward UTG; in the 9-player case seat 7 becomes 2,
        // giving 4 - 2 - 1 = 1 and "UTG1".
        int utgNumber = middleSeatsCount - playerId - 1;

        return $"UTG{utgNumber}";
    }

    /// <summary>
    /// Only the item whose position equals selected is wrapped in angle brackets; a null selected
    /// marks none.
    /// </summary>
    public static string FormatEvs<T>(this IEnumerable<T> evs, int? selected = null) where T : IBinaryFloatingPointIeee754<T>
        => evs.Select(FormatEv)
              .Select((a, i) => i == selected ? $"<{a}>" : a)
              .ToStringPretty();

    /// <summary>
    /// Both counts are converted to double before dividing, so integer inputs such as 1 of 4 give
    /// 0.25 and not 0.
    /// </summary>
    public static string FormatProbability<T>(this T experiments, T totalExperiments) where T : INumber<T>
        => (DoConvert<T, double>(experiments) / DoConvert<T, double>(totalExperiments)).FormatProbability();

    public static string FormatProbabilities<T>(this IEnumerable<T> evs, int? selected = null) where T : IBinaryFloatingPointIeee754<T>
        => evs.Select(FormatProbability)
              .Select((a, i) => i == selected ? $"<{a}>" : a)
              .ToStringPretty();

    public static string FormatStacks(this double stacks)
        => $"{stacks}t";

    /// <summary>
    /// Prints up to six decimals with no trailing zeros under the invariant culture, so 2.0 gives
    /// "2" and 1/3 gives "0.333333".
    /// </summary>
    public static string FormatContent<T>(this T content) where T : IBinaryFloatingPointIeee754<T>
        => content.ToString("0.######", CultureInfo.InvariantCulture);

    public static string FormatContent<T>(this Weighted<T> content) where T : IBinaryFloatingPointIeee754<T>
        => Weighted<T>.ToString(content.Avg.FormatContent() ?? "", content.Weight);

    public static string FormatContent<T>(this IReadOnlyList<T> content, IReadOnlyList<object> pockets = null)
        where T : IBinaryFloatingPointIeee754<T>
        => content.FormatContent(pockets, FormatContent);

    public static string FormatContent<T>(this IReadOnlyList<Weighted<T>> content, IReadOnlyList<object> pockets = null)
        where T : IBinaryFloatingPointIeee754<T>
        => content.FormatContent(pockets, FormatContent);

    public static string FormatContent<TContent>(this IReadOnlyList<IReadOnlyList<TContent>> content, IReadOnlyList<object> pockets,
        Func<TContent, string> format)
        => content.FormatContent(pockets, a => a.Select(format)
                                                .ToStringEnumerableSmart());

    public static string FormatContent<TContent>(this IReadOnlyList<TContent> content, IReadOnlyList<object> pockets, Func<TContent, string> format)
    {
        // Content and pockets must be the same length when both are given.
        if(content != null && pockets != null)
            Preconditions.EqualFast(content.Count, pockets.Count);

        if(content == null)
            return null;

        // Without pockets, each item is labelled by its own index.
        pockets ??= Enumerable.Range(0, content.Count).Select(i => (object) i).ToArray();

        // Output starts with the count, then lists "pocket:value" pairs sorted by pocket rather
        // than by position.
        return $"[{content.Count}]" +
               content.Zip(pockets, (c, p) => (p, c))
                      .OrderBy(t => t.p)
                      .Select(t => $"{t.p}:{format(t.c)}")
                      .ToStringPretty();
    }

    /// <summary>
    /// Each unit is 1024 times the previous one, e.g. 1536 gives "1.5Kb", and anything from 1024 Gb
    /// up is shown in Tb.
    /// </summary>
    public static string FormatBytes(this ulong sizeInBytes)
        => sizeInBytes switch
        {
            var _ when sizeInBytes < 1024 => $"{sizeInBytes}b",
            var _ when sizeInBytes < 1048576 => $"{sizeInBytes / 1024.0:0.###}Kb",
            var _ when sizeInBytes < 1073741824 => $"{sizeInBytes / 1024.0 / 1024.0:0.###}Mb",
            var _ when sizeInBytes < 1099511627776 => $"{sizeInBytes / 1024.0 / 1024.0 / 1024.0:0.###}Gb",
            _ => $"{sizeInBytes / 1024.0 / 1024.0 / 1024.0 / 1024.0:0.###}Tb"
        };
}
