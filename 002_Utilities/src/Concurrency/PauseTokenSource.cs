using System.Threading.Tasks;

namespace Utilities.Concurrency;

/// <summary>
/// Allows internally to issue <see cref="PauseToken"/>s that can be used to pause and to unpause operations.
/// </summary>
public class PauseTokenSource
{
    /// <summary>
    /// Null means not paused; a non-null source is completed exactly once, when the pause it stands
    /// for ends.
    /// </summary>
    private volatile TaskCompletionSource<bool>? paused;

    /// <summary>
    /// Pauses the token source.
    /// </summary>
    public void Pause() => Interlocked.CompareExchange(ref paused, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), null);

    /// <summary>
    /// Resumes the token source.
    /// </summary>
    public void Unpause()
    {
        var p = paused;
        while (p != null)
        {
            // Swap to null only if the field still holds the source we read, so a concurrent Pause
            // or Unpause cannot lose a waiter; on failure retry with the value seen.
            var previous = Interlocked.CompareExchange(ref paused, null, p);
            if (previous == p)
            {
                // Continuations run asynchronously, so resuming waiters does not execute inline on
                // the caller of Unpause.
                p.SetResult(true);
                return;
            }

            p = previous;
        }
    }

    /// <summary>
    /// Determines whether the token source is currently paused.
    /// </summary>
    public bool IsPaused => paused is not null;

    /// <summary>
    /// Gets pause token
    /// </summary>
    public PauseToken Token => new(this);

    /// <summary>
    /// Wait until the PauseTokenSource becomes unpaused.
    /// </summary>
    public async ValueTask WaitAsync(CancellationToken cancellationToken)
    {
        // Taking the fast path when already unpaused avoids allocating a task and a cancellation
        // registration.
        var wait = WaitAsync();
        if (wait.IsCompleted)
        {
            // Cancellation is still honoured even when no waiting is needed.
            cancellationToken.ThrowIfCancellationRequested();
            await wait;
            return;
        }

        await AsyncUtil.WithCancellationAsync(wait.AsTask(), cancellationToken);
    }

    /// <summary>
    /// Wait until the PauseTokenSource becomes unpaused.
    /// </summary>
    public async ValueTask WaitAsync()
    {
        // The field is read once into a local so a concurrent Unpause setting it to null cannot
        // cause a null dereference.
        if (paused is { } pausedTask) await pausedTask.Task;
    }

    /// <inheritdoc />
    public override string ToString() => Strings.ToStringHelper.Create(this)
                                                .Add(IsPaused, nameof(IsPaused))
                                                .ToString();
}
