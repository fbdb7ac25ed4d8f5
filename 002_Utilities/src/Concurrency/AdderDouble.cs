/*
 * Sums doubles from many threads without locking: each thread adds into its own ThreadLocal slot,
 * and Result totals every tracked slot.
 */
using Utilities.Strings;

namespace Utilities.Concurrency;

public class AdderDouble
{
    private readonly ThreadLocal<double> content = new(static () => 0d, true);

    public void Add(double value) => content.Value += value;

    public double Result()
    {
        double result = 0d;
        foreach (double value in content.Values)
        {
            result += value;
        }

        return result;
    }

    public override string ToString() => ToStringHelper.Create(this).AddValue(Result()).ToString();
}
