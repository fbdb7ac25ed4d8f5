/*
 * Packs a payout list into short text and back. Values are written with at most six decimals in
 * invariant culture, runs of equal values become value*count, and entries are joined by ';';
 * TrimRight drops trailing zero payouts in both directions.
 */
using System.Globalization;
using Utilities.Collection;
using Utilities.Strings;

namespace Domain.Dto;

public static class PayoutsEncoder
{
	public static string? Encode(IReadOnlyList<double>? payouts)
	{
		if (payouts == null || payouts.IsEmptyRo()) return null;

		var result = new List<(string, int)>();

		string? valuePrev = null;
		int count = 0;
		// The first pass adds a (null, 0) entry, which the count filter removes; runs are compared
		// on formatted text, so [0.5, 0.3, 0.1, 0.1, 0] gives "0.5;0.3;0.1*2".
		foreach (double payout in TrimRight(payouts))
		{
			var valueCurr = payout.ToString("0.######", CultureInfo.InvariantCulture);

			if (valueCurr == valuePrev)
			{
				count++;
				continue;
			}

			result.Add((valuePrev!, count));

			valuePrev = valueCurr;
			count = 1;
		}
		result.Add((valuePrev!, count));

		// Input of all zeros leaves only that empty entry, so the result is an empty string, which
		// Decode reads back as null.
		return string.Join(';', result.Where(t => t.Item2 != 0).Select(t => t.Item2 == 1 ? t.Item1 : $"{t.Item1}*{t.Item2}"));
	}

	public static double[]? Decode(string? encoded, bool normalize = false)
	{
		if (encoded.IsNullOrEmpty()) return null;

		var decoded = TrimRight(encoded!.Split(";").SelectMany(t =>
		{
			int starIndex = t.IndexOf('*');
			if (starIndex == -1) return new[] { double.Parse(t, CultureInfo.InvariantCulture) };
			return Enumerable.Repeat(double.Parse(t[..starIndex], CultureInfo.InvariantCulture), int.Parse(t[(starIndex + 1)..], CultureInfo.InvariantCulture));
		}).ToArray());

		return normalize ? Normalize(decoded) : decoded;
	}

	public static Dictionary<string, double> EncodePrizes(IReadOnlyList<double> prizes)
	{
		var result = new Dictionary<string, double>();
		for (int i = 0; i < prizes.Count; i++) result[$"{i}"] = prizes[i];
		return result;
	}

	/// <summary>
	/// Orders by numeric key, so "10" follows "9", and missing indices close up.
	/// </summary>
	public static double[] DecodePrizes(Dictionary<string, double> prizes) =>
		TrimRight(prizes.Select(e => (key: int.Parse(e.Key, CultureInfo.InvariantCulture), value: e.Value)).OrderBy(t => t.key).Select(t => t.value).ToArray());

	public static double[]? Normalize(double[]? places)
	{
		if (places == null) return null;

		var sum = places.Sum();
		// A sum of exactly 1, or a sum that is not positive, returns the same array; otherwise [2,
		// 1, 1] becomes [0.5, 0.25, 0.25].
		if (sum <= 0 || sum == 1) return places;

		return places.Select(p => p / sum).ToArray();
	}

	private static double[] TrimRight(IReadOnlyList<double> list)
	{
		// Returns the input array itself when nothing needs trimming, otherwise a copy up to the
		// last non-zero value; all zeros give an empty array.
		if (list is double[] array && (array.IsEmpty() || array[^1] != 0)) return array;

		for (int i = list.Count - 1; i >= 0; i--) if (list[i] != 0) return list.Take(i + 1).ToArray();
		return [];
	}
}
