/*
 * Retry policy that tells a retry loop when to stop and how long to wait next.
 */
namespace UtilitiesNative.Retries
{
	public interface IRetriesStrategy
	{
		bool IsFinished { get; }
		int GetNextRetryDelay();
	}
}
