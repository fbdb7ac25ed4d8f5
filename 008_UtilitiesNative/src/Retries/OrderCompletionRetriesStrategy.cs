/*
 * Returns four 10-second delays, then one 5-minute delay, then 0. IsFinished turns true after four
 * delays, so a caller that checks it first, as RetriesHelper does, gets only the short delays.
 */
namespace UtilitiesNative.Retries;

public class OrderCompletionRetriesStrategy : IRetriesStrategy
{
    private const int LastRetryDelay = 5 * 60 * 1000;
    private const int NormalRetryDelay = 10 * 1000;
    private const int MaxRetriesCount = 5;

    private int retriesCount;

    public virtual bool IsFinished => retriesCount >= (MaxRetriesCount - 1);

    public virtual int GetNextRetryDelay()
    {
        if (retriesCount >= MaxRetriesCount)
        {
            return 0;
        }

        int result = (retriesCount == (MaxRetriesCount - 1)) ? LastRetryDelay : NormalRetryDelay;
        retriesCount++;

        return result;
    }
}
