/*
 * Extension methods that turn objects, sequences and types into text, with single-line formatting
 * delegated to ToStringHelper. The multi-line methods go through TryToStringMultilinePretty: an
 * IMultilined renders itself, and a non-string sequence goes to ToStringMultilineEnumerable, which
 * calls back into it for each element. Anything else becomes one prefixed line. ToMultilined wraps
 * an object and its formatters in an IMultilined through ToStringable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralnonor.Licensing.Utilities.Strings;

public static class StringUtil
{
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

    /// <summary>
    /// Unlike IsNullOrEmpty, this throws on a null string.
    /// </summary>
    public static bool IsEmpty(this string value) => value.Length == 0;

    public static string ToStringPretty(this object obj) => ToStringHelper.ToStringPretty(obj);

    public static string ToStringEnumerable<T>(this IEnumerable<T> obj) => ToStringHelper.ToStringEnumerablePretty(obj);

    public static string ToStringEnumerableCompact<T>(this IEnumerable<T> obj) => ToStringHelper.ToStringEnumerableCompact(obj);

    public static string ToStringEnumerableSmart<T>(this IEnumerable<T> obj, Func<string, string> mapping = null)
    {
        mapping ??= a => a;
        // Count enumerates the sequence before Single or ToStringEnumerable enumerates it again. A
        // null or empty sequence gives "", [5] gives "5" and [1,2] gives "{1,2}", each passed
        // through mapping.
        return (obj?.Count() ?? 0) switch
        {
            0     => "",
            1     => mapping(ToStringPretty(obj.Single())),
            not 0 => mapping(ToStringEnumerable(obj)),
        };
    }

    /// <summary>
    /// The separator defaults to "", unlike ToStringEnumerableCompact's ",".
    /// </summary>
    public static string ToStringJoin<T>(this IEnumerable<T> obj, string separator = "") =>
        ToStringHelper.ToStringEnumerableCompact(obj, separator);

    public static string NextPrefix(this string prefix) => prefix + "  ";

    public static string NameShort(this Type type)
    {
        var name = type.Name;
        var last = name.LastIndexOf('.');
        name = name.Substring(last + 1, name.Length - last - 1);
        // The generic arity suffix is cut off, so "Dictionary`2" becomes "Dictionary"; a backtick
        // at index 0 is kept.
        var genericIndex = name.LastIndexOf('`');
        return genericIndex > 0 ? name.Substring(0, genericIndex) : name;
    }

    public static string Shift(this string multilined, string prefix)
    {
        if (prefix == "")
            return multilined;
        // Blank lines are dropped, and "\r\n" leaves no extra entry; the result has no trailing
        // newline, while an empty prefix returns the text untouched.
        return multilined.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => prefix + l).ToStringJoin("\n");
    }

    public static IMultilined ToMultilined(this object obj, Func<string, string> toStringMultilined) => ToStringable.Create(obj, toStringMultilined);

    public static IMultilined ToMultilined(this object obj, Func<string, StringBuilder> toStringMultilined) => ToStringable.Create(obj, prefix => toStringMultilined(prefix).ToString());

    /// <summary>
    /// The wrapper's single-line form uses ToStringPretty, not the object's own ToString.
    /// </summary>
    public static IMultilined ToMultilined(this object obj) => ToStringable.Create(obj.ToStringPretty, obj.ToStringMultilinePretty);

    public static string ToStringMultilineBreak(this object obj, string prefix = "") =>
        (TryToStringMultilinePretty(obj, out var s, prefix) ? Environment.NewLine + s : ToStringPretty(obj)) ?? "";

    public static string ToStringMultilineSimple(this object obj, string prefix = "") =>
        prefix + ToStringPretty(obj) + Environment.NewLine;

    public static string ToStringMultilinePretty(this object obj, string prefix = "")
    {
        return TryToStringMultilinePretty(obj, out var result, prefix) ? result : obj.ToStringMultilineSimple(prefix);
    }

    public static string ToStringMultilineAnnotated(this IMultilined multilined, object annotation, string prefix = "")
    {
        var multilinePretty = multilined.ToStringMultiline(prefix);

        // The annotation goes after the prefix on the first line: with prefix "  " and output "
        // List\n", the result is "  key: List\n". The output must be at least as long as the
        // prefix.
        string beginning = multilinePretty[..prefix.Length];
        string ending = multilinePretty[prefix.Length..];
        string annotationPretty = annotation.ToStringPretty();
        return beginning + annotationPretty + ": " + ending;
    }

    private static bool TryToStringMultilinePretty(object obj, out string result, string prefix = "")
    {
        if (obj is IMultilined multilined)
        {
            result = multilined.ToStringMultiline(prefix);
            return true;
        }

        // Strings are excluded even though they enumerate as chars, so they print as a single
        // value.
        if (obj is not string && obj is IEnumerable enumerable)
        {
            result = ToStringMultilineEnumerable(enumerable, prefix);
            return true;
        }

        result = null;
        return false;
    }

    /// <summary>
    /// Packs simple items onto shared lines and gives multi-line items their own lines. A new line
    /// begins once more than 100 characters are written. Items longer than 10 characters are
    /// preceded by ", " and shorter ones by ",".
    /// </summary>
    private static string ToStringMultilineEnumerable(IEnumerable enumerable, string prefix = "")
    {
        var builder = new StringBuilder();

        var currentCol = 0;
        foreach (var o in enumerable)
        {
            if (TryToStringMultilinePretty(o, out var line, prefix))
            {
                // A multi-line item first ends any unfinished line, and the reset means the next
                // simple item opens a new prefixed line.
                if (currentCol > 0)
                {
                    builder.AppendLine();
                }

                builder.Append(line);
                currentCol = 0;
                continue;
            }

            // The width is checked before an item is appended, so a line can exceed 100 by up to
            // the length of its last item.
            if (currentCol > 100)
            {
                builder.AppendLine();
                currentCol = 0;
            }

            var item = o.ToStringPretty();
            if (currentCol == 0)
            {
                builder.Append(prefix);
            }
            else
            {
                if (item.Length > 10)
                {
                    builder.Append(", ");
                    currentCol += 2;
                }
                else
                {
                    builder.Append(",");
                    currentCol += 1;
                }
            }

            builder.Append(item);
            currentCol += item.Length;
        }

        // An unfinished line is ended so the output always ends with a newline.
        if (currentCol > 0)
        {
            builder.AppendLine();
        }

        return builder.ToString();
    }

    public static StringBuilder ToBuilderMultilined(this object obj, string prefix)
        => new StringBuilder(prefix + NameShort(obj.GetType()) + Environment.NewLine);

    public static string ToStringWeighted(this object obj, double weight)
    {
        // A weight of 1 gives just the value; 2 gives "5*2" for 5.
        return weight != 1 ? $"{ToStringPretty(obj)}*{weight}" : ToStringPretty(obj) ?? "";
    }

    public static string[] ToLines(this string data)
    {
        // Empty lines are kept, unlike Shift: "a\r\nb\n" gives "a", "b" and "".
        return System.Text.RegularExpressions.Regex.Split(data, "\r\n|\r|\n");
    }
}
