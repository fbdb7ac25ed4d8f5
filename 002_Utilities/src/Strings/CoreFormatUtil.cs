/*
 * Turns player seats, expected values, probabilities, per-pocket content, byte counts and weak
 * references into short display strings, as extension methods. The list formatters map each
 * element through a single-value formatter and pass the sequence on to ToStringPretty or
 * ToStringEnumerable from StringUtil; FormatEvs and FormatProbabilities also wrap the element at
 * the optional selected index in angle brackets. The FormatContent overloads for lists all end in
 * one generic method, which pairs each entry with its pocket label, sorts by label and puts the
 * entry count in front; the other overloads only supply the per-item formatter.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using Utilities.Collection;
using Utilities.Common;
using Utilities.Common.Weight;
using Utilities.Precondition;

namespace Utilities.Strings;

public static partial class CoreFormatUtil
{
    public static string? FormatPlayerHU(this int playerId)
    {
        // Any id other than the two heads-up seat constants gives null, so callers must handle a
        // missing label.
        return playerId switch
        {
            Pair.OOP => "OOP",
            Pair.IP => "IP",
            _ => null
        };
    }

    public static string FormatPlayer(this int playerId, int playersCount = 0)
    {
        // A count of zero means the table size is not given, so only the raw index is shown (3
        // gives "P3"); negative ids also skip seat naming and the range check.
        if (playersCount == 0) return $"P{playerId}";
        if (playerId < 0) return $"P({playerId})";
        Preconditions.Lower(playerId, playersCount, "format player");

        switch (playerId)
        {
            case 0: return "BB";
            case 1: return "SB";
            case 2: return "BTN";
            case 3: return "CO";
        }

        // UTG is tested before HIJ, so at a five-player table seat 4 reads UTG; seats 0 to 3 have
        // already been named whatever the table size.
        if (playerId == playersCount - 1) return "UTG";
        if (playerId == 4) return "HIJ";

        // Seats 5 to the last make up beforeHiPlayers. The first ceil(half) become MP labels
        // counting down to plain MP, and the rest become UTG labels counting down to UTG1. For 9
        // players, beforeHiPlayers is 4 and prevHiIntersect is 2, so seat 5 is MP1, 6 is MP, 7 is
        // UTG1, and 8 was already returned as UTG.
        var beforeHiPlayers = playersCount - 5;

        var afterHiIntersect = beforeHiPlayers / 2;
        var prevHiIntersect = beforeHiPlayers - afterHiIntersect;
        var index = playerId - 5;

        if (index < prevHiIntersect)
        {
            var i = prevHiIntersect - index - 1;
            return i == 0 ? "MP" : $"MP{i}";
        }
        else
        {
            var i = beforeHiPlayers - index - 1;
            return $"UTG{i}";
        }
    }

    /// <summary>
    /// selected is compared with each element's position, so a null or out-of-range value marks
    /// nothing.
    /// </summary>
    public static string FormatEvs<T>(this IEnumerable<T> evs, int? selected = null)
        where T : IBinaryFloatingPointIeee754<T>
        => evs.Select(FormatEv).Select((a, i) => i == selected ? "<" + a + ">" : a).ToStringPretty();

    /// <summary>
    /// Both counts are converted to double before dividing, so a zero total gives infinity or NaN
    /// rather than an exception; the ratio then goes to the single-value FormatProbability.
    /// </summary>
    public static string FormatProbability<T>(this T experiments, T totalExperiments)
        where T : INumber<T>
        => FormatProbability(experiments.DoConvert<T, double>() / totalExperiments.DoConvert<T, double>());

    public static string FormatProbabilities<T>(this IEnumerable<T> evs, int? selected = null)
        where T : IBinaryFloatingPointIeee754<T>
        => evs.Select(FormatProbability).Select((a, i) => i == selected ? "<" + a + ">" : a).ToStringPretty();

    public static string FormatStacks(this double stacks)
        => $"{stacks}t";

    /// <summary>
    /// A null formatted average is replaced with an empty string before the weight is attached.
    /// </summary>
    public static string FormatContent<T>(this Weighted<T> content)
        where T : IBinaryFloatingPointIeee754<T>
        => Weighted<T>.ToString(content.Avg.FormatContent() ?? "", content.Weight);

    public static string FormatContent<T>(this IReadOnlyList<T>? content, IReadOnlyList<object>? pockets = null)
        where T : IBinaryFloatingPointIeee754<T>
        => content.FormatContent(pockets, FormatContent);

    public static string FormatContent<T>(this IReadOnlyList<Weighted<T>>? content, IReadOnlyList<object>? pockets = null)
        where T : IBinaryFloatingPointIeee754<T>
        => content.FormatContent(pockets, FormatContent);

    /// <summary>
    /// Each inner list collapses to one string: an empty list gives "", a single item gives its own
    /// text, and longer lists give the sequence form.
    /// </summary>
    public static string? FormatContent<TContent>(this IReadOnlyList<IReadOnlyList<TContent>>? content, IReadOnlyList<object>? pockets, Func<TContent, string> format)
        => content.FormatContent(pockets, a => a.Select(format).ToStringEnumerableSmart());

    public static string? FormatContent<TContent>(this IReadOnlyList<TContent>? content, IReadOnlyList<object>? pockets, Func<TContent, string> format)
    {
        if (content != null && pockets != null)
        {
            Preconditions.EqualFast(content.Count, pockets.Count, "content.Count");
        }

        if (content == null) return null;
        
        // Without pockets, entries are labelled by index, so content [a, b] renders as "[2]"
        // followed by the sequence of "0:a" and "1:b".
        pockets ??= Enumerable.Range(0, content.Count).Select(i => (object)i).ToArray();

        // Entries are ordered by pocket label with the default object comparer, so the labels must
        // be comparable with each other, and the output follows pocket order rather than content
        // order.
        return
            $"[{content.Count}]" +
            content
                .Zip(pockets, (c, p) => (p, c))
                .OrderBy(t => t.Item1)
                .Select(t => $"{t.Item1}:{format(t.Item2)}")
                .ToStringEnumerable();
    }

    /// <summary>
    /// Each tier divides by 1024 per step and prints up to three decimals in the current culture,
    /// so 1536 gives "1.5Kb"; anything from 1024^5 up is shown in Pb.
    /// </summary>
    public static string FormatBytes(this ulong sizeInBytes) => sizeInBytes switch
    {
        < 1024 => $"{sizeInBytes}b",
        < 1024 * 1024 => $"{sizeInBytes / 1024.0:0.###}Kb",
        < 1024 * 1024 * 1024 => $"{sizeInBytes / 1024.0 / 1024.0:0.###}Mb",
        < 1024L * 1024L * 1024L * 1024L => $"{sizeInBytes / 1024.0 / 1024.0 / 1024.0:0.###}Gb",
        < 1024L * 1024L * 1024L * 1024L * 1024L => $"{sizeInBytes / 1024.0 / 1024.0 / 1024.0 / 1024.0:0.###}Tb",
        _ => $"{sizeInBytes / 1024.0 / 1024.0 / 1024.0 / 1024.0 / 1024.0:0.###}Pb"
    };
    
    public static string ToStringPretty<T>(this WeakReference<T> weakReference) where T : class
    {
        // The result of TryGetTarget is ignored: a collected target leaves null, which is still
        // rendered inside the wrapper text.
        weakReference.TryGetTarget(out var target);
        return "WeakReference{" + target.ToStringPretty() + "}";
    }
}
