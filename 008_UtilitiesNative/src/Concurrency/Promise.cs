/*
 * Generic and non-generic promises wrap TaskCompletionSource, and by default their continuations
 * run asynchronously, so awaiting code does not run inline on the completing thread. Set and
 * SetAsync run a lambda and complete the promise with its result or exception. They then rethrow,
 * so the caller sees the failure too. They use the non-Try setters, so the promise must not
 * already be complete. Dispose completes the promise if nothing else did, so awaiters do not wait
 * forever.
 */
using System;
using System.Threading.Tasks;
using Utilities.Strings;

namespace UtilitiesNative.Concurrency
{
	public class Promise<T> : IDisposable
	{
		public TaskCompletionSource<T> Source { get; }

		public Promise(TaskCreationOptions creationOptions)
		{
			Source = new TaskCompletionSource<T>(creationOptions);
		}

		public Promise() : this(TaskCreationOptions.RunContinuationsAsynchronously)
		{
		}

		/// <summary>
		/// Completes at once, so Task is already finished with value.
		/// </summary>
		public Promise(T value) : this()
		{
			Source.SetResult(value);
		}

		public bool TrySetResult(T result)
		{
			return Source.TrySetResult(result);
		}

		public bool TrySetException(Exception exception)
		{
			return Source.TrySetException(exception);
		}

		public bool TrySetCanceled(System.Threading.CancellationToken cancellationToken)
		{
			return Source.TrySetCanceled(cancellationToken);
		}

		public void Set(Func<T> lambda)
		{
			try
			{
				Source.SetResult(lambda.Invoke());
			}
			catch (Exception exception)
			{
				Source.SetException(exception);
				throw;
			}
		}

		public async Task SetAsync(Func<Task<T>> lambdaAsync)
		{
			try
			{
				Source.SetResult(await lambdaAsync.Invoke());
			}
			catch (Exception exception)
			{
				Source.SetException(exception);
				throw;
			}
		}

		public Task<T> Task => Source.Task;

		#region {IDisposable}

		public void Dispose()
		{
			// Awaiters receive default(T), such as null or 0; this has no effect if the promise is
			// already completed.
			TrySetResult(default);
		}

		#endregion
	}

	public class Promise : IDisposable
	{
		public TaskCompletionSource Source { get; }

		public Promise(TaskCreationOptions creationOptions)
		{
			Source = new TaskCompletionSource(creationOptions);
		}

		/// <summary>
		/// Passing true yields an already completed promise.
		/// </summary>
		public Promise(bool finished = false) : this(TaskCreationOptions.RunContinuationsAsynchronously)
		{
			if (finished)
			{
				TrySetResult();
			}
		}

		public bool TrySetResult()
		{
			return Source.TrySetResult();
		}

		public bool TrySetException(Exception exception)
		{
			return Source.TrySetException(exception);
		}

		public bool TrySetCanceled(System.Threading.CancellationToken cancellationToken)
		{
			return Source.TrySetCanceled(cancellationToken);
		}

		public void Set(Action lambda)
		{
			try
			{
				lambda.Invoke();
				// Completes only after the lambda returns without throwing.
				Source.SetResult();
			}
			catch (Exception exception)
			{
				Source.SetException(exception);
				throw;
			}
		}

		public async ValueTask SetAsync(Func<ValueTask> lambdaAsync)
		{
			try
			{
				await lambdaAsync.Invoke();
				Source.SetResult();
			}
			catch (Exception exception)
			{
				Source.SetException(exception);
				throw;
			}
		}

		public Task Task => Source.Task;

		#region {IDisposable}

		public void Dispose()
		{
			TrySetResult();
		}

		#endregion
	}
}
