/*
 * Extension helpers that turn objects into text for logs and dumps. They cover single-line pretty
 * forms that delegate to ToStringHelper, multi-line forms, joining, indenting and line-break
 * handling. The multi-line path first tries an object's own IMultilined dump, then lays out
 * non-string collections item by item, and otherwise falls back to one prefixed line.
 * MultilineHelper and ToStringable build on these through ToStringPretty, NextPrefix and
 * ToStringMultilinePretty.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Utilities.Collection;

namespace Utilities.Strings;

public static class StringUtil
{
    public static bool IsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);
    public static bool IsEmpty(this string value) => value.Length == 0;

    public static string ToStringPretty(this object? obj) => ToStringHelper.ToStringPretty(obj);

    public static string ToStringEnumerable<T>(this IEnumerable<T> obj) => ToStringHelper.ToStringEnumerablePretty(obj);
    public static string ToStringEnumerableCompact<T>(this IEnumerable<T> obj) => ToStringHelper.ToStringEnumerableCompact(obj, ",");
    public static string ToStringEnumerableSmart<T>(this IEnumerable<T>? obj, Func<string, string>? mapping = null)
    {
        mapping??=t=>t;
        // The sequence is counted and then enumerated again to format it, so a lazy source runs
        // twice. Zero items give "", one item gives that item's own text, and more give the full
        // sequence form; mapping is applied only to the non-empty results.
        return (obj?.Count()??0) switch
        {
            0 => "",
            1 => mapping(obj.Single().ToStringPretty()),
            _ => mapping(obj.ToStringEnumerable()),
        };
    }

    public static string ToStringMultilined<T>(this IEnumerable<T> obj) => obj.ToStringJoin(System.Environment.NewLine);

    public static string ToStringJoin<T>(this IEnumerable<T> obj, string separator = "") => ToStringHelper.ToStringEnumerableCompact(obj, separator);
    
    /// <summary>
    /// Each nesting level adds two spaces; MultilineHelper relies on this width when splicing names
    /// into nested dumps.
    /// </summary>
    public static string NextPrefix(this string prefix) => prefix + "  ";

    public static string NameShort(this Type type)
    {
        var name = type.Name;
        // Everything up to the last '.' is removed, then any generic arity suffix, so "List`1"
        // becomes "List"; with no backtick, or one at position 0, the name is kept as is.
        name = name[(name.LastIndexOf('.') + 1)..];
        var index = name.LastIndexOf('`');
        if (index <= 0) return name;
        return name[..(index)];
    }

    public static string? Shift(this string? multilined, string prefix)
    {
        // An empty input or an empty prefix returns the text untouched.
        if (multilined.IsNullOrEmpty() || prefix.IsNullOrEmpty()) return multilined;

        // Splitting on both '\r' and '\n' with empty entries removed drops blank lines, and the
        // result is joined with "\n" with no trailing newline.
        var lines = multilined.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        return lines.Select(l => prefix + l).ToStringJoin("\n");
    }

    public static IMultilined ToMultilined(this object obj, Func<string, string> toStringMultilined) => ToStringable.Create(obj, toStringMultilined);
    public static IMultilined ToMultilined(this object obj, Func<string, StringBuilder> toStringMultilined) => ToStringable.Create(obj, prefix => toStringMultilined(prefix).ToString());
    /// <summary>
    /// Both forms are computed from obj each time they are requested, so later changes to obj show
    /// up in the output.
    /// </summary>
    public static IMultilined ToMultilined(this object obj) => ToStringable.Create(obj.ToStringPretty, obj.ToStringMultilinePretty);

    /// <summary>
    /// Puts a multi-line dump on a new line, or keeps a scalar inline as its pretty text.
    /// </summary>
    public static string ToStringMultilineBreak(this object? obj, string prefix = "") => TryToStringMultilinePretty(obj, out var multilinePretty, prefix) ? System.Environment.NewLine + multilinePretty : obj.ToStringPretty() ?? "";
    public static string ToStringMultilineSimple(this object? obj, string prefix = "") => prefix + obj.ToStringPretty() + System.Environment.NewLine;
    public static string ToStringMultilinePretty(this object? obj, string prefix = "") => TryToStringMultilinePretty(obj, out var multilinePretty, prefix) ? multilinePretty : obj.ToStringMultilineSimple(prefix);
    public static string ToStringMultilineAnnotated(this IMultilined multilined, object? annotation, string prefix = "")
    {
        var multilinePretty = multilined.ToStringMultiline(prefix);
        // The annotation goes right after the leading prefix of the first line, so the dump is
        // expected to start with prefix: prefix "  " and dump "  Foo..." give "  7: Foo...".
        return multilinePretty[..prefix.Length] + annotation.ToStringPretty() + ": " + multilinePretty[prefix.Length..];
    }

    private static bool TryToStringMultilinePretty(object? obj, out string? result, string prefix = "")
    {
        // IMultilined is checked first, so a collection that dumps itself keeps its own layout.
        if(obj is IMultilined multilined)
        {
            result = multilined.ToStringMultiline(prefix);
            return true;
        }

        if (obj is not string && obj is IEnumerable enumerable)
        {
            result = ToStringMultilineEnumerable(enumerable, prefix);
            return true;
        }

        result = null;
        return false;
    }

    /// <summary>
    /// Scalar items are packed into lines that start with prefix. An item joins the current line
    /// with ", " if its text is longer than 10 characters, or with "," otherwise. Items with a
    /// multi-line form break out onto their own lines at the same prefix. For example, 1, 2, 3 give
    /// prefix + "1,2,3" and a newline.
    /// </summary>
    private static string ToStringMultilineEnumerable(IEnumerable enumerable, string prefix = "")
    {
        var result = new StringBuilder();
        var length = 0;

        foreach (var item in enumerable)
        {
            if (TryToStringMultilinePretty(item, out var multilinePretty, prefix))
            {
                if (length > 0) result.AppendLine();
                result.Append(multilinePretty);
                length = 0;
            }
            else
            {
                // length counts only item text and separators, not the prefix, and is checked
                // before the next item is appended, so a line can end beyond 80 characters.
                if (length > 80)
                {
                    result.AppendLine();
                    length = 0;
                }

                var itemPretty = item.ToStringPretty();

                if (length == 0)
                {
                    result.Append(prefix);
                }
                else if (itemPretty.Length > 10)
                {
                    result.Append(", ");
                    length += 2;
                }
                else
                {
                    result.Append(',');
                    length += 1;
                }

                result.Append(itemPretty);
                length += itemPretty.Length;
            }
        }

        // Ends an unfinished scalar line; an empty collection yields an empty string.
        if (length > 0) result.AppendLine();
        return result.ToString();
    }

    /// <summary>
    /// Builds the same header line as MultilineHelper.Create, for builders that append their own
    /// lines after it.
    /// </summary>
    public static StringBuilder ToBuilderMultilined(this object obj, string prefix) => new(prefix + obj.GetType().NameShort() + System.Environment.NewLine);
    
    public static string ToStringWeighted(this object? obj, double weight)
    {
        // A weight of exactly 1 is left out; a weight of 0.5 gives "x*0.5", formatted in the
        // current culture.
        return weight != 1 ? $"{obj.ToStringPretty()}*{weight}" : obj.ToStringPretty() ?? "";
    }
    
    /// <summary>
    /// "\r\n" is tried first, so it counts as one break; an empty string yields one empty line.
    /// </summary>
    public static string[] ToLines(this string data) => Regex.Split(data, "\r\n|\r|\n");
    /// <summary>
    /// mapping is skipped when either it or data is null, so a null value never reaches mapping.
    /// </summary>
    public static string Named<T>(this T data, Func<T, object?>? mapping = null, [CallerArgumentExpression("data")] string? name = null) => name + ": " + (mapping == null || data == null ? data.ToStringPretty() : mapping(data).ToStringPretty());
    public static string ConvertLineSeparators(this string line, string newLine = "\r\n") => ConvertLineSeparators(line.AsSpan(), newLine);
    /// <summary>
    /// Converts every line break to newLine. The pairs "\r\n" and "\n\r" count as one break, while
    /// repeats of the same character each count. Tracing "a\r\nb": '\r' starts a break and sets
    /// seenCarriageReturn, then '\n' sees that flag and is absorbed, giving "a" + newLine + "b".
    /// </summary>
    public static string ConvertLineSeparators(ReadOnlySpan<char> line, string newLine = "\r\n")
    {
        var builder = new StringBuilder(line.Length);

        var seenLineFeed = false;
        var seenCarriageReturn = false;

        for (var i = 0; i < line.Length; i++)
        {
            var c = line[i];
            if (c == '\n')
            {
                // A '\n' starts a break unless it directly follows a '\r' that started one; the
                // reset flags then let a following '\r' start the next break, so "\r\n\r\n" gives
                // two breaks.
                var startsBreak = seenLineFeed || !seenCarriageReturn;
                seenLineFeed = true;
                if (startsBreak)
                {
                    builder.Append(newLine);
                    seenCarriageReturn = false;
                }
            }
            else if (c == '\r')
            {
                var startsBreak = seenCarriageReturn || !seenLineFeed;
                seenCarriageReturn = true;
                if (startsBreak)
                {
                    builder.Append(newLine);
                    seenLineFeed = false;
                }
            }
            else
            {
                seenLineFeed = false;
                seenCarriageReturn = false;
                builder.Append(c);
            }
        }

        return builder.ToString();
    }
}
