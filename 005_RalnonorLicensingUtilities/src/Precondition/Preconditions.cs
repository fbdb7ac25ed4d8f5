/*
 * Runtime checks that compare a value with an expectation and, on mismatch, throw
 * PreconditionException through DoFail. Otherwise most checks return their input, so they can be
 * used inline in expressions. The default errorMessage is the caller's argument text captured by
 * CallerArgumentExpression, so a failure names the expression that was tested. StackTraceHidden
 * keeps these frames out of traces, so a trace ends at the caller's check.
 */
using System.Diagnostics;
using System.Numerics;
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Precondition;

public static partial class Preconditions
{
    [StackTraceHidden]
    public static T NotNull<T>(T value, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : class
    {
        // DoFail always throws, so the return below is reached only for a non-null value.
        if (value is null) DoFail("value is null", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T Null<T>(T value, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : class
    {
        if (value is not null) DoFail($"{value} != null", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T Same<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // Compares identity, not equality; value-type arguments are boxed separately, so they are
        // never the same here.
        if (!ReferenceEquals(value, match)) DoFail($"{value} <> {match}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T NotSame<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (ReferenceEquals(value, match)) DoFail($"{value} == {match}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T Equal<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // Both sides go through ToStringPretty so the message shows readable forms of collections
        // or nulls.
        if (!EqualsHelper.Equal(value, match)) DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T Equal<T>(IEqualityComparer<T> equalityComparer, T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // Equality is whatever the supplied comparer decides, which lets callers check by key or
        // ignore case.
        if (!equalityComparer.Equals(value, match)) DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T EqualFast<T>(this T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IEquatable<T>
    {
        // A null value passes only when match is also null; otherwise the IEquatable<T>.Equals(T)
        // overload is called directly. This is an extension method, so it can be chained onto a
        // value.
        if (!(value?.Equals(match) ?? match is null)) DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T EqualEnum<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : Enum
    {
        if (!value.Equals(match)) DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T NotEqual<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // Uses the static object.Equals, so two nulls count as equal and fail the check.
        if (Equals(value, match)) DoFail($"{value} not allowed", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T Contains<T>(T value, IEnumerable<T> match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // A null collection fails the check instead of letting Enumerable.Contains throw
        // ArgumentNullException.
        if (match is null || !match.Contains(value)) DoFail($"{value} doesn't contains in {match.ToStringPretty()}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static T Matches<T>(T value, Func<T, bool> match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // A null value fails without calling the predicate, so predicates need not handle null.
        if (value is null || !match(value)) DoFail($"{value} doesn't match", errorMessage);
        return value!;
    }
    /// <summary>
    /// Adapts an element-only predicate to the indexed overload by ignoring the index.
    /// </summary>
    [StackTraceHidden]
    public static IEnumerable<T> All<T>(IEnumerable<T> values, Func<T, bool> match, [CallerArgumentExpression(nameof(values))] object? errorMessage = null)
        => All(values, (t, _) => match(t), errorMessage);
    [StackTraceHidden]
    public static IEnumerable<T> All<T>(IEnumerable<T> values, Func<T, int, bool> match, [CallerArgumentExpression(nameof(values))] object? errorMessage = null)
    {
        if (values is null) DoFail("<<null>> doesn't match", errorMessage);
        else
        {
            // Zero-based position reported in the failure message, e.g. "[2]" for the third
            // element.
            var i = 0;
            foreach (var item in values!)
            {
                // The first failing element throws, so later elements are never tested.
                if (!match(item, i)) DoFail($"Not all match predicate [{i}]. {item.ToStringPretty()} doesn't match: {values.ToStringPretty()}", errorMessage);
                i++;
            }
        }
        // The same sequence object is returned, so a lazy sequence is enumerated again by whoever
        // consumes the result.
        return values!;
    }
    [StackTraceHidden]
    public static IEnumerable<T> SequenceEqual<T>(IEnumerable<T> value, IEnumerable<T> match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // Enumerable.SequenceEqual throws ArgumentNullException for a null argument rather than a
        // PreconditionException.
        if (!value.SequenceEqual(match)) DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()}", errorMessage);
        return value!;
    }
    [StackTraceHidden]
    public static ReadOnlySpan<T> CloseTo<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match, T epsilon, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
        where T : IBinaryFloatingPointIeee754<T>
    {
        // Spans of different lengths never match; otherwise each pair at the same index must pass
        // IsCloseTo with the same epsilon.
        bool Match(ReadOnlySpan<T> src, ReadOnlySpan<T> dst)
        {
            if (src.Length != dst.Length) return false;
            for (var i = 0; i < src.Length; i++)
                if (!IsCloseTo(src[i], dst[i], epsilon))
                    return false;
            return true;
        }

        if (!Match(value, match))
            DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()} epsilon:{epsilon}, delta: {FloatUtil.Delta(value, match)}", errorMessage);
        return value;
    }
    [StackTraceHidden]
    public static ReadOnlySpan<T> NotCloseTo<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match, T epsilon, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
        where T : IBinaryFloatingPointIeee754<T>
    {
        // Here every pair must fail IsCloseTo: one close pair, or a length mismatch, fails the
        // whole check.
        bool Match(ReadOnlySpan<T> src, ReadOnlySpan<T> dst)
        {
            if (src.Length != dst.Length) return false;
            for (var i = 0; i < src.Length; i++)
                if (IsCloseTo(src[i], dst[i], epsilon))
                    return false;
            return true;
        }

        if (!Match(value, match))
            DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()} epsilon:{epsilon}, delta: {FloatUtil.Delta(value, match)}", errorMessage);
        return value;
    }
    [StackTraceHidden]
    public static T CloseTo<T>(T value, T match, T epsilon, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
        where T : IBinaryFloatingPointIeee754<T>
    {
        if (!IsCloseTo(value, match, epsilon))
            DoFail($"{value} <> {match} epsilon:{epsilon}", errorMessage);
        return value;
    }
    [StackTraceHidden]
    public static bool True(bool value, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // An empty message makes DoFail report only errorMessage, which by default is the tested
        // expression.
        if (!value) DoFail("", errorMessage);
        return value;
    }
    [StackTraceHidden]
    public static bool False(bool value, [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (value) DoFail("", errorMessage);
        return value;
    }

    [StackTraceHidden]
    public static void Fail(object? errorMessage = null) => DoFail("", errorMessage);

    /// <summary>
    /// The return after DoFail is never reached; the generic form lets a failure be written where
    /// an expression of type T is required.
    /// </summary>
    [StackTraceHidden]
    public static T Fail<T>(object? errorMessage = null)
    {
        DoFail("", errorMessage);
        return default!;
    }

    [StackTraceHidden]
    private static void DoFail(string message, object? errorMessage)
    {
        // No errorMessage gives just message; an empty message gives only the pretty errorMessage;
        // otherwise both are joined. E.g. NotNull(x) with x null gives "value is null: x".
        var finalMessage = errorMessage != null ? message.IsNullOrEmpty() ? errorMessage.ToStringPretty() ?? "" : message + ": " + errorMessage.ToStringPretty() : message;
        throw new PreconditionException(finalMessage);
    }
}
