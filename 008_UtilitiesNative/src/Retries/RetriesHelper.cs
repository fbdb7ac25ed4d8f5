/*
 * Runs an async operation repeatedly until it succeeds or a retry strategy says to stop. Each
 * catchable failure is recorded, and while the strategy is not finished the loop waits the
 * strategy's next delay and tries again. On the final failure, all recorded exceptions go into one
 * AggregateException, which is thrown or passed to a callback. The ExecuteWithRetriesAsync
 * overloads supply a FixedDelayRetriesStrategy.
 */
using Utilities.Collection;
using Utilities.Common;

namespace UtilitiesNative.Retries;

public class RetriesHelper
{
    public static async Task<T> ExecuteWithRetriesStrategyAsync<T>(
        Func<Task<T>> asyncFuncToExecute,
        IRetriesStrategy strategy,
        string? details = null,
        Func<AggregateException, Task<T>>? failedCallback = null
    )
    {
        int tryAttemptIndex = 1;
        var exceptions = new List<Exception>();
        while (true)
        {
            // Exceptions that IsCatchable rejects fail the filter and propagate at once, with no
            // retry.
            try
            {
                return await asyncFuncToExecute();
            }
            catch (Exception ex) when (ex.IsCatchable())
            {
                exceptions.Add(ex);
                // IsFinished is checked before GetNextRetryDelay is called. With
                // FixedDelayRetriesStrategy(3, d), the operation runs three times with two delays.
                if (strategy.IsFinished)
                {
                    var exception = new AggregateException(
                        $"{nameof(RetriesHelper)}: could not execute operation after {tryAttemptIndex} tries, " +
                        $"retries finished. Details: {details}",
                        exceptions
                    );
                    if (failedCallback == null)
                    {
                        throw exception;
                    }

                    return await failedCallback(exception);
                }

                await Task.Delay(strategy.GetNextRetryDelay());
            }

            tryAttemptIndex++;
        }
    }

    public static async Task<T> ExecuteWithRetriesAsync<T>(
        Func<Task<T>> asyncFunc, string detailsForErrorMessage, int delayMs, int retriesCount = 5
    )
    {
        T result = default;
        // The callback rethrows, so this call either throws or succeeds; on success, the value
        // captured in result is returned.
        await ExecuteWithRetriesStrategyAsync(
            async () =>
            {
                return (result = await asyncFunc());
            },
            new FixedDelayRetriesStrategy(retriesCount, delayMs),
            detailsForErrorMessage,
            aggEx => throw aggEx
        );
        return result;
    }

    public static async Task ExecuteWithRetriesAsync(
        Func<Task> asyncAction, string detailsForErrorMessage, int delayMs, int retriesCount = 5
    ) =>
        await ExecuteWithRetriesAsync(
            async () =>
            {
                await asyncAction();
                // The 0 is a placeholder result that lets the generic overload serve a Task with
                // no value.
                return 0;
            },
            detailsForErrorMessage,
            delayMs,
            retriesCount
        );
}
