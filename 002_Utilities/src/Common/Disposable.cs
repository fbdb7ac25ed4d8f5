/*
 * Runs the cleanup action only on the first Dispose because Lazy caches its result, and NullObject
 * does nothing.
 */
namespace Utilities.Common;

public class Disposable(Action lambda) : IDisposable
{
	public static readonly IDisposable NullObject = new Disposable(() => { });

	private readonly Lazy<bool> lazy = new(
		() =>
		{
			lambda();
			return true;
		});

	public void Dispose()
	{
		_ = lazy.Value;
	}
}
