/*
 * Accumulates doubles: each thread adds into its own ThreadLocal slot without locking, and Result
 * sums the slots of every thread that has added.
 */
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Concurrency;

public class AdderDouble {
	private readonly ThreadLocal<double> content = new(() => 0, true);

	public void Add(double value) {
		content.Value += value;
	}

	public double Result() {
		double result = 0;
		foreach (var value in content.Values) {
			result += value;
		}

		return result;
	}

	public override string ToString() {
		return ToStringHelper.Create(this)
			.AddValue(Result())
			.ToString();
	}
}
