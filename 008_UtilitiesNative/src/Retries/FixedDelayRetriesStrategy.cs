/*
 * Returns the same delay before every retry and counts the retries; with maxRetriesCount 5 it is
 * finished after four retries, which means five attempts.
 */
namespace UtilitiesNative.Retries;

public class FixedDelayRetriesStrategy(int maxRetriesCount, int delay) : IRetriesStrategy
{
    private readonly int maxRetriesCount = maxRetriesCount;
    private readonly int delay = delay;
    private int currentRetriesCount;

    public bool IsFinished => currentRetriesCount + 1 >= maxRetriesCount;

    public int GetNextRetryDelay()
    {
        currentRetriesCount++;
        return delay;
    }
}
