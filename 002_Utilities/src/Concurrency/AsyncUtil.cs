/*
 * Races a task against Task.Delay or a cancellation signal with Task.WhenAny, and reports a loss
 * as a false result, an empty Optional, a TimeoutException or an OperationCanceledException. A
 * task that loses is not awaited further. When the task wins, it is awaited again so its result,
 * exception or cancellation reaches the caller.
 */
using Utilities.Collection;

namespace Utilities.Concurrency;

public static class AsyncUtil {
	public static async Task<bool> WithTimeoutOptionalAsync(this Task task, int durationMs) {
		// A completed delay means the timeout came first; the task keeps running and its later
		// outcome is not observed here.
		if (task != await Task.WhenAny(task, Task.Delay(durationMs))) {
			return false;
		}

		// WhenAny hands back the finished task without throwing, so this await rethrows its
		// exception or cancellation.
		await task;
		return true;
	}

	public static async Task<Optional<T>> WithTimeoutOptionalAsync<T>(this Task<T> task, int durationMs) {
		if (task != await Task.WhenAny(task, Task.Delay(durationMs))) {
			return Optional<T>.Empty;
		}

		return Optional<T>.Of(await task);
	}

	public static async Task WithTimeoutAsync(this Func<CancellationToken, Task> taskLambda, int durationMs) {
		var cts = new CancellationTokenSource();
		// The token exists before the call so the task can watch it; on timeout it is cancelled
		// before the TimeoutException is thrown.
		var task = taskLambda(cts.Token);
		if (task != await Task.WhenAny(task, Task.Delay(durationMs))) {
			cts.Cancel();
			throw new TimeoutException($"Task did not complete for {durationMs} ms");
		}

		await task;
	}

	public static async Task<T> WithTimeoutAsync<T>(this Func<CancellationToken, Task<T>> taskLambda, int durationMs) {
		var cts = new CancellationTokenSource();
		var task = taskLambda(cts.Token);
		if (task != await Task.WhenAny(task, Task.Delay(durationMs, cts.Token))) {
			cts.Cancel();
			throw new TimeoutException($"Task did not complete for {durationMs} ms");
		}

		return await task;
	}

	public static async Task WithTimeoutAsync(this Task task, int durationMs, Action? onCancel = null) {
		if (task != await Task.WhenAny(task, Task.Delay(durationMs))) {
			// The callback runs before the throw, so it acts before any catch block sees the
			// timeout.
			onCancel?.Invoke();
			throw new TimeoutException($"Task did not complete for {durationMs} ms");
		}

		await task;
	}

	public static async Task<T> WithTimeoutAsync<T>(this Task<T> task, int durationMs, Action? onCancel = null) {
		if (task != await Task.WhenAny(task, Task.Delay(durationMs))) {
			onCancel?.Invoke();
			throw new TimeoutException($"Task did not complete for {durationMs} ms");
		}

		return await task;
	}

	public static Task<T> WithTimeoutAsync<T>(this ValueTask<T> task, int durationMs, Action? onCancel = null) {
		// AsTask consumes the ValueTask, so the caller must not await that ValueTask again.
		return task.AsTask().WithTimeoutAsync(durationMs, onCancel);
	}

	public static Task WithTimeoutAsync(this ValueTask task, int durationMs, Action? onCancel = null) {
		return task.AsTask().WithTimeoutAsync(durationMs, onCancel);
	}

	public static async Task WithCancellationAsync(this Task task, CancellationToken cancellationToken) {
		// Throws OperationCanceledException if the token wins. The underlying task is left
		// running. The wait registers on a linked source, whose disposal unregisters it from the
		// caller's token.
		using var linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		if (task != await Task.WhenAny(task, linked.Token.WhenCancelledAsync())) {
			cancellationToken.ThrowIfCancellationRequested();
		}

		await task;
	}

	public static async Task<T> WithCancellationAsync<T>(this Task<T> task, CancellationToken cancellationToken) {
		using var linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		if (task != await Task.WhenAny(task, linked.Token.WhenCancelledAsync())) {
			// The linked token is cancelled only when the caller's token is, so this throws
			// OperationCanceledException whenever the cancellation task won.
			cancellationToken.ThrowIfCancellationRequested();
		}

		return await task;
	}

	public static Task WhenCancelledAsync(this CancellationToken cancellationToken) {
		// RunContinuationsAsynchronously keeps code awaiting this task from running inline inside
		// Cancel. If the token is never cancelled, the returned task never completes.
		var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		cancellationToken.Register(
			state => ((TaskCompletionSource<bool>)state!).SetResult(true),
			tcs);
		return tcs.Task;
	}
}
