/*
 * Guard methods that check a value and either return it unchanged, so calls can be chained or used
 * inline, or throw PreconditionException through DoFail. Most take an errorMessage that
 * CallerArgumentExpression fills with the source text of the checked argument, so a failure names
 * what was checked without the caller writing a message. Each check builds a short description of
 * the mismatch and hands it to DoFail. StackTraceHidden keeps these frames out of the thrown
 * exception's stack trace, so it points at the calling code.
 */
using Utilities.Comparator.Equality;
using Utilities.Strings;
using System.Diagnostics;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Utilities.Common;

namespace Utilities.Precondition;

/// <summary>
///     Preconditions and assertions checks that throws <see cref="PreconditionException" />
/// </summary>
public static partial class Preconditions
{
    /// <summary>
    /// This overload handles reference types and the one below handles Nullable&lt;T&gt;; a failing
    /// user.NotNull() reports 'value is null: ' followed by the rendered expression text.
    /// </summary>
    [StackTraceHidden]
    public static T NotNull<T>(this T value,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = default!)
        where T : class
    {
        if (value == null)
            DoFail("value is null", errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T? NotNull<T>(this T? value,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = default!)
        where T : struct
    {
        if (!value.HasValue)
            DoFail("value is null", errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T Null<T>(this T value,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
        where T : class
    {
        if (value != null)
            DoFail(value.ToStringPretty() + " != null", errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T? Null<T>(this T? value,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
        where T : struct
    {
        if (value.HasValue)
            DoFail(value.ToStringPretty() + " != null", errorMessage);

        return value;
    }
    
    /// <summary>
    /// Compares by reference identity only, ignoring any Equals override on T.
    /// </summary>
    [StackTraceHidden]
    public static T Same<T>(T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (!ReferenceEquals(value, match))
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);

        return value;
    }
    
    [StackTraceHidden]
    public static T NotSame<T>(T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (ReferenceEquals(value, match))
            DoFail(value.ToStringPretty() + " == " + match.ToStringPretty(), errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T Equal<T>(this T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        bool equal = EqualsHelper.Equal(value, match);
        if (!equal)
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T Equal<T>(IEqualityComparer<T> equalityComparer, T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        bool equal = equalityComparer.Equals(value, match);
        if (!equal)
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T EqualFast<T>(this T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IEquatable<T>
    {
        // Calls IEquatable<T>.Equals directly; a null value passes only when match is also null,
        // and the null check keeps Equals from being called on null.
        bool equal = value?.Equals(match) ?? match == null;
        if (!equal)
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T EqualEnum<T>(T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : Enum
    {
        bool equal = value.Equals(match);
        if (!equal)
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T NotEqual<T>(T value, T match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // The static Object.Equals treats two nulls as equal, so NotEqual(null, null) fails.
        bool equal = Object.Equals(value, match);
        if (equal)
            DoFail(value.ToStringPretty() + " not allowed", errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T Contains<T>(T value, IEnumerable<T> match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // A null collection fails here instead of reaching LINQ; membership uses the default
        // equality of Enumerable.Contains.
        if (match is null || !match.Contains(value))
            DoFail(value.ToStringPretty() + " doesn't contains in " + match.ToStringPretty(), errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static T Matches<T>(T value, Func<T, bool> match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        // A null value fails without invoking the predicate, so predicates need not handle null.
        if (value is null || !match(value))
            DoFail(value.ToStringPretty() + " doesn't match", errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static IEnumerable<T> All<T>(IEnumerable<T>? values, Func<T, bool> match,
        [CallerArgumentExpression(nameof(values))] object? errorMessage = null)
        => All(values, (t, _) => match(t), errorMessage);

    /// <summary>
    /// Enumerates values once, passing each element with its zero-based position, and throws at the
    /// first failing element with its index, e.g. (v, i) =&gt; v &gt; i on [1, 1, 5] fails at [1].
    /// The same sequence object is returned, so a lazy query runs again if the caller enumerates
    /// it.
    /// </summary>
    [StackTraceHidden]
    public static IEnumerable<T> All<T>(IEnumerable<T>? values, Func<T, int, bool> match,
        [CallerArgumentExpression(nameof(values))] object? errorMessage = null)
    {
        if (values is null)
        {
            DoFail("<<null>> doesn't match", errorMessage);
            // DoFail always throws; this return only satisfies the compiler.
            return null!;
        }

        int i = 0;
        foreach (T value in values)
        {
            if (!match(value, i))
            {
                DoFail($"Not all match predicate [{i}]. {value.ToStringPretty()} doesn't match: {values.ToStringPretty()}", errorMessage);
            }

            i++;
        }

        return values;
    }

    [StackTraceHidden]
    public static IEnumerable<T> EqualUnordered<T>(IEnumerable<T> value, IEnumerable<T> match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (!EqualsHelper.EqualUnordered(value, match))
        {
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);
        }

        return value;
    }

    [StackTraceHidden]
    public static IEnumerable<T> SequenceEqual<T>(IEnumerable<T> value, IEnumerable<T> match,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (!value.SequenceEqual(match))
            DoFail(value.ToStringPretty() + " <> " + match.ToStringPretty(), errorMessage);

        return value;
    }

    /// <summary>
    /// Passes only when both spans have the same length and every pair of elements is close
    /// according to the scalar IsCloseTo; two empty spans pass.
    /// </summary>
    [StackTraceHidden]
    public static ReadOnlySpan<T> CloseTo<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match, T epsilon,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IBinaryFloatingPointIeee754<T>
    {
        if (!IsCloseTo(value, match, epsilon))
        {
            DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()} epsilon:{epsilon}, delta: {FloatUtil.Delta(value, match)}", errorMessage);
        }

        return value;
    }

    [StackTraceHidden]
    public static ReadOnlySpan<T> NotCloseTo<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match, T epsilon,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IBinaryFloatingPointIeee754<T>
    {
        if (!IsNotCloseTo(value, match, epsilon))
        {
            DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()} epsilon:{epsilon}, delta: {FloatUtil.Delta(value, match)}", errorMessage);
        }

        return value;
    }

    private static bool IsCloseTo<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match, T epsilon) where T : IBinaryFloatingPointIeee754<T>
    {
        if (value.Length != match.Length)
            return false;

        for (int i = 0; i < value.Length; i++)
        {
            if (!IsCloseTo(value[i], match[i], epsilon))
                return false;
        }

        return true;
    }

    /// <summary>
    /// A length mismatch fails here too; otherwise every pair must be outside epsilon, so one close
    /// pair, as in [1.0, 2.0] against [1.0, 3.0], makes NotCloseTo fail. Empty spans pass.
    /// </summary>
    private static bool IsNotCloseTo<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match, T epsilon) where T : IBinaryFloatingPointIeee754<T>
    {
        if (value.Length != match.Length)
            return false;

        for (int i = 0; i < value.Length; i++)
        {
            if (IsCloseTo(value[i], match[i], epsilon))
                return false;
        }

        return true;
    }

    [StackTraceHidden]
    public static T CloseTo<T>(T value, T match, T epsilon,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IBinaryFloatingPointIeee754<T>
    {
        if (!IsCloseTo(value, match, epsilon))
            DoFail($"{value.ToStringPretty()} <> {match.ToStringPretty()} epsilon:{epsilon}", errorMessage);

        return value;
    }

    /// <summary>
    /// The base message is empty, so the failure text is just the rendered source text of the
    /// condition, such as count &gt; 0.
    /// </summary>
    [StackTraceHidden]
    public static bool True(this bool value,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (!value)
            DoFail(string.Empty, errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static bool False(this bool value,
        [CallerArgumentExpression(nameof(value))] object? errorMessage = null)
    {
        if (value)
            DoFail(string.Empty, errorMessage);

        return value;
    }

    [StackTraceHidden]
    public static void Fail(object? errorMessage = null)
        => DoFail(string.Empty, errorMessage);

    /// <summary>
    /// The default return only satisfies the compiler, which lets Fail&lt;T&gt; stand in expression
    /// positions such as a switch arm.
    /// </summary>
    [StackTraceHidden]
    public static T Fail<T>(object? errorMessage = null)
    {
        DoFail(string.Empty, errorMessage);
        return default(T)!;
    }

    /// <summary>
    /// Returns (not null) exception <typeparam name="T" /> thrown by action; fails if action not throws any exception.
    /// </summary>
    [StackTraceHidden]
    // ReSharper disable once ThrowsKeyword
    public static T Throws<T>(Action action,
        [CallerArgumentExpression(nameof(action))] object? errorMessage = null)
        where T : Exception
    {
        // The 'Not failed' call is reached only when the action returns normally, and it sits
        // outside the try, so its exception is not caught here.
        try
        {
            action();
        }
        catch (Exception ex)
        {
            // A subtype of T passes and is returned cast to T; any other type is reported with its
            // full ToString, and the PreconditionException thrown inside the catch propagates to
            // the caller.
            if (!ex.GetType().IsAssignableTo(typeof(T)))
                DoFail($"Wrong exception {ex}", errorMessage);

            return (T)ex;
        }

        DoFail("Not failed", errorMessage);
        return default!;
    }

    [StackTraceHidden]
    // ReSharper disable once ThrowsKeyword
    public static async Task<T> ThrowsAsync<T>(Func<Task> actionAsync,
        [CallerArgumentExpression(nameof(actionAsync))] object? errorMessage = null)
        where T : Exception
    {
        try
        {
            // Awaiting inside the try catches both an exception thrown synchronously by
            // actionAsync and one carried by the returned task.
            await actionAsync();
        }
        catch (Exception ex)
        {
            if (!ex.GetType().IsAssignableTo(typeof(T)))
                DoFail($"Wrong exception {ex}", errorMessage);

            return (T)ex;
        }

        DoFail("Not failed", errorMessage);
        return default!;
    }

    /// <summary>
    /// Joins the description and errorMessage with ': ', e.g. '5 &lt;&gt; 6' and x give '5 &lt;&gt;
    /// 6: ' plus rendered x. An empty description leaves only the rendered errorMessage, and a null
    /// errorMessage leaves only the description.
    /// </summary>
    [StackTraceHidden]
    private static void DoFail(string message, object? errorMessage)
    {
        string finalMessage = message;
        if (errorMessage != null)
            finalMessage = (!message.IsNullOrEmpty() ? (message + ": ") : string.Empty) + errorMessage.ToStringPretty();

        throw new PreconditionException(finalMessage);
    }
}
