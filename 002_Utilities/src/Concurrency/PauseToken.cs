using System.Threading.Tasks;

namespace Utilities.Concurrency;

/// <summary>
/// Lets an operation see whether its <see cref="PauseTokenSource"/> is paused and wait until it is not.
/// </summary>
public readonly struct PauseToken
{
    private readonly PauseTokenSource source;

    public PauseToken(PauseTokenSource source) => this.source = source;

    public bool IsPaused => source.IsPaused;

    public ValueTask WaitAsync() => source.WaitAsync();

    public ValueTask WaitAsync(CancellationToken cancellationToken) => source.WaitAsync(cancellationToken);
}
