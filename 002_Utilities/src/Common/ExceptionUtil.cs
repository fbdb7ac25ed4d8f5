/*
 * Sorts exceptions into categories that decide catchability, unwraps AggregateException wrappers,
 * rethrows while keeping stack traces, and renders detailed text. ToCategory drives both the
 * catchability checks and Rethrow. Rethrow wraps System-category exceptions in
 * ApplicationException and otherwise records the message in Data. ToStringDetailed walks the
 * nested exceptions that Enumerate finds, recursing with a deeper prefix.
 */
namespace Utilities.Common;

using Collection;
using Strings;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;

public static class ExceptionUtil
{
	/// <summary>
	/// CallerArgumentExpression makes the key default to the caller's argument text, so
	/// AddData(userId) stores under "userId"; an existing key is overwritten.
	/// </summary>
	public static void AddData(this Exception exception, object content, [CallerArgumentExpression(nameof(content))] string name = null)
		=> exception.Data[name] = content.ToStringPretty();

	public static bool IsCatchableTopTier(this Exception exception) => !exception.IsUncatchableTopTier();

	public static bool IsUncatchableTopTier(this Exception exception) => exception.ToCategory().IsUncatchableTopTier();

	public static bool IsUncatchableTopTier(this ExceptionCategory exceptionCategory)
	{
		return exceptionCategory == ExceptionCategory.Canceled;
	}

	public static bool IsCatchable(this Exception exception) => !exception.IsUncatchable();

	public static bool IsUncatchable(this Exception exception) => exception.ToCategory().IsUncatchable();

	public static bool IsUncatchable(this ExceptionCategory exceptionCategory)
	{
		return exceptionCategory switch
		{
			ExceptionCategory.Canceled => true,
			ExceptionCategory.Error => true,
			_ => false,
		};
	}

	public static Exception Unwrap(this Exception exception)
	{
		// Recurses through nested single-inner aggregates, so Aggregate(Aggregate(X)) becomes X;
		// an aggregate with several inners is returned unchanged.
		if (exception is AggregateException aggregateException && aggregateException.InnerExceptions.Count == 1)
		{
			return aggregateException.InnerExceptions.Single().Unwrap();
		}
		return exception;
	}

	public static void Rethrow(this Exception exception, string message = "")
	{
		// A System-category exception is wrapped rather than rethrown, so the thrown
		// ApplicationException carries the message and keeps the original as InnerException.
		if (exception.ToCategory() == ExceptionCategory.System)
		{
			throw new ApplicationException(message, exception);
		}

		DoAddMessage(exception, message);

		// ExceptionDispatchInfo keeps the original stack trace, which rethrowing the stored
		// exception with a plain throw would reset.
		ForceRethrow(exception);
	}

	public static void ForceRethrow(this Exception exception)
	{
		ExceptionDispatchInfo.Capture(exception).Throw();
	}

	private static void DoAddMessage(Exception exception, string message)
	{
		if (message.IsNullOrEmpty()) return;
		// The key is passed explicitly as "message", so a later call with a message replaces the
		// earlier entry.
		exception.AddData(message, nameof(message));
	}

	/// <summary>
	/// Makes the same choice as Rethrow but returns the capture, so the caller decides when to
	/// throw.
	/// </summary>
	public static ExceptionDispatchInfo ToApplicationExceptionInfo(this Exception exception, string message = "")
	{
		if (exception.ToCategory() == ExceptionCategory.System)
		{
			return ExceptionDispatchInfo.Capture(new ApplicationException(message, exception));
		}
		else
		{
			if (!message.IsNullOrEmpty())
			{
				exception.AddData(message, nameof(message));
			}
			return ExceptionDispatchInfo.Capture(exception);
		}
	}

	public static ExceptionCategory ToCategory(this Exception exception)
	{
		// Categories compare by number, so Min picks the lowest non-cancel inner category. For
		// example, inners Canceled, Application and System give System. An aggregate with only
		// canceled inners, or with none, gets the default, which is Canceled.
		return exception switch
		{
			AggregateException aggregateException =>
				aggregateException.InnerExceptions.Select(ToCategory).Where(c => c != ExceptionCategory.Canceled).DefaultIfEmpty().Min(),
		OperationCanceledException or ThreadAbortException or ObjectDisposedException => ExceptionCategory.Canceled,
			StackOverflowException or OutOfMemoryException => ExceptionCategory.Error,
			ApplicationException => ExceptionCategory.Application,
			_ => ExceptionCategory.System
		};
	}

