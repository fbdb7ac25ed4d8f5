/*
 * Wraps a Lazy<T> that Clear can reset: Clear swaps in a fresh Lazy, so the next Value reruns the
 * factory, or T's parameterless constructor when no factory was given.
 */
using Utilities.Strings;

namespace Utilities.Common;

public class SingleLocal<T>
{
    private readonly Func<T>? lambda;

    private Lazy<T> lazy;
    public T Value => lazy.Value;
    public bool IsValueCreated => lazy.IsValueCreated;

    public SingleLocal(Func<T>? lambda = null) => lazy = (this.lambda = lambda) == null ? new Lazy<T>() : new Lazy<T>(lambda);

    public void Clear() => lazy = lambda == null ? new Lazy<T>() : new Lazy<T>(lambda);

    public override string ToString() => ToStringHelper.Create(this).ToString();
}
