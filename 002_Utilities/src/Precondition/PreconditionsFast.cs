/*
 * Lightweight guards whose calls exist only in builds that define STRICT. They return nothing and
 * take no caller expression, so DoFail builds the failure text from the check's own description
 * and any explicit errorMessage.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Utilities.Precondition;
using Utilities.Strings;

namespace Utilities.Precondition;

/// <summary>
///     Preconditions and assertions checks that throws <see cref="PreconditionException" />
///     Fast versions are compiled only when STRICT is defined
/// </summary>
public static class PreconditionsFast
{
    /// <summary>
    /// Conditional removes each call site, including evaluation of its arguments, when the caller
    /// is compiled without STRICT.
    /// </summary>
    [Conditional("STRICT")]
    public static void NotNull<T>(T? reference, object? errorMessage = null) where T: class
    {
        if (reference == null)
            DoFail(string.Empty, errorMessage);
    }

    /// <summary>
    /// Both bounds are inclusive: value 5 with lower 0 and upper 4 fails with '5 &gt; 4'.
    /// </summary>
    [Conditional("STRICT")]
    public static void Bounds(int value, int lower, int upper, object? errorMessage = null)
    {
        if (value < lower)
            DoFail($"{value} < {lower}", errorMessage);
        if (value > upper)
            DoFail($"{value} > {upper}", errorMessage);
    }
    
    [Conditional("STRICT")]
    public static void False(bool value, object? errorMessage = null)
    {
        if (value)
            DoFail(string.Empty, errorMessage);
    }
    
    [Conditional("STRICT")]
    public static void Equal(int value, int match, object? errorMessage = null)
    {
        if (value != match)
            DoFail($"{value} <> {match}", errorMessage);
    }
    
    private static void DoFail(string message, object? errorMessage)
    {
        string finalMessage = message;
        if (errorMessage != null)
            finalMessage = (!message.IsNullOrEmpty() ? (message + ": ") : string.Empty) + errorMessage.ToStringPretty();

        throw new PreconditionException(finalMessage);
    }
}
