/*
 * Holds a lazily created value that can be reset. Clear swaps in a fresh Lazy over the same
 * factory, or over T's parameterless constructor when no factory is given.
 */
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public class SingleLocal<T>(Func<T?>? lambda = null)
{
	private readonly Func<T?>? lambda = lambda;

	private Lazy<T?> lazy = lambda == null ? new() : new(lambda);

	public T? Value => lazy.Value;

	public bool IsValueCreated => lazy.IsValueCreated;

	public void Clear() => lazy = lambda == null ? new() : new(lambda);
	public override string ToString() => ToStringHelper.Create(this).ToString();
}