	public static Exception Unwrap(this Exception exception, bool force)
	{
		if (exception is AggregateException aggregateException)
		{
			// With force, the first inner exception is taken even when there are several.
			// Otherwise the first uncatchable inner is chosen, and the aggregate itself is the
			// fallback.
			if (force || aggregateException.InnerExceptions.Count == 1)
			{
				return aggregateException.InnerExceptions.First().Unwrap();
			}
			else
			{
				var inner = aggregateException.InnerExceptions.FirstOptional(inner => inner.IsUncatchable());
				inner = inner.Select(inner => inner.Unwrap());
				return inner.OrElse(exception);
			}
		}

		return exception;
	}

	public static string ToStringDetailedBreak(this Exception exception, string prefix = "")
	{
		if (exception == null)
			return null;

		return System.Environment.NewLine + exception.ToStringDetailed(prefix);
	}

	public static string ToStringDetailed(this Exception exception, string prefix = "")
	{
		if (exception == null)
			return null;

		// Without dynamic code, the built-in ToString text is used in place of the Enumerate walk
		// below.
		if (!RuntimeFeature.IsDynamicCodeSupported)
		{
			var stringBuilderNonDynamic = new StringBuilder(exception.ToString()
														.Shift(prefix))
														.AppendLine();

			DoExceptionData(stringBuilderNonDynamic, exception, prefix);

			return stringBuilderNonDynamic.ToString();
		}

		var stringBuilder = new StringBuilder(exception.GetType().FullName + ": " + exception.Message)
													.AppendLine();

		DoExceptionData(stringBuilder, exception, prefix);

		var innerExceptionCount = 0;
		// Exceptions compare by reference, so Distinct drops repeats, such as an
		// AggregateException's InnerException that reappears in its InnerExceptions; at most five
		// nested exceptions are printed.
		foreach (var innerException in Enumerate(exception).Distinct().Take(5))
		{
			// The first nested exception gets no number and later ones count from #1, so the third
			// prints as "#2".
			var innerString = innerExceptionCount == 0 ? "" : $"#{innerExceptionCount} ";
			if (innerExceptionCount != 0)
				stringBuilder.AppendLine();
			stringBuilder.AppendLine($"{prefix}  ----> {innerString}{ToStringDetailed(innerException, prefix.NextPrefix())}");
			innerExceptionCount++;
		}

		if (innerExceptionCount == 1)
		{
			stringBuilder.AppendLine($"{prefix}  --- End of inner exception stack trace ---");
		}
		else if (innerExceptionCount > 1)
		{
			stringBuilder.AppendLine($"{prefix}  --- End of inner exceptions stack traces ---");
		}

		stringBuilder.AppendLine(exception.StackTrace.Shift(prefix));

		return stringBuilder.ToString().TrimEnd();
	}

	private static void DoExceptionData(StringBuilder stringBuilder, Exception exception, string prefix)
	{
		if (exception.Data.Count > 0)
		{
			stringBuilder.AppendLine($"{prefix} Data:");
			foreach (DictionaryEntry entry in exception.Data)
			{
				stringBuilder.AppendLine($"{prefix}   {entry.Key}: {entry.Value}");
			}
		}
	}

	/// <summary>
	/// Yields InnerException first. With dynamic code, it then yields every other public property
	/// value that is an Exception, and the Exception items of enumerable properties. Without
	/// dynamic code it adds only an AggregateException's InnerExceptions.
	/// </summary>
	internal static IEnumerable<Exception> Enumerate(Exception exception)
	{
		if (exception.InnerException != null)
			yield return exception.InnerException;

		if (!RuntimeFeature.IsDynamicCodeSupported)
		{
			if (exception is AggregateException aggregateException)
			{
				foreach (var inner in aggregateException.InnerExceptions)
				{
					yield return inner;
				}
			}
			yield break;
		}

		var properties = exception.GetType().GetProperties();

		foreach (var property in properties)
		{
			// Skipped because the inner exception was already yielded above.
			if (property.Name.Equals("InnerException"))
				continue;

			var value = property.GetValue(exception, null);
			if (value == null)
				continue;

			if (value is Exception ex)
			{
				yield return ex;
			}
			else if (value is System.Collections.IEnumerable enumerable)
			{
				foreach (var item in enumerable)
				{
					if (item is Exception itemException)
					{
						yield return itemException;
					}
				}
			}
		}
	}

	public enum ExceptionCategory
	{
		Canceled = 0,
		Error = 1,
		System = 2,
		Application = 3,
	}
}
