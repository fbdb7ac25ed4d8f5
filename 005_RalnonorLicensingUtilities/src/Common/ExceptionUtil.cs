/*
 * Sorts exceptions into four categories and uses the category to decide whether code may catch an
 * exception, how to rethrow it and how to render it as text. ToCategory underlies the rest:
 * cancellation-type exceptions map to Canceled, stack overflow and out-of-memory to Error,
 * ApplicationException to Application, and anything else to System. Rethrow and
 * ToApplicationExceptionInfo wrap a System exception in a new ApplicationException. Otherwise they
 * attach the message to the original and rethrow it with its stack trace kept. ToStringDetailed
 * walks child exceptions recursively and indents each level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public static class ExceptionUtil
{
    /// <summary>
    /// Declaration order matters. ToCategory takes Min over an aggregate's inner categories, so the
    /// earliest-declared category wins.
    /// </summary>
    public enum ExceptionCategory
    {
        Canceled,
        Error,
        System,
        Application
    }

    public static bool IsCatchableTopTier(this Exception exception)
    {
        return !IsUncatchableTopTier(exception);
    }

    public static bool IsUncatchableTopTier(this Exception exception)
    {
        return IsUncatchableTopTier(ToCategory(exception));
    }

    /// <summary>
    /// At the top tier only cancellation is left uncaught, so Error exceptions are catchable there.
    /// </summary>
    public static bool IsUncatchableTopTier(this ExceptionCategory exceptionCategory)
    {
        return exceptionCategory == ExceptionCategory.Canceled;
    }

    public static bool IsCatchable(this Exception exception)
    {
        return !IsUncatchable(exception);
    }

    public static bool IsUncatchable(this Exception exception)
    {
        return IsUncatchable(ToCategory(exception));
    }

    /// <summary>
    /// Below the top tier both cancellation and Error are left uncaught.
    /// </summary>
    public static bool IsUncatchable(this ExceptionCategory exceptionCategory)
    {
        if (exceptionCategory == ExceptionCategory.Canceled || exceptionCategory == ExceptionCategory.Error)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Strips nested AggregateExceptions that hold exactly one inner exception. An aggregate with
    /// zero or several inner exceptions is returned as it is.
    /// </summary>
    public static Exception Unwrap(this Exception exception)
    {
        if (exception is AggregateException aggregateException && aggregateException.InnerExceptions.Count == 1)
        {
            return Unwrap(aggregateException.InnerExceptions.Single());
        }
        return exception;
    }

    /// <summary>
    /// A System exception is wrapped, so the exception thrown is an ApplicationException with the
    /// original as its inner exception. Any other exception gets the message stored in Data and is
    /// rethrown itself.
    /// </summary>
    public static void Rethrow(this Exception exception, string message = "")
    {
        if (ToCategory(exception) == ExceptionCategory.System)
        {
            throw new ApplicationException(message, exception);
        }
        DoAddMessage(exception, message);
        ForceRethrow(exception);
    }

    /// <summary>
    /// ExceptionDispatchInfo keeps the original stack trace, where a plain throw would reset it.
    /// </summary>
    public static void ForceRethrow(this Exception exception)
    {
        ExceptionDispatchInfo.Capture(exception).Throw();
    }

    /// <summary>
    /// Throws SwitchExpressionException for the unmatched value; typed to sit in a switch arm.
    /// </summary>
    public static TResult ThrowSwitchExpressionException<TResult>(this object? value)
    {
        throw new System.Runtime.CompilerServices.SwitchExpressionException(value);
    }

    /// <summary>
    /// Uses the empty-string key, so a second message to the same exception replaces the first.
    /// </summary>
    private static void DoAddMessage(Exception exception, string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            exception.Data[""] = message;
        }
    }

    /// <summary>
    /// Makes the same choice as Rethrow but returns the capture, so the caller decides when to
    /// throw.
    /// </summary>
    public static ExceptionDispatchInfo ToApplicationExceptionInfo(this Exception exception, string message = "")
    {
        if (ToCategory(exception) == ExceptionCategory.System)
        {
            return ExceptionDispatchInfo.Capture(new ApplicationException(message, exception));
        }
        if (!string.IsNullOrEmpty(message))
        {
            exception.Data[""] = message;
        }
        return ExceptionDispatchInfo.Capture(exception);
    }

    public static ExceptionCategory ToCategory(this Exception exception)
    {
        ExceptionCategory exceptionCategory;
        if (exception is AggregateException aggregateException)
        {
            // Canceled inner exceptions are ignored unless all of them are canceled. Inner
            // categories {Canceled, Application, System} reduce to {Application, System}, and Min
            // picks System. An empty aggregate also yields Canceled through DefaultIfEmpty.
            exceptionCategory = aggregateException.InnerExceptions.Select(ToCategory).Where((ExceptionCategory c) => c != ExceptionCategory.Canceled).DefaultIfEmpty(ExceptionCategory.Canceled)
                .Min();
        }
        else if (exception is OperationCanceledException || exception is ThreadAbortException || exception is ObjectDisposedException)
        {
            exceptionCategory = ExceptionCategory.Canceled;
        }
        else if (exception is StackOverflowException || exception is OutOfMemoryException)
        {
            exceptionCategory = ExceptionCategory.Error;
        }
        else if (exception is ApplicationException)
        {
            exceptionCategory = ExceptionCategory.Application;
        }
        else
        {
            exceptionCategory = ExceptionCategory.System;
        }
        return exceptionCategory;
    }

    public static string? ToStringDetailedBreak(this Exception? exception, string prefix = "")
    {
        if (exception == null)
        {
            return null;
        }
        return Environment.NewLine + exception.ToStringDetailed(prefix);
    }

    /// <summary>
    /// Writes the type and message, then the Data entries, then up to five distinct child
    /// exceptions, each rendered recursively with a deeper prefix. An end marker and the stack
    /// trace shifted by the prefix follow, and trailing whitespace is trimmed.
    /// </summary>
    public static string? ToStringDetailed(this Exception? exception, string prefix = "")
    {
        if (exception == null)
        {
            return null;
        }
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(exception!.GetType().FullName + ": " + exception.Message);
        if (exception.Data.Count > 0)
        {
            stringBuilder.AppendLine(prefix + " Data:");
            foreach (System.Collections.DictionaryEntry datum in exception.Data)
            {
                stringBuilder.AppendLine($"{prefix}   {datum.Key}: {datum.Value}");
            }
        }
        int innerExceptionCount = 0;
        // Distinct drops an InnerException that also appears in a collection property. Take(5)
        // bounds how many children are rendered at each level.
        foreach (Exception innerException in Children(exception).Distinct().Take(5))
        {
            string innerString = ((innerExceptionCount == 0) ? "" : ("#" + innerExceptionCount + " "));
            if (innerExceptionCount != 0)
            {
                stringBuilder.AppendLine();
            }
            stringBuilder.AppendLine(prefix + "  ----> " + innerString + innerException.ToStringDetailed(StringUtil.NextPrefix(prefix)));
            innerExceptionCount++;
        }
        if (innerExceptionCount == 1)
        {
            stringBuilder.AppendLine(prefix + "  --- End of inner exception stack trace ---");
        }
        else if (innerExceptionCount > 1)
        {
            stringBuilder.AppendLine(prefix + "  --- End of inner exceptions stack traces ---");
        }
        stringBuilder.AppendLine(exception.StackTrace.Shift(prefix));
        return stringBuilder.ToString().TrimEnd();
    }

    /// <summary>
    /// Collects child exceptions from InnerException first. It then reads every public property
    /// through reflection and yields any that holds an Exception, or any enumerable's items that
    /// are exceptions, such as AggregateException.InnerExceptions.
    /// </summary>
    private static IEnumerable<Exception> Children(Exception exception)
    {
        if (exception.InnerException != null)
        {
            yield return exception.InnerException;
        }
        PropertyInfo[] properties = exception.GetType().GetProperties();
        foreach (PropertyInfo propertyInfo in properties)
        {
            // Skipped because InnerException was already yielded above.
            if (propertyInfo.Name.Equals("InnerException"))
            {
                continue;
            }
            object? value = propertyInfo.GetValue(exception, null);
            if (value != null)
            {
                if (value is Exception ex)
                {
                    yield return ex;
                }
                else if (value is IEnumerable enumerable)
                {
                    foreach (object item in enumerable)
                    {
                        if (item is Exception itemException)
                        {
                            yield return itemException;
                        }
                    }
                }
            }
        }
    }
}
