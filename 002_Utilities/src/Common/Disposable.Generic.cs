/*
 * Pairs a value with a cleanup action that runs at most once, and Map derives a new value whose
 * disposal disposes this one.
 */
namespace Utilities.Common;

using Utilities.Strings;

public class Disposable<T> : IDisposable
{
	private readonly Lazy<bool> lazy;
	public T Value { get; }

	public Disposable(T value, Action<T> lambda)
	{
		Value = value;
		lazy = new(
			() =>
			{
				lambda(Value);
				return true;
			});
	}

	public Disposable(T value)
	{
		Value = value;
	}

	public Disposable<TTarget> Map<TTarget>(Func<T, TTarget> lambda)
		=> new(lambda(Value), _ => Dispose());
	public void Dispose()
	{
		// The one-argument constructor leaves lazy null, so Dispose then does nothing; otherwise
		// the first call runs the action and later calls reuse the cached result.
		_ = lazy?.Value;
	}

	public override string ToString()
	{
		return StringUtil.ToStringPretty(Value);
	}
}
