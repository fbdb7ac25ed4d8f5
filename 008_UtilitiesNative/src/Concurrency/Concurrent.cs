/*
 * Provides extension helpers for concurrent work: fire-and-forget loops and task detaching,
 * parallel loops over lists built on Parallel, channels, partitioners and dataflow blocks,
 * lock-free compare-and-swap updates, and shortcuts for task results and continuations. The two
 * channel-based ForEachParallelAsync methods share BuildChannelInAsync. It cuts the index range
 * into chunks on a completed channel, and a fixed set of worker tasks drains that channel. Several
 * methods pass caught exceptions through IsUncatchable to choose between rethrowing and dropping
 * them, and several flatten AggregateException through Unwrap. The class has no fields, so each
 * call works only on its arguments and the ref locations it is given.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Channels;
using System.Threading.Tasks.Dataflow;
using System.Collections;
using Utilities.Common;
using Utilities.Concurrency;

namespace UtilitiesNative.Concurrency;

public static class Concurrent
{
    [Pure]
    public static void RunDetached(Func<Task> lambda, int delayMs = 100, int? timeoutMs = null,
        CancellationToken cancellationToken = default)
    {
        // Nothing holds the started task, so the caller returns at once and never sees the loop
        // finish or fail; lambda runs again and again until the token is cancelled.
        Task.Run(async () =>
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // With a timeout each run goes through WithTimeoutAsync; without one, a run
                    // that never finishes stalls the loop for good.
                    if (timeoutMs is { } timeout)
                    {
                        await lambda().WithTimeoutAsync(timeout);
                    }
                    else
                    {
                        await lambda();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions that IsUncatchable flags escape and end the loop task; any other
                    // exception is dropped and the loop goes on.
                    if (e.IsUncatchable())
                        throw;
                }

                // The delay comes between runs, not from start to start, so a 300 ms run with
                // delayMs 100 starts every 400 ms. Cancelling during the delay throws out of the
                // loop and ends the task as canceled.
                await Task.Delay(delayMs, cancellationToken);
            }
        }, cancellationToken);
    }

    [Pure]
    public static string ToStringPretty<T>(this Task<T> task)
    {
        // Each TaskStatus maps to its own name; "unknown" is reached only by a value outside the
        // enum.
        string state = task.Status switch
        {
            TaskStatus.Canceled => nameof(TaskStatus.Canceled),
            TaskStatus.Created => nameof(TaskStatus.Created),
            TaskStatus.WaitingForActivation => nameof(TaskStatus.WaitingForActivation),
            TaskStatus.WaitingToRun => nameof(TaskStatus.WaitingToRun),
            TaskStatus.Running => nameof(TaskStatus.Running),
            TaskStatus.WaitingForChildrenToComplete => nameof(TaskStatus.WaitingForChildrenToComplete),
            TaskStatus.RanToCompletion => nameof(TaskStatus.RanToCompletion),
            TaskStatus.Faulted => nameof(TaskStatus.Faulted),
            _ => "unknown"
        };

        // Faulted and canceled are checked before IsCompleted, which is also true for them, so
        // Result is read only after a successful run and can neither block nor throw. For example,
        // a finished Task<int> holding 5 gives "Task[RanToCompletion]{5}", where the tripled
        // braces emit a literal brace.
        if (task.IsFaulted) return $"Task[{state}]{{{task.Exception}}}";
        if (task.IsCanceled) return $"Task[{state}]{{{task.Status}}}";
        if (task.IsCompleted) return $"Task[{state}]{{{task.Result}}}";
        return $"Task[{state}]";
    }

    /// <summary>
    /// A failed or canceled task becomes default(T), so callers can't tell a failure from a real
    /// default result such as 0 or null.
    /// </summary>
    [Pure]
    public static async Task<T?> Protect<T>(this Task<T> task)
    {
        try
        {
            return await task;
        }
        catch (Exception e)
        {
            // Exceptions that IsUncatchable flags are rethrown; all others end in a default return.
            if (e.IsUncatchable())
                throw;
        }

        return default;
    }
        
    /// <summary>
    /// This is async void, so the caller gets nothing to await and learns nothing of the outcome.
    /// </summary>
    public static async void Detach(this Task task)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            // The method returns from both branches, so no caught exception goes further than this
            // handler.
            if (e.IsUncatchable())
                return;
        }
    }

    /// <summary>
    /// Awaiting consumes the ValueTask, so the caller must not await it again after detaching it.
    /// </summary>
    public static async void Detach(this ValueTask task)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            if (e.IsUncatchable())
                return;
        }
    }

    /// <summary>
    /// This overload discards the result and handles exceptions the same way as the ValueTask
    /// overload.
    /// </summary>
    public static async void Detach<T>(this ValueTask<T> task)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            if (e.IsUncatchable())
                return;
        }
    }

    /// <summary>
    /// With isParallel true the PLINQ query comes back under the static type
    /// IEnumerable&lt;TSource&gt;, so operators chained onto it bind to Enumerable unless it is
    /// cast back to ParallelQuery.
    /// </summary>
    [Pure]
    public static IEnumerable<TSource> AsParallel<TSource>(this IEnumerable<TSource> source, bool isParallel)
    {
        return isParallel ? source.AsParallel() : source;
    }

    [Pure]
    public static async Task<IEnumerable<T>> ToEnumerableAsync<T>(this IAsyncEnumerable<T> asyncEnumerable)
    {
        // The whole sequence is buffered before the task completes, so a sequence that never ends
        // never completes it.
        List<T> result = new List<T>();
        await foreach (T element in asyncEnumerable)
            result.Add(element);
        return result;
    }

    [Pure]
    public static async Task<T[]> ToArrayAsync<T>(this IAsyncEnumerable<T> asyncEnumerable)
    {
        List<T> result = new List<T>();
        await foreach (T element in asyncEnumerable)
            result.Add(element);
        return result.ToArray();
    }

    [Pure]
    public static async Task<ImmutableArray<T>> ToImmutableArrayAsync<T>(this IAsyncEnumerable<T> asyncEnumerable)
    {
        List<T> result = new List<T>();
        await foreach (T element in asyncEnumerable)
            result.Add(element);
        return result.ToImmutableArray();
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
    {
        // Items run in order on the caller's thread, and an exception from action stops the
        // remaining items.
        foreach (var item in list) action(item);
    }

    [Pure]
    public static void ForEachParallel<T>(this IReadOnlyList<T> source, Action<T> body,
        int maxDegreeOfParallelism = int.MaxValue, CancellationToken cancellationToken = default)
    {
        // An empty list returns early. The cap keeps the degree no larger than the item count, so
        // 3 items with the default int.MaxValue give 3.
        if (source.Count == 0) return;
        maxDegreeOfParallelism = Math.Min(maxDegreeOfParallelism, source.Count);
        ParallelOptions parallelOptions = new()
        {
            TaskScheduler = TaskScheduler.Default,
            MaxDegreeOfParallelism = maxDegreeOfParallelism,
            CancellationToken = cancellationToken
        };

        try
        {
            // This blocks until every item is done. Failures arrive as one AggregateException, and
            // Unwrap decides what is thrown; cancellation arrives as OperationCanceledException
            // and passes this catch.
            Parallel.ForEach(source, parallelOptions, body);
        }
        catch (AggregateException e)
        {
            throw e.Unwrap();
        }
    }

    [Pure]
    public static async IAsyncEnumerable<TOut> ForEachParallelAsync<TIn, TOut>(this IReadOnlyList<TIn> list, Func<TIn, Task<TOut>> action,
        int maxDegreeOfParallelism = int.MaxValue, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        if (list.Count == 0) yield break;
        maxDegreeOfParallelism = Math.Min(maxDegreeOfParallelism, list.Count);

        // All workers share this single chunk reader, so a fast worker simply takes more chunks.
        ChannelReader<(int i0, int i1)> channelIn = await BuildChannelInAsync(list.Count, maxDegreeOfParallelism);
        // Capacity equals the item count and each item writes at most one result, so WriteAsync
        // never waits for room even though nothing reads until every worker has ended.
        Channel<TOut> channelOut = Channel.CreateBounded<TOut>(list.Count);

        Task[] tasks = Enumerable.Range(0, maxDegreeOfParallelism)
            .Select(_ => Task.Run(async () =>
            {
                // A worker pulls chunk ranges until the channel is drained and runs each chunk's
                // items one after another.
                await foreach (var (i0, i1) in channelIn.ReadAllAsync(cancellationToken))
                    for (int i = i0; i < i1; i++)
                    {
                        // Cancellation ends the worker quietly between items.
                        if (cancellationToken.IsCancellationRequested) return;
                        await channelOut.Writer.WriteAsync(await action(list[i]), cancellationToken);
                    }
            }, cancellationToken)).ToArray();

        try
        {
            // The continuation completes the writer once all workers end, failed or not, so the
            // read loop below can finish; Unwrap hands back the WhenAll task so its failure still
            // surfaces. Results are yielded only after every item has run, in the order they were
            // written rather than list order.
            await Task.WhenAll(tasks).ContinueWith(t => { channelOut.Writer.Complete(); return t; }, cancellationToken).Unwrap();
        }
        catch (AggregateException e)
        {
            throw e.Unwrap();
        }

        await foreach (var res in channelOut.Reader.ReadAllAsync(cancellationToken))
            yield return res;
    }

    public static async Task ForEachParallelAsync<T>(this IReadOnlyList<T> list, Func<T, Task> action,
        int maxDegreeOfParallelism = int.MaxValue, CancellationToken cancellationToken = default)
    {
        if (list.Count == 0) return;
        maxDegreeOfParallelism = Math.Min(maxDegreeOfParallelism, list.Count);

        // This overload splits the work the same way as the one above but keeps no output channel.
        ChannelReader<(int i0, int i1)> channelIn = await BuildChannelInAsync(list.Count, maxDegreeOfParallelism);

        Task[] tasks = Enumerable.Range(0, maxDegreeOfParallelism)
            .Select(_ => Task.Run(async () =>
            {
                await foreach (var (i0, i1) in channelIn.ReadAllAsync(cancellationToken))
                    for (int i = i0; i < i1; i++)
                    {
                        if (cancellationToken.IsCancellationRequested) return;
                        await action(list[i]);
                    }
            }, cancellationToken)).ToArray();

        try
        {
            await Task.WhenAll(tasks);
        }
        catch (AggregateException e)
        {
            throw e.Unwrap();
        }
    }

    private static async Task<ChannelReader<(int i0, int i1)>> BuildChannelInAsync(int count, int maxDegreeOfParallelism)
    {
        // For example, count 100, maxDegreeOfParallelism 4 and 8 processors give 12 parts,
        // partSize (100+11)/12 = 9, and partCount (100+8)/9 = 12, the last chunk being (99, 100).
        // Both callers return early on empty lists, so count is at least 1.
        int partsPerWorker = 3 * Math.Min(System.Environment.ProcessorCount, maxDegreeOfParallelism);
        int partSize = (count + partsPerWorker - 1) / partsPerWorker;
        int partCount = (count + partSize - 1) / partSize;

        // partSize is at least 1, so partCount never exceeds count and every write finds room.
        // Completing the writer lets each ReadAllAsync end after the last chunk.
        Channel<(int i0, int i1)> channelIn = Channel.CreateBounded<(int i0, int i1)>(count);
        for (int i = 0; i < partCount; i++)
        {
            int i0 = partSize * i;
            int i1 = Math.Min(i0 + partSize, count);
            await channelIn.Writer.WriteAsync((i0, i1));
        }

        channelIn.Writer.Complete();
        return channelIn.Reader;
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ForEachPartitioned<T>(this IEnumerable<T> source, Action<T> body, TaskScheduler? scheduler = null)
    {
        // The source is copied to an array so the IList overload can index it.
        ForEachPartitioned(source.ToArray(), body, scheduler);
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ForEachPartitioned<T>(this IList<T> source, Action<T> body, TaskScheduler? scheduler = null)
    {
        // Enumerating the load-balancing partitioner's dynamic partitions walks each element once,
        // so every element gets its own task. The call blocks until all tasks end and rethrows the
        // first failure directly.
        if (scheduler == null)
            Task.WhenAll(Partitioner.Create(source, true).GetDynamicPartitions().Select(partition => Task.Run(() => body(partition))))
                .GetAwaiter().GetResult();
        else
            Task
                .WhenAll(
                    Partitioner.Create(source, true).GetDynamicPartitions().Select(
                        partition => Task.Factory.StartNew(() => body(partition),
                            CancellationToken.None,
                            TaskCreationOptions.None,
                            scheduler))
                ).GetAwaiter().GetResult();
    }

    [Pure]
    public static Task ForEachPartitionedAsync<T>(this IList<T> source, Action<T> body, TaskScheduler? scheduler = null)
    {
        // WhenAll enumerates the partitions before returning, so all tasks are started when the
        // caller gets the task.
        if (scheduler == null)
            return Task.WhenAll(Partitioner.Create(source, true).GetDynamicPartitions().Select(partition => Task.Run(() => body(partition))));
        return Task
            .WhenAll(
                Partitioner.Create(source, true).GetDynamicPartitions().Select(partition => Task.Factory.StartNew(() => body(partition),
                        CancellationToken.None,
                        TaskCreationOptions.None,
                        scheduler))
            );
    }
        
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task ForEachAsync<T>(this IEnumerable<T> source, Func<T, ValueTask> body,
        int maxDegreeOfParallelism = -1, CancellationToken cancellationToken = default)
    {
        // A value of -1 means no limit in ParallelOptions.
        ParallelOptions parallelOptions = new()
        {
            TaskScheduler = TaskScheduler.Default,
            MaxDegreeOfParallelism = maxDegreeOfParallelism,
            CancellationToken = cancellationToken
        };

        try
        {
            // The per-item token that Parallel.ForEachAsync supplies is dropped, so body is not
            // told of cancellation. Failures surface when the returned task is awaited.
            return Parallel.ForEachAsync(source, parallelOptions, (t, _) => body(t));
        }
        catch (AggregateException e)
        {
            throw e.Unwrap();
        }
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task ForEachTasksAsync<T>(this IEnumerable<T> source, Func<T, ValueTask> body)
    {
        // Each element gets its own thread-pool task with no bound; WhenAll enumerates source
        // once, right away.
        return Task.WhenAll(source.Select(s => Task.Run(() => body(s).AsTask())));
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task ForEachTasksAsync<T>(this IEnumerable<T> source, Func<T, Task> body)
    {
        return Task.WhenAll(source.Select(s => Task.Run(() => body(s))));
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task ForEachTasksAsync<T>(this IEnumerable<T> source, Action<T> body)
    {
        return Task.WhenAll(source.Select(s => Task.Run(() => body(s))));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task ForEachManualAsync<T>(this IEnumerable<T> source, Func<T, Task> body,
        int maxDegreeOfParallelism = -1, TaskScheduler? scheduler = null)
    {
        // A value of -1 equals DataflowBlockOptions.Unbounded.
        ExecutionDataflowBlockOptions options = new ExecutionDataflowBlockOptions
        {
            MaxDegreeOfParallelism = maxDegreeOfParallelism
        };
        if (scheduler != null)
            options.TaskScheduler = scheduler;

        ActionBlock<T> block = new ActionBlock<T>(body, options);

        // The block's default capacity is unbounded, so Post accepts each item. Completing it
        // after the last post lets Completion finish once the queue drains; if body throws, the
        // block faults, drops the remaining items, and Completion carries the fault.
        foreach (T s in source)
            block.Post(s);

        block.Complete();
        return block.Completion;
    }

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task ForEachManualAsync<T>(this IEnumerable<T> source, Action<T> body,
        int maxDegreeOfParallelism = -1, TaskScheduler? scheduler = null)
    {
        ExecutionDataflowBlockOptions options = new ExecutionDataflowBlockOptions
        {
            MaxDegreeOfParallelism = maxDegreeOfParallelism
        };
        if (scheduler != null)
            options.TaskScheduler = scheduler;

        // This works the same as the overload above, but with a synchronous body.
        ActionBlock<T> block = new ActionBlock<T>(body, options);

        foreach (T s in source)
            block.Post(s);

        block.Complete();
        return block.Completion;
    }
        
    /// <summary>
    /// This is a compare-and-swap loop. Under contention lambda runs more than once, so it should
    /// compute only from its argument.
    /// </summary>
    public static int UpdateAtomic(ref int value, Func<int, int> lambda)
    {
        int initial = value;
        int comparand;
        int computed;
        do
        {
            comparand = initial;
            computed = lambda(comparand);
            // Returns what was actually in memory. If that differs from comparand, another thread
            // won the race and the loop retries with the fresh value.
            initial = Interlocked.CompareExchange(ref value, computed, comparand);
        }
        while (comparand != initial);

        // This is the value this call stored, which another thread may already have replaced.
        return computed;
    }
        
    /// <summary>
    /// This uses the same retry loop as the int version but returns nothing.
    /// </summary>
    public static void UpdateAtomic(ref long value, Func<long, long> lambda)
    {
        long initial = value;
        long comparand;
        do
        {
            comparand = initial;
            long computed = lambda(comparand);
            initial = Interlocked.CompareExchange(ref value, computed, comparand);
        }
        while (comparand != initial);
    }

    public static void UpdateAtomic(ref double value, Func<double, double> lambda)
    {
        double initial = value;
        double comparand;
        do
        {
            comparand = initial;
            double computed = lambda(comparand);
            initial = Interlocked.CompareExchange(ref value, computed, comparand);
        }
        while (!comparand.Equals(initial));
    }

        
    /// <summary>
    /// Success is judged by reference identity. lambda is handed null when the location holds null,
    /// although its signature promises a non-null argument.
    /// </summary>
    [Pure]
    public static void UpdateAtomic<T>(ref T? value, Func<T, T> lambda) where T : class
    {
        T? initial = value;
        T? comparand;
        do
        {
            comparand = initial;
            T computed = lambda(comparand)!;
            initial = Interlocked.CompareExchange(ref value, computed, comparand);
        }
        while (!ReferenceEquals(comparand, initial));
    }

    /// <summary>
    /// For example, location1 1.5 plus 2 stores and returns 3.5; if another thread first sets it to
    /// 4, the loop retries from 4 and stores 6.
    /// </summary>
    public static double AddAtomic(ref double location1, double value)
    {
        double initial = location1;
        double location1Value;
        double computed;
        do
        {
            location1Value = initial;
            computed = location1Value + value;
            initial = Interlocked.CompareExchange(ref location1, computed, location1Value);
        }
        while (!initial.Equals(location1Value));

        return computed;
    }

    /// <summary>
    /// This is the same add loop as the double version, for float.
    /// </summary>
    public static float AddAtomic(ref float location1, float value)
    {
        float initial = location1;
        float location1Value;
        float computed;
        do
        {
            location1Value = initial;
            computed = location1Value + value;
            initial = Interlocked.CompareExchange(ref location1, computed, location1Value);
        }
        while (!initial.Equals(location1Value));

        return computed;
    }

    [Pure]
    public static Task<TNewResult> ContinueWithAsync<TResult, TNewResult>(this Task<TResult> task, Func<Task<TResult>, Task<TNewResult>> continuationFunction,
        CancellationToken cancellationToken = default)
    {
        // ContinueWith with a task-returning function yields a nested task, and Unwrap gives one
        // that ends when the inner task does. The continuation runs whatever the antecedent's
        // outcome and receives the antecedent to inspect.
        return task.ContinueWith(continuationFunction, cancellationToken).Unwrap();
    }

    [Pure]
    public static Task ContinueWithAsync<TResult>(this Task<TResult> task, Func<Task<TResult>, Task> continuationFunction,
        CancellationToken cancellationToken = default)
    {
        return task.ContinueWith(continuationFunction, cancellationToken).Unwrap();
    }

    [Pure]
    public static Task ContinueWithAsync(this Task task, Func<Task, Task> continuationFunction,
        CancellationToken cancellationToken = default)
    {
        // The same nested-task unwrapping holds for a plain Task antecedent.
        return task.ContinueWith(continuationFunction, cancellationToken).Unwrap();
    }
       

    public static void EnableAffinity(int core)
    {
        // On any other OS the call does nothing.
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return;
           
        // This tells the runtime that the current managed thread depends on staying on its OS
        // thread.
        Thread.BeginThreadAffinity();
        int osThreadId = AppDomain.GetCurrentThreadId();
        // Single throws if no process thread matches the current OS thread id.
        var currentThread = Process.GetCurrentProcess().Threads.Cast<ProcessThread>().Single(t => t.Id == osThreadId);
        // One bit selects one processor: core 3 gives 1 << 3 = 8, which allows only processor 3.
        currentThread.ProcessorAffinity = new IntPtr((long)1 << core);
    }
        
    [Pure]
    public static T GetResult<T>(this Task<T> task)
    {
        // This blocks until the task ends and throws the task's own exception rather than an
        // AggregateException.
        return task.GetAwaiter().GetResult();
    }
        
    [Pure]
    public static T GetResult<T>(this ValueTask<T> task)
    {
        // A ValueTask may be consumed only once, so it must not be awaited after this call.
        return task.GetAwaiter().GetResult();
    }
        
    [Pure]
    public static T? GetResultOrDefault<T>(this Task<T> task)
    {
        // This never blocks: a pending, faulted or canceled task gives default.
        return task.IsCompletedSuccessfully ? task.GetResult() : default;
    }

    [Pure]
    public static T? GetResultOrDefault<T>(this ValueTask<T> task)
    {
        return task.IsCompletedSuccessfully ? task.GetResult() : default;
    }

    [Pure]
    public static T? GetResultOrDefault<T>(this WeakReference<T> reference) where T : class
    {
        // This gives null once the target has been collected.
        return reference.TryGetTarget(out var value) ? value : default;
    }

    [Pure]
    public static Task<T[]> ToArrayAsync<T>(this IEnumerable<Task<T>> enumerable)
    {
        // Results come back in the order of the input tasks, and the task faults if any input
        // faults.
        return Task.WhenAll(enumerable);
    }
}
